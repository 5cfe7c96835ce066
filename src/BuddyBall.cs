/*
 * A buddy ball that fires the bullet prefab for its current bulletLevel from its own position,
 * skipping empty slots.
 */
using UnityEngine;

public class BuddyBall : BB_Proto_Base
{
	public GameObject[] bullet;
	public int bulletLevel;
	public Vector3[] offSet;

	// Methods
	public virtual void Fire ()
	{
		if (bullet[bulletLevel] != null) {	
			Instantiate (bullet [bulletLevel], gameObject.transform.position, bullet [bulletLevel].transform.rotation);
		}
	}
}
