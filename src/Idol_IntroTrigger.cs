/*
 * One-shot trigger: on any 2D trigger contact it calls the IdolIntro or IdolDestroyed step of the
 * IntroducePlanet on Introductions, chosen by intro_Index, then destroys itself.
 */
using UnityEngine;

public class Idol_IntroTrigger : MonoBehaviour {
	public int intro_Index;
	
	public virtual void OnTriggerEnter2D (Collider2D col) {
		switch (intro_Index) {
			case 0:
				GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_IdolIntro();
				break;
			case 1:
				GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_IdolDestroyed();
				break;
		}
		// Any other intro_Index value calls nothing, and the trigger is still removed.
		Destroy (gameObject);
	}
}
