/*
 * Makes a tutorial version of the player ship. Start zeroes the token boost and banking, and the
 * setup overrides force one red perk and no missiles, buddy balls or probe. Enemy and landscape
 * hits skip the base handling and only flash the matching objects red for two seconds, spawning a
 * tutorial box on the first hit of each kind. Later tutorial steps call the public methods to
 * restore the boost and open the power bar and bank.
 */
using UnityEngine;
using System.Collections;
using Rewired; 					//access rewired input

public class PlayerShip_Tutorial : PlayerShip {

	/// <summary>
	/// This flag is never cleared, so the landscape tutorial box spawns only once; the enemy flag
	/// below works the same way.
	/// </summary>
	private bool landscape_Hit;
	/// <summary>
	/// True for two seconds after a landscape hit, so further hits in that window start no new
	/// coroutine.
	/// </summary>
	private bool showing_Landscape_Tut;
	private bool enemy_Hit;
	private bool showing_Enemy_Tut;

	public GameObject landscape_TutBox;
	public GameObject enemy_TutBox;

	public bool allowPowerBarBuildUp;

	private int storedTokenBoostMultiplier;

	/// <summary>
	/// These are set before base.Start runs; tokens give no boost until RestoreTokenBoostMultiplier
	/// copies the stored value back.
	/// </summary>
	public override void Start () {
		storedTokenBoostMultiplier = tokenBoostMultiplier;
		tokenBoostMultiplier = 0;


		allowBanking = false;

		base.Start ();
	}
	
	/// <summary>
	/// Skips the base: slot 0 shows the perk sprite at index 1 and calls AddPerk_1, and the red
	/// perk is spawned at ShipCentre and parented to the ship.
	/// </summary>
	public override void SetUpPerks () {
		PerkActive = Perk.Red;
		
		perksAvailable = 1;
		GameObject Pup = GameObject.Find ("PowerBar_Speed");
		Pup.GetComponent<SpriteRenderer> ().sprite = powUp_Perks [perksAvailable];
		
		powerUpFunctions [0] = "AddPerk_1";
		
		perk = Instantiate (perkProtos [(int)PerkActive], GameObject.Find ("ShipCentre").transform.position, perkProtos [(int)PerkActive].transform.rotation) as GameObject;
		perk.transform.parent = transform;
		perk.GetComponent<Perk_Base> ().Setup ();
	}
	
	public override void SetUpMissiles () {
		MissilesActive = Missiles.None;
		base.SetUpMissiles ();
	}
	
	public override void SetUpBBalls () {
		BuddyBallActive = BBs.None;
		base.SetUpBBalls ();
	}
	
	public override void SetUpProbe () {
		ProbeActive = Prb.None;
		
		base.SetUpProbe ();
	}

	public override void SetupPowerBar () {

		// The base runs first because it supplies onScreenPowerBar; only its y is then moved to 8.
		base.SetupPowerBar ();

		Vector3 v = onScreenPowerBar.transform.position;
		v.y = 8f;
		onScreenPowerBar.transform.position = v;

		onScreenPowerBar.name = "PowerBar";
	}

	public override void ShipHit (GameObject hitObject) {


		if (hitObject.layer == LayerMask.NameToLayer ("Enemies")) {
			if (!showing_Enemy_Tut)
				StartCoroutine (Show_Enemy_Tut());
		}
		
		if (hitObject.layer == LayerMask.NameToLayer ("Landscape")) {
			if (!showing_Landscape_Tut)
				StartCoroutine (Show_Landscape_Tut());
		}
	}



	IEnumerator Show_Landscape_Tut () {


		showing_Landscape_Tut = true;

		// Restarting by name resets the red flash on a new hit; StopCoroutine with a string only
		// stops coroutines that were started with a string.
		StopCoroutine ("DoLandscapeRed");
		StartCoroutine ("DoLandscapeRed");

		if (!landscape_Hit) {

			landscape_Hit = true;


			Instantiate (landscape_TutBox, transform.position, landscape_TutBox.transform.rotation);

		}

		yield return new WaitForSeconds (2f);

		showing_Landscape_Tut = false;

		yield return null;
	}

	IEnumerator DoLandscapeRed () {

		GameObject[] landscape = GameObject.FindGameObjectsWithTag ("Tut_Landscape");

		foreach (GameObject ls in landscape) {
			ls.GetComponent<SpriteRenderer>().color = Color.red;
		}

		yield return new WaitForSeconds (2f);

		foreach (GameObject ls in landscape) {
			// Pieces destroyed during the wait compare equal to null and are skipped.
			if (ls != null && ls.GetComponent<SpriteRenderer>()) {
				ls.GetComponent<SpriteRenderer>().color = Color.green;
			}
		}

		yield return null;
	}

	IEnumerator Show_Enemy_Tut () {
		
		showing_Enemy_Tut = true;
		
		StopCoroutine ("DoEnemiesRed");
		StartCoroutine ("DoEnemiesRed");
		
		if (!enemy_Hit) {
			
			enemy_Hit = true;
			
			Instantiate (enemy_TutBox, transform.position, enemy_TutBox.transform.rotation);
			
		}
		
		yield return new WaitForSeconds (2f);
		
		showing_Enemy_Tut = false;
		
		yield return null;
	}

	IEnumerator DoEnemiesRed () {
		
		GameObject[] enemies = GameObject.FindGameObjectsWithTag ("Enemy");
		
		foreach (GameObject es in enemies) {
			es.GetComponent<SpriteRenderer>().color = Color.red;
		}
		
		yield return new WaitForSeconds (2f);

		// Searched again so that enemies spawned during the flash also turn green.
		enemies = GameObject.FindGameObjectsWithTag ("Enemy");

		foreach (GameObject es in enemies) {
			es.GetComponent<SpriteRenderer>().color = Color.green;
		}
		
		yield return null;
	}


	public override void FireButtonPressed () {

		if (allowPowerBarBuildUp) {
			// Unscaled time at half rate: one second held adds 0.5, whatever the time scale.
			buttonPressTime += Time.unscaledDeltaTime * 0.5f;

			if (GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame) {
				GameObject.Find ("Fire Button").GetComponent<FireButtonManager>().UpdateRim (buttonPressTime, 2.0f);
			}
		}
	}

	public override void FireButtonReleased () {

		// While a tutorial box is shown, a release never fires; it closes the box only when
		// closing is allowed.
		if (!GameObject.Find ("Tutorial_Manager").GetComponent <Tutorial_Manager> ().tutBoxOnScreen) {

			base.FireButtonReleased ();
	
		} else {
		
			if (GameObject.Find ("Tutorial_Manager").GetComponent <Tutorial_Manager> ().allowTutBoxClosing) {
				GameObject.Find ("Tutorial_Manager").GetComponent <Tutorial_Manager> ().CloseTutBox ();
			}
		}
	}

	public void RestoreTokenBoostMultiplier () {
		tokenBoostMultiplier = storedTokenBoostMultiplier;
	}

	public void MakePowerBarAccessible () {
		allowPowerBarBuildUp = true;
	}

	/// <summary>
	/// Blanks slots 0 to 3 with the NULL function and Got state, then makes slot 4 the Bank entry,
	/// not yet got.
	/// </summary>
	public void RemovePowerBarOptions () {

		GameObject Pup;

		Pup = GameObject.Find ("PowerBar_Speed");
		Pup.GetComponent<SpriteRenderer>().sprite = powUpName_Blank;
		powerUpFunctions [0] = "NULL";
		powerUpStatus [0] = PowState.Got;

		Pup = GameObject.Find ("PowerBar_Missile");
		Pup.GetComponent<SpriteRenderer>().sprite = powUpName_Blank;
		powerUpFunctions [1] = "NULL";
		powerUpStatus [1] = PowState.Got;


		Pup = GameObject.Find ("PowerBar_Buddy");
		Pup.GetComponent<SpriteRenderer>().sprite = powUpName_Blank;
		powerUpFunctions [2] = "NULL";
		powerUpStatus [2] = PowState.Got;

		Pup = GameObject.Find ("PowerBar_Probe");
		Pup.GetComponent<SpriteRenderer>().sprite = powUpName_Blank;
		powerUpFunctions [3] = "NULL";
		powerUpStatus [3] = PowState.Got;

		allowBanking = true;

		Pup = GameObject.Find ("PowerBar_QuestionMark");
		Pup.GetComponent<SpriteRenderer> ().sprite = powUpName_QuestionMark;
		powerUpFunctions [4] = "Bank";
		powerUpStatus [4] = PowState.Unavailable_NotGot;

		UpdatePowerBarColors (true);

	}

	public void MakeBankAccessible () {

	}
}
