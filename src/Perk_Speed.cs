/*
 * Asks the player ship for one speed increase each time a perk level is added and again whenever
 * the perk is re-enabled.
 */
using UnityEngine;

public class Perk_Speed : Perk_Base 
{
	public override void Setup()
	{
		name = "Perk";
		
		base.Setup ();
	}

	public override void AddPerk_Level_1()
	{
		base.AddPerk_Level_1 ();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().IncreaseSpeed ();
	}
	
	public override void AddPerk_Level_2()
	{
		base.AddPerk_Level_2 ();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().IncreaseSpeed ();
	}
	
	public override void AddPerk_Level_3()
	{
		base.AddPerk_Level_3 ();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().IncreaseSpeed ();
	}

	public override void DisableElements()
	{
		StopAllCoroutines ();
	}

	public override void EnableElements()
	{
		// Makes one call whatever level p_Lev holds, unlike perks that switch on the level.
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().IncreaseSpeed ();
	}
}
