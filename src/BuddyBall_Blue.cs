/*
 * Fires the bullet for the current level when that slot is set. At level 2 it also fires bullet[3]
 * with level 2's rotation, so the array needs four entries.
 */
using UnityEngine;

public class BuddyBall_Blue : BB_Proto_Base {
	public GameObject[] bullet;
	public int bulletLevel;

	public virtual void Fire() {
		if(bullet[bulletLevel] != null) {
			Instantiate(bullet[bulletLevel], gameObject.transform.position, bullet[bulletLevel].transform.rotation);
		}
		if(bulletLevel == 2) {
			Instantiate(bullet[3], gameObject.transform.position, bullet[bulletLevel].transform.rotation);
		}
	}
}
