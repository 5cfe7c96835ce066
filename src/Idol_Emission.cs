/*
 * VectorBullet variant that starts the inherited Movement coroutine from its spawn point in a
 * random upward direction, x between -1 and 1 and y between 1 and 2. It also loops animSequence
 * with a frame time picked once per object, between 0.1 and 0.5 s.
 */
using UnityEngine;
using System.Collections;

public class Idol_Emission : VectorBullet {
	public Sprite[] animSequence;
	int spIndex = 0;
	public override void Start () {
		realPos = transform.position;
		bulletDirection = new Vector3(Random.Range(-1.0F, 1.0F), Random.Range(1.0F, 2.0F), 0);
		speedMultiplier = 1;
		StartCoroutine(Movement());
		StartCoroutine(DoAnim());
	}
	
	IEnumerator DoAnim () {
		float animSpeed = Random.Range(0.1F, 0.5F);
		while (true) {
			GetComponent<SpriteRenderer>().sprite = animSequence[spIndex];
			spIndex++;
			if (spIndex == animSequence.Length) {
				spIndex = 0;
			}
			yield return new WaitForSeconds(animSpeed);
		}
	}
}
