/*
 * Enemy whose looping sound plays the fire clip once, waits five seconds, then repeats the move
 * sound.
 */
using UnityEngine;
using System.Collections;

public class Flesh_Corpse : BasicEnemy {

	public override IEnumerator DoLoopSound() 
	{
		GetComponent<AudioSource>().PlayOneShot(audio_Fire);
		yield return new WaitForSeconds(5f);
		while(true)
		{
			GetComponent<AudioSource>().PlayOneShot(audio_MoveSound);
			// The move sound repeats every moveSoundLoopGap seconds until the coroutine is
			// stopped.
			yield return new WaitForSeconds(moveSoundLoopGap);
		}
	}
}
