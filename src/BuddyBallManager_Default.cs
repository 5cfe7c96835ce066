/*
 * Keeps one buddy ball, created at the off-screen marker under the camera move group, and sends it
 * to a flank position when the first pickup arrives. The later pickups only change the inherited
 * fireLimiter. Fire, DisableElements and EnableElements touch the ball only once gotBB_A is set.
 */
using UnityEngine;

public class BuddyBallManager_Default : BuddyBall_Base {
	
	GameObject buddyBall_A;
	bool gotBB_A;
	
	GameObject buddyBall_A_FlankPos;
	GameObject buddyBall_OffScreenPos;
	
	public GameObject buddyBallProto;
	
	GameObject camMover;
	
	public override void Start () {
		
		// Start needs active objects named Ship, CameraMoveGroup and both position markers in the
		// scene.
		transform.parent = GameObject.Find("Ship").transform;
		
		camMover = GameObject.Find("CameraMoveGroup");
		
		//Flanking positions
		buddyBall_A_FlankPos = GameObject.Find("FlankPos_A");
		
		buddyBall_OffScreenPos = GameObject.Find("BuddyBallPosition_OffScreen");
		
		//Instantiate BBalls
		buddyBall_A = Instantiate (buddyBallProto, buddyBall_OffScreenPos.transform.position, buddyBallProto.transform.rotation )as GameObject;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = buddyBall_OffScreenPos;
		buddyBall_A.transform.parent = camMover.transform;
		
		//parent instantiates to the movegroup
		base.Start();
	}
	
	public override void AddBuddyBall_1()
	{	
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(buddyBall_A_FlankPos);
	}
	
	public override void AddBuddyBall_2()
	{
		// Halves fireLimiter on each call; AddBuddyBall_Plus sets it to 0 instead.
		fireLimiter *= 0.5f;
	}
	
	public override void AddBuddyBall_Plus()
	{
		fireLimiter = 0f;
	}
	
	//called from outside
	public override void Fire()
	{
		if(allowFire && enabled)
		{
			// Cleared before DoFireCount starts, so further calls do nothing until allowFire is
			// set back.
			allowFire = false;
			
			if(gotBB_A)
			{
				buddyBall_A.GetComponent<BuddyBall_Default>().Fire();
			}

			StartCoroutine(DoFireCount());
		}
	}
	
	
	public override void DisableElements()
	{
		base.DisableElements();
		allowFire = false;
		
		if(gotBB_A)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;
		}
	}
	
	public override void EnableElements()
	{
		base.EnableElements();
		allowFire = true;
		
		if(gotBB_A)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
		}
	}
}
