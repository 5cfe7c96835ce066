/*
 * Fires the bullet for the current level and skips empty slots in the bullet array.
 */
using UnityEngine;

public class BuddyBall_Default : BB_Proto_Base {
	public GameObject[] bullet;
	public int bulletLevel;

	public virtual void Fire() {
		if(bullet[bulletLevel] != null) {
			Instantiate(bullet[bulletLevel], gameObject.transform.position, bullet[bulletLevel].transform.rotation);
		}
	}
}
