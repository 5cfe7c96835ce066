/*
 * Fires a shot toward the Ship, snapped to one of eight directions. It then moves the shot in
 * fixed steps until it leaves the 256 by 192 play area. Start picks the direction once and starts
 * the stepping coroutine. Update only checks the bounds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BasicEnemy_Bullet : MonoBehaviour {

	public Vector2 movementDirection;
	bool freezeBullet;
	public int movementMultiplier = 8;
	public float movementDelay = 0.05f;
	Vector2[] bulletDirection;
	Vector2 bulletVector;
	// Use this for initialization
	void Start () {
		// Slots form a 3x3 grid read row by row from the top left, as 1-2-3, 4-6, 7-8-9; slots 0
		// and 5 stay unset.
		bulletDirection = new Vector2[10];
		bulletDirection[1] = new Vector2 (-1,1);
		bulletDirection[2] = new Vector2 (0,1);
		bulletDirection[3] = new Vector2 (1,1);
		bulletDirection[4] = new Vector2 (-1,0);
		bulletDirection[6] = new Vector2 (1,0);
		bulletDirection[7] = new Vector2 (-1,-1);
		bulletDirection[8] = new Vector2 (0,-1);
		bulletDirection[9] = new Vector2 (1,-1);
		//calculate bullet reference angle
		GameObject referenceObject = GameObject.Find("Ship");
		Vector3 relativePos = referenceObject.transform.position - transform.position;
		// The offset to the ship is taken in the Ship's local space, so Atan2 gives an angle in
		// (-180, 180] relative to the ship's axes.
		relativePos = referenceObject.transform.InverseTransformDirection(relativePos);
		float angle = Mathf.Atan2(relativePos.y, relativePos.x) * Mathf.Rad2Deg;
		// Each branch covers one 45-degree sector around a grid direction. For example, a ship
		// straight above gives 90, which is in (67.5, 112.5], so the shot uses slot 2, (0,1).
		if (angle <= -157.5 || angle > 157.5) {
			bulletVector = bulletDirection[4];
		}
		if (angle <= 157.5 && angle > 112.5) {
			bulletVector = bulletDirection[1]; 
		}
		if (angle <= 112.5 && angle > 67.5) {
			bulletVector = bulletDirection[2]; 
		}
		if (angle <= 67.5 && angle > 22.5) {
			bulletVector = bulletDirection[3]; 
		}
		if (angle <= 22.5 && angle >= -22.5) {
			bulletVector = bulletDirection[6]; 
		}
		if (angle >= -157.5 && angle < -112.5) {
			bulletVector = bulletDirection[7]; 
		}
		if (angle >= -112.5 && angle < -67.5) {
			bulletVector = bulletDirection[8]; 
		}
		if (angle >= -67.5 && angle < -22.5) {
			bulletVector = bulletDirection[9]; 
		}
		StartCoroutine(BulletMovement());
	}

	void Update() {
		Vector3 pos = gameObject.transform.position;
		if (pos.x > 256f || pos.x < 0 || pos.y > 192 || pos.y < 0) {
			Destroy(gameObject);
		}
	}
	
	IEnumerator BulletMovement() {
		while (!freezeBullet) {
			Vector3 pos = gameObject.transform.position;
			// Diagonal vectors are not normalised, so a diagonal step covers about 1.41 times the
			// distance of a straight one.
			pos+=(Vector3)bulletVector*movementMultiplier;
			gameObject.transform.position = pos;
			// At the defaults, with a modifier of 1, the shot moves 8 units every 0.05 s, which is
			// 160 units per second on a straight axis.
			yield return new WaitForSeconds(movementDelay/Global_Vars.objectMoveModifier);
		}
	}
}
