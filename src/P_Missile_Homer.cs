/*
 * Drives a homing missile on a fixed timer. It first flies four 8-unit steps in its start
 * direction. After that, each tick it turns one eighth toward the nearest visible enemy and moves
 * 8 units along its heading. The interval m_Gap shrinks with the missile upgrades, and a second
 * loop re-acquires a target every half second once the current one is gone. Update removes the
 * missile when it leaves the view, and the jet sprite is kept 8 units behind it, flashing through
 * jetColors.
 */
using UnityEngine;
using System.Collections;

public class P_Missile_Homer : P_Missile_Root 
{
	public Sprite[] missile_Directions;
	public Sprite[] jet_Directions;

	public int startDirection = 0;
	public int midDirection = 0;
	public int finalDirection = 0;

	public float baseSpeed = 0.2f;
	public float m_Gap = 0.5f;

	public int homerAngle;

	public Vector3[] dirs;
	GameObject jet;
	public Color[] jetColors;
	int jetColIndex;

	GameObject camMover;

	public float objectMoveModifier;

	void Start()
	{
		// Each check overwrites m_Gap, so the last upgrade held in this order wins: Plus 0.075,
		// else Upper 0.09, else Lower 0.1, else the 0.5-second default.
		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Lower )
		{
			m_Gap = 0.1f;
		}

		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Upper )
		{
			m_Gap = 0.09f;
		}

		if( GameObject.Find("Ship").GetComponent<PlayerShip>().gotMissile_Plus )
		{
			m_Gap = 0.075f;
		}


		// Parented to the camera group so its steps add to that group's motion.
		this.transform.parent = GameObject.Find("CameraMoveGroup").transform;

		camMover = GameObject.Find("CameraMoveGroup");

		jet = this.transform.FindChild("Jet").gameObject;

		dirs = new Vector3[9];
		dirs [0] = new Vector3 (0, 0, 0);
		dirs [1] = new Vector3 (0, 1, 0);
		dirs [2] = new Vector3 (1, 1, 0);
		dirs [3] = new Vector3 (1, 0, 0);
		dirs [4] = new Vector3 (1, -1, 0);
		dirs [5] = new Vector3 (0, -1, 0);
		dirs [6] = new Vector3 (-1, -1, 0);
		dirs [7] = new Vector3 (-1, 0, 0);
		dirs [8] = new Vector3 (-1, 1, 0);
	

		// homerAngle starts at startDirection, so the opening steps show the start sprites.
		homerAngle = startDirection;
		this.GetComponent<SpriteRenderer>().sprite = missile_Directions [startDirection];
		jet.GetComponent<SpriteRenderer>().sprite = jet_Directions[startDirection];

		// Opposite-heading placement, e.g. startDirection 1 (up) puts the jet at dirs[5], 8 units
		// below.
		int jetAngle = startDirection + 4;
		if( jetAngle > 8 )
		{
			jetAngle -= 8;
		}
		Vector3 finalPos = this.transform.position;
		finalPos += dirs[jetAngle]*8;
		jet.transform.position = finalPos;

		StartCoroutine("DoMovement");
	}

	public virtual void Update()
	{
		// Passes zero kill margins to CameraMover.IsOffScreen.
		if( camMover.GetComponent<CameraMover>().IsOffScreen( this.gameObject, 0, 0, 0, 0 )  )
		{
			DiscreteDestroy();
		}
	}

	/// <summary>
	/// Same two-frame arming as P_Missile_Base, then a pause of two gaps before the jet starts.
	/// </summary>
	public IEnumerator DoMovement()
	{
		this.gameObject.GetComponent<BoxCollider2D>().enabled = true;
		yield return 0;
		this.justSpawned = false;
		yield return 0;
		this.gameObject.GetComponent<SpriteRenderer>().enabled = true;

		yield return new WaitForSeconds( (m_Gap*2) );


		StartCoroutine( DoJet() );

		// e.g. with m_Gap 0.5 and direction 3 it travels 32 units right over 2 seconds before any
		// target is chosen.
		for(int i  = 0; i < 4; i++)
		{
			Vector3 pos = this.transform.position;
			pos += dirs[startDirection]*8;
			this.GetComponent<SpriteRenderer>().sprite = missile_Directions[homerAngle];
			jet.GetComponent<SpriteRenderer>().sprite = jet_Directions[homerAngle];
			this.transform.position = pos;

			yield return new WaitForSeconds( m_Gap );
		}

		// The target may be null here; HomeIn then flies straight and LookForNewTarget retries.
		target = FindClosestEnemy();
		StartCoroutine( "HomeIn", this.gameObject );
		StartCoroutine ("LookForNewTarget", this.gameObject);
		yield return null;
	}

	/// <summary>
	/// Cycles jet colours every 0.02 seconds, copying the missile's material each time.
	/// </summary>
	IEnumerator DoJet()
	{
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

			yield return new WaitForSeconds(0.02f);
		}

	}

	/// <summary>
	/// Every 0.5 seconds, replaces a target that compares equal to null, including one that has
	/// been destroyed.
	/// </summary>
	IEnumerator LookForNewTarget(GameObject moveObj)
	{
		while(true)
		{
			if (target == null)
			{
				target = FindClosestEnemy();
			}
			yield return new WaitForSeconds(0.5f);
		}
	}	

	/// <summary>
	/// Each m_Gap, turns homerAngle one eighth toward the target with the same ring rule as
	/// P_Missile_Base, then always moves 8 units along homerAngle, so with no target it holds its
	/// last heading.
	/// </summary>
	IEnumerator HomeIn( GameObject moveObj )
	{
		while(true)
		{
			if( target != null )
			{
				Vector3 heading = Vector3.Normalize(target.transform.position - moveObj.transform.position) ;
				heading /= 10f;
				// Rounding the unit heading picks one of the eight directions, e.g. (0.6,−0.8)
				// rounds to (1,−1), index 4.
				Vector3 roundHeading = new Vector3( Mathf.Round( (heading.x*10)), Mathf.Round( (heading.y*10)), Mathf.Round((heading.z*10)));

				//Determine proper heading
				int newDirection = -1;
				for (int i = 0; i < 9; i++)
				{
					if (roundHeading == dirs[i])
					{
						newDirection = i;
						break;
					}
				}

				int nd = homerAngle;
				if (nd != newDirection)
				{
					// e.g. from 8 toward 1 the gap is 7, so the step is reversed and 8 + 1 = 9
					// wraps to 1.
					int angDiff = Mathf.Abs(nd - newDirection);
					int negator = 1;

					if (angDiff >= 5)
					{
						negator = -1;
					}

					if (nd > newDirection)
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

			Vector3 pos = moveObj.transform.position;
			pos += dirs[homerAngle]*8;
			this.GetComponent<SpriteRenderer>().sprite = missile_Directions[homerAngle];
			moveObj.transform.position = pos;

			GameObject jet = this.transform.FindChild("Jet").gameObject;

			// Opposite heading in the ring 1–8, used to put the jet 8 units behind the missile.
			int posIndex = homerAngle + 4;
			if( posIndex > 8 )
			{
				posIndex -= 8;
			}
			pos = this.transform.position;
			pos += dirs[posIndex]*8;
			jet.transform.position = pos;
			this.transform.FindChild("Jet").GetComponent<SpriteRenderer>().sprite = jet_Directions[homerAngle];

			yield return new WaitForSeconds( m_Gap );
		}
	}

	public Vector3 targetOffset;

	private GameObject target;

	/// <summary>
	/// Picks the Enemy-tagged object nearest to the missile's position plus targetOffset, counting
	/// only those with an enabled SpriteRenderer and not on the EnemyBullet layer. Squared
	/// distances give the same order without roots, and null is returned when none qualify.
	/// </summary>
	private GameObject FindClosestEnemy() {
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = this.transform.position + targetOffset;
		foreach (GameObject go in enemies) 
		{
			if( go.GetComponent<SpriteRenderer>() != null && go.GetComponent<SpriteRenderer>().enabled && go.layer != LayerMask.NameToLayer( "EnemyBullet") ) 
			{
				Vector3 diff = go.transform.position - position;
				float curDistance = diff.sqrMagnitude;

				if (curDistance < distance) {
					closest = go;
					distance = curDistance;
				}
			}
		}
		return closest;
	}

}
