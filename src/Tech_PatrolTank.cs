/*
 * Fires fireCount single shots when triggered, waiting fireInterval seconds after each shot,
 * including the last.
 */
using UnityEngine;
using System.Collections;

public class Tech_PatrolTank : BasicEnemy {

	public int fireCount;
	public float fireInterval;
	
	public virtual IEnumerator M_Trigger_1() //Tank Behaviour
	{
		int i = 0;
		while(i < fireCount)
		{
			SingleFire();
			
			yield return new WaitForSeconds(fireInterval);
			++i;
			
		}
	}
}
