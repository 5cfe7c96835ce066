/*
 * Places this layer at half of FloatMap's x and y every frame, so it scrolls at half the
 * foreground's speed as a parallax backdrop.
 */
using UnityEngine;
using System.Collections;

public class SpaceParallax : MonoBehaviour {

	GameObject foregroundLayer;
	bool freezeMap;
	//-------------------------

	void Start(){
		foregroundLayer = GameObject.Find("FloatMap");
	}
	
	void Update () {
		Vector3 moveTo;
		moveTo.x = foregroundLayer.transform.position.x/2;
		moveTo.y = foregroundLayer.transform.position.y/2;
		moveTo.z = 0;
		gameObject.transform.position = moveTo;
	}
	
	/// <summary>
	/// Repeats the same halving every 0.05 seconds until freezeMap is set.
	/// </summary>
	IEnumerator MapMovement () {
    	while (freezeMap == false){
			Vector3 tPos;
			tPos.x = foregroundLayer.transform.position.x/2;
			tPos.y = foregroundLayer.transform.position.y/2;
			tPos.z = 0;
			gameObject.transform.position = tPos;
        	yield return new WaitForSeconds(0.05f);
        }
	}
}
