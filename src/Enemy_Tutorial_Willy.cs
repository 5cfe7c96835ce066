/*
 * Tutorial enemy whose trigger coroutine mirrors it horizontally.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Tutorial_Willy : BasicEnemy {

	public virtual IEnumerator M_Trigger_1()
	{
		Vector3 sc = transform.localScale;
		sc.x *= -1;
		transform.localScale = sc;

		yield return null;
	}
}
