/*
 * Shows and colour-cycles the boss shield once the parent Boss_Enemy is triggered. Its strength
 * comes from the difficulty, and every DecreaseShieldStrength call tells the parent about the
 * loss. At strength 0 it reports ShieldDown and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class BossShield : MonoBehaviour {

	int shieldStrength;
	int cycleDir = 1;
	public Color[] shieldColorCycle;
	int cyclePointer = 0;
	public GameObject[] shieldSections;
	bool triggered = false;
	// Use this for initialization
	void Start () {
		foreach (Transform child in transform) {
			child.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		}
		int diff = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		// Difficulty is clamped to 0 to 8. At 0 there is no shield, and the parent is told
		// straight away.
		shieldStrength = Mathf.Clamp(diff, 0, 8);
		if (shieldStrength==0) {
			transform.parent.gameObject.GetComponent<Boss_Enemy>().ShieldDown();
			Destroy(gameObject);
		}
		// triggered is still false here, so this run of the loop ends at once. The cycle really
		// starts from TriggerEnemy.
		StartCoroutine(DoColorCycle());
	}

	// Update is called once per frame
	void Update () {
		// Polled each frame. The local flag makes the trigger happen only once.
		if (transform.parent.GetComponent<Boss_Enemy>().triggered && !triggered) {
			triggered=true;
			TriggerEnemy();
		}
	}
	void TriggerEnemy() {
		foreach (Transform child in transform) {
			child.gameObject.GetComponent<SpriteRenderer>().enabled = true;
		}
		StartCoroutine(DoColorCycle());
	}
	IEnumerator DoColorCycle() {
		while (triggered) {
			foreach (GameObject child in shieldSections) {
				child.gameObject.GetComponent<SpriteRenderer>().color = shieldColorCycle[cyclePointer];
			}
			// The pointer goes back and forth between 0 and shieldStrength, so strength 3 gives
			// 0,1,2,3,2,1,0. This needs at least shieldStrength+1 colours, and a weaker shield
			// also cycles faster.
			cyclePointer+=cycleDir;
			if (cyclePointer==0) {
				cycleDir=1;
			} else if (cyclePointer>=shieldStrength) {
				cycleDir=-1;
			}
			yield return new WaitForSeconds(0.1f*shieldStrength);
		}
	}
	public void DecreaseShieldStrength() {
		shieldStrength--;
		if (shieldStrength==0) {
			transform.parent.gameObject.GetComponent<Boss_Enemy>().ShieldDown();
			Destroy(gameObject);
		} else {
			transform.parent.gameObject.GetComponent<Boss_Enemy>().ShieldReduced();
		}
	}
}
