/*
 * Turns the first touch into a direction index by finding which screen marker lies nearest the
 * finger, and publishes it in the static Joystick_Direction. The index is recomputed only when the
 * finger moves. With no touch it resets to 0.
 */
using UnityEngine;


public class Joystick_checker : MonoBehaviour {

	
	public static int Joystick_Direction = 0;

	public GameObject[] screenMarker;

	private Vector2 previousFingerPos;
	private int previousJoystickReturn;

	public GameObject testObject;
	
	void Start () {
	}
	
	
	void Update () {

		if(Input.touchCount > 0)
		{
			Touch finger1 = Input.GetTouch(0);
			Vector2 fingerPos1 = finger1.position;

			
			if(fingerPos1 != previousFingerPos)
			{
				// The search starts at the screen width, so if every marker is farther away than
				// that, index 0 is kept.
				float closeDist = Screen.width;
				int screenMarkerIndex = 0;

				//run a check for which screenMarker the finger is closest to
				for(int i = 0; i < screenMarker.Length; i++) {
					// The marker's transform position is converted to a Vector2, dropping z, and
					// compared in screen pixels with the touch.
					float newDist = Vector2.Distance(fingerPos1, screenMarker[i].transform.position);
					if(newDist < closeDist) {
						closeDist = newDist;
						screenMarkerIndex = i;
					}
				}

				//the joystick is in the direction of the closest screenMarker
				Joystick_Direction = screenMarkerIndex;
				previousFingerPos = fingerPos1;
				previousJoystickReturn = screenMarkerIndex;
			}
			else {
				Joystick_Direction = previousJoystickReturn;
			}

		}
		else {
				previousFingerPos = new Vector3(0,0,0);
				previousJoystickReturn = 0; 
				Joystick_Direction = 0;
		}

	}
}
