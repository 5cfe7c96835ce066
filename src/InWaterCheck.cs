/*
 * Reacts to 2D colliders entering and leaving a water trigger by spawning splash or drip effects,
 * switching the colliders' sprites between a water material and a default material, and doubling
 * or halving a player ship's move speed scale. The reverseGrav flag picks which splash or drip
 * prefab is used, and an optional coroutine toggles that flag once when the Ship crosses a
 * marker's x position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InWaterCheck : MonoBehaviour {

	public GameObject[] splash;
	public GameObject[] drip;
	public bool reverseGrav;
	public Material defaultMaterial;
	public Material waterMaterial;
	public GameObject flipGravMarker;

	void Start () {
		if(flipGravMarker != null){
			StartCoroutine(DoGravFlip());
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D col){
        // Index 0 is the normal-gravity prefab and index 1 the reversed one, so splash needs at
        // least two entries.
        int o = 0;
        if(reverseGrav == true){
            o = 1;
        }

        // Each splash gets the y of the object named SE_BL as its killLevel.
        GameObject resetMarker = GameObject.Find("SE_BL");
		for(int a=0; a<3; a++){
	        GameObject o2 = Instantiate(splash[o], col.transform.position, splash[o].transform.rotation) as GameObject;
            o2.GetComponent<WaterSplash_Particle>().killLevel = resetMarker.transform.position.y;
		}
		// Ship and SPlayers change materials
		SpriteRenderer[] sprites = col.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer rend in sprites){
            // Only fully opaque sprites switch, so faded or hidden parts keep their current
            // material.
            if(rend.color.a == 1){
                rend.material = waterMaterial;
                // Copies the renderer's tint into the new material's _Color so the sprite keeps
                // its colour.
                rend.material.SetColor("_Color", rend.color);
            }
        }
		if(col.CompareTag("Player")){
			// Enter doubles and exit halves this factor, so the two triggers must stay paired or
			// the speed drifts.
			col.GetComponent<PlayerShip>().moveSpeedScaleFactor *= 2;
		}
	}
		
	public virtual void OnTriggerExit2D(Collider2D col){
        int o = 0;
        if(reverseGrav == true){
            o = 1;
        }

		GameObject o2 = Instantiate(drip[o], col.transform.position, drip[o].transform.rotation) as GameObject;
		// Parenting makes the drip follow the object that left the water.
		o2.transform.SetParent(col.gameObject.transform);
		// Ship and SPlayers change materials
		SpriteRenderer[] sprites = col.gameObject.GetComponentsInChildren<SpriteRenderer>();
        foreach (SpriteRenderer rend in sprites){
            // Unlike entry, every child sprite is restored, whatever its alpha.
            rend.material = defaultMaterial;
        }
		if(col.CompareTag("Player")){
			col.GetComponent<PlayerShip>().moveSpeedScaleFactor /= 2;
		}
	}

	IEnumerator DoGravFlip(){
		float markerTestXpos = flipGravMarker.transform.position.x;
		GameObject p = GameObject.Find("Ship");
		// Polls once per frame and flips gravity a single time, the first frame the Ship reaches
		// the marker's x.
		while(p.transform.position.x < markerTestXpos){
			yield return null;
		}
		reverseGrav = !reverseGrav;	
	}
}
