/*
 * Replaces stepped movement with one Rigidbody2D force along bulletDirection times
 * speedMultiplier, then lets physics carry it.
 */
using UnityEngine;
using System.Collections;

public class EGYPT_GravVecBullet : VectorBullet {
	public override IEnumerator Movement() {
		GetComponent<Rigidbody2D>().AddForce(bulletDirection*speedMultiplier);
		yield return null;
	}
}
