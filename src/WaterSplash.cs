/*
 * Spawns splash particles while this object sits within margin of a water line measured up from
 * the Screen_BL marker. The object's height is checked every checkRate seconds. For example, with
 * the marker at 0, waterLevel 20 and margin 4, particles appear while y is between 16 and 24.
 */
using UnityEngine;
using System.Collections;

public class WaterSplash : MonoBehaviour {

	public float waterLevel;
	public GameObject particle;
	public float margin = 4;
	public float checkRate = 0.1f;

	public int numParticles = 3;

	// Use this for initialization
	void Start () {

		StartCoroutine(DoWaterSpawn());
	
	}
	
	IEnumerator DoWaterSpawn () {
	
		float botScreen = GameObject.Find("Screen_BL").transform.position.y;

		float top = botScreen + waterLevel + margin;
		float bot = botScreen + waterLevel - margin;

		while(true){


			float obY = transform.position.y;

			if(obY <= top && obY >= bot){

				Vector3 pos = transform.position;
				// Particles start on the water surface at the object's x position.
				pos.y = botScreen + waterLevel;

				int i = 0;
				while(i < numParticles){
					GameObject p = Instantiate(particle, pos, particle.transform.rotation) as GameObject;
					// Particles are told to die once they fall below the lower edge of the band.
					p.GetComponent<Pixel_Frag>().killLevel = bot;
					i++;
				}
			}
			yield return new WaitForSeconds(checkRate);
		}

	}
}
