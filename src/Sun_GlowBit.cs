/*
 * Chooses a glow colour sequence from the difficulty level and loops through it forever, changing
 * colour every 0.4 seconds.
 */
using UnityEngine;
using System.Collections;

public class Sun_GlowBit : MonoBehaviour {
	
	public Color[] glowSeq_A;
	public Color[] glowSeq_B;
	public Color[] glowSeq_C;

	private Color[] glowSeq;

	// Use this for initialization
	void Start () {
		int pick_level = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().difficultyModifier;
		if (pick_level <= 2) {
			glowSeq = glowSeq_A;
		} else if (pick_level >= 3 && pick_level <= 5) {
			glowSeq = glowSeq_B;
		} else if (pick_level >= 6) {
			glowSeq = glowSeq_C;
		}
		StartCoroutine (DoGlow ());
	}

	void Update () {
	}

	private IEnumerator DoGlow () {
		int index = 0;

		while (true) {
			GetComponent<SpriteRenderer>().color = glowSeq[index];
			// The index wraps around, so a sequence of four colours plays indices 0, 1, 2, 3, 0
			// and so on.
			index ++;
			if(index == glowSeq.Length){
				index = 0;
			}
			yield return new WaitForSeconds(0.4f);
		}
	}
}
