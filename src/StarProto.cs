using UnityEngine;
using System.Collections;
using System.Collections.Generic;


//
// StarProto
//
// Used by prefab STARPROTO

public class StarProto : MonoBehaviour {
	// Stored starField	
	GameObject starField;
	
	// Main camera...
	GameObject camMover;
	
	/// <summary>
	/// Each step moves the star this many units left.
	/// </summary>
	public int movementMultiplier = 8;
	/// <summary>
	/// Set by StarField before Start runs, so the first wait uses the field's value.
	/// </summary>
	public float movementDelay = 0.05F;
	
	// keeps the star moving while true
	bool triggered = true;
	
	/// <summary>
	/// Empty Awake.
	/// </summary>
	void Awake() {

	}
	
	/// <summary>
	/// The coroutine starts before camMover is found, but the first step is before any yield and
	/// doesn't read camMover.
	/// </summary>
	void Start () {
	
		// The star field game object is a parent (originator) of all the future objects of this class!
		starField = GameObject.Find ("StarField");
		
		// 
		// Starts to move it!
		StartCoroutine ( StarMovement () );
		
		// Find the camera mover
		camMover = GameObject.Find ("CameraMoveGroup");
	}
	
	/// <summary>
	/// Removes the star 144 units (16 * 9) left of the camera centre and decrements StarField's
	/// count so it can refill.
	/// </summary>
	void Update() {
		// Check if we're off to the left...
		// calculation uses half the screen width + the overshoot for safety/smoothness
		if (transform.position.x <= camMover.transform.position.x - 16*9) {
			// decrement the count in StarField
			starField.GetComponent<StarField>().activeStars--;
			
			// Destroy itself
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Runs until the star is destroyed, stepping movementMultiplier units left every movementDelay
	/// seconds.
	/// </summary>
	public virtual IEnumerator StarMovement() {
		while (triggered) {
			// Pinning z to 0 keeps stars on the same plane.
			Vector3 pos = gameObject.transform.position;
		
			// move left by the movement multiplier
			pos.x -= 1 * movementMultiplier;
			// lock at z = 0 - sorts out any movement vs plane issues...
			pos.z = 0;
		
			// States new position...
			gameObject.transform.position = pos;
		
			// Stops the the machine for a beat and fires it again...
			yield return new WaitForSeconds(movementDelay);
		}
	}
}
