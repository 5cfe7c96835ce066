/*
 * Enemy whose two triggers switch movementDelay between the upSpeed and downSpeed values, one per
 * trigger.
 */
using UnityEngine;
using System.Collections;

public class Egypt_StoneFist : BasicEnemy {

    public float downSpeed;
    public float upSpeed;

	public virtual IEnumerator M_Trigger_1()
	{
		movementDelay = upSpeed;
		yield return null;
	}

	public virtual IEnumerator M_Trigger_2()
	{
		movementDelay = downSpeed;
		yield return null;
	}
}
