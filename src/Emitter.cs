/*
 * Spawns effect at this object's position forever, waiting frequencyMin between spawns, or a
 * random time between frequencyMin and frequencyMax when frequencyMax is nonzero.
 */
using UnityEngine;
using System.Collections;

public class Emitter : MonoBehaviour {
	public float frequencyMin;
	public float frequencyMax;
	public GameObject effect;

	void Start () {
		StartCoroutine(DoEmission());
	}

	IEnumerator DoEmission() {
		float gap = frequencyMin;
		while (true) {
			Instantiate(effect, transform.position, effect.transform.rotation);
			if (frequencyMax != 0) {
				gap = Random.Range(frequencyMin, frequencyMax);
			}
			yield return new WaitForSeconds(gap);
		}
	}
}
