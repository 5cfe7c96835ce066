/*
 * Each frame it watches its distance to the camera mover: within spawnDistance plus 32 it quarters
 * its alternate frame rate once, and at spawnDistance it bursts, leaving three fragments and one
 * Enemy_Homer per pop position before destroying itself.
 */
using UnityEngine;

public class Enemy_Chrysalis : BasicEnemy {
	public GameObject fragment;
	public GameObject [] popPos;
	private bool vibrated;
	public GameObject enemyToSpawn;
	public float spawnDistance = 128;
	 
	public override void AdditionalSetup () {
		base.AdditionalSetup ();
	}

	public override void Update () {
		base.Update ();
		//spawn bug stuff
		if (!vibrated) {
			float distance = transform.position.x - (camMover.transform.position.x + spawnDistance);
			if(distance < 32) {
				animAltFrameRate*=0.25f;
				vibrated = true;
			}
		}
		if (transform.position.x <= camMover.transform.position.x + spawnDistance) {
			for (int i = 0; i < popPos.Length; i++) {
				Vector3 frgPos;
				frgPos = popPos [i].transform.position;
				Instantiate (fragment, frgPos, new Quaternion (0, 0, 0, 0));
				Instantiate (fragment, frgPos, new Quaternion (0, 0, 0, 0));
				Instantiate (fragment, frgPos, new Quaternion (0, 0, 0, 0));
				GameObject dolly;
				dolly = Instantiate (enemyToSpawn, frgPos, new Quaternion (0, 0, 0, 0)) as GameObject;
				// Start directions 2, 4, 6 and 8 are the diagonals in Enemy_Homer's direction
				// table.
				dolly.GetComponent<Enemy_Homer> ().startDirection = (i + 1)*2;
			}
			Destroy (gameObject);
		}
	}
}
