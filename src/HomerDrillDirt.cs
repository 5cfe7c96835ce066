/*
 * Waits frame by frame until the sibling BasicEnemy reaches EnteredPlayArea, then plays its
 * audio_Fire clip once and spawns three dirtFrag copies 0.2 s apart.
 */
using UnityEngine;
using System.Collections;

public class HomerDrillDirt : MonoBehaviour {
	public GameObject dirtFrag;
	
	void Start () {
		StartCoroutine(DoDirt());
	}
	
	IEnumerator DoDirt () {
		while (GetComponent<BasicEnemy>().stateIndex != BasicEnemy.StIndx.EnteredPlayArea) {
			yield return null;
		}
		GetComponent<AudioSource>().PlayOneShot(GetComponent<BasicEnemy>().audio_Fire);
		// Captured once, so all three fragments appear where the enemy was on entry, even if it
		// has moved on since.
		Vector3 pos = transform.position;
		Instantiate(dirtFrag, pos, dirtFrag.transform.rotation);
		yield return new WaitForSeconds(0.2F);
		Instantiate(dirtFrag, pos, dirtFrag.transform.rotation);
		yield return new WaitForSeconds(0.2F);
		Instantiate(dirtFrag, pos, dirtFrag.transform.rotation);
	}
}
