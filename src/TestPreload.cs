/*
 * Keeps the object carrying this script alive across scene loads.
 */
using UnityEngine;

public class TestPreload:MonoBehaviour{
	void Awake(){
		DontDestroyOnLoad(transform.gameObject);
		}
	}
