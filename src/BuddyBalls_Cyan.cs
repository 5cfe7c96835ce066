/*
 * Manages two cyan orbs that fly in from an off-screen marker to fixed flank markers. Start finds
 * the markers and creates both orbs under the camera group before running the base start-up,
 * because that start-up may call the add hooks below. Level 2 adds orb B, raises both orbs to
 * bullet level 1 and halves the fire delay; the plus level only removes the delay. Fire triggers
 * the gained orbs and restarts the base cooldown.
 */
using UnityEngine;

public class BuddyBalls_Cyan : BuddyBall_Base {

	GameObject buddyBall_A, buddyBall_B;
	bool gotBB_A, gotBB_B;
	
	GameObject buddyBall_A_FlankPos, buddyBall_B_FlankPos, buddyBall_OffScreenPos;
	public GameObject buddyBallProto;
	
	GameObject camMover;
	
	// Use this for initialization
	public override void Start () {
		camMover = GameObject.Find("CameraMoveGroup");
		
		buddyBall_A_FlankPos = GameObject.Find("BuddyBallPosition_A");
		buddyBall_B_FlankPos = GameObject.Find("BuddyBallPosition_B");
		buddyBall_OffScreenPos = GameObject.Find("BuddyBallPosition_OffScreen");
		
		buddyBall_A = Instantiate(buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_A.transform.parent = camMover.transform;
		
		buddyBall_B = Instantiate(buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_B.transform.parent = camMover.transform;
		
		base.Start();
	}
	
	public override void AddBuddyBall_1() {
		gotBB_A = true;
		
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(buddyBall_A_FlankPos);
	}
	
	public override void AddBuddyBall_2() {
		// Like the Yellow manager, level 2 brings in orb A too when it is not already active.
		if(!gotBB_A) AddBuddyBall_1();
		gotBB_B = true;
		
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(buddyBall_B_FlankPos);

		buddyBall_A.GetComponent<BuddyBall>().bulletLevel = 1;
		buddyBall_B.GetComponent<BuddyBall>().bulletLevel = 1;
		
		// Each call halves the delay again: 0.4 becomes 0.2, then 0.1.
		fireLimiter *= 0.5f;
	}
	
	public override void AddBuddyBall_Plus() {
		// With no delay, DoFireCount restores allowFire after a zero-length wait, which still
		// resumes no sooner than the next frame.
		fireLimiter = 0.0f;
	}
	
	public override void Fire() {
		
		//fire all available buddyballs
		if(allowFire) {
			// allowFire stays cleared until DoFireCount sets it again; DisableElements also clears
			// it and EnableElements sets it.
			allowFire = false;
			
			if(gotBB_A) buddyBall_A.GetComponent<BuddyBall>().Fire();
			if(gotBB_B) buddyBall_B.GetComponent<BuddyBall>().Fire();
			
			StartCoroutine(DoFireCount());
		}
	}
	
	public override void DisableElements() {
		base.DisableElements();
		
		allowFire = false;
		
		// Only gained orbs are hidden and lose collisions.
		if(gotBB_A) {
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;
		}
		
		if(gotBB_B) {
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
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
	}
}
