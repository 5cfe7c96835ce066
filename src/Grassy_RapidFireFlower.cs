/*
 * On M_Trigger_1, doubles movementDelay, then after one second starts EnemyFiring and swaps in the
 * alternate loop and flash sprites.
 */
using UnityEngine;
using System.Collections;

public class Grassy_RapidFireFlower : BasicEnemy {
	public Sprite[] alt_LoopSequence;
	public Sprite alt_FlashFrame;
	
	public virtual IEnumerator M_Trigger_1 () {
		movementDelay *= 2;
		yield return new WaitForSeconds(1);
		StartCoroutine("EnemyFiring");
		loopingSequence = alt_LoopSequence;
		flashFrame = alt_FlashFrame;

		yield return null;
	}
	
}
