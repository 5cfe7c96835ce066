/*
 * Builds a tail for an enemy out of separate Spline_Enemy objects, each placed through its own
 * empty position marker (realPos). DoAddOns must run first: it creates both arrays and starts a
 * coroutine that shuffles marker positions down the chain at a fixed interval. As a result, each
 * segment trails one tick behind the one ahead. DeathTriggered relies on those arrays.
 */
using UnityEngine;
using System.Collections;

public class Enemy_TailTracker : MonoBehaviour {

	public int numSegments;
	public float updateFrequency;
	public GameObject[] seg_Prefabs;
	GameObject[] segments;
	GameObject[] segments_RP;
	public GameObject startPoint;
	public float deathDelayIncrement;

	public void DoAddOns()
	{
		if(startPoint == null)
		{
			startPoint = gameObject;
		}

		segments = new GameObject[numSegments];
		segments_RP = new GameObject[numSegments];

		// The prefab index advances once per segment, then stays on the last prefab. With 3
		// prefabs and 5 segments, the indices are 0, 1, 2, 2, 2.
		int usePrefab=0;
		for(int i=0; i<numSegments; i++)
		{
			segments_RP[i] = new GameObject();
			segments_RP[i].name = name + i + " Tail_RP";

			segments_RP[i].transform.position = startPoint.transform.position;
			segments_RP[i].transform.parent = transform.parent;


			segments[i] = Instantiate(seg_Prefabs[usePrefab], startPoint.transform.position, seg_Prefabs[usePrefab].transform.rotation) as GameObject;
			segments[i].GetComponent<Spline_Enemy>().realPos = segments_RP[i];
			SpriteRenderer seg_Sprite = segments[i].GetComponent<SpriteRenderer>();
			seg_Sprite.sortingOrder = seg_Sprite.sortingOrder - i;
			segments[i].name = name + i + " Tail_Seg";
			segments[i].transform.parent = transform.parent;
			// Staggers deaths. With an increment of 0.1, segment 3 gets a 0.3 delay.
			segments[i].GetComponent<Spline_Enemy>().deathDelay = deathDelayIncrement * i;
			
			if(usePrefab < seg_Prefabs.Length-1){usePrefab++;}
		}

		StartCoroutine(DoPositionUpdates());
	}

	IEnumerator DoPositionUpdates()
	{
		while(true)
		{
			// Runs back to front so each marker copies its predecessor's position before that
			// position is overwritten.
			for(int i=(numSegments-1); i>0; i--)
			{
				segments_RP[i].transform.position = segments_RP[i-1].transform.position;
			}

			segments_RP[0].transform.position = startPoint.transform.position;
			
			// The interval shrinks as the global move modifier grows: a modifier of 2 halves the
			// wait.
			yield return new WaitForSeconds(updateFrequency / Global_Vars.objectMoveModifier);
		}
	}

	public void DeathTriggered()
	{
		for(int i=(numSegments-1); i>-1; i--)
		{
			segments[i].GetComponent<Spline_Enemy>().DeathSequence();
		}
	}
}
