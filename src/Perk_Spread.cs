/*
 * Swaps the ship's bullet prefab for the spread shot that matches the perk level. Setup must run
 * first because it saves the ship's current basicBullet. DisableElements puts that saved prefab
 * back, and EnableElements reapplies the prefab for p_Lev.
 */
using UnityEngine;

public class Perk_Spread : Perk_Base 
{
	public GameObject spreadShot_Lev1;
	
	public GameObject spreadShot_Lev2;
	
	public GameObject spreadShot_Lev3;
	
	private GameObject basicBullet;

	public override void Setup()
	{
		// Captured before any level swaps the prefab, so this is the bullet restored on disable.
		// If Setup ran after a swap, the spread shot would be saved here instead.
		basicBullet = GameObject.Find ("Ship").GetComponent<PlayerShip> ().basicBullet;
		
		name = "Perk";
		
		base.Setup ();
	}
	
	public override void AddPerk_Level_1()
	{
		base.AddPerk_Level_1();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().basicBullet = spreadShot_Lev1;
	}
	
	public override void AddPerk_Level_2()
	{
		base.AddPerk_Level_2();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().basicBullet = spreadShot_Lev2;
	}
	
	public override void AddPerk_Level_3()
	{
		base.AddPerk_Level_3();
		
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().basicBullet = spreadShot_Lev3;
	}

	public override void DisableElements()
	{
		GameObject.Find("Ship").GetComponent<PlayerShip>().basicBullet = basicBullet;
	}

	public override void EnableElements()
	{
		switch (p_Lev)
		{
			case 0:
			break;
			
			case 1:
				GameObject.Find("Ship").GetComponent<PlayerShip>().basicBullet = spreadShot_Lev1;
				break;
			
			case 2:
				GameObject.Find("Ship").GetComponent<PlayerShip>().basicBullet = spreadShot_Lev2;
				break;
			
			case 3:
				GameObject.Find("Ship").GetComponent<PlayerShip>().basicBullet = spreadShot_Lev3;
				break;
		}
	}
}
