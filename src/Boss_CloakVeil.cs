/*
 * Steps the sprite on every child of this object through veilStages, forward for CloakOn and
 * backward for CloakOff, one stage per f_Time seconds, with cloaking true while a fade runs;
 * OnAtStart instead sets every child straight to one stage.
 */
using UnityEngine;
using System.Collections;

public class Boss_CloakVeil : MonoBehaviour {

public Sprite[] veilStages;
private int f_From;
private int f_To;
private int f_Level;
public bool cloaking;
private float f_Time = 0.1f;

public void CloakOn(int fadeFrom, int fadeTo, float fadeTime = 0.1f) {
	f_From = fadeFrom;
	f_To = fadeTo;
	StartCoroutine(FadeCloakOn());
}
public void CloakOff(int fadeFrom, int fadeTo, float fadeTime = 0.1f) {
	f_From = fadeFrom;
	f_To = fadeTo;
	f_Time = fadeTime;
	StartCoroutine(FadeCloakOff());
}

public void OnAtStart(int fadeLevel) {
	for (int i=0; i<veilStages.Length; i++) {
		foreach (Transform child in transform) {
			child.GetComponent<SpriteRenderer>().sprite = veilStages[fadeLevel];
		}
	}
}

private IEnumerator FadeCloakOn() {
	
	cloaking = true;
	int i = f_From;
	
	// Shows stages f_From up to f_To - 1, so CloakOn(0, 8) shows stages 0 to 7 and veilStages
	// needs at least f_To entries.
	while (i < f_To) {
		foreach (Transform child in transform) {
			child.GetComponent<SpriteRenderer>().sprite = veilStages[i];
		}
		
		yield return new WaitForSeconds(f_Time);
		
		i++;
	}	

	cloaking = false;
	yield return null;
	
}


private IEnumerator FadeCloakOff() {
	
	cloaking = true;
	int i = f_From;
	
	// Counts down to f_To + 1, so CloakOff(7, -1) shows stages 7 down to 0.
	while (i > f_To) {
		foreach (Transform child in transform) {
			child.GetComponent<SpriteRenderer>().sprite = veilStages[i];
		}
		
		yield return new WaitForSeconds(f_Time);
		
		i--;
	}	

	cloaking = false;
	yield return null;
	
}





}
