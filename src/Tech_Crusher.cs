/*
 * Enemy variant whose first trigger coroutine plays the fire clip once and then finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tech_Crusher:BasicEnemy{
	public virtual IEnumerator M_Trigger_1(){
		GetComponent<AudioSource>().PlayOneShot(audio_Fire);	
		yield return null;
		}
	}
