/*
 * Calls the ship's token boost once for each perk level added, and Setup parents the perk object
 * under the ship so it follows the ship's transform.
 */
using UnityEngine;

public class Perk_TokenBoost : Perk_Base 
{
	public override void Setup()
	{
		base.Setup ();
		
		name = "Perk";
		
		transform.parent = GameObject.Find("Ship").transform;
	}

	public override void AddPerk_Level_1()
	{
		base.AddPerk_Level_1 ();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().TokenBoost ();
	}

	public override void AddPerk_Level_2()
	{
		base.AddPerk_Level_2 ();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().TokenBoost ();
	}

	public override void AddPerk_Level_3()
	{
		base.AddPerk_Level_3 ();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().TokenBoost ();
	}
}
