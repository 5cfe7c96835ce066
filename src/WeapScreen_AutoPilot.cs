/*
 * Flies the player ship automatically for a display screen. Each frame it moves the ship's target
 * onto the DummyEnemyMover, while side coroutines tilt the sprite, fire jets and, if allowed,
 * release the fire button at random intervals.
 */
using UnityEngine;
using System.Collections;

public class WeapScreen_AutoPilot : MonoBehaviour {

	public Sprite[] shipTilts;
	GameObject playerShipTarget;
	GameObject playerShip;

	Vector3 oldPos;

	public bool allowFiring = true;

	// Use this for initialization
	void Start () {
	
		StartCoroutine(DoAutoPilot());
	}

		IEnumerator DoAutoPilot(){

		// Waits one frame before looking up Ship_TargetPosition and Ship, which the side
		// coroutines depend on, so they are started only after the lookup.
		yield return 0;

		playerShipTarget = GameObject.Find("Ship_TargetPosition");
		playerShip = GameObject.Find("Ship");

		if(allowFiring){
			StartCoroutine(DoRandomFire());
		}
		StartCoroutine(DoJet());
		StartCoroutine(DoShipTilt());

			while(true){
			
		
			playerShipTarget.transform.position = GameObject.Find("DummyEnemyMover").transform.position;
		
				yield return null;

			}
		
		}


	IEnumerator DoShipTilt(){

		while(true){
			
			Vector3 shipPos = playerShip.transform.position;
			Vector3 dummyPos = GameObject.Find("DummyEnemyMover").transform.position;

			// The tilt sprite follows whether the mover is above, below or level with the ship,
			// checked every 0.25 s.
			if(dummyPos.y > shipPos.y){
			playerShip.GetComponent<SpriteRenderer>().sprite =	playerShip.GetComponent<PlayerShip>().ship_Up;
			}

			if(dummyPos.y < shipPos.y){
				playerShip.GetComponent<SpriteRenderer>().sprite =	playerShip.GetComponent<PlayerShip>().ship_Down;
			}

			if(dummyPos.y == shipPos.y){
				playerShip.GetComponent<SpriteRenderer>().sprite =	playerShip.GetComponent<PlayerShip>().ship_Default;
			}


			yield return new WaitForSeconds(0.25f);
				
		}


	}
			
			IEnumerator DoJet(){

		while(true){
			
			playerShip.GetComponent<PlayerShip>().JetOn();
			
			// Jets fire at random gaps of 0.2 to 2 s.
			float gap = Random.Range(0.2f,2f);
			
			yield return new WaitForSeconds(gap);
			
		}
		
		
	}


	IEnumerator DoRandomFire(){
		
		yield return new WaitForSeconds(1);

		while(true){
			
			// Shots come from the ship's fire-release handler every 0.2 to 1 s, starting after a
			// one-second wait.
			playerShip.GetComponent<PlayerShip>().FireButtonReleased();
			
			float gap = Random.Range(0.2f,1f);
			
			yield return new WaitForSeconds(gap);
			
		}
		
		
	}

}
