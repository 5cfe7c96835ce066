/*
 * Its M_Trigger_1 routine shows the open frame and makes it destructible. It fires once after
 * fireFrequency seconds, then after a second fireFrequency shows the closed frame and becomes
 * indestructible again.
 */
using UnityEngine;
using System.Collections;

public class Coral_LazerClam : BasicEnemy 
{
	
	public virtual IEnumerator M_Trigger_1()
	{
		//Open frame
		GetComponent <SpriteRenderer>().sprite = animFrame[1];
		
		indestructible = false;
		yield return new WaitForSeconds(fireFrequency);
		
		//Fire
		SingleFire();
		
		yield return new WaitForSeconds(fireFrequency);
		
		//Close frame
		GetComponent <SpriteRenderer>().sprite = animFrame[0];
		
		
		indestructible = true;
		
		yield break;
	}
	
}
