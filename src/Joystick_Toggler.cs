/*
 * Shows and hides a UI joystick by animating its Image through the frames array and toggling
 * raycasting on it and its Thumb child. A shared static flag in ConquestProgress makes the full
 * appear animation play only the first time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Joystick_Toggler : MonoBehaviour {

	public Sprite[] frames;

	void Awake () {
		// Background and Thumb take the shared UI transparency at startup.
		float a = ConquestProgress.uiTrans;
		Color log = GetComponent<Image>().color;
		log.a = a;
		GetComponent<Image>().color = log;

		log = this.transform.FindChild("Thumb").gameObject.GetComponent<Image>().color;
		log.a = a;
		this.transform.FindChild("Thumb").gameObject.GetComponent<Image>().color = log;
	}

	public void JoystickOn(){
		Debug.Log("Switching jstick on -  " + ConquestProgress.staticDPadSpawned);
		StartCoroutine(DoJoystickOn());
	}

	IEnumerator DoJoystickOn(){
		Debug.Log("Getting here - jst " + ConquestProgress.staticDPadSpawned);
		// Once spawned, later calls jump straight to frames[0] with no animation.
		if(ConquestProgress.staticDPadSpawned == true){
			Debug.Log("Switching jstick on - getting here!");
			GetComponent<Image>().sprite = frames[0];
		}else{
			Debug.Log("Switching jstick on - spawning first time");
			GetComponent<Image>().enabled = true;
			// Plays the frames backwards, 0.05 s each, so it ends on frames[0], the shown pose.
			for(int i=frames.Length-1; i>-1; i--){
				GetComponent<Image>().sprite = frames[i];
				yield return new WaitForSeconds(0.05f);
			}
			ConquestProgress.staticDPadSpawned = true;
		}
		// Input is only accepted after the animation, on both paths.
		GetComponent<Image>().raycastTarget = true;
		this.transform.FindChild("Thumb").gameObject.GetComponent<Image>().enabled = true;
		this.transform.FindChild("Thumb").gameObject.GetComponent<Image>().raycastTarget = true;
	 }

	public void JoystickOff(){
		StartCoroutine(DoJoystickOff());
	 }

	IEnumerator DoJoystickOff(){
		// hide image
		this.transform.FindChild("Thumb").gameObject.GetComponent<Image>().enabled = false;
		this.transform.FindChild("Thumb").gameObject.GetComponent<Image>().raycastTarget = false;
		// stop raycast on all frames
		GetComponent<Image>().raycastTarget = false;
		// Plays frames forward and stays on the last one; the Image itself stays enabled.
		for(int i=0; i<frames.Length; i++){
			GetComponent<Image>().sprite = frames[i];
			yield return new WaitForSeconds(0.05f);
		}
	 }
}
