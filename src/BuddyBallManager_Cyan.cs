/*
 * Builds a chain of trail links behind the ship and carries one to three buddy balls along it.
 * Each AddBuddyBall method builds 5, 10 or 15 links and their balls and sets chainSize last.
 * Update then either shifts the chain at once through UpdateTrail or runs the TrailCatchUp
 * coroutine, which calls UpdateTrail on a timer. chainSize is the state every method reads to know
 * which links and balls exist.
 */
using UnityEngine;
using System.Collections;

public class BuddyBallManager_Cyan : BuddyBall_Base {
	
	GameObject ship;
	/// <summary>
	/// Links ordered from the ship outward: index 0 is nearest the ship and chainSize-1 is the
	/// tail. Start replaces this array with one of trailNum slots, so trailNum must be at least 15
	/// before AddBuddyBall_Plus runs.
	/// </summary>
	public GameObject[] shipTrail;
	
	public int trailNum;
	public GameObject trailPrefab;
	
	/// <summary>
	/// Ship position recorded at the last shift; link 0 moves here on the next UpdateTrail, so the
	/// chain lags the ship by one step.
	/// </summary>
	Vector3 oldTrailPos;
	private Vector3 bbOffset = new Vector3(4,-4,0);
	
	bool doCatchUp;
	
	int chainSize;
	
	public GameObject buddyBallProto;
	
	public GameObject buddyBallProto_B;
	/// <summary>
	/// Ball slots; slot n is only filled once chainSize reaches 5*(n+1).
	/// </summary>
	GameObject[] bball;
	
	
	public override void Start () {
		ship= GameObject.Find("Ship_TargetPosition");
		
		shipTrail = new GameObject[trailNum];
		
		bball = new GameObject[3];
		
		base.Start();
	}
	
	public void Update()
	{
		if(chainSize > 0)
		{
			Vector3 shipPos = ship.transform.localPosition;
			// Truncated to an int, so a gap of 7.9 counts as 7 and does not cause an immediate
			// shift.
			int olDist = (int)(Vector3.Distance(shipPos, oldTrailPos));
			
			if(olDist >= 8)
			{
				// The string form matches the string form used to start the coroutine, which is
				// what lets StopCoroutine find it by name.
				StopCoroutine("TrailCatchUp");
				doCatchUp = false;
				UpdateTrail();
			}
			else
			{
				// The ship is within 8 units of the recorded point, so the chain creeps toward it
				// on a timer instead; doCatchUp keeps the coroutine from being started again until
				// a large move cancels it.
				if(!doCatchUp)
				{
					doCatchUp = true;
					StartCoroutine("TrailCatchUp");
				}
			}
		}
	}
	
	/// <summary>
	/// Shifts every link one place along: from the tail down to link 1 each copies its predecessor,
	/// then link 0 takes oldTrailPos and oldTrailPos takes the ship's current position. Walking
	/// from the tail matters, because walking forward would copy link 0's position into every link.
	/// Example: links at (0,0), (2,0), (4,0) with oldTrailPos (-2,0) and the ship at (-9,0) give
	/// links (-2,0), (0,0), (2,0) and oldTrailPos (-9,0).
	/// </summary>
	void UpdateTrail()
	{
		for(int i = chainSize-1; i > 0; i--)
		{
			shipTrail[i].transform.localPosition = shipTrail[i-1].transform.localPosition;
			// The last ball sits on the tail link plus bbOffset (4,-4); earlier balls sit exactly
			// on links 4 and 9, so a chain of 15 carries balls at links 4, 9 and 14. The balls are
			// placed once the links they sit on have been shifted.
			if(chainSize == 5)
			{
				if(i == 4)
				bball[0].transform.localPosition = (shipTrail[4].transform.localPosition + bbOffset);
			}
			
			if(chainSize == 10)
			{
				if(i == 1)
				{
					bball[0].transform.localPosition = (shipTrail[4].transform.localPosition);
					bball[1].transform.localPosition = (shipTrail[9].transform.localPosition + bbOffset);
				}
			}
			if(chainSize == 15)
			{
				if(i == 1)
				{
					bball[0].transform.localPosition = (shipTrail[4].transform.localPosition);
					bball[1].transform.localPosition = (shipTrail[9].transform.localPosition);
					bball[2].transform.localPosition = (shipTrail[14].transform.localPosition + bbOffset);
				}
			}
		}
		
		shipTrail[0].transform.localPosition = oldTrailPos;
		oldTrailPos = ship.transform.localPosition;
		
		// Refreshes sprites on every link but the tail, whose linkTo the builders below never
		// assign.
		for(int t = 0; t < chainSize-1; t++)
		{
			shipTrail[t].GetComponent<ChainBit>().UpdateSprites();
		}
	}
	
	/// <summary>
	/// Waits 0.5 s, then shifts every 0.2 s until Update stops it, so a resting ship gradually
	/// collapses the chain onto its own position.
	/// </summary>
	IEnumerator TrailCatchUp()
	{
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			UpdateTrail();
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public override void AddBuddyBall_1()
	{
		Vector3 pos_A = ship.transform.position;
		oldTrailPos = ship.transform.localPosition;
		
		
		for(int i = 0; i < 5; i++)
		{
			shipTrail[i] = Instantiate(trailPrefab, pos_A, trailPrefab.transform.rotation)as GameObject;
			// Parented to the ship's parent so that link localPositions share the space of
			// ship.transform.localPosition, which UpdateTrail copies into them.
			shipTrail[i].transform.parent = ship.transform.parent;
			if(i > 0)
			{
				shipTrail[i].GetComponent<ChainBit>().linkFrom = shipTrail[i-1];
				shipTrail[i-1].GetComponent<ChainBit>().linkTo = shipTrail[i];
			}
			else
			{
				shipTrail[i].GetComponent<ChainBit>().linkFrom = ship;
			}
		}
		
		bball[0] = Instantiate (buddyBallProto, pos_A, buddyBallProto.transform.rotation )as GameObject;
		bball[0].GetComponent<SpriteRenderer>().enabled = true;

		bball[0].transform.parent = ship.transform.parent;
		
		// Set last: Update moves nothing while chainSize is 0, so the chain only starts moving
		// once every link and ball exists.
		chainSize = 5;
	}
	
	/// <summary>
	/// Builds a fresh ten-link chain; the links and balls from the previous level are destroyed, not
	/// reused.
	/// </summary>
	public override void AddBuddyBall_2()
	{
		ClearChain();
		Vector3 pos_A = ship.transform.position;
		oldTrailPos = ship.transform.localPosition;
		
		for(int i = 0; i < 10; i++)
		{
			shipTrail[i] = Instantiate(trailPrefab, pos_A, trailPrefab.transform.rotation)as GameObject;
			shipTrail[i].transform.parent = ship.transform.parent;
			if(i > 0)
			{
				shipTrail[i].GetComponent<ChainBit>().linkFrom = shipTrail[i-1];
				shipTrail[i-1].GetComponent<ChainBit>().linkTo = shipTrail[i];
			}
			else
			{
				shipTrail[i].GetComponent<ChainBit>().linkFrom = ship;
			}
		}
		
		bball[0] = Instantiate (buddyBallProto_B, pos_A, buddyBallProto.transform.rotation )as GameObject;
		bball[0].GetComponent<SpriteRenderer>().enabled = true;

		bball[0].transform.parent = ship.transform.parent;
		
		// bball[1] is the ball Fire uses at this size and is made from buddyBallProto with
		// bulletLevel 1, while bball[0] uses buddyBallProto_B.
		bball[1] = Instantiate (buddyBallProto, pos_A, buddyBallProto.transform.rotation )as GameObject;
		bball[1].GetComponent<SpriteRenderer>().enabled = true;

		bball[1].transform.parent = ship.transform.parent;
		bball[1].GetComponent<BuddyBall_Cyan>().bulletLevel = 1;
		
		fireLimiter *= 0.5f;
		
		chainSize = 10;
	}
	
	/// <summary>
	/// Destroys the links up to the current chainSize and every ball slot. The entries are not
	/// nulled, but each builder overwrites them before raising chainSize.
	/// </summary>
	private void ClearChain()
	{
		for(int i = 0; i < chainSize; i++)
		{
			if(shipTrail[i] != null) Destroy(shipTrail[i]);
		}
		for(int b = 0; b < bball.Length; b++)
		{
			if(bball[b] != null) Destroy(bball[b]);
		}
	}
	
	public override void AddBuddyBall_Plus()
	{
		ClearChain();
		Vector3 pos_A = ship.transform.position;
		oldTrailPos = ship.transform.localPosition;
		
		for(int i = 0; i < 15; i++)
		{
			shipTrail[i] = Instantiate(trailPrefab, pos_A, trailPrefab.transform.rotation)as GameObject;
			shipTrail[i].transform.parent = ship.transform.parent;
			if(i > 0)
			{
				shipTrail[i].GetComponent<ChainBit>().linkFrom = shipTrail[i-1];
				shipTrail[i-1].GetComponent<ChainBit>().linkTo = shipTrail[i];
			}
			else
			{
				shipTrail[i].GetComponent<ChainBit>().linkFrom = ship;
			}
		}
		
		bball[0] = Instantiate (buddyBallProto_B, pos_A, buddyBallProto.transform.rotation )as GameObject;
		bball[0].GetComponent<SpriteRenderer>().enabled = true;

		bball[0].transform.parent = ship.transform.parent;
		
		bball[1] = Instantiate (buddyBallProto_B, pos_A, buddyBallProto.transform.rotation )as GameObject;
		bball[1].GetComponent<SpriteRenderer>().enabled = true;

		bball[1].transform.parent = ship.transform.parent;
		
		bball[2] = Instantiate (buddyBallProto, pos_A, buddyBallProto.transform.rotation )as GameObject;
		bball[2].GetComponent<SpriteRenderer>().enabled = true;

		bball[2].transform.parent = ship.transform.parent;
		bball[2].GetComponent<BuddyBall_Cyan>().bulletLevel = 1;
		
		fireLimiter = 0f;
		chainSize = 15;
	}
	
	//called from outside
	public override void Fire()
	{
		if(allowFire && enabled)
		{
			allowFire = false;
			// Only the last ball on the chain fires: bball[0] at 5, bball[1] at 10 and bball[2] at
			// 15. At chainSize 0 nothing fires, but allowFire is still cleared and DoFireCount is
			// still started.
			if(chainSize == 5)
			{
				bball[0].GetComponent<BuddyBall_Cyan>().Fire();
			}
			
			if(chainSize == 10)
			{
				bball[1].GetComponent<BuddyBall_Cyan>().Fire();
			}
			
			if(chainSize == 15)
			{
				bball[2].GetComponent<BuddyBall_Cyan>().Fire();
			}
			
			StartCoroutine(DoFireCount());
		}
	}
	
	
	/// <summary>
	/// Hides the sprites of each link's children and the sprite and collider of each ball that
	/// chainSize implies. With chainSize 0, only the base call and allowFire take effect.
	/// </summary>
	public override void DisableElements()
	{
		base.DisableElements();
		allowFire = false;
		

		for(int i = 0; i < chainSize; i++)
		{
			foreach(Transform child in shipTrail[i].transform)
			{
				child.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
		
		if(chainSize >= 5)
		{
			bball[0].GetComponent<SpriteRenderer>().enabled = false;
			bball[0].GetComponent<BoxCollider2D>().enabled = false;

			if(chainSize >= 10)
			{
				bball[1].GetComponent<SpriteRenderer>().enabled = false;
				bball[1].GetComponent<BoxCollider2D>().enabled = false;

				if(chainSize >= 15)
				{
					bball[2].GetComponent<SpriteRenderer>().enabled = false;
					bball[2].GetComponent<BoxCollider2D>().enabled = false;
				}
			}	
		}
	}
	
	public override void EnableElements()
	{
		base.EnableElements();
		allowFire = true;
		
		
		for(int i = 0; i < chainSize; i++)
		{
			foreach(Transform child in shipTrail[i].transform)
			{
				child.GetComponent<SpriteRenderer>().enabled = true;
			}
		}
		
		if(chainSize >= 5)
		{
			bball[0].GetComponent<SpriteRenderer>().enabled = true;
			bball[0].GetComponent<BoxCollider2D>().enabled = true;

			if(chainSize >= 10)
			{
				bball[1].GetComponent<SpriteRenderer>().enabled = true;
				bball[1].GetComponent<BoxCollider2D>().enabled = true;

				if(chainSize >= 15)
				{
					bball[2].GetComponent<SpriteRenderer>().enabled = true;
					bball[2].GetComponent<BoxCollider2D>().enabled = true;
				}
			}
		}
	}
}
