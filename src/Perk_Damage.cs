/*
 * Raises the player's bullet damage multiplier for a timed window each time a perk level is added,
 * and sets it directly when the perk is re-enabled. Each AddPerk_Level call starts a coroutine
 * that raises perk_Level, reads the multiplier from damageMultipliers at that index, shows it on
 * the ship, waits damageTimeOut seconds, then steps back down. Bullets read
 * retrieveDamageMultiplier when they spawn, so the value in force at that moment is the one that
 * applies. DisableElements zeroes both values and stops any pending timers.
 */
using UnityEngine;
using System.Collections;

public class Perk_Damage : Perk_Base 
{
	/// <summary>
	/// Bullets read this when they spawn, and only values above 1 change their damage.
	/// </summary>
	public int retrieveDamageMultiplier = 1;

	/// <summary>
	/// Indexed by perk_Level, so it needs an entry for every level that can be reached, plus index
	/// 0, which is restored when all timers have run out.
	/// </summary>
	public int[] damageMultipliers;

	private int perk_Level;

	public float damageTimeOut = 10;

	public GameObject trailObject;
	
	public override void Setup()
	{
		name = "Perk";
		damagePerk = true;
		base.Setup ();
	}

	public override void AddPerk_Level_1()
	{
		base.AddPerk_Level_1 ();

		StartCoroutine (IncreaseDamage_Lev1 ());
	}

	public override void AddPerk_Level_2()
	{
		base.AddPerk_Level_2 ();
		
		StartCoroutine (IncreaseDamage_Lev2 ());
	}

	public override void AddPerk_Level_3()
	{
		base.AddPerk_Level_3 ();
		
		StartCoroutine (IncreaseDamage_Lev3 ());
	}

	/// <summary>
	/// Overlapping activations stack. Two calls raise perk_Level to 2, and each expiry lowers it by
	/// one, so the multiplier walks back through damageMultipliers[1] to damageMultipliers[0].
	/// </summary>
	private IEnumerator IncreaseDamage_Lev1()
	{
		perk_Level ++;
		
		retrieveDamageMultiplier = damageMultipliers[perk_Level];
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Damage x " + retrieveDamageMultiplier));
		
		yield return new WaitForSeconds(damageTimeOut);
		
		perk_Level --;
		
		retrieveDamageMultiplier = damageMultipliers[perk_Level];
		
		yield return null;
	}

	private IEnumerator IncreaseDamage_Lev2()
	{
		perk_Level ++;
		
		retrieveDamageMultiplier = damageMultipliers[perk_Level];
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Damage x " + retrieveDamageMultiplier));
		
		yield return new WaitForSeconds(damageTimeOut);
		
		perk_Level --;
		
		retrieveDamageMultiplier = damageMultipliers[perk_Level];
		
		yield return null;
	}

	private IEnumerator IncreaseDamage_Lev3()
	{
		perk_Level ++;
		
		retrieveDamageMultiplier = damageMultipliers[perk_Level];
		
		StartCoroutine (GameObject.Find ("Ship").GetComponent<PlayerShip> ().PerkActivatedText ("Damage x " + retrieveDamageMultiplier));

		yield return new WaitForSeconds(damageTimeOut);

		perk_Level --;

		retrieveDamageMultiplier = damageMultipliers[perk_Level];

		yield return null;
	}

	public override void DisableElements()
	{
		// Zeroing here together with stopping the coroutines keeps a pending expiry from later
		// taking perk_Level below zero, which would index before the array's start.
		perk_Level = 0;
		
		retrieveDamageMultiplier = 0;
		
		StopAllCoroutines ();
	}

	public override void EnableElements()
	{
		// Restores the multiplier for the level held in p_Lev without starting a timer. Level 0
		// keeps the zero values left by DisableElements.
		switch (p_Lev)
		{
			case 0:
			break;
			
			case 1:
				perk_Level = 1;
				
				retrieveDamageMultiplier = damageMultipliers [perk_Level];
			break;
			
			case 2:
				perk_Level = 2;
				
				retrieveDamageMultiplier = damageMultipliers [perk_Level];
			break;
			
			case 3:
				perk_Level = 3;
				
				retrieveDamageMultiplier = damageMultipliers [perk_Level];
			break;
		}
	}
}
