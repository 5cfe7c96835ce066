/*
 * Its M_Trigger_1 routine pauses the looping animation and fires three single shots after waits of
 * 6, 4 and 4 scaled delays. It waits 5 more before restarting the loop, so when
 * movementDelay/objectMoveModifier is 0.1 the whole routine lasts 1.9 seconds.
 */
using UnityEngine;
using System.Collections;

public class Coral_WallCrab : BasicEnemy 
{
	
	public virtual IEnumerator M_Trigger_1()
	{
		//SHIMMY
		StopCoroutine("DoLoopingAnimation");
		
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier*6);

		SingleFire();

		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier*4);
		
		SingleFire();

		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier*4);
		
		SingleFire();		

		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier*5);		
		
		StartCoroutine("DoLoopingAnimation");
		
		yield break;
		
	}
}
