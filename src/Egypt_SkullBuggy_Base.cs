/*
 * On its trigger step, triggers the SkullBuggy_Head child enemy and stops the DoLoopingAnimation
 * coroutine by name.
 */
using UnityEngine;
using System.Collections;

public class Egypt_SkullBuggy_Base : BasicEnemy {
	public virtual IEnumerator M_Trigger_1(){
		transform.FindChild("SkullBuggy_Head").GetComponent<BasicEnemy>().TriggerEnemy();
		StopCoroutine("DoLoopingAnimation");
		yield return null;
	}
}
