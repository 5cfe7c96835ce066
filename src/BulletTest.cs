/*
 * A bullet that moves in fixed steps on a timer. It destroys itself when off screen, on contact
 * with anything outside the WaterZone layer, or after deathTimer. It takes on the water material
 * when it spawns inside water.
 */
using UnityEngine;
using System.Collections;

public class BulletTest : MonoBehaviour {
	public int movementMultiplier = 8;
	public float movementDelay = 0.05f;
	public bool destroyOnContact = true;
	public Vector2 movementDirection;
	public bool freezeBullet;
	public Sprite[] animFrames;
	public int loopTo;
	int animCounter;
	public float deathTimer;
	public bool flipSpriteRequired;
	public bool justSpawned = true;
	public GameObject parent;
	
	// Use this for initialization
	public virtual void Start () {
		StartCoroutine(BulletMovement());
		if(deathTimer > 0) StartCoroutine(KillAfterTime());
		
		//HACK
		Vector3 pos = gameObject.transform.position;
		// This moves the bullet back by one frame's worth of scaled travel before its first step.
		pos -= (Vector3)movementDirection * movementMultiplier * (Time.deltaTime * ConquestProgress.timeDeltaTimeMultiplier);
		gameObject.transform.position = pos;
	}
	
	public virtual void Update () {
		if(GameObject.Find("CameraMoveGroup") != null) {
			if(GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().IsOffScreen(this.gameObject, 0f, 0f, 0f, 0f)) {
				Destroy(gameObject);
			}
		}
		else {
			Destroy(gameObject);
		}
	}
	
	public virtual IEnumerator BulletMovement()
	{
		GetComponent<BoxCollider2D>().enabled = true;
		
		// justSpawned stays true for one frame only, so the water tint in OnTriggerEnter2D applies
		// only to triggers met right after spawning; the sprite appears a frame later.
		yield return 0;
		
		justSpawned = false;

		yield return 0;

		GetComponent<SpriteRenderer>().enabled = true;

		// Steps are not scaled by time: with the defaults, 8 units every 0.05 seconds is about 160
		// units per second along movementDirection.
		while(!freezeBullet) {
			Vector3 pos = gameObject.transform.position;
			pos += (Vector3)movementDirection * movementMultiplier;
			gameObject.transform.position = pos;
						
			if(animFrames.Length > 0) {
				animCounter++;
				// The frame index wraps to loopTo: with four frames and loopTo 1, it runs 1, 2, 3,
				// 1, 2, 3.
				if(animCounter >= animFrames.Length) {
					animCounter = loopTo;
				}
				gameObject.GetComponent<SpriteRenderer>().sprite = animFrames[animCounter];
			}
			yield return new WaitForSeconds(movementDelay);
		}
	}
	
	//IF BULLET CONTACTS SOMETHING ELSE THAN THE WATER, IT DESTROYS ITS DAMN SELF!
	public virtual void OnTriggerEnter2D(Collider2D col) {
		if(destroyOnContact && col.gameObject.layer != LayerMask.NameToLayer("WaterZone")) {
			Destroy(gameObject);
		}
		//ELSE IF JUST SPAWNED OUT OF A LIQUID PIECE
		else if(justSpawned && col.gameObject.layer == LayerMask.NameToLayer("WaterZone")) {
			justSpawned = false;
			
			SpriteRenderer[] sprite = GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer s in sprite) {
				// Only fully opaque renderers get the water material, and each keeps its own
				// colour by copying it onto the material.
				if(s.color.a == 1.0f) {
					s.material = col.gameObject.GetComponent<InWaterCheck>().waterMaterial;
					s.material.SetColor("_Color", s.color);
				}
			}
		}
	}
	
	public virtual IEnumerator KillAfterTime() {
		
		yield return new WaitForSeconds(deathTimer);
				
		BulletTimedOut();
		
		yield return null;
	}
	
	public virtual void BulletTimedOut() {
		Destroy(gameObject);
	}
}
