/*
 * On trigger, swaps in a new looping animation, waits 0.5 s, then starts the EnemyFiring coroutine
 * by name.
 */
using UnityEngine;
using System.Collections;

public class Lev_Green_DropSpine : BasicEnemy {


	public Sprite[] newFrames;
	public float eventualFireFrequency = 1f;
	
	
	
	public virtual IEnumerator M_Trigger_1() {
		
		loopingSequence = newFrames;
		
		yield return new WaitForSeconds(0.5f);
		
		StartCoroutine("EnemyFiring");
		
		yield return null;
	}
	
	
}
