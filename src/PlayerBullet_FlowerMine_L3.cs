/*
 * Sprouts as soon as it starts, skipping the random flight delay that the level 2 mine waits out.
 */
using UnityEngine;
using System.Collections;

public class PlayerBullet_FlowerMine_L3 : PlayerBullet_FlowerMine_L2 
{
	public override IEnumerator DoSprout()
	{	
		StartCoroutine(Sprout ());
		
		yield return null;
	}
}
