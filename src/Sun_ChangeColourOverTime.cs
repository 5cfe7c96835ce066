/*
 * Plays a one-time sequence of three colours, a gap apart. The set of colours comes from the
 * difficulty level, using the same thresholds as the other sun scripts.
 */
using UnityEngine;
using System.Collections;

public class Sun_ChangeColourOverTime : MonoBehaviour {
	
	public Color[] colourRange_A;
	public Color[] colourRange_B;
	public Color[] colourRange_C;
	public float gap = 0.2f;

	private void Start () {
		StartCoroutine(DoColourChange());
	}

	private IEnumerator DoColourChange () {
		Color[] cl = new Color[3];
		int level = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().difficultyModifier;
		if (level <= 2) {
			cl = colourRange_A;
		} else if (level >= 3 && level <= 5) {
			cl = colourRange_B;
		} else if (level >= 6) {
			cl = colourRange_C;
		}

		// The sequence runs only once and leaves the third colour in place, so each range needs at
		// least three colours.
		for(int n=0; n<3; n++){
			GetComponent<SpriteRenderer>().color = cl[n];
			yield return new WaitForSeconds(gap);
		}
		yield return null;
	}
}
