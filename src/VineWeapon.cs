/*
 * Grows a five-segment vine from the spawn point. Every 0.05 seconds each segment takes its
 * predecessor's position, and the head moves down, else sideways, else holds and reverses its
 * sideways direction. Those moves are tested against landscape and enemy colliders. The whole
 * chain is destroyed once the head leaves a fixed area.
 */
using UnityEngine;
using System.Collections;

public class VineWeapon : BulletTest {

	GameObject ship;
	public GameObject[] vine;
	public int trailNum;
	public GameObject trailPrefab;
	public Vector3 verticalMovement = new Vector3(0.0f,-8.0f,0.0f);
	Vector3 horizontalMovement = new Vector3(8.0f,0.0f,0.0f);
	Vector3 oldTrailPos;
	int chainSize;

	// Use this for initialization
	public override void Start () {
		ship = GameObject.Find("Ship");
				
		transform.parent = ship.transform.parent;
		// trailNum must be at least 5, since SpawnVine writes vine[0] to vine[4].
		vine = new GameObject[trailNum];
		SpawnVine();

	}
	
	// Update is called once per frame
	public override void Update () {
        if (vine[0] != null) {
		    Vector3 leadVinePos = vine[0].transform.localPosition;
		    // Positions are local to the ship's parent; past ±192 in x or ±160 in y, the chain and
		    // this object are destroyed.
		    if (leadVinePos.x > 192 || leadVinePos.x < -192 || leadVinePos.y > 160 || leadVinePos.y < -160) {
			    for (int i=0;i<chainSize;i++) {
			    	Destroy(vine[i]);
		        }
		        Destroy(gameObject);
            }
        }
	}

	IEnumerator UpdateTrail(){
		while (true) {
			
			// Runs from the tail forward, so each segment copies its predecessor's position before
			// that one moves.
			for (int j=chainSize-1;j>0;j--) {
				vine[j].transform.localPosition = vine[j-1].transform.localPosition;
			}
			
			vine[0].transform.localPosition = oldTrailPos;
			oldTrailPos = GetLeadPosition();
			
			
			for (int j=0;j<chainSize;j++) {
				vine[j].GetComponent<VineBit>().UpdateSprites();	
			}
			
			yield return new WaitForSeconds(.05f);
		}
	}

	Vector3 GetLeadPosition(){
		Vector3 newPos = new Vector3(0.0f,0.0f,0.0f);

		if (CollisionClear(verticalMovement)) {
			newPos = oldTrailPos + verticalMovement;
		} else if (CollisionClear(horizontalMovement)) {
			newPos = oldTrailPos + horizontalMovement;
		} else {
				newPos = oldTrailPos;
				// Example: when blocked below and to the right, the head holds still this step and
				// tries left on the next.
				horizontalMovement *= -1;
		}
		return newPos;
	}

	bool CollisionClear(Vector3 colDir) {
		Vector3 origin = vine[0].transform.position;
		Vector3 destination = origin + colDir;
		Debug.DrawLine(origin,destination,Color.green);
		// A Landscape or an Enemies hit along the step blocks that direction.
		if (Physics2D.Linecast(origin,destination,1 << LayerMask.NameToLayer("Landscape")) || Physics2D.Linecast(origin,destination,1 << LayerMask.NameToLayer("Enemies"))) {

			return false;
		} else {
			return true;
		}
	}

	public void SpawnVine () {
		Vector3 cloneSpawn = transform.position;
		oldTrailPos = transform.localPosition;

		for (int i=0;i<5;i++) {
			vine[i] = Instantiate(trailPrefab, cloneSpawn, trailPrefab.transform.rotation) as GameObject;
			vine[i].transform.parent = ship.transform.parent;
			if (i>0) {
				vine[i].GetComponent<VineBit>().linkFrom = vine[i-1];
				vine[i-1].GetComponent<VineBit>().linkTo = vine[i];
			} else {
				vine[i].GetComponent<VineBit>().linkFrom = ship;  
			}
		}
		chainSize = 5;
		StartCoroutine(UpdateTrail());

	}
}
