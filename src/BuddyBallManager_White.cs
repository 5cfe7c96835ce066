/*
 * Spawns three balls off screen with their colliders off, and gives each a reference to this
 * manager and an angle offset. A coroutine rotates the manager, parented to the ship, by
 * rotationStep every rotationDelay seconds. Power levels send the balls to target positions and
 * enable their colliders: level 1 brings A, and level 2 adds B at the opposite angle. The plus
 * level adds C, moves A and B to new targets and sets B's offset to 240, so the three sit 120
 * degrees apart. Fire and the enable toggles act only on acquired balls.
 */
using UnityEngine;
using System.Collections;

public class BuddyBallManager_White : BuddyBall_Base 
{
	GameObject ship;
	GameObject buddyBall_A;
	GameObject buddyBall_B;
	GameObject buddyBall_C;
	bool gotBB_A = false;
	bool gotBB_B = false;
	bool gotBB_C = false;

	GameObject buddyBall_OffScreenPos;
	public GameObject buddyBallProto;
	GameObject camMover;
	public float rotationStep = 1;

	/// <summary>
	/// Read by DoRotation each tick; Start shrinks it before the coroutine begins.
	/// </summary>
	float rotationDelay = 0.03f;
	public override void Start()
	{
		// In smooth mode the rotation ticks eight times as often, e.g. 0.03 s becomes 0.00375 s,
		// with an eighth of the step per tick.
		if(ConquestProgress.smoothMode) {rotationDelay /=8;}
		ship = GameObject.Find ("Ship");
		transform.parent = ship.transform;
		camMover = GameObject.Find ("CameraMoveGroup");

		buddyBall_OffScreenPos = GameObject.Find ("BuddyBallPosition_OffScreen");

		buddyBall_A  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_A.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		// The collider stays off until the matching AddBuddyBall call, so an unacquired ball
		// waiting off screen has no collisions.
		buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;
		buddyBall_A.transform.parent = camMover.transform;
		// Every ball points at this manager, whose rotation DoRotation drives.
		buddyBall_A.GetComponent<BuddyBall_White>().realPos = gameObject;
		buddyBall_A.GetComponent<BuddyBall_White>().angleOffset = 0;

		buddyBall_B  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_B.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
		buddyBall_B.transform.parent = camMover.transform;
		buddyBall_B.GetComponent<BuddyBall_White>().realPos = gameObject;
		// Opposite A while only two balls are out; AddBuddyBall_Plus moves it to 240.
		buddyBall_B.GetComponent<BuddyBall_White>().angleOffset = 180;

		buddyBall_C  = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_C.GetComponent <Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_C.GetComponent<BoxCollider2D>().enabled = false;
		buddyBall_C.transform.parent = camMover.transform;
		buddyBall_C.GetComponent<BuddyBall_White>().realPos = gameObject;
		buddyBall_C.GetComponent<BuddyBall_White>().angleOffset = 120;

		// Started before base.Start and never stopped here.
		StartCoroutine(DoRotation());
		base.Start();
	}

	private IEnumerator DoRotation ()
	{
		while(true)
		{
			// Speeds up as levels are added: step 1, then 1.5, then 2 degrees per tick (an eighth of that in smooth mode).
			transform.Rotate(0, 0, ConquestProgress.smoothMode ? rotationStep / 8 : rotationStep);
			yield return new WaitForSeconds(rotationDelay);
		}
	}

	void Update ()
	{
	}


	public override void AddBuddyBall_1 ()
	{
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find ("BB_TargetPos_A"));
		buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
	}
	public override void AddBuddyBall_2 ()
	{
		// Runs level 1 first; each repeat call halves fireLimiter again.
		AddBuddyBall_1();
		gotBB_B = true;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find ("BB_TargetPos_B"));
		buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;

		buddyBall_A.GetComponent<BuddyBall_White>().bulletLevel = 1;
		buddyBall_B.GetComponent<BuddyBall_White>().bulletLevel = 1;
		fireLimiter *=0.5f;
		rotationStep = 1.5f;

	}
	public override void AddBuddyBall_Plus ()
	{
		AddBuddyBall_2();
		gotBB_C = true;

		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find ("BB_TargetPos_A2");
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find ("BB_TargetPos_B2");
		// With C at 120, this spaces the three balls evenly at 0, 120 and 240 degrees.
		buddyBall_B.GetComponent<BuddyBall_White>().angleOffset = 240;
		buddyBall_C.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find ("BB_TargetPos_C2"));
		buddyBall_C.GetComponent<BoxCollider2D>().enabled = true;
		fireLimiter = 0;
		rotationStep = 2f;
	}

	public override void Fire ()
	{
		if(allowFire && this.enabled == true)
		{
			// Blocks further volleys until allowFire is set true again, as EnableElements does.
			allowFire = false;

			if(gotBB_A == true)
			{
				buddyBall_A.GetComponent<BuddyBall_White>().Fire();
			}
			if(gotBB_B == true)
			{
				buddyBall_B.GetComponent<BuddyBall_White>().Fire();
			}
			if(gotBB_C == true)
			{
				buddyBall_C.GetComponent<BuddyBall_White>().Fire();
			}

			// Runs only when a shot was fired.
			StartCoroutine("DoFireCount");
		}
	}

	public override void DisableElements ()
	{
		base.DisableElements ();
		
		// Colliders turned off here come back only for acquired balls, in EnableElements.
		allowFire = false;
		if(gotBB_A == true)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;

		}
		if(gotBB_B == true)
		{
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
		}
		if(gotBB_C == true)
		{
			buddyBall_C.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_C.GetComponent<BoxCollider2D>().enabled = false;
		}
	}

	public override void EnableElements ()
	{
		base.EnableElements ();
		
		allowFire = true;
		if(gotBB_A == true)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;

		}
		if(gotBB_B == true)
		{
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
		}
		if(gotBB_C == true)
		{
			buddyBall_C.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_C.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
