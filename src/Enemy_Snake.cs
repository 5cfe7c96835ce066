/*
 * Gives a spline-moving enemy a trailing body made of separate segment objects. AdditionalSetup
 * sizes the segment array and tunes the spacing between segments. AdditionalTriggerEnemy must run
 * after it, because it fills that array with a chain in which each segment follows the one ahead
 * of it and the tail follows the last body segment. DeathSequence and DiscreteDestroy both act on
 * the whole chain, then remove realPos's parent and the head itself.
 */
using UnityEngine;

public class Enemy_Snake : Spline_Enemy {

	public int snakeSegsMax;
	public GameObject[] snakeSegs;
	public GameObject snakeSegProto;
	public GameObject snakeBodySprite;
	public GameObject tailEnd;
	public float segmentGap;

	/// <summary>
	/// Scales segmentGap by speed (VeryFast ×0.5, Fast ×0.75, Slow ×2), then takes off one
	/// twentieth per difficulty step. Example: gap 16 at Fast becomes 12, and difficulty 2 gives 12
	/// − 0.6 × 2 = 10.8. A modifier of 20 brings the gap to zero.
	/// </summary>
	public override void AdditionalSetup()
	{
		snakeSegs = new GameObject[snakeSegsMax];
		
		if(speed == Spd.VeryFast){segmentGap *= 0.5f;}
		if(speed == Spd.Fast){segmentGap *= 0.75f;}
		if(speed == Spd.Slow){segmentGap *= 2f;}

		int tDa = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		segmentGap = segmentGap - ( (segmentGap / 20) * tDa);
	}

	public override void AdditionalTriggerEnemy()
	{
		// Without a tail prefab, the last segment is one more ordinary body segment.
		if(tailEnd == null){tailEnd = snakeSegProto;}
		// Builds every slot but the last, which the tail fills below. Indexing last-1 needs
		// snakeSegsMax to be at least 2.
		for(int i=0; i<snakeSegsMax-1; i++)
		{
			snakeSegs[i] = Instantiate(snakeSegProto, transform.position, snakeSegProto.transform.rotation) as GameObject;
			snakeSegs[i].GetComponent<SnakeBodySegment>().segmentOrder = i;
			snakeSegs[i].GetComponent<SnakeBodySegment>().segmentGap = segmentGap;
			// Sorting orders −1, −2, −3… draw each segment behind the one in front of it.
			snakeSegs[i].GetComponent<SpriteRenderer>().sortingOrder = (i+1) * (-1);
			if(i == 0)
			{
				snakeSegs[i].GetComponent<SnakeBodySegment>().followObject = gameObject;
			}else{
				snakeSegs[i].GetComponent<SnakeBodySegment>().followObject = snakeSegs[i-1];
			}

			// Segments are siblings of the head rather than its children, so they are not carried
			// by the head's transform and only move through their follow logic.
			snakeSegs[i].transform.parent = transform.parent;
		}
		int last = snakeSegsMax-1;
		snakeSegs[last] = Instantiate(tailEnd, transform.position, tailEnd.transform.rotation) as GameObject;
		snakeSegs[last].GetComponent<SnakeBodySegment>().segmentOrder = last;
		snakeSegs[last].GetComponent<SnakeBodySegment>().segmentGap = segmentGap;
		snakeSegs[last].GetComponent<SpriteRenderer>().sortingOrder = (last+1) * (-1);
		snakeSegs[last].GetComponent<SnakeBodySegment>().followObject = snakeSegs[last-1];
		snakeSegs[last].transform.parent = transform.parent;

		// Renderers are switched on only once the whole chain exists.
		for(int i=0; i<snakeSegsMax; i++)
		{
			snakeSegs[i].GetComponent<SpriteRenderer>().enabled = true;
		}
	}

	public override void DeathSequence()
	{
		Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
		for(int i=0; i<snakeSegsMax; i++)
		{
			snakeSegs[i].GetComponent<SnakeBodySegment>().KillSegment();
		}
		Destroy(realPos.transform.parent.gameObject);
		Destroy(gameObject);
	}

	public override void DiscreteDestroy()
	{
		// Removes segments tail first, with no explosion and no KillSegment call.
		for(int i=snakeSegsMax-1; i>=0; i--)
		{
			DestroyObject(snakeSegs[i]);
		}
		Destroy(realPos.transform.parent.gameObject);
		Destroy(gameObject);
	}
}
