/*
 * Its M_Trigger_1 routine pauses the looping animation and shows turnFrame for five scaled
 * movement delays. It then mirrors itself by negating its x scale and restarts the loop.
 */
using UnityEngine;
using System.Collections;

public class Coral_Shoal : BasicEnemy 
{
	
	public Sprite turnFrame;
	
	public virtual IEnumerator M_Trigger_1()
	{
		//TURN AND FACE LEFT
		
		StopCoroutine("DoLoopingAnimation");
		
		GetComponent <SpriteRenderer>().sprite = turnFrame;
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier*5);
		
		Vector3 sc = transform.localScale;
		sc.x = -sc.x;
		
		transform.localScale = sc;
		
		// Restarted by name, so the StopCoroutine by name at the top of this routine can halt it
		// next time.
		StartCoroutine("DoLoopingAnimation");
		
		yield break;
		
	}
}
