/*
 * Triggers the ship's power bar boost as soon as the component starts, while Setup names the
 * object and runs the base setup.
 */
using UnityEngine;
using System.Collections;

public class Perk_PowerBar : Perk_Base 
{
	// Use this for initialization
	public void Start () 
	{
		GameObject.Find ("Ship").GetComponent<PlayerShip> ().PowBarBoostStart ();
	}

	public override void Setup () 
	{
		base.Setup ();
		
		name = "Perk";
	}

	private IEnumerator DoPowerBarBoost()
	{
		yield return new WaitForSeconds (2);

		GameObject.Find ("Ship").GetComponent<PlayerShip> ().PowBarBoostStart ();
		
		yield return null;
	}
}
