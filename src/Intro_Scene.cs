using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Intro_Scene : MonoBehaviour {

	GameObject pilot;
	GameObject general;
	GameObject civilian;
	public GameObject steamParticle;
	public GameObject textBar;
	public GameObject greenScreen;
	public GameObject[] planetCards;

	Text txt;

	GameObject pCard;
	public GameObject hat;

	public Sprite[] jets;

	GameObject cloakVeil;

	/// <summary>
	/// Guards against a second release starting LoadFrontEnd twice.
	/// </summary>
	bool introSkipped;

	public float timeMultiplier = 1.0f;

	public GameObject ship;

	// Use this for initialization
	void Start ()
	{
		pilot = GameObject.Find("Intro_Pilot");
		general = GameObject.Find("General");
		civilian = GameObject.Find("Civilian");
		txt = GameObject.Find("Text_Dialogue").GetComponent<Text>();
		cloakVeil = GameObject.Find("CloakVeil");

		cloakVeil.GetComponent<Boss_CloakVeil>().OnAtStart(8);

		StartCoroutine("DoIntro");
	}

	public void FireButtonPressed()
	{
	}
	
	public void FireButtonReleased()
	{
		//skip intro
		if (introSkipped == false)
		{
			introSkipped = true;
			
			// String form is required so StopCoroutine can stop the coroutine started by name in
			// Start; DoPlanetCards keeps running after a skip.
			StopCoroutine("DoIntro");
				StartCoroutine(LoadFrontEnd());
		}
	}

	IEnumerator DoIntro()
	{
		// The first four seconds are not scaled by timeMultiplier, so the opening transition
		// always gets its full time.
		GameObject.Find("Transitioner").GetComponent<Transition>().OpenTransition();

		yield return new WaitForSeconds(4.0f);

		pilot.GetComponent<AudioSource>().Play();

		//display title
		Text title = GameObject.Find("Text_Title").GetComponent<Text>();
		title.color = Color.white;
		title.text = "In a galaxy, not so very far away...";

		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		title.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		cloakVeil.GetComponent<Boss_CloakVeil>().CloakOff(8, -1, 0.1f);

		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		//-----SPEECH STUFFS

		GameObject.Find("Text_PerkActivated_lower").GetComponent<Text>().text = string.Empty;

		//get bubble
		SpriteRenderer bub_Civ = GameObject.Find("Bubble_Civ").GetComponent<SpriteRenderer>();
        SpriteRenderer bub_Gen = GameObject.Find("Bubble_Gen").GetComponent<SpriteRenderer>();

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//gen glances at civ
		bub_Gen.enabled = true;
		txt.color = Color.cyan;
		txt.text = "Which one is this now?";
		general.GetComponent<Animator>().SetTrigger("Glance");

		pilot.GetComponent<Animator>().SetTrigger("Walk");

		Vector3 toPos = GameObject.Find("Pos_Salute").transform.position;
		
		// The walk uses iTween time, not timeMultiplier, so the dialogue below can finish before
		// or after the pilot arrives; the distance loop further down waits for arrival.
		iTween.MoveTo(pilot, iTween.Hash("position", toPos, "easeType", "linear", "time", 8.0f));


		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//player responds
		bub_Civ.enabled = true;
		txt.color = Color.yellow;
		txt.text = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName + ", sir.";

		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		bub_Civ.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//gen agrees
		bub_Gen.enabled = true;
		txt.color = Color.cyan;
		txt.text = "Jolly good.";
		
		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		float dist = 100.0f;
		// Starting at 100 forces at least one check; the loop waits per frame until the pilot is
		// within 0.1 units of the salute point.
		while (dist > 0.1f)
		{
			dist = Vector3.Distance(toPos, pilot.transform.position);

			yield return null;
		}

		pilot.GetComponent<Animator>().SetTrigger("StopWalk");
		// Volume is muted rather than stopping the source so the footstep audio can be brought
		// back by setting volume to 1 when walking resumes.
		pilot.GetComponent<AudioSource>().volume = 0.0f;

		yield return new WaitForSeconds(timeMultiplier * 1.5f);

		pilot.GetComponent<Animator>().SetTrigger("Salute");
		general.GetComponent<Animator>().SetTrigger("Salute");

		//welcomes, presents planet file

		bub_Gen.enabled = true;
		txt.color = Color.cyan;
		txt.text = "Pilot " + GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName + "...";

		yield return new WaitForSeconds(timeMultiplier * 1.5f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = true;
		txt.color = Color.cyan;
		txt.text = "Welcome to the Empire Expansion Division.";
		
		yield return new WaitForSeconds(timeMultiplier * 2.5f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);
		
		general.GetComponent<Animator>().SetTrigger("Glance");

		bub_Gen.enabled = true;
		txt.text = "Erm . . .";

		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = true;
		txt.text = "Well, that's enough chit-chat. Let's hop to it, yes?";

		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//init greenscreen
		Vector3 pos = GameObject.Find("Pos_GreenScreen").transform.position;
		// Kept in gScreen so its children can be told to exit after the briefing.
		GameObject gScreen = Instantiate(greenScreen, pos, greenScreen.transform.rotation) as GameObject;

		pilot.GetComponent<Animator>().SetTrigger("Briefing");
		general.GetComponent<Animator>().SetTrigger("Briefing");
		civilian.GetComponent<Animator>().SetTrigger("Briefing");

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//init planetCards
		StartCoroutine("DoPlanetCards");

		bub_Gen.enabled = true;
		txt.text = "We've found a planet cluster in the Hewson nebula.";

		yield return new WaitForSeconds(timeMultiplier * 4.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = true;
		txt.text = "Bunch of barren rocks most likely. All the same...";

		yield return new WaitForSeconds(timeMultiplier * 4.0f);
		
		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);
		
		bub_Gen.enabled = true;
		txt.text = "...we wondered if you wouldn't mind popping out...";
		
		yield return new WaitForSeconds(timeMultiplier * 4.0f);
		
		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);
		
		bub_Gen.enabled = true;
		txt.text = "...and claiming it in the name of Leader Zed.";
		
		yield return new WaitForSeconds(timeMultiplier * 4.0f);

		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);
		
		bub_Gen.enabled = true;
		txt.text = "Doubt you'll meet too much resistance.";
		
		yield return new WaitForSeconds(timeMultiplier * 4.0f);

		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		txt.text = "Nothing a chap of your calibre can't handle.";
		
		yield return new WaitForSeconds(timeMultiplier * 4.0f);
		
		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = true;
		txt.text = "Now... how does all that sound to you?";
		
		yield return new WaitForSeconds(timeMultiplier * 3.0f);
		
		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		pilot.GetComponent<Animator>().SetTrigger("EndBriefing");
		general.GetComponent<Animator>().SetTrigger("EndBriefing");
		civilian.GetComponent<Animator>().SetTrigger("EndBriefing");

		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		pilot.GetComponent<Animator>().SetTrigger("Salute");

		yield return new WaitForSeconds(timeMultiplier * 3.0f);
		
		bub_Gen.enabled = true;
		txt.text = "Splendid!";

		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		gScreen.GetComponent<AudioSource>().Play();

		//fold away greenscreen
		foreach(Transform child in gScreen.transform)
		{
			child.gameObject.GetComponent<Animator>().SetTrigger("Exit");
		}

		// Stopping the card loop leaves its last card alive, so pCard is destroyed by hand.
		StopCoroutine("DoPlanetCards");
		
		if (pCard != null)
		{
			Destroy(pCard);
		}

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 2.0f);
		
		//-- STUFF ABOUT SHIP ARRIVING
		
		//turn around
		Vector3 sc = pilot.transform.localScale;
		// Setting scale x to 1 flips the sprite to face the other way; it assumes the pilot was
		// mirrored with a negative x.
		sc.x = 1.0f;
		pilot.transform.localScale = sc;
		
		//steam bit
		Vector3 pos1 = GameObject.Find("Pos_Steam_1").transform.position;
		Vector3 pos2 = GameObject.Find("Pos_Steam_2").transform.position;
		
		for (int i = 0; i < 8; i++)
		{
			Instantiate(steamParticle, pos1, steamParticle.transform.rotation);
			Instantiate(steamParticle, pos2, steamParticle.transform.rotation);
		}
		
		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//--le crate
		GameObject crate = GameObject.Find("CrateGroup");
		crate.GetComponent<AudioSource>().Play();

		// Remembered so the crate can be moved back to where it began.
		Vector3 startPos = crate.transform.position;
		toPos = GameObject.Find("Pos_Crate").transform.position;

		iTween.MoveTo(crate, iTween.Hash("position", toPos, "easeType", "linear", "time", 4.0f));

		bub_Gen.enabled = true;
		txt.text = "Your Z-Exemplar fighter is armed and ready to launch.";

		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		//check if dist < 0.1, since ITween time multiplier no longer works
		dist = 100.0f;
		// Waits for the crate to reach its target because the iTween time is not tied to
		// timeMultiplier.
		while (dist > 0.1f)
		{
			dist = Vector3.Distance(toPos, crate.transform.position);

			yield return null;
		}

		ship.SetActive(true);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		GameObject crateCentre = GameObject.Find("Crate_Centre");

		//velociraptor shakey things (velociraptor shakey shakey)
		for (int i = 0; i < 6; i++)
		{
			crateCentre.GetComponent<AudioSource>().Play();

			pos = crateCentre.transform.position;
			pos.y -= 8.0f;
			crateCentre.transform.position = pos;

			yield return new WaitForSeconds(timeMultiplier * 0.2f);
		}

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		// The crate returns to startPos but the crate centre keeps its 48 unit drop.
		iTween.MoveTo(crate, iTween.Hash("position", startPos, "easeType", "linear", "time", 2.0f));
		crate.GetComponent<AudioSource>().Play();

		bub_Gen.enabled = true;
		txt.text = "And Hewson Nebula base is awaiting your arrival.";
		
		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		pilot.GetComponent<Animator>().SetTrigger("Walk");
		pilot.GetComponent<AudioSource>().volume = 1.0f;

		toPos = GameObject.Find("Pos_BehindShip").transform.position;
		
		iTween.MoveTo(pilot, iTween.Hash("position", toPos, "easeType", "linear", "time", 3.0f));

		bub_Gen.enabled = false;
		txt.text = string.Empty;
		
		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = true;
		txt.text = "Good luck, pilot... erm...";
		
		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		pilot.GetComponent<Animator>().SetTrigger("StopWalk");
		pilot.GetComponent<AudioSource>().volume = 0.0f;

		// The pilot sprite is hidden at the ship so he appears to have boarded.
		pilot.GetComponent<SpriteRenderer>().enabled = false;
		bub_Civ.enabled = true;

		txt.color = Color.yellow;
		txt.text = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName;

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Civ.enabled = false;
		txt.color = Color.cyan;
		txt.text = "..." + GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName + "!";
	
		yield return new WaitForSeconds(timeMultiplier * 3.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;
		
		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		//general turns around
		sc = general.transform.localScale;
		sc.x = 1.0f;
		general.transform.localScale = sc;
		
		//turns=>continues speech
		bub_Gen.enabled = true;
		txt.text = "Nice chap...";
		
		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		txt.text = "Doesn't say much--";
		
		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		bub_Gen.enabled = false;
		txt.text = string.Empty;

		GameObject jet = GameObject.Find("Jet");

		//boost readied, sprites flip to boost jets
		jet.GetComponent<SpriteRenderer>().enabled = true;

		jet.GetComponent<AudioSource>().Play();

		//get feet mask
		SpriteRenderer feetMask = GameObject.Find("FeetMask").GetComponent<SpriteRenderer>();
		feetMask.enabled = true;

		//flip jets for boost
		for (int i = 0; i < jets.Length; i++)
		{
			jet.GetComponent<SpriteRenderer>().sprite = jets[i];

			yield return new WaitForSeconds(timeMultiplier * 0.1f);	
		}

		//general reveals hat
		general.GetComponent<Animator>().SetTrigger("LoseHat");

		GameObject gHat = Instantiate(hat, GameObject.Find("Pos_Hat").transform.position, hat.transform.rotation) as GameObject;

		toPos = GameObject.Find("Pos_HatOff").transform.position;
		
		iTween.MoveTo(gHat, iTween.Hash("position", toPos, "easeType", "linear", "time", 1.0f));

		//civ slides off
		civilian.GetComponent<Animator>().SetTrigger("Slide");

		toPos = GameObject.Find("Pos_CivSlide").transform.position;
		
		iTween.MoveTo(civilian, iTween.Hash("position", toPos, "easeType", "linear", "time", 0.5f));

		//ship shudders away connecting F-Zero tunnel bit
		for (int i = 0; i < 24; i++)
		{
			pos = ship.transform.position;
			pos.x += 8.0f;
			ship.transform.position = pos;

			yield return new WaitForSeconds(timeMultiplier * 0.05f);
		}

		yield return new WaitForSeconds(timeMultiplier * 1.0f);

		// Same exit path as skipping, so both routes end in the front end scene.
		StartCoroutine(LoadFrontEnd());

		yield return null;
	}

	IEnumerator LoadFrontEnd()
	{
		// Covers the screen before the transition closes, taking two scaled seconds.
		cloakVeil.GetComponent<Boss_CloakVeil>().CloakOn(0, 9, 0.1f);

		yield return new WaitForSeconds(timeMultiplier * 2.0f);

		GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();

		// The scene is only swapped after the closing transition reports it has finished.
		while (GameObject.Find("Transitioner").GetComponent<Transition>().transitioning == true)
		{
			yield return null;
		}

		// Scene 0 is loaded through ConquestProgress rather than directly.
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);

		yield return null;
	}

	IEnumerator DoPlanetCards()
	{
		Vector3 pos = GameObject.Find("Pos_GreenScreen").transform.position;

		int counter = 0;

		while (true)
		{
			// The current card is stored in pCard so DoIntro can destroy it when this loop is
			// stopped; an empty planetCards would throw here.
			pCard = Instantiate(planetCards[counter], pos, planetCards[counter].transform.rotation) as GameObject;

			yield return new WaitForSeconds(timeMultiplier * 3.0f);

			Destroy(pCard);

			counter ++;

			// Wraps to the first card so the cards cycle every three scaled seconds until stopped.
			if (counter == planetCards.Length)
				counter = 0;
		}
	}
}
