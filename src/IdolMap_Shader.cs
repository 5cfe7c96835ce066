/*
 * Runs a wave of brightness across fourteen objects named Shade_0 to Shade_13. Every 0.1 s it
 * reads fourteen consecutive entries of a 26-step pattern, starting one step later than on the
 * previous tick, adds baseShade and clamps the result to 0 to 8 as an index into shades.
 * FadeIdolMapUp and FadeIdolMapDown sweep baseShade from -8 up to 1, or from 2 down to -8, in 0.2
 * s steps.
 */
using UnityEngine;
using System.Collections;

public class IdolMap_Shader : MonoBehaviour {
	public Sprite[] shades;
	public int baseShade = 0;
	void Start () {
		StartCoroutine(DoShading());
	}
	
	void Update () {
	}
	
	IEnumerator DoShading () {
		int[] pattern = {0,0, 1,1, 2, 3, 4, 5, 6, 7, 7, 8, 8, 8, 8, 7, 7, 6, 5, 4, 3, 2, 1,1, 0,0 };
		int startAt = 0;
		while (true) {
			int shadeIndex = startAt;
			for (int i = 0; i < 14; i++) {
				// The clamp needs shades to hold at least 9 sprites; at baseShade -8 every entry
				// below 8 clamps to 0, so only the pattern's peak shows.
				int pt = pattern[shadeIndex]+baseShade;
				if (pt > 8) {pt = 8;}
				if (pt < 0) {pt = 0;}

				GameObject.Find("Shade_"+i).GetComponent<SpriteRenderer>().sprite = shades[pt];
				shadeIndex++;
				if (shadeIndex == pattern.Length) {
					shadeIndex = 0;
				}
			}
			startAt++;
			// 26 is the pattern length, so the starting offset wraps around the full cycle.
			if (startAt == 26) {startAt = 0;}
			yield return new WaitForSeconds(0.1F);
		}
	}
	
	public void FadeIdolMapUp () {
		StartCoroutine(DoFadeUp());
	}
	
	IEnumerator DoFadeUp () {
		for (int i = -8; i < 2; i++) {
			baseShade = i;
			yield return new WaitForSeconds(0.2F);
		}
		yield return null;
	}
	
	public void FadeIdolMapDown () {
		StartCoroutine(DoFadeDown());
	}
	
	IEnumerator DoFadeDown () {
		for (int i = 2; i >-9; i--) {
			baseShade = i;
			yield return new WaitForSeconds(0.2F);
		}
		yield return null;
	}
}
