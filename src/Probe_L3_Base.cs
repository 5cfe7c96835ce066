/*
 * Gives the probe a third weapon tier. Detached firing uses the L2 bullet set and docked firing
 * uses the L3 primary, secondary and tertiary sets; any shot toward the rear reverses the bullet's
 * x direction and flips its sprite when required. Two cooldown flags gate the side bullets: the L2
 * one only for a delay after Start, and the L3 one again for L3_SecBull_Limiter seconds after each
 * docked volley that fires them. Tertiary bullets always fire.
 */
using UnityEngine;
using System.Collections;

public class Probe_L3_Base : Probe_Base {
	
	public GameObject L2_PrimaryBullet;
	public GameObject[] L2_SecondaryBullets;
	public float L2_SecBull_Limiter;

	public GameObject L3_PrimaryBullet;
	public GameObject[] L3_SecondaryBullets;
	public float L3_SecBull_Limiter;
	public GameObject[] L3_TertiaryBullets;

	bool L2_SecBull_Available = true;
	bool L3_SecBull_Available = true;
	
	public override void Start () {
		base.Start ();
		
		// Each side set starts blocked for its limiter time when that time is positive; a value of
		// 0 or less leaves it available from the first shot.
		if (L3_SecBull_Limiter > 0)	{
			
			StartCoroutine (Do_L3_SecBull_Limiter ());
			
		}


		if (L2_SecBull_Limiter > 0)	{
			
			StartCoroutine (Do_L2_SecBull_Limiter ());
			
		}
		// Set after base.Start, replacing the 1.2 pitch that the base sets.
		GetComponent<AudioSource> ().pitch = 0.8f;
	}
	
	public override void FireWeapon_Detached () {
		base.FireWeapon_Detached ();
		
		Vector3 shipPosition = GameObject.Find ("Ship").transform.position;
		

		// Ahead of the ship, the full L2 set fires forward; behind it, the side bullets also wait
		// for the L2 flag.
		if (shipPosition.x < transform.position.x) {
			
			//fire main bullet
			Instantiate (L2_PrimaryBullet, transform.position, L2_PrimaryBullet.transform.rotation);

			//fire side bullets
			for (int i = 0; i < L2_SecondaryBullets.Length; i ++ ) {
				Instantiate (L2_SecondaryBullets[i], transform.position, L2_SecondaryBullets[i].transform.rotation);
			}
			
		} else { 
			
			
			GameObject bullet;

			//fire main bullet
			bullet = Instantiate (L2_PrimaryBullet, transform.position, L2_PrimaryBullet.transform.rotation) as GameObject; 
			// Vector3.Scale with a Vector2 turns it into (-1, 1, 0), so x flips and z becomes 0:
			// (1, 0.3, 0.5) gives (-1, 0.3, 0).
			bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
			if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
				Vector3 s = bullet.transform.localScale;
				s.x = -1f;
				bullet.transform.localScale = s;
			}
			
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
	
	public override void FireWeapon_Docked () {
		GetComponent<AudioSource>().PlayOneShot(audio_ForceFire);
		
		int fD = GameObject.Find ("Ship").GetComponent<PlayerShip> ().forceDocked;
		
		if (fD == 1) {
			
			//fire middle bullet
			Instantiate (L3_PrimaryBullet, transform.position, L3_PrimaryBullet.transform.rotation);
			
			//fire side bullets
			if (L3_SecBull_Available) {
				for (int i = 0; i < L3_SecondaryBullets.Length; i ++ ) {
					Instantiate (L3_SecondaryBullets[i], transform.position, L3_SecondaryBullets[i].transform.rotation);
				}
				
				// Restarting the cooldown after a volley limits side bullets to one volley per
				// period: with a limiter of 0.5, shots at 0, 0.3 and 0.6 seconds give side bullets
				// at 0 and 0.6 only.
				if (L3_SecBull_Limiter > 0)	{
					
					StartCoroutine (Do_L3_SecBull_Limiter ());
					
				}

			}
			//fire tertiary bullets
			for (int i = 0; i < L3_TertiaryBullets.Length; i ++ ) {
				Instantiate (L3_TertiaryBullets[i], transform.position, L3_TertiaryBullets[i].transform.rotation);
			}
			
			
		} else {
			// Rear-docked firing mirrors all three sets the same way, with the side bullets under
			// the same L3 cooldown.
			GameObject bullet;
			
			//fire main bullet
			bullet = Instantiate (L3_PrimaryBullet, transform.position, L3_PrimaryBullet.transform.rotation) as GameObject;
			bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
			if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
				Vector3 s = bullet.transform.localScale;
				s.x = -1f;
				bullet.transform.localScale = s;
			}
			
			if (L3_SecBull_Available) {
				//fire side bullets
				for (int i = 0; i < L3_SecondaryBullets.Length; i ++ ) {
					
					bullet = Instantiate (L3_SecondaryBullets[i], transform.position, L3_SecondaryBullets[i].transform.rotation) as GameObject;
					bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
					if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
						Vector3 s = bullet.transform.localScale;
						s.x = -1f;
						bullet.transform.localScale = s;
					}
					if (L3_SecBull_Limiter > 0)	{
						
						StartCoroutine (Do_L3_SecBull_Limiter ());
						
					}

				}

				
			}
			
			//fire tertiary bullets
			for (int i = 0; i < L3_TertiaryBullets.Length; i ++ ) {
				
				bullet = Instantiate (L3_TertiaryBullets[i], transform.position, L3_TertiaryBullets[i].transform.rotation) as GameObject;
				bullet.GetComponent<BulletTest> ().movementDirection = Vector3.Scale (bullet.GetComponent<BulletTest> ().movementDirection, new Vector2 (-1.0f, 1.0f));
				if (bullet.GetComponent<BulletTest> ().flipSpriteRequired) {
					Vector3 s = bullet.transform.localScale;
					s.x = -1f;
					bullet.transform.localScale = s;
				}
			}
		}
	}
	
	IEnumerator Do_L3_SecBull_Limiter () {
		
		// The flag is false from the moment the coroutine is started until L3_SecBull_Limiter
		// seconds later.
		L3_SecBull_Available = false;
		
		yield return new WaitForSeconds (L3_SecBull_Limiter);
		
		L3_SecBull_Available = true;
		
		yield return null;
	}

	/// <summary>
	/// This cooldown is only started from Start, so after that delay the detached side bullets fire
	/// on every rear shot.
	/// </summary>
	IEnumerator Do_L2_SecBull_Limiter () {
		
		L2_SecBull_Available = false;
		
		yield return new WaitForSeconds (L2_SecBull_Limiter);
		
		L2_SecBull_Available = true;
		
		yield return null;
	}
}
