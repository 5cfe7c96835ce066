/*
 * When triggered, starts the EnemyFiring coroutine by name and returns.
 */
using UnityEngine;
using System.Collections;

public class Wreck_DoubleGunTurret : BasicEnemy 
{
	public virtual IEnumerator M_Trigger_1()
	{
		StartCoroutine("EnemyFiring");
		yield return null;

	}
}
