using UnityEngine;
using System.Collections;

/// <summary>
/// Vector bullet that can also cycle through sprite frames while it moves.
/// </summary>
public class DirectedVectorBullet : VectorBullet {
	public Sprite[] loopFrames; //these don't (yet?) have any special effrecks (like, finishing up their animation before destruction or anything like that)
	public float animSpeedMin;
	public float animSpeedMax;

	public override void Start() {
		realPos = transform.position;
		StartCoroutine(Movement());
		// An empty loopFrames array starts no animation, which keeps the index below from going
		// out of range.
		if (loopFrames.Length > 0) {
			StartCoroutine(DoLoopAnim());
		}
	}

	IEnumerator DoLoopAnim() {
		int count = 0;
		while (true) {
			GetComponent<SpriteRenderer>().sprite = loopFrames[count];
			count++;
			if (count == loopFrames.Length) {
				count = 0;
			}
			// When animSpeedMax is 0, every frame lasts exactly animSpeedMin seconds. Otherwise
			// each frame lasts a random time in that range.
			if (animSpeedMax == 0) {
				yield return new WaitForSeconds(animSpeedMin);
			} else {
				yield return new WaitForSeconds(Random.Range(animSpeedMin,animSpeedMax));
			}
		}
	}
}
