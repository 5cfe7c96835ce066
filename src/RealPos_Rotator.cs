/*
 * Once its path is triggered, detaches from its parent and spins one degree about Z every 0.02
 * seconds, forever.
 */
using UnityEngine;
using System.Collections;

public class RealPos_Rotator : WayPointSystem_Base {

	//---------------

	override public void TriggerPath (){
		transform.parent = null;
		StartCoroutine(DoRotation());
	}

	IEnumerator DoRotation (){
		while (true){
			transform.Rotate(0, 0, 1);
			yield return new WaitForSeconds(0.02f);
		}
	}
}
