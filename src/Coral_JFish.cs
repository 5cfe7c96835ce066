/*
 * Its M_Trigger_1 routine steps the sprite through frames 1, 2, 1 and back to 0. Each of the first
 * three is held for movementDelay divided by Global_Vars.objectMoveModifier, so animFrame needs at
 * least three entries.
 */
using UnityEngine;
using System.Collections;

public class Coral_JFish : BasicEnemy 
{
	
	public virtual IEnumerator M_Trigger_1()
	{
		//Flapping his fins
		
		GetComponent <SpriteRenderer>().sprite = animFrame[1];
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier);
		
		GetComponent <SpriteRenderer>().sprite = animFrame[2];
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier);
		
		GetComponent <SpriteRenderer>().sprite = animFrame[1];
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier);
		
		GetComponent <SpriteRenderer>().sprite = animFrame[0];
		
		
		yield break;
		
	}
}
