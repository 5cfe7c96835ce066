/*
 * Snaps to the main camera with x truncated to a multiple of movementMultiplier, only when the
 * camera is at least 7.5 into that step.
 */
using UnityEngine;

public class EnemyCamera_SnapX : MonoBehaviour {
	public int movementMultiplier;
	public bool okayToUpdate;
	public GameObject [] forUpdating;
	public static bool toggle = false;
	int oldUframe;
	void Start () {
		
	}
	void Update () {
		Vector3 mainCamPos = GameObject.Find ("Main Camera").transform.position;
		// The first term equals x, so this is x's remainder: with multiplier 16 and x 40, udiff is
		// 8 and the object moves to 32.
		float udiff = ((mainCamPos.x/movementMultiplier)*movementMultiplier)-((int)(mainCamPos.x/movementMultiplier)*movementMultiplier);

		if (udiff >= 7.5f) {
			okayToUpdate = true;
			int to_x = (int)(mainCamPos.x/movementMultiplier)*movementMultiplier;
			mainCamPos.x = to_x;
			gameObject.transform.position = mainCamPos;
		} else {
			okayToUpdate = false;
		}
	}
}
