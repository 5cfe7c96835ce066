/*
 * Hides its sprite at start when ConquestProgress.smoothMode is set.
 */
using UnityEngine;

public class ShowSpecLogo : MonoBehaviour {

	//---------------------
	void Start () {
		if (ConquestProgress.smoothMode == true){
			GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
