/*
 * Gives each bullet a random tint from col_Range and a random movementDelay between 0.2 and 0.4
 * before the base start-up runs.
 */
using UnityEngine;

public class Coral_BossFishBullet : BasicEnemy 
{
	

	public Color[] col_Range;
	

	// Use this for initialization
	public override void Start ()
	{
		// The int overload of Random.Range excludes its upper bound, so every index is valid, but
		// col_Range must not be empty.
		int rand = Random.Range(0,col_Range.Length);
		Color col = GetComponent <SpriteRenderer>().color;
		col = col_Range[rand];
		
		GetComponent <SpriteRenderer>().color = col;
		
		movementDelay = Random.Range(0.2f,0.4f);
		
		base.Start ();
	
	}
	


}
