/*
 * Sets this object's image alpha to the shared UI transparency on wake.
 */
using UnityEngine;

public class FireButton_Init : MonoBehaviour {
	void Awake () {
		float trans = ConquestProgress.uiTrans;
		
		
		Color c = this.GetComponent<UnityEngine.UI.Image>().color;
		c.a = trans;
		this.GetComponent<UnityEngine.UI.Image>().color = c;
	}
}
