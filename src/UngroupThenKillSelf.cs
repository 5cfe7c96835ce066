/*
 * Waits a frame, unparents all direct children to the scene root, then destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UngroupThenKillSelf : MonoBehaviour {

	// Use this for initialization
	void Start () {
		StartCoroutine(KillMe());
	}

	IEnumerator KillMe(){
		yield return 0;
		// Copied first, because reparenting while enumerating the transform changes its child
		// list.
		List<Transform> children = new List<Transform>();
		foreach (Transform child in this.transform) {
			children.Add(child);
		}

		foreach (Transform tr in children) {
			tr.SetParent(null);
		}
		Destroy(gameObject);
		yield return null;
	}

}
