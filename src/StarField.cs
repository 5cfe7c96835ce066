using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;

// spawing protocol for stars
// originate at a random grid position
// on the z = 0 plane
// then move left over time

public class StarField : MonoBehaviour {
	// this is an array to allow for variable stars aesthetics
	public Sprite[] stars;
	
	// stars able to be spawned
	public int starsMax = 10;
	
	// limit spawn as well
	public int activeStars;
	
	/// <summary>
	/// Each star instance needs SpriteRenderer and StarProto components.
	/// </summary>
	public GameObject starProto;
	
	// stops new spawns when false
	public bool allowNewStarSpawns = true;
	
	/// <summary>
	/// Seconds between refill checks; at most one new star spawns per check.
	/// </summary>
	public float updateRate = 0.5f;
	
	/// <summary>
	/// Fills the field at once so it doesn't start empty. Stars land on an 8-unit grid at x 8 to
	/// 248 in local units, and y 8 to 184 above the field's y.
	/// </summary>
	void Start () {
		// fill the field with the initial stars
		for (int i = 0; i < starsMax; i++) {
			// originate somewhere in the first 31 columns
			int stx = UnityEngine.Random.Range(1, 32);
			// and somewhere in the first 23 rows
			int sty = UnityEngine.Random.Range(1, 24);
		
			// syncing with the 8,8
			stx = stx * 8;
			// Initial x is not offset by the field's position, unlike new spawns.
			sty = sty * 8;

			// movement controller originates it in the global map space -
			// the starfield coordinates are a copy of its overall position again
			sty = sty + (int)transform.position.y;
			
			// 
			//
			var starPos = new Vector3(stx, sty, 0);

			// Gets a random starprototype to use...
			// so you can have a selection of stars
			int val = UnityEngine.Random.Range(0, stars.Length);

			// 
			// random speed
			float mDelay = UnityEngine.Random.Range(0.05F, 0.2F);
			
			// stars need to move faster if smooth mode is on - since the movement shifts every pixel
			// instead of every 8 pixels
			if (ConquestProgress.smoothMode) { 
				// Smooth mode divides the delay by 8 to keep stars at the same speed.
				mDelay = mDelay / 8;
			}

			// Copies proto of star and drops it into its settings...
			GameObject star = Instantiate(starProto, starPos, starProto.transform.rotation) as GameObject;
			// Indexes stars, so the array must be non-empty.
			star.GetComponent<SpriteRenderer>().sprite = stars[val];
			star.GetComponent<StarProto>().movementDelay = mDelay;
			star.transform.parent = transform;
			
			// allows us to keep track of their amount to they can't overrun the fixed count...
			activeStars++;
		}
		
		// Refill runs only after the initial stars are counted in activeStars.
		StartCoroutine ( MaintainStars() );
		
	}

	/// <summary>
	/// Stops once allowNewStarSpawns is false; ClearStarFieldAndStopSpawns sets it.
	/// </summary>
	public virtual IEnumerator MaintainStars() {
		while (allowNewStarSpawns) {
		
			// activeStars falls as StarProto removes stars to the left, so the field refills to
			// starsMax.
			if (activeStars < starsMax) {
				// originate just past the right hand edge
				int xpos = 33;
				// and somewhere in the first 23 rows
				int ypos = UnityEngine.Random.Range(1, 24);
			
				// syncing with the 8,8
				xpos = xpos * 8;
				// x = 33 * 8 = 264, just right of the initial 248 span.
				ypos = ypos * 8;
	
				// movement controller originates it in the global map space -
				// the starfield coordinates are a copy of its overall position again
				ypos = ypos + (int)transform.position.y;
				
				// syncs star distance with parent distance as well... (no more 64,0)
				xpos = xpos + (int)transform.parent.transform.position.x;
				
				// 
				//
				Vector3 startPos = new Vector3 (xpos, ypos, 0);
	
				// Gets a random starprototype to use...
				// so you can have a selection of stars
				int starType = UnityEngine.Random.Range(0, stars.Length);
	
				// 
				// random speed
				float mdelay = UnityEngine.Random.Range(0.05F, 0.2F);
				
				// stars need to move faster if smooth mode is on - since the movement shifts every pixel
				// instead of every 8 pixels
				if (ConquestProgress.smoothMode) { 
					// Divides by 8 for smooth mode, as in Start.
					mdelay = mdelay / 8;
				}
				
				// Copies proto of star and drops it into its settings...
				GameObject newStar = Instantiate(starProto, startPos, starProto.transform.rotation) as GameObject;
				newStar.GetComponent<SpriteRenderer>().sprite = stars[starType];
				newStar.GetComponent<StarProto>().movementDelay = mdelay;
				// Parenting keeps the star under the field, so ClearStarFieldAndStopSpawns
				// destroys it.
				newStar.transform.parent = transform;
				
				// allows us to keep track of their amount to they can't overrun the fixed count...
				activeStars++;
			}

			// nice little update...
			yield return new WaitForSeconds(updateRate);


		}
	}
	
	/// <summary>
	/// Stopping spawns first means no new star appears after the clear.
	/// </summary>
	public void ClearStarFieldAndStopSpawns() {
		allowNewStarSpawns = false;
		foreach(Transform child in transform) {
			// Destroy is deferred, so changing children during this loop is fine.
			Destroy(child.gameObject);
		}
	}
}
