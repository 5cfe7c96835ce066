/*
 * Drives a player missile along a scripted table of moves. It parents itself to the camera group
 * and starts only if spawned inside the 256×192 view; otherwise it is removed. After two frames of
 * setup it steps through the table on a timed coroutine, either moving itself or, in smooth mode,
 * moving a reference object that it chases. Each step also counts down to a secondary action and
 * to the jet, turns the sprite one eighth toward the travel direction, and places the jet behind
 * it. Update destroys the missile at the kill borders, but only after it has been seen on screen
 * once triggered.
 */
using UnityEngine;
using System.Collections;

public class P_Missile_Base : P_Missile_Root 
{
	[Header("Basic Setup")]
	[Space(8)]
	public GameObject PROGRESS_PERMANENT;

	[Space(8)]
	[Header("Movement")]
	Vector3 [] movePatternTableVectorValues;

	/// <summary>
	/// Values 1–8 run clockwise from Up and match the indices of dirs; x_1 to x_20 are read as the
	/// repeat count of the entry before them.
	/// </summary>
	public enum MoveOpts
	{
		Static, //=0
		Up, //=1
		UpRight,
		Right,
		DownRight,
		Down,
		DownLeft,
		Left,
		UpLeft,
		x_1,
		x_2,
		x_3,
		x_4,
		x_5,
		x_6,
		x_7,
		x_8,
		x_9,
		x_10,
		x_11,
		x_12,
		x_13,
		x_14,
		x_15,
		x_16,
		x_17,
		x_18,
		x_19,
		x_20
	}
	/// <summary>
	/// Stepped through by MoveObjectAccordingToTable; e.g. { Right, x_3, Up } moves right three
	/// times, then up once, then wraps to loopBackTo.
	/// </summary>
	public MoveOpts [] movePatternTable;
	/// <summary>
	/// Index the table restarts from once advancing runs past the end, including an advance of two
	/// that overshoots it.
	/// </summary>
	public int loopBackTo;

	public int movementTableIndex;
	/// <summary>
	/// Steps left before the current direction is done; set from a following count code and counted
	/// down once per step.
	/// </summary>
	int repeatMoveCounter;
	Vector3 repeatMoveVector;

	/// <summary>
	/// Seconds between table steps; smooth mode also derives its chase interval from it.
	/// </summary>
	public float movementDelay = 0.05f;
	[Header("Movement speed")]
	[Space(8)]
	public int movementMultiplier;

	Vector3 moveVector;

	/// <summary>
	/// Delay for TriggeredAfterTime, divided there by Global_Vars.objectMoveModifier.
	/// </summary>
	public float triggerTime;

	/// <summary>
	/// Moves WaitingToTrigger → Triggered (set by DoTriggerMissile) → EnteredPlayArea (set by
	/// Update once on screen); Update checks the kill borders only in the last state.
	/// </summary>
	public enum StIndx
	{
		WaitingToTrigger,
		Triggered,
		EnteredPlayArea
	}
	public StIndx stateIndex;

	public GameObject camMover;


	[Space(8)]
	[Header("Kill Borders")]
	public float offScreenKillLeft = -64; 
	public float offScreenKillRight = 64;
	public float offScreenKillTop = 64;
	public float offScreenKillBottom = -64;

	void Awake()
	{
		PROGRESS_PERMANENT = GameObject.Find ("PROGRESS_PERMANENT");

		camMover = GameObject.Find ("CameraMoveGroup");

		// Parenting carries the missile along with whatever moves the camera group, so table steps
		// add to that motion.
		this.transform.parent = camMover.transform;

	}

	public Vector3 prevPos;
	public Vector3 prevMove;
	public Vector3[] dirs;

	public virtual void Start () 
	{
		// 29 entries in MoveOpts order: index 0, the eight directions at 1–8, whose z holds their
		// own code number, and the twenty counts at 9–28.
		movePatternTableVectorValues = new Vector3[29];

		//Starting vector values
		movePatternTableVectorValues [0] = new Vector3 (0, 0, 0);


		//Single step vector values							//repeats for 0 times
		movePatternTableVectorValues [(int)MoveOpts.Up] = new Vector3 (0, 1, 1);
		movePatternTableVectorValues [(int)MoveOpts.UpRight] = new Vector3 (1, 1, 2);
		movePatternTableVectorValues [(int)MoveOpts.Right] = new Vector3 (1, 0, 3);
		movePatternTableVectorValues [(int)MoveOpts.DownRight] = new Vector3 (1, -1, 4);
		movePatternTableVectorValues [(int)MoveOpts.Down] = new Vector3 (0, -1, 5);
		movePatternTableVectorValues [(int)MoveOpts.DownLeft] = new Vector3 (-1, -1, 6);
		movePatternTableVectorValues [(int)MoveOpts.Left] = new Vector3 (-1, 0, 7);
		movePatternTableVectorValues [(int)MoveOpts.UpLeft] = new Vector3 (-1, 1, 8);


		//Multi-step vector values							//repeats for __ times
		movePatternTableVectorValues [(int)MoveOpts.x_1] = new  Vector3 (1, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_2] = new  Vector3 (2, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_3] = new  Vector3 (3, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_4] = new  Vector3 (4, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_5] = new  Vector3 (5, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_6] = new  Vector3 (6, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_7] = new  Vector3 (7, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_8] = new  Vector3 (8, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_9] = new  Vector3 (9, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_10] = new Vector3 (10, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_11] = new Vector3 (11, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_12] = new Vector3 (12, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_13] = new Vector3 (13, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_14] = new Vector3 (14, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_15] = new Vector3 (15, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_16] = new Vector3 (16, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_17] = new Vector3 (17, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_18] = new Vector3 (18, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_19] = new Vector3 (19, 0, 0);
		movePatternTableVectorValues [(int)MoveOpts.x_20] = new Vector3 (20, 0, 0);


		// Same order as MoveOpts 1–8 but with z of 0; used to match rounded headings and to place
		// the jet.
		dirs = new Vector3[9];
		dirs[0] = new Vector3(0,0,0);
		dirs[1] = new Vector3(0,1,0);
		dirs[2] = new Vector3(1,1,0);
		dirs[3] = new Vector3(1,0,0);
		dirs[4] = new Vector3(1,-1,0);
		dirs[5] = new Vector3(0,-1,0);
		dirs[6] = new Vector3(-1,-1,0);
		dirs[7] = new Vector3(-1,0,0);
		dirs[8] = new Vector3(-1,1,0);


		stateIndex = StIndx.WaitingToTrigger;



		// A missile spawned outside the view is removed at once with no explosion.
		if( IsOnScreen() )
		{
			TriggerEnemy();
		}
		else
		{
			DiscreteDestroy();
		}

	}

	public virtual void Update()
	{
		// The kill-border test is armed only after the missile has been seen inside the view while
		// Triggered.
		if( stateIndex == StIndx.Triggered && IsOnScreen() )
		{
			stateIndex = StIndx.EnteredPlayArea;
		}
		if( stateIndex == StIndx.EnteredPlayArea && camMover.GetComponent<CameraMover>().IsOffScreen( this.gameObject, 
			offScreenKillLeft, offScreenKillRight, offScreenKillTop, offScreenKillBottom ) 
		  )
		{
			DiscreteDestroy();
		}

	}

	/// <summary>
	/// Tests against a box centred on the camera group with strict comparisons, so a position
	/// exactly on an edge counts as off screen.
	/// </summary>
	bool IsOnScreen()
	{

		float leftEdge = camMover.transform.position.x - 128; //256 screen width total
		float rightEdge = camMover.transform.position.x + 128;
		float topEdge = camMover.transform.position.y + 96; //192 screen height total
		float bottomEdge = camMover.transform.position.y - 96;

		Vector3 selfPos = this.transform.position;

		if( selfPos.x < rightEdge && selfPos.x > leftEdge && selfPos.y < topEdge && selfPos.y > bottomEdge )
		{
			return true;
		}
		else
		{
			return false;
		}
			
	}

	public virtual void TriggerEnemy()
	{
		StartCoroutine( DoTriggerMissile() );
	}

	/// <summary>
	/// The collider is on for a frame while justSpawned is still true, giving a WaterZone overlap
	/// at spawn the chance to swap in the water material in P_Missile_Root before the flag is
	/// cleared.
	/// </summary>
	IEnumerator DoTriggerMissile()
	{
		
		this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		yield return 0;
		this.justSpawned = false;
		yield return 0;
		// prevPos is taken only after the setup frames, and the sprite appears at the same time.
		this.prevPos = this.transform.position;
		this.gameObject.GetComponent<SpriteRenderer>().enabled = true;

		stateIndex = StIndx.Triggered;
	
		// smoothMode picks which loop drives the table; both are started by name.
		if( ConquestProgress.smoothMode )
		{
			StartCoroutine("SmoothEnemyMovement");
		}
		else
		{
			StartCoroutine("EnemyMovement");
		}
			
	}

	/// <summary>
	/// Moves the missile itself one table step every movementDelay seconds until it is destroyed.
	/// </summary>
	public virtual IEnumerator EnemyMovement()
	{
		
		while(true)
		{
			MoveObjectAccordingToTable( this.gameObject );

			yield return new WaitForSeconds( movementDelay );
		}

	}
		


	/// <summary>
	/// Moves a bare reference object along the table instead, and starts a second loop that pulls
	/// the visible missile toward it; the reference object shares the camera-group parent and is
	/// destroyed with the missile by P_Missile_Root.
	/// </summary>
	public virtual IEnumerator SmoothEnemyMovement()
	{
		rp = new GameObject();
		rp.name = base.name + " RP";
		rp.transform.position = this.transform.position;
		rp.transform.parent = this.transform.parent;
		StartCoroutine( SmoothMoveActualObject(rp) );

		while(true)
		{
			MoveObjectAccordingToTable( rp );

			yield return new WaitForSeconds( movementDelay );
		}

	}

	public virtual IEnumerator SmoothMoveActualObject(GameObject rp)
	{
		// Fixed once from that frame's deltaTime; e.g. movementDelay 0.05, deltaTime 0.016 and a
		// multiplier of 1 give 0.05/8 × 0.016 = 0.0001 seconds, shorter than a frame.
		float modifiedmovementDelay = (movementDelay/8f) * ( Time.deltaTime * ConquestProgress.timeDeltaTimeMultiplier );

		while(true)
		{
			// At most 4 units per step toward the reference point, so large table steps are spread
			// over several steps instead of jumping.
			this.transform.position = Vector3.MoveTowards( 
				new Vector3( this.transform.position.x, this.transform.position.y, this.transform.position.z ), rp.transform.position, 4f );

			yield return new WaitForSeconds( modifiedmovementDelay );
		}

	}
		
	/// <summary>
	/// One tick: reads the current entry, advances the index or repeat counter, moves moveObj by
	/// the entry times movementMultiplier and scaled deltaTime, and runs both countdowns; the
	/// heading, sprite and jet update after that runs even with an empty table.
	/// </summary>
	public virtual void MoveObjectAccordingToTable(GameObject moveObj)
	{

		Vector3 finalPos = moveObj.transform.position;

		if( this.movePatternTable.Length > 0 )
		{
			// The vector is read before the index moves, so this step uses the current entry and
			// the bookkeeping below only chooses the next one.
			this.moveVector = this.movePatternTableVectorValues[ (int)movePatternTable[ movementTableIndex ] ];

			// Trace of { Right, x_3, Up }: step 1 sees x_3 and sets the counter to 2; steps 2 and
			// 3 count it down, and at 0 the index advances by two to Up, so Right is applied three
			// times.
			if( repeatMoveCounter == 0 )
			{
				int opAdd = movementTableIndex + 1;

				if( opAdd < movePatternTable.Length )
				{
					Vector3 nextMove = this.movePatternTableVectorValues[ (int)movePatternTable[ opAdd ] ];

					// A following x_1 is skipped along with the current direction; a following
					// direction code has x of 1 or less, so the index moves on by one; a larger
					// count holds the current direction.
					if( movePatternTable[ opAdd ] == MoveOpts.x_1 )
					{
						AdvanceMovementTableIndex(2);
					}
					else if( (int)nextMove.x <= 1 )
					{
						AdvanceMovementTableIndex(1);
					}
					else
					{
						repeatMoveCounter = (int)nextMove.x - 1;
					}
				}
				else
				{
					// Last entry with no follower: advancing past the end wraps to loopBackTo.
					AdvanceMovementTableIndex(1);
				}
			}
			else
			{
				repeatMoveCounter -= 1;

				if(repeatMoveCounter == 0)
				{
					AdvanceMovementTableIndex(2);
				}
			}




			finalPos += moveVector * (float)movementMultiplier  * (Time.deltaTime * ConquestProgress.timeDeltaTimeMultiplier);
			// Dropping z discards the code number carried in direction entries; prevMove drops it
			// too.
			finalPos.z = 0;

			prevPos = moveObj.transform.position;
			prevMove = moveVector * (float)movementMultiplier;
			prevMove.z = 0;
			moveObj.transform.position = finalPos;


			// Both countdowns tick once per table step, not per rendered frame, and a counter that
			// starts at 0 never fires.
			if( secondaryActionCounter > 0 )
			{	
				secondaryActionCounter -= 1;

				if( secondaryActionCounter == 0 )
				{	
					DoSecondaryAction();
				}
			}

			if( startJet > 0 )
			{
				startJet -= 1;

				if( startJet == 0 )
				{
					StartCoroutine( DoJet() );
				}
			}
		}


		// This reduces to the direction of prevMove; rounding the unit vector maps it to a dirs
		// entry, e.g. (1,1) normalizes to (0.71,0.71) and rounds to (1,1), index 2, while a zero
		// move gives index 0.
		Vector3 curMove = Vector3.Normalize(moveObj.transform.position - ( moveObj.transform.position - prevMove )) ;
		curMove /= 10f;
		Vector3 newCurMove = new Vector3( Mathf.Round( (curMove.x*10)), Mathf.Round( (curMove.y*10)), Mathf.Round((curMove.z*10)));

		int newHomingAngle = -1;
		for (int j = 0; j < 9; j++)
		{
			if (newCurMove == dirs[j])
			{
				newHomingAngle = j;
				break;
			}
		}

		// Index 0 (no motion) leaves homerAngle as it is.
		if( newHomingAngle > 0 )
		{	
			int nd = homerAngle;
			if (nd != newHomingAngle)
			{
				// Turns one eighth around the ring 1–8 toward the new heading, reversing the step
				// when the gap is 5 or more; e.g. from 1 toward 8 the gap is 7, so nd becomes 1 −
				// 1 = 0 and wraps to 8.
				int angDiff = Mathf.Abs(nd - newHomingAngle);
				int negator = 1;

				if (angDiff >= 5)
				{
					negator = -1;
				}

				if (nd > newHomingAngle)
				{
					nd -= (1 * negator);
					if (nd >= 9)
					{
						nd = 1;
					}
				}
				else
				{
					nd += (1 * negator);
					if (nd <= 0)
					{
						nd = 8;
					}
				}

			}
			homerAngle = nd;

		}
		// Both sprite arrays are indexed by homerAngle, so they need entries up to index 8.
		this.GetComponent<SpriteRenderer>().sprite = missile_Directions[homerAngle];

		// Needs a child named Jet.
		GameObject jet = this.transform.FindChild("Jet").gameObject;

		// Opposite heading in the ring, e.g. 3 (right) gives 7 (left) and 5 gives 9 − 8 = 1; the
		// jet sits 8 units that way from this missile, not from moveObj.
		int jetAngle = homerAngle + 4;
		if( jetAngle > 8 )
		{
			jetAngle -= 8;
		}
		finalPos = this.transform.position;
		finalPos += dirs[jetAngle]*8;
		jet.transform.position = finalPos;
		this.transform.FindChild("Jet").GetComponent<SpriteRenderer>().sprite = jet_Directions[homerAngle];


	}


	/// <summary>
	/// Restarts at loopBackTo on passing the end, whatever the overshoot.
	/// </summary>
	void AdvanceMovementTableIndex( int adv )
	{
		movementTableIndex += adv;

		if( movementTableIndex >= movePatternTable.Length )
		{
			movementTableIndex = loopBackTo;
		}
	}

	/// <summary>
	/// Shows the jet and cycles its colour every 0.05 seconds, copying the missile's current
	/// material each time so a water material swap carries over; the index is raised before use, so
	/// with several colours the first shown is jetColors[1].
	/// </summary>
	public virtual IEnumerator DoJet()
	{
		GameObject jet = this.transform.FindChild("Jet").gameObject;

		jet.GetComponent<SpriteRenderer>().enabled = true;

		while( true )
		{
			jetColIndex += 1;
			if( jetColIndex >= jetColors.Length )
			{
				jetColIndex = 0;
			}

			jet.GetComponent<SpriteRenderer>().material = this.gameObject.GetComponent<SpriteRenderer>().material;
			jet.GetComponent<SpriteRenderer>().color = jetColors[jetColIndex];

			yield return new WaitForSeconds(0.05f);
		}

	}

	/// <summary>
	/// Waits triggerTime divided by Global_Vars.objectMoveModifier, then starts the same trigger
	/// sequence.
	/// </summary>
	IEnumerator TriggeredAfterTime()
	{
		yield return new WaitForSeconds( triggerTime / Global_Vars.objectMoveModifier );
		TriggerEnemy();
	}


	//Only for missiles that have it
	public Sprite[] missile_Directions;
	public Sprite[] jet_Directions;

	public Color[] jetColors;
	int jetColIndex;

	/// <summary>
	/// Current heading as an index into dirs and the sprite arrays; 1 is up.
	/// </summary>
	public int homerAngle = 1;

	public int secondaryActionCounter; //how many frames of flight before the secondary action takes place
	public int startJet = 5; //how many frames before the jet appears

	public GameObject fireBlast;

	/// <summary>
	/// Hook run when secondaryActionCounter reaches 0; empty here and overridden by subclasses.
	/// </summary>
	public virtual void DoSecondaryAction()
	{

	}

}
