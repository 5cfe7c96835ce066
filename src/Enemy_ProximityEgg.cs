/*
 * When triggered, plays appearFrames at 0.1 s each, waits one second, spawns every hatchling and
 * one hatchFrag at its position, then destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Enemy_ProximityEgg : BasicEnemy {
	public Sprite [] appearFrames;
	public GameObject [] hatchling;
	public GameObject hatchFrag;
	public override void TriggerEnemy() {
		base.TriggerEnemy ();
		StartCoroutine (DoAppear ());
	}

	IEnumerator DoAppear(){
		// With no appear frames it goes straight to the one-second wait.
		for (int i=0;i<appearFrames.Length;i++) {
			GetComponent<SpriteRenderer>().sprite = appearFrames[i];
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(1);
		for (int i=0;i<hatchling.Length;i++) {
			Instantiate(hatchling[i],transform.position,hatchling[i].transform.rotation);
		}
		Instantiate (hatchFrag, transform.position, hatchFrag.transform.rotation);
		Destroy (gameObject);
		yield return null;
	}
}
