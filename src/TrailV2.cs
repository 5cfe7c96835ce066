/*
 * Builds a chain of chainSize trail prefabs behind leadObject, linking neighbours through VineBit.
 * The chain shifts along whenever the leader moves 8 or more units from its last recorded
 * position. Each shift moves every segment into the previous segment's place and the first segment
 * into the recorded leader position, so the segments follow the leader's path at about 8-unit
 * spacing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrailV2 : MonoBehaviour {
	public GameObject leadObject;
	public GameObject trailBitProto;
	public GameObject[] trailBit;
	public int chainSize;
	public List<Vector3> posList; 
	public int posList_Pointer = 0;

    private GameObject ship;
    public GameObject[] shipTrail;
    public int trailNum;
    public GameObject trailPrefab;

	public GameObject buddyBallProto;
	public GameObject buddyBallProto_B;

	// Use this for initialization
	public void Start () 
	{
		StartCoroutine(DoTrail());
	}

	private Vector3 oldTrailPos;

	private bool doCatchUp = false;



    private IEnumerator DoTrail()
    {
        ship = leadObject;
        // Rebuilt at chainSize here, replacing any array assigned in the Inspector.
        shipTrail = new GameObject[chainSize];

        Vector3 spawnPos = ship.transform.position;

        oldTrailPos = ship.transform.localPosition;

        int j = 0;
        while (j < chainSize)
        {
            shipTrail[j] = Instantiate(trailPrefab, spawnPos, trailPrefab.transform.rotation) as GameObject;
            // Segments share the leader's parent, so their local positions are in the same space
            // as the leader's.
            shipTrail[j].transform.parent = ship.transform.parent;

            // Segment 0 links from the leader itself; each later segment links from the previous
            // one, which links forward to it.
            if (j > 0)
            {
                shipTrail[j].GetComponent<VineBit>().linkFrom = shipTrail[j - 1];
                shipTrail[j - 1].GetComponent<VineBit>().linkTo = shipTrail[j];
            
            }else{
                shipTrail[j].GetComponent<VineBit>().linkFrom = ship;
            }
            j++;
        }
		while(true)
		{

			if(chainSize > 0)//This is the same method that's used for Movement Trails (e.g. for missiles)
			{
				Vector3 newShipPos = ship.transform.localPosition;
				// The distance is truncated to int, so a 7.9 unit move counts as 7 and does not
				// shift the trail.
				int dist = (int)Vector3.Distance(newShipPos, oldTrailPos);
				if(dist >= 8)
				{
					doCatchUp = false;
					UpdateTrail();
				}else if(!doCatchUp)
				{
					doCatchUp = true;
				}
			}
			yield return null;
		}
    }

	private void UpdateTrail()
	{
			// Walks from the tail toward the head so each segment copies its neighbour's position
			// before that neighbour moves.
			for(int i = chainSize-1; i > 0; i--)
			{
				shipTrail[i].transform.localPosition = shipTrail[i-1].transform.localPosition;
			}
			shipTrail[0].transform.localPosition = oldTrailPos;
			oldTrailPos = ship.transform.localPosition;


            // Sprites are refreshed on every segment except the last.
            for (int i = 0; i < chainSize - 1; i++)
            {
                shipTrail[i].GetComponent<VineBit>().UpdateSprites();
            }
	}
	
	
	private IEnumerator TrailCatchUp()
	{
		yield return new WaitForSeconds(0.5f);
		while(true)
		{
			UpdateTrail();
			yield return new WaitForSeconds(0.15f);
		}
	}
}
