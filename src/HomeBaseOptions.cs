/*
 * Component holding an active flag, true by default, and a Show_Tutorial_Option method.
 */
using UnityEngine;

public class HomeBaseOptions : MonoBehaviour {
	public bool active = true;

	public void Show_Tutorial_Option() {
	}
}
