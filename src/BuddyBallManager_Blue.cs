/*
 * Manages two blue buddy balls for the ship. Start parks both on an offscreen marker, and the
 * upgrade methods move them to the flank positions, raise their bullet level and shorten the
 * firing delay. Fire shoots every owned ball at once. DisableElements and EnableElements hide or
 * show only the owned balls and block or allow firing.
 */
using UnityEngine;

public class BuddyBallManager_Blue : BuddyBall_Base
{
	GameObject buddyBall_A;
	GameObject buddyBall_B;
	bool gotBB_A;
	bool gotBB_B;
	
	GameObject buddyBall_A_FlankPos;
	GameObject buddyBall_B_FlankPos;
	
	GameObject buddyBall_OffScreenPos;
	public GameObject buddyBallProto;
	
	// member variables
	GameObject camMover;

	// Methods
	
	public override void Start ()
	{
		transform.parent = GameObject.Find("Ship").transform;
		camMover = GameObject.Find ("CameraMoveGroup");
		buddyBall_A_FlankPos = GameObject.Find("FlankPos_A");
		buddyBall_B_FlankPos = GameObject.Find("FlankPos_B");
		buddyBall_OffScreenPos = GameObject.Find("BuddyBallPosition_OffScreen");
		
		// Both balls exist from the start, parented to the camera group, so the upgrades only need
		// to retarget them.
		buddyBall_A = (GameObject)Instantiate(buddyBallProto,buddyBall_OffScreenPos.transform.position,buddyBallProto.transform.rotation);
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_A.transform.parent = camMover.transform;
		buddyBall_B = (GameObject)Instantiate(buddyBallProto,buddyBall_OffScreenPos.transform.position,buddyBallProto.transform.rotation);
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_B.transform.parent = camMover.transform;
		// Called after the balls exist, so base setup runs with them in place.
		base.Start();
	}

	public override void AddBuddyBall_1 ()
	{
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(buddyBall_A_FlankPos);
	}

	/// <summary>
	/// Calls the first upgrade so both balls are active. Each call halves fireLimiter again: 0.4
	/// becomes 0.2.
	/// </summary>
	public override void AddBuddyBall_2 ()
	{
		AddBuddyBall_1();
		gotBB_B = true;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(buddyBall_B_FlankPos);
		buddyBall_A.GetComponent<BuddyBall_Blue>().bulletLevel = 1;
		buddyBall_B.GetComponent<BuddyBall_Blue>().bulletLevel = 1;
		fireLimiter *= 0.5f;
	}
	
	/// <summary>
	/// Chains through both lower upgrades, then overrides their level 1 with level 2 and removes
	/// the firing delay altogether.
	/// </summary>
	public override void AddBuddyBall_Plus()
	{
		AddBuddyBall_2();
		buddyBall_A.GetComponent<BuddyBall_Blue>().bulletLevel = 2;
		buddyBall_B.GetComponent<BuddyBall_Blue>().bulletLevel = 2;
		fireLimiter = 0f;
	}

	public override void Fire ()
	{
		// allowFire stays cleared after a shot until something sets it again, such as
		// EnableElements.
		if (allowFire && enabled) {
			allowFire = false;
			if (gotBB_A) {
				buddyBall_A.GetComponent<BuddyBall_Blue>().Fire();
			}
			if (gotBB_B) {
				buddyBall_B.GetComponent<BuddyBall_Blue>().Fire();
			}
			StartCoroutine (DoFireCount ());
		}
	}
	
	// for now these are necessary to hide the buddyballs graphics:
	public override void DisableElements ()
	{
		base.DisableElements ();
		allowFire = false;
		// Unowned balls are skipped; they stay on the offscreen marker either way.
		if (gotBB_A) {
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;
		}
		if (gotBB_B) {
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	public override void EnableElements ()
	{
		base.EnableElements ();
		allowFire = true;
		if (gotBB_A) {
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
		}
		if (gotBB_B) {
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
