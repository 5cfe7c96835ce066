/*
 * Plays the attached AudioSource repeatedly at random intervals between minTime and maxTime
 * seconds, starting after an initial random delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intro_AmbAudioPlayer : MonoBehaviour {

	public float minTime;
	public float maxTime;

	void Start () {
		StartCoroutine(DoPlayAmbientAudio());
	}

	IEnumerator DoPlayAmbientAudio(){
		yield return new WaitForSeconds(Random.Range(minTime, maxTime));
		// Loops for the object's lifetime.
		while(true){
			this.GetComponent<AudioSource>().Play();
			float gap = Random.Range(minTime, maxTime);
			yield return new WaitForSeconds(gap);
		}
	}
}
