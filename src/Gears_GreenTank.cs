/*
 * Pauses the looping animation coroutine, calls SingleFire three times fireFrequency seconds
 * apart, then waits twice that long and restarts the animation.
 */
using UnityEngine;
using System.Collections;

public class Gears_GreenTank : BasicEnemy {
	
	public virtual IEnumerator M_Trigger_1 () {
		StopCoroutine("DoLoopingAnimation");
		yield return new WaitForSeconds(fireFrequency);
		
		SingleFire();
		
		yield return new WaitForSeconds(fireFrequency);
		
		SingleFire();
		
		yield return new WaitForSeconds(fireFrequency);
		
		SingleFire();
		
		yield return new WaitForSeconds(fireFrequency*2);
		StartCoroutine("DoLoopingAnimation");
		
		yield return null;
	}
}
