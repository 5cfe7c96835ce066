/*
 * Holds process-wide static tuning values and exposes the most recently awakened instance through
 * Instance.
 */
using UnityEngine;

public class Global_Vars : MonoBehaviour {
	public static Global_Vars Instance;
	//testing
	public static bool testBullets=false;
	public static float objectMoveModifier=1;
	
	void Awake () {
		Instance=this;
	}
}
