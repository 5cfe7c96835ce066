/*
 * Draws a short-lived jagged electric arc from the bullet to the nearest enemy that is on screen
 * and in range, or destroys the bullet at once if there is none. Start picks the target, then
 * DoElectricArc redraws the arc numZaps times. Each drawing builds fresh jittered points, snaps
 * them to an 8-unit grid and places marker pieces between them, setting each piece's From and To
 * sprites to face its neighbours. Each drawing is cleared before the next, and all pieces are
 * parented to the camera group.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerBullet_ElectricArc : BulletTest 
{
	public GameObject marker;
	
	public GameObject aimTarget;
	
	private Vector3[] markerList;
	
	public List<GameObject> arcBits;
	
	public Sprite[] arc_sprites;
	
	public float range = 80;
	
	public int numZaps = 3;
	public float gapBetweenZaps = 1;

	public override void Start () 
	{
		Vector3 playerPos = transform.position;
		
		// The nearest enemy is measured from aimTarget, but the range check below uses the
		// bullet's own position.
		GameObject threat = FindClosestEnemy();
		
		if (threat != null)
		{
			if (!GameObject.Find ("CameraMoveGroup").GetComponent<CameraMover>().IsOffScreen(threat, 0, 0, 0 ,0))
			{
				if (Vector3.Distance (playerPos, threat.transform.position) < range)
				{
					StartCoroutine (DoElectricArc(threat));
				}
				else
				{
					Destroy (this.gameObject);
				}
			}
			else
			{
				Destroy (this.gameObject);
			}
		}
		else
		{
			Destroy (this.gameObject);
		}
	}
	
	// Update is called once per frame
	public override void Update () 
	{
	}

	public virtual IEnumerator DoElectricArc(GameObject enemyPos)
	{
		// Each zap stays for a random 0.05 to 0.1 seconds and is cleared before the next redraw,
		// which gets new jitter.
		for (int i = 0; i < numZaps; i ++)
		{
			if (enemyPos != null)
			{
				DrawElectricConnection(transform.position, enemyPos.transform.position);
				
				yield return new WaitForSeconds(Random.Range(0.05f, 0.1f));
				
				ClearElectricConnection();
			}
			else
			{
				// If the target is gone, the arc is removed and the object is queued for
				// destruction. The loop carries on without waiting, and later passes only clear
				// again.
				ClearElectricConnection();
				
				Destroy (gameObject);
			}
		}
		
		Destroy (gameObject);
	}
	

	public virtual GameObject FindClosestEnemy()
	{
		GameObject[] gameObjects = GameObject.FindGameObjectsWithTag("Enemy");
		
		GameObject closest = null;
		float distance = Mathf.Infinity;
		Vector3 position = aimTarget.transform.position;
		
		foreach (GameObject go in gameObjects)
		{
			Vector3 diff = go.transform.position - position;
			// Squared distance is enough for comparing and saves a square root per enemy.
			float curDistance = diff.sqrMagnitude;
			
			if (curDistance < distance)
			{
				closest = go;
				distance = curDistance;
			}
		}
		
		return closest;
	}

	public void DrawElectricConnection(Vector3 start, Vector3 end)
	{
		float distance = Vector3.Distance(start, end);
		// One marker per 24 units; 100 units gives 4 sections and 3 jittered midpoints. Under 24
		// units numMarkers is kept at 1, so the array still holds start and end.
		int numMarkers = Mathf.Max(1, (int)(distance / 24));
		int extraMarkers = numMarkers - 1;
		
		markerList = new Vector3[2 + extraMarkers];
		
		markerList[0] = start;
		markerList[markerList.Length - 1] = end;
		
		if (extraMarkers > 0)
		{		
			Vector3[] intermediaries = new Vector3[extraMarkers];
			
			// With numMarkers 4, gap starts at 0.25 and steps by 0.25, placing midpoints at 25, 50
			// and 75 percent along the line. Each then gets an integer offset from -16 to 15 on x
			// and y.
			float gap = 1.0f/(float)numMarkers;
			float step = gap;
			
			for (int i = 0; i < intermediaries.Length; i ++)
			{
				Vector3 marker = Vector3.Lerp(start, end, gap);
				
				marker.x += Random.Range (-16, 16);
				marker.y += Random.Range(-16, 16);
				
				markerList[i + 1] = marker;
				
				gap += step;
			}
		}
		
		JoinTheDots();
	}

	public void JoinTheDots()
	{
		// Each segment between two points is walked in 8 equal steps. A new marker is placed only
		// when a step lands in a different grid cell, so short segments get fewer pieces.
		int checks = 8;
		
		GameObject currentMarker, previousMarker;
		
		for (int i = 0; i < markerList.Length - 1; i ++)
		{
			Vector3 point1 = GriddedPos(markerList[i]);
			Vector3 point2 = GriddedPos(markerList[i + 1]);
			
			float jumpX = (point2.x - point1.x) / checks;
			float jumpY = (point2.y - point1.y) / checks;
			
			currentMarker = (GameObject)Instantiate (marker, point1, marker.transform.rotation);
			
			currentMarker.transform.parent = GameObject.Find ("CameraMoveGroup").transform;
			
			arcBits.Add (currentMarker);
			
			Vector3 testPos = point1;
			Vector3 markerPos = testPos;
			
			for (int n = 0; n < checks; n ++)
			{	
				Vector3 prevPos = GriddedPos(testPos);
				
				markerPos.x += jumpX;
				markerPos.y += jumpY;
				
				Vector3 currPos = GriddedPos(markerPos);
				
				Debug.DrawLine(prevPos, currPos, Color.green);
						
				if (currPos != prevPos)
				{
					previousMarker = currentMarker;
					currentMarker = (GameObject)Instantiate (marker, currPos, marker.transform.rotation);
					
					currentMarker.transform.parent = GameObject.Find ("CameraMoveGroup").transform;
					
					arcBits.Add (currentMarker);

					// DetermineDirection gives a sprite index for the step's direction. Adding 4
					// and wrapping past 8 gives the opposite direction for the previous marker's
					// To sprite, so 3 becomes 7 and 6 becomes 2. This means arc_sprites is indexed
					// up to 8.
					int direction = DetermineDirection(currPos, prevPos);
						
					currentMarker.transform.FindChild("From").GetComponent<SpriteRenderer>().sprite = arc_sprites[direction];

					direction += 4;
						
					if (direction > 8)
						direction -= 8;
					
					previousMarker.transform.FindChild("To").GetComponent<SpriteRenderer>().sprite = arc_sprites[direction];
				}
				
				testPos = markerPos;
			}
		}
	}

	public Vector3 GriddedPos (Vector3 pos)
	{
		// The int cast truncates toward zero, so 13 becomes 8 and -13 becomes -8. The cell around
		// 0 is therefore wider than the others.
		pos.x = (int)(pos.x / 8) * 8;
		pos.y = (int)(pos.y / 8) * 8;
		
		return pos;	
	}
	
	public void ClearElectricConnection()
	{
		foreach (GameObject arcPiece in arcBits)
		{
			Destroy (arcPiece);
		}
	}

	public void ClearAndKillElectric()
	{
		foreach (GameObject arcPiece in arcBits)
		{
			Destroy (arcPiece);
		}
		
		Destroy(gameObject);
	}

	private int DetermineDirection(Vector3 pos1, Vector3 pos2)
	{
		// Called with the current cell first, so the angle points back toward the previous cell.
		// Truncation makes octant 0 cover -45 to 45 degrees, so 30 and -30 both give box 3. Only
		// exactly 180 reaches octant 4, and exactly -180 falls to the default and returns 0.
		float angle = Mathf.Atan2(pos2.y - pos1.y, pos2.x - pos1.x) * 180 / Mathf.PI;
		
		int octant = (int) (angle / 45.0);
		
		int box = 0;
		
		switch (octant)
		{			
			case 2: box = 1; break;
			case 1: box = 2; break;
			
			case 0: box = 3; break;
			
			case -1: box = 4; break;
			case -2: box = 5; break;
			
			case -3: box = 6; break;
			
			case 4: box = 7; break;
			
			case 3: box = 8; break;
			
			default:
				print ("NO ANGLE!");
			break;
		}

		return box;
	}
	
	public override void OnTriggerEnter2D(Collider2D col)
	{
 
	}
}
