/*
 * Randomly mirrors every sprite under this object in an endless coroutine started from Start. On
 * each pass, each enabled axis flips with even odds, toggling all SpriteRenderers together. The
 * coroutine then waits a random 0.1 to 0.5 seconds before the next pass.
 */
using UnityEngine;
using System.Collections;

public class FlipAnim : MonoBehaviour {

	public float animRate;
	public bool allowXFlip;
	public bool allowYFlip;

	void Start () {
		StartCoroutine(DoFlips());
	}

	IEnumerator DoFlips() {

		while (true) {

			if(allowXFlip){
				// The integer overload excludes its max, so rnd is 0 or 1, giving a 50% flip
				// chance.
				int rnd = Random.Range(0,2);
				if(rnd == 0){
					// GetComponentsInChildren includes this object itself, so its own flip is
					// toggled here with the children's.
					Transform[] trans = GetComponentsInChildren<Transform>();
					foreach(Transform tr in trans){
						if(tr.GetComponent<SpriteRenderer>()){
							tr.GetComponent<SpriteRenderer>().flipX=!tr.GetComponent<SpriteRenderer>().flipX;
						}
					}
				}
			}

			if(allowYFlip){
				int rnd = Random.Range(0,2);
				if(rnd == 0){
					Transform[] trans = GetComponentsInChildren<Transform>();
					foreach(Transform tr in trans){
						if(tr.GetComponent<SpriteRenderer>()){
							tr.GetComponent<SpriteRenderer>().flipY=!tr.GetComponent<SpriteRenderer>().flipY;
						}
					}
				}
			}

			// Each pass draws a new wait, so the flips fall at irregular times.
			yield return new WaitForSeconds (Random.Range (0.1f, 0.5f));
		}
	}
}
