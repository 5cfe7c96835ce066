/*
 * Tracks the ship's height: each movement step nudges a stored y one movementMultiplier toward the
 * ship, limited to a band measured from botScreen, and drifts the target x by xMovement.
 */
using UnityEngine;
using System.Collections;

public class Enemy_MatchHeight : BasicEnemy {
	public float maxY = 192; //from bottom of screen
	public float minY;
	float botScreen;
	GameObject playerShip;
		
	Vector3 storePos;
	public float xMovement;
	
	public override void AdditionalSetup () {
		playerShip = GameObject.Find ("Ship");
		storePos = transform.position;
		// Bottom reference is 96 below the camera group's y, taken once at setup.
		botScreen = GameObject.Find ("CameraMoveGroup").transform.position.y-96;
	}
	
	public override IEnumerator DoTargetPositionMovement() {
		enemyTargetPos = new GameObject ();
		enemyTargetPos.name = name + "_TargetPosition";
		enemyTargetPos.transform.position = transform.position;
		enemyTargetPos.transform.parent = transform.parent;
		if (!ConquestProgress.smoothMode && !forceSmooth) { //chunky movement
			StartCoroutine (EnemyFollowTarget_Chunky ());
		}
		while(triggered) {
			MatchHeight(enemyTargetPos);
			MovementAdditional ();
			if (ConquestProgress.smoothMode || forceSmooth) {
				StartCoroutine (EnemyFollowTarget_Smooth (transform.position, enemyTargetPos, movementDelay / Global_Vars.objectMoveModifier));
			}
			yield return new WaitForSeconds (movementDelay/Global_Vars.objectMoveModifier);
		}
	}

	void MatchHeight(GameObject moveObj) {
		// Each bound only blocks moving further out: a stored y above botScreen+maxY can still
		// move down, never up.
		if (storePos.y > playerShip.transform.position.y && storePos.y > botScreen+minY) {
			storePos.y-=(1*movementMultiplier);
		}
		if (storePos.y < playerShip.transform.position.y && storePos.y < botScreen+maxY) {
			storePos.y+=(1*movementMultiplier);
		}
		Vector3 movingPos = moveObj.transform.position;
		// Only y comes from storePos; x keeps accumulating on the target.
		movingPos.y = storePos.y;
		movingPos.x += xMovement;
		moveObj.transform.position = movingPos;
	}
}
