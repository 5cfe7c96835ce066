/*
 * Gives a flare sprite a random tint from colorRange and loops its animFrames every frameRate
 * seconds; with singleCycle set it plays once and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class Boss_FlareBit : MonoBehaviour {

public Sprite[] animFrames;
public Color[] colorRange;
public float frameRate = 0.2f;
public bool singleCycle;


void Start () {
	
	// colors
	if (colorRange.Length > 0) {
		int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, colorRange.Length, null);
		GetComponent<SpriteRenderer>().color = colorRange[rand];
	}
	
	// anim frames
	if (animFrames.Length > 0) {
		StartCoroutine(DoAnim());
	}

}


IEnumerator DoAnim() {
	
	int index = 0;
	
	for (;;) {
		GetComponent<SpriteRenderer>().sprite = animFrames[index];	
		index++;
		// With singleCycle the object is destroyed as soon as the last frame is assigned, without
		// waiting another frameRate.
		if (index == animFrames.Length) {
			if (singleCycle) {
				Destroy(gameObject);
			}
			else {
				index = 0;
			}
		}
		
		yield return new WaitForSeconds(frameRate);
	}
}


}
