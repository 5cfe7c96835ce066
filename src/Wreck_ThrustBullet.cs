/*
 * When triggered, removes this enemy through DiscreteDestroy.
 */
using UnityEngine;
using System.Collections;

public class Wreck_ThrustBullet : BasicEnemy {

	public System.Collections.IEnumerator M_Trigger_1()
	{
		DiscreteDestroy();
		yield return null;
	}
}
