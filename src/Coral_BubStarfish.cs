/*
 * Its M_Trigger_1 routine halves animAltFrameRate twice, with waits scaled by
 * Global_Vars.objectMoveModifier. It then spawns a burst at each BubBurst_ child and a
 * starfish_Homer at its own position, and removes itself one frame later.
 */
using UnityEngine;
using System.Collections;

public class Coral_BubStarfish : BasicEnemy 
{
	
	
	public GameObject starfish_Homer;
	public GameObject burst;
	
	public virtual IEnumerator M_Trigger_1()
	{
		
		//Spins
		
		animAltFrameRate *= 0.5f;
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier * 2);
		
		animAltFrameRate *= 0.5f;
		yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier);
		
		// i runs from 1 to 5, so the children BubBurst_1 through BubBurst_5 must all exist.
		for(int i = 1;i <6;i++)
		{
			Instantiate(burst,transform.FindChild("BubBurst_" + i).transform.position,burst.transform.rotation);	
		}
		
		
		Instantiate(starfish_Homer,transform.position,starfish_Homer.transform.rotation);
		
		
		yield return 0;
		
		DiscreteDestroy();
		
		
		yield break;

		
		
	}
}
