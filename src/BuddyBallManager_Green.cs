/*
 * Runs two buddy balls that follow named flank markers and swap sides on a timer. Start creates
 * both at the off-screen marker with slightly different movement delays and starts SwitchFlankPos.
 * The AddBuddyBall methods activate one or both balls and raise their trail length, bullet level
 * and fire direction. The gotBB flags are the shared state: SwitchFlankPos, Fire, DisableElements
 * and EnableElements act only on balls that have been activated.
 */
using UnityEngine;
using System.Collections;

public class BuddyBallManager_Green : BuddyBall_Base {
	
	GameObject buddyBall_A;
	GameObject buddyBall_B;
	
	bool gotBB_A;
	bool gotBB_B;
	bool gotBB_C;
	
	public GameObject buddyBallProto;
	
	GameObject camMover;
	
	/// <summary>
	/// Seconds each ball spends on one flank marker before swapping; 4 until AddBuddyBall_Plus sets
	/// 2.
	/// </summary>
	float crossTime = 4f;
	
	public override void Start () {
		
		transform.parent = GameObject.Find("Ship").transform;
		
		camMover = GameObject.Find("CameraMoveGroup");
		
		//Instantiate BBalls
		buddyBall_A = Instantiate (buddyBallProto, GameObject.Find("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation )as GameObject;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("BuddyBallPosition_OffScreen");
		
		// Both balls get a delay within 0.02 of the prefab value read from A, so they drift apart
		// slightly instead of moving in lockstep. Example: a value of 0.1 gives each ball a delay
		// between 0.08 and 0.12.
		float moveDelay = buddyBall_A.GetComponent<Sattelite_movement_V2>().movementDelay;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().movementDelay = Random.Range((moveDelay - 0.02f),(moveDelay + 0.02f));
		// Each ball gets its own fireDirection, 1 for A and 2 for B, until AddBuddyBall_Plus sets
		// both to 3.
		buddyBall_A.GetComponent<BuddyBall_Green>().fireDirection = 1;
		buddyBall_A.transform.parent = camMover.transform;
		
		buddyBall_B = Instantiate (buddyBallProto, GameObject.Find("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation )as GameObject;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("BuddyBallPosition_OffScreen");
		buddyBall_B.GetComponent<Sattelite_movement_V2>().movementDelay = Random.Range((moveDelay - 0.02f),(moveDelay + 0.02f));
		buddyBall_B.GetComponent<BuddyBall_Green>().fireDirection = 2;
		buddyBall_B.transform.parent = camMover.transform;

		// Started before any ball is active; until a gotBB flag is set, each pass only waits.
		StartCoroutine(SwitchFlankPos());
		
		//parent instantiates to the movegroup
		base.Start();
	}
	
	public override void AddBuddyBall_1()
	{
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find("FlankPos_A1"));
		buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
		buddyBall_A.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(true);
	}
	
	public override void AddBuddyBall_2()
	{
		// Repeats level 1's setup for A, so this level works whether or not AddBuddyBall_1 ran
		// first, then adds B on the other marker.
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find("FlankPos_A1"));
		buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
		buddyBall_A.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(true);
		
		gotBB_B = true;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find("FlankPos_A2"));
		buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
		buddyBall_B.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(true);
		
		// Each level's AddTrail replaces the trail an earlier level built with one of its own length.
		buddyBall_A.GetComponent<BuddyBall_Green>().AddTrail(4);
		buddyBall_B.GetComponent<BuddyBall_Green>().AddTrail(4);
		
		buddyBall_A.GetComponent<BuddyBall_Green>().bulletLevel = 1;
		buddyBall_B.GetComponent<BuddyBall_Green>().bulletLevel = 1;
		
		fireLimiter *= 0.5f;
	}
	
	public override void AddBuddyBall_Plus()
	{
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find("FlankPos_A1"));
		buddyBall_A.GetComponent<BoxCollider2D>().enabled = true;
		
		gotBB_B = true;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find("FlankPos_A2"));
		buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
		
		gotBB_C = true;

		buddyBall_A.GetComponent<BuddyBall_Green>().bulletLevel = 2;
		buddyBall_B.GetComponent<BuddyBall_Green>().bulletLevel = 2;
		
		buddyBall_A.GetComponent<BuddyBall_Green>().AddTrail(6);
		buddyBall_B.GetComponent<BuddyBall_Green>().AddTrail(6);
		
		buddyBall_A.GetComponent<BuddyBall_Green>().fireDirection = 3;
		buddyBall_B.GetComponent<BuddyBall_Green>().fireDirection = 3;
		
		fireLimiter = 0f;
		// Halves the swap period. SwitchFlankPos reads crossTime at each wait, so the change
		// applies from its next wait.
		crossTime = 2f;
	}
	
	//called from outside
	public override void Fire()
	{
		if(allowFire && enabled)
		{
			allowFire = false;
			// Every active ball fires on the same call.
			if(gotBB_A)
			{
				buddyBall_A.GetComponent<BuddyBall_Green>().Fire();
			}
			if(gotBB_B)
			{
				buddyBall_B.GetComponent<BuddyBall_Green>().Fire();
			}
			
			StartCoroutine(DoFireCount());
		}
	}
	
	
	public override void DisableElements()
	{
		base.DisableElements();
		// Hides the sprite, collider and trail of each activated ball after the base call runs.
		allowFire = false;
		
		if(gotBB_A)
		{
			buddyBall_A.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_A.GetComponent<BoxCollider2D>().enabled = false;
			buddyBall_A.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(false);
		}
		if(gotBB_B)
		{
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = false;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = false;
			buddyBall_B.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(false);
		}
		if(gotBB_C)
		{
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
			buddyBall_A.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(true);
		}
		if(gotBB_B)
		{
			buddyBall_B.GetComponent<SpriteRenderer>().enabled = true;
			buddyBall_B.GetComponent<BoxCollider2D>().enabled = true;
			buddyBall_B.GetComponent<BuddyBall_Green>().ToggleTrailVisiblity(true);
		}
		if(gotBB_C)
		{
		}
	}
	
	/// <summary>
	/// Swaps the two balls between FlankPos_A1 and FlankPos_A2 every crossTime seconds, looking the
	/// markers up by name on each swap. Example: with crossTime 4, A follows A1 for 4 s and then A2
	/// for 4 s while B does the opposite. That is an 8 s cycle, which becomes 4 s after
	/// AddBuddyBall_Plus.
	/// </summary>
	IEnumerator SwitchFlankPos()
	{
		while(true){
			
			if(gotBB_A == true)
			{
				buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("FlankPos_A1");
			}
			
			if(gotBB_B == true)
			{
				buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("FlankPos_A2");
			}
			yield return new WaitForSeconds(crossTime);
				
			if(gotBB_A == true)
			{
				buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("FlankPos_A2");
			}
			
			if(gotBB_B == true)
			{
				buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find("FlankPos_A1");
			}
			
			yield return new WaitForSeconds(crossTime);
			
		}
	}
}
