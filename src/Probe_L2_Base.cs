/*
 * Upgrades the probe's weapons. Detached shots use the standard bullet, mirrored when the probe is
 * not ahead of the ship, and docked shots fire a primary bullet plus a spread of secondary
 * bullets. The secondary bullets fire freely at the front dock, but at the rear only while
 * L2_SecBull_Available is set, which Start clears for L2_SecBull_Limiter seconds when that value
 * is positive.
 */
using UnityEngine;
using System.Collections;

public class Probe_L2_Base : Probe_Base {


	public GameObject L2_PrimaryBullet;
	public GameObject[] L2_SecondaryBullets;
	public float L2_SecBull_Limiter;

	bool L2_SecBull_Available = true;

	public override void Start () {
		base.Start ();

		// With a limiter of 0 or less, the flag stays true from the start.
		if (L2_SecBull_Limiter > 0)	{

			StartCoroutine (Do_L2_SecBull_Limiter ());

		}

	}
	
	public override void FireWeapon_Detached () {
		base.FireWeapon_Detached ();

		Vector3 shipPosition = GameObject.Find ("Ship").transform.position;

		// A probe ahead of the ship fires forward unchanged; otherwise the bullet's x direction is
		// reversed.
		if (shipPosition.x < transform.position.x) {

			Instantiate (standardBullet, transform.position, standardBullet.transform.rotation);

		} else { 


			GameObject bullet;
			bullet = Instantiate (standardBullet, transform.position, standardBullet.transform.rotation) as GameObject; 
			bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
			if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
				Vector3 s = bullet.transform.localScale;
				s.x = -1f;
				bullet.transform.localScale = s; 
			}
		}
	}

	public override void FireWeapon_Docked () {

		GetComponent<AudioSource>().PlayOneShot(audio_ForceFire);

		int fD = GameObject.Find ("Ship").GetComponent<PlayerShip> ().forceDocked;
		
		if (fD == 1) {

			//fire middle bullet
			Instantiate (L2_PrimaryBullet, transform.position, L2_PrimaryBullet.transform.rotation);

			//fire side bullets
			for (int i = 0; i < L2_SecondaryBullets.Length; i ++ ) {
				// Forward shots keep each prefab's own rotation and direction, so the spread comes
				// from the prefabs themselves.
				Instantiate (L2_SecondaryBullets[i], transform.position, L2_SecondaryBullets[i].transform.rotation);
			}
			
		} else {
			GameObject bullet;
			
			//fire main bullet
			bullet = Instantiate (L2_PrimaryBullet, transform.position, L2_PrimaryBullet.transform.rotation) as GameObject;
			bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
			if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
				Vector3 s = bullet.transform.localScale;
				s.x = -1f;
				bullet.transform.localScale = s;
			}
			
			// The limiter only runs once from Start, so after its delay the rear side bullets fire
			// on every shot.
			if (L2_SecBull_Available) {
				//fire side bullets
				for (int i = 0; i < L2_SecondaryBullets.Length; i ++ ) {
					
					bullet = Instantiate (L2_SecondaryBullets[i], transform.position, L2_SecondaryBullets[i].transform.rotation) as GameObject;
					bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
					if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
						Vector3 s = bullet.transform.localScale;
						s.x = -1f;
						bullet.transform.localScale = s;
					}

				}
			}
		}
		
	}

	IEnumerator Do_L2_SecBull_Limiter () {

		L2_SecBull_Available = false;

		yield return new WaitForSeconds (L2_SecBull_Limiter);

		L2_SecBull_Available = true;

		yield return null;
	}
	
	
}
