/*
 * Gives the ship up to three yellow orbs that trail behind it. Start creates three orbs parked at
 * an off-screen marker and a chain of trailNum trail markers. It then runs the base start-up,
 * which applies the starting level, and starts a coroutine that drags the markers along the ship's
 * past positions. Each level call sends orbs to fixed trail slots, so the slots act as a delayed
 * path for the orbs to follow. Fire triggers only the orbs already gained, then waits out the base
 * cooldown.
 */
using UnityEngine;
using System.Collections;

public class BuddyBallManager_Yellow : BuddyBall_Base {
	GameObject ship;
	public GameObject[] shipTrail;
	public int trailNum;
	public GameObject trailPrefab;
	Vector3 oldTrailPos;
	
	public GameObject buddyBallProto;
	GameObject buddyBall_A;
	GameObject buddyBall_B;
	GameObject buddyBall_C;

	/// <summary>
	/// These flags record which orbs are active; Fire, DisableElements and EnableElements act only
	/// on flagged orbs.
	/// </summary>
	bool gotBB_A, gotBB_B, gotBB_C;

	// Use this for initialization
	public override void Start () {
		ship = GameObject.Find("Ship");
		shipTrail = new GameObject[trailNum];
		this.transform.parent = GameObject.Find("Ship").transform;

		//spawn buddyballs for later
		buddyBall_A = Instantiate(buddyBallProto, GameObject.Find("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("BuddyBallPosition_OffScreen");
		buddyBall_A.transform.parent = GameObject.Find("CameraMoveGroup").transform;
		
		buddyBall_B = Instantiate(buddyBallProto, GameObject.Find("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("BuddyBallPosition_OffScreen");
		buddyBall_B.transform.parent = GameObject.Find("CameraMoveGroup").transform;
		
		buddyBall_C = Instantiate(buddyBallProto, GameObject.Find("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_C.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("BuddyBallPosition_OffScreen");
		buddyBall_C.transform.parent = GameObject.Find("CameraMoveGroup").transform;
		
		//spawn trail
		for(int a = 0; a < trailNum; a++) {
			shipTrail[a] = Instantiate(trailPrefab, this.transform.position, trailPrefab.transform.rotation) as GameObject;
			// The pieces share the ship's parent, so their localPosition is in the same space as
			// the ship's localPosition that UpdateTrail copies.
			shipTrail[a].transform.parent = ship.transform.parent;
		}

		// This must come after the orbs and trail exist, because the base start-up can call the
		// AddBuddyBall methods, which index both.
		base.Start();
		StartCoroutine(UpdateTrail());
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	IEnumerator UpdateTrail () {
		while(true) {
			// Every 0.1 seconds, and only if the ship has moved, each piece takes the position of
			// the piece before it. Piece 0 takes the ship's previous sample, so piece k lags the
			// ship by about k+1 samples.
			if(oldTrailPos != ship.transform.localPosition) {
				//BACKWARD LOOP - NUMBER IS NUMBER OF TRAIL SPOTS
				int i = trailNum - 1;
				while(i > 0) {
					shipTrail[i].transform.localPosition = shipTrail[i-1].transform.localPosition;
					i--;
				}
				
				//SET FIRST TRAIL PIECE TO WHERE THE SHIP - USE OLD POSITION BECAUSE THIS FIXES THE LAG BEHIND THE SHIP SOMEHOW!
				shipTrail[0].transform.localPosition = oldTrailPos;
				
				oldTrailPos = ship.transform.localPosition;
			}
			yield return new WaitForSeconds(0.100f);
		}
	}
	
	public override void AddBuddyBall_1() {
		gotBB_A = true;
		
		// Orb A follows slot 2, so trailNum must be at least 3.
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(shipTrail[2]);
	}
	
	public override void AddBuddyBall_2() {
		// Level 2 replays level 1 first. It then moves A back to slot 3 and brings B in at slot 6,
		// so trailNum must be at least 7.
		AddBuddyBall_1();
		
		gotBB_B = true;
		
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = shipTrail[3];
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(shipTrail[6]);
		
		buddyBall_A.GetComponent<BuddyBall_Yellow>().bulletLevel = 1;
	}
	
	public override void AddBuddyBall_Plus() {
		// Through the nested calls, A moves from slot 2 to 3 to 4, B from 6 to 8, and C joins at
		// 12, so trailNum must be at least 13. C keeps its prefab bullet level.
		AddBuddyBall_2();
		
		gotBB_C = true;
		
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = shipTrail[4];
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = shipTrail[8];
		buddyBall_C.GetComponent<Sattelite_movement_V2>().TriggerSattelite(shipTrail[12]);
		
		buddyBall_A.GetComponent<BuddyBall_Yellow>().bulletLevel = 2;
		buddyBall_B.GetComponent<BuddyBall_Yellow>().bulletLevel = 1;
	}
	
	public override void Fire() {
		
		//fire all available buddyballs only if colliders are active
		if(allowFire && this.enabled) {
			// allowFire is cleared here and set again by DoFireCount after fireLimiter seconds, so
			// any call in between does nothing.
			allowFire = false;
			
			if(gotBB_A) buddyBall_A.GetComponent<BuddyBall_Yellow>().Fire();
			if(gotBB_B) buddyBall_B.GetComponent<BuddyBall_Yellow>().Fire();
			if(gotBB_C) buddyBall_C.GetComponent<BuddyBall_Yellow>().Fire();

			StartCoroutine(DoFireCount());
		}
	}
	
	public override void DisableElements() {
		base.DisableElements();
		
		allowFire = false;
		
		if(gotBB_A) {
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;
		}
		
		if(gotBB_B) {
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
		}
		
		if(gotBB_C) {
			buddyBall_C.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_C.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public override void EnableElements() {
		base.EnableElements();
		
		allowFire = true;
		
		if(gotBB_A) {
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
		}
		
		if(gotBB_B) {
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
		}
		
		if(gotBB_C) {
			buddyBall_C.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_C.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
