/*
 * Spawns three satellite balls off screen, parents them to the camera group, and gives each a fire
 * direction and a random movement delay. Power levels send them to flank positions: level 1 brings
 * A, and level 2 adds B and halves fireLimiter. The plus level adds C from the second prefab,
 * moves A and B to new slots and zeroes fireLimiter. Fire, DisableElements and EnableElements act
 * only on balls whose flag is set.
 */
using UnityEngine;

public class BuddyBallManager_Red : BuddyBall_Base 
{
	GameObject buddyBall_A;
	GameObject buddyBall_B;
	GameObject buddyBall_C;
	/// <summary>
	/// Each flag guards exactly one ball: A, B and C in turn.
	/// </summary>
	bool gotBB_A = false;
	bool gotBB_B = false;
	bool gotBB_C = false;

	public GameObject buddyBallProto;
	/// <summary>
	/// Prefab for ball C only; A and B come from buddyBallProto.
	/// </summary>
	public GameObject buddyBallProto_B;
	GameObject camMover;

	public override void Start()
	{

		transform.parent = GameObject.Find("Ship").transform;
		camMover = GameObject.Find ("CameraMoveGroup");

		// The off-screen marker is looked up by name each time; all three balls start there and
		// wait until triggered.
		buddyBall_A  = Instantiate (buddyBallProto, GameObject.Find ("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_A.GetComponent <Sattelite_movement_V2>().followObject = GameObject.Find ("BuddyBallPosition_OffScreen");
		// Delay is drawn within 0.02 of the prefab value read from A, e.g. 0.10 gives 0.08 to
		// 0.12.
		float del = buddyBall_A.GetComponent <Sattelite_movement_V2>().movementDelay;
		buddyBall_A.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		buddyBall_A.GetComponent <BuddyBall_Red>().fireDirection = 2;
		buddyBall_A.transform.parent = camMover.transform;

		buddyBall_B  = Instantiate (buddyBallProto, GameObject.Find ("BuddyBallPosition_OffScreen").transform.position, buddyBallProto.transform.rotation) as GameObject;
		buddyBall_B.GetComponent <Sattelite_movement_V2>().followObject = GameObject.Find ("BuddyBallPosition_OffScreen");
		buddyBall_B.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		buddyBall_B.GetComponent <BuddyBall_Red>().fireDirection = 1;
		buddyBall_B.transform.parent = camMover.transform;

		// The second prefab also needs a BuddyBall_Red component, since fireDirection and
		// bulletLevel are set through it.
		buddyBall_C  = Instantiate (buddyBallProto_B, GameObject.Find ("BuddyBallPosition_OffScreen").transform.position, buddyBallProto_B.transform.rotation) as GameObject;
		buddyBall_C.GetComponent <Sattelite_movement_V2>().followObject = GameObject.Find ("BuddyBallPosition_OffScreen");
		buddyBall_C.GetComponent <Sattelite_movement_V2>().movementDelay = Random.Range (del - 0.02f, del + 0.02f);
		buddyBall_C.GetComponent <BuddyBall_Red>().fireDirection = 3;
		buddyBall_C.transform.parent = camMover.transform;

		base.Start();
	}



	public override void AddBuddyBall_1 ()
	{
		gotBB_A = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find ("FlankPos_A2"));
	}
	public override void AddBuddyBall_2 ()
	{
		// Runs level 1 first, so a direct call still brings out A; each repeat call halves
		// fireLimiter again.
		AddBuddyBall_1();
		gotBB_B = true;
		buddyBall_B.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find ("FlankPos_A1"));
		buddyBall_A.GetComponent<BuddyBall_Red>().bulletLevel = 1;
		buddyBall_B.GetComponent<BuddyBall_Red>().bulletLevel = 1;
		fireLimiter *= 0.5f;

	}
	public override void AddBuddyBall_Plus ()
	{
		// Runs levels 1 and 2 first, so A and B are retargeted to the B positions after being
		// triggered to the A positions, and fireLimiter ends at 0 whatever halving came before.
		AddBuddyBall_2();
		gotBB_C = true;
		buddyBall_A.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find ("FlankPos_B2");
		buddyBall_B.GetComponent<Sattelite_movement_V2>().followObject = GameObject.Find ("FlankPos_B1");
		buddyBall_C.GetComponent<Sattelite_movement_V2>().TriggerSattelite(GameObject.Find ("FlankPos_B3"));

		buddyBall_A.GetComponent<BuddyBall_Red>().bulletLevel = 2;
		buddyBall_B.GetComponent<BuddyBall_Red>().bulletLevel = 2;
		buddyBall_C.GetComponent<BuddyBall_Red>().bulletLevel = 1;
		fireLimiter = 0;
	}

	public override void Fire ()
	{
		if(allowFire && this.enabled == true)
		{
			// Stays false until set true again, as EnableElements does, so one call fires at most
			// one volley.
			allowFire = false;

			if(gotBB_A == true)
			{
				buddyBall_A.GetComponent<BuddyBall_Red>().Fire();
			}
			if(gotBB_B == true)
			{
				buddyBall_B.GetComponent<BuddyBall_Red>().Fire();
			}
			if(gotBB_C == true)
			{
				buddyBall_C.GetComponent<BuddyBall_Red>().Fire();
			}

			StartCoroutine(DoFireCount());
		}
	}

	public override void DisableElements ()
	{
		base.DisableElements ();
		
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
