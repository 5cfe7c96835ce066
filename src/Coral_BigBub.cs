/*
 * Once triggered, adds up frame time until it reaches exp_Timer seconds (3 by default) and then
 * removes itself through DiscreteDestroy.
 */
using UnityEngine;
using System.Collections;

public class Coral_BigBub : BasicEnemy 
{
	


	public float exp_Timer = 3;
	
	public override void TriggerEnemy ()
	{
		base.TriggerEnemy();
		
		StartCoroutine(DoExpireTimer());
	
	}
	
	
	IEnumerator DoExpireTimer()
	{
		float count = 0;
		while(count < exp_Timer)
		{
			count +=Time.deltaTime;
			
			yield return null;
		}
		
		
		DiscreteDestroy();
		
		
		yield break;
	}

}
