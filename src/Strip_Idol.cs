using UnityEngine;
using System.Collections;

public class Strip_Idol : MonoBehaviour {

	public GameObject idol;
	public GameObject warpGate;

	private void Start () {
		StartCoroutine (DoMonitorIdol ());
	}

	/// <summary>
	/// Polls each frame until the idol is destroyed. A destroyed Unity object compares equal to
	/// null.
	/// </summary>
	private IEnumerator DoMonitorIdol () {

		while (idol != null) {
			yield return null;
		}

		// AWARD MEDAL!
		GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().AddNewMedal (4);

		int type = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().planetToPlay;
		int num = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().idolLocation;
		// Each planet type owns a block of three slots, and both values start at 1. For example,
		// type 2 at location 3 gives 3 + 2 = 5.
		int index = ((type - 1) * 3) + (num - 1);
		GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().idolsDestroyed [index] = true;
		int checkGroup = (type - 1) * 3;
		// A group counts as conquered once the three slots of its block are set.
		if (GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().idolsDestroyed [checkGroup] &&
		    GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().idolsDestroyed [checkGroup + 1] &&
		    GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().idolsDestroyed [checkGroup + 2]) {
			GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().AddNewMedal (11);
			GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress> ().planetGroupConquered = type - 1;
		}
		
		// UNLOCK THE FINAL STAGE!
		GameObject.Find ("Introductions").GetComponent<IntroducePlanet> ().ScanFinale_IdolDestroyed ();

		// CREATE GATE
		yield return new WaitForSeconds(3);
		// The gate appears at SpawnPos_Centre three seconds after the idol falls.
		Vector3 sp = GameObject.Find ("SpawnPos_Centre").transform.position;
		Instantiate(warpGate,sp,warpGate.transform.rotation);
		yield return null;
	}
}
