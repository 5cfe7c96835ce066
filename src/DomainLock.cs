/*
 * Persists across scene loads and, in the web player, destroys the scene object named
 * KeyboardInput_FrontEnd unless the page URL matches one allowed origin.
 */
using UnityEngine;
using System;

public class DomainLock : MonoBehaviour {
	public string[] domainMustContain;
	public string redirectURL;
	void Awake(){
		DontDestroyOnLoad(transform.gameObject);
		if (detectPiracy()) {
			GameObject objToKill = GameObject.Find("KeyboardInput_FrontEnd");
			Destroy(objToKill);
		}
	}

	bool detectPiracy(){
		if (Application.isWebPlayer == false) { return false; } //<-- allow standalone version to operate
		string origin = Application.absoluteURL.ToLower();
		string src = Application.srcValue.ToLower();

		// The bare origin needs an exact match, while the www form may appear anywhere in the URL.
		if (origin == "https://flashgamelicense.com") {
			return false;
		}
		if (origin.Contains("https://www.flashgamelicense.com")) {
			return false;
		}
		return true;
	}
}
