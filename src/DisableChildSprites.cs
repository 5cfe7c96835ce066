/*
 * Hides sprites when the object starts: turns off the SpriteRenderer on this object and on every
 * descendant, leaving the objects themselves active.
 */
using UnityEngine;

public class DisableChildSprites : MonoBehaviour {
	void Start () {
		if (GetComponent<SpriteRenderer>() != null) {
			GetComponent<SpriteRenderer>().enabled = false;
		}
		Transform[] childTransforms = GetComponentsInChildren<Transform>();
		foreach (Transform childTransform in childTransforms) {
			if (childTransform.GetComponent<SpriteRenderer>() != null) {
				childTransform.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}
}
