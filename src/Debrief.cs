/*
 * Runs the post-mission debrief and shop scene. It takes the run's banked tokens and enemy stats
 * from the PROGRESS_PERMANENT object's ConquestProgress, adds the tokens to the zog balance and
 * saves, then draws earned medals, destroyed idols and bought upgrades from the stored state.
 * After a mission, coroutines play a landing and banking animation alongside a chain of
 * notification overlays, each waiting for a fire press, and finish in a medal and idol browser;
 * arriving from the base skips straight to the shop. The gameState field gates every input
 * handler, so fire taps, held presses and direction input do different things in each phase. In
 * the shop, onCol selects an item column, buying raises that item's level from 0 up to 3, and a
 * held fire press or the exit button stores the column and loads the tactical map.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;       //Allows us to use Lists. 
using UnityEngine.Sprites;
using Rewired;

/// <summary>
/// Every sound is played through GetComponent&lt;AudioSource&gt;().PlayOneShot, so the GameObject
/// holding this component also needs an AudioSource. Most scene objects are looked up by exact name
/// with GameObject.Find at the moment they are needed, so renaming a scene object means changing
/// the matching string here too.
/// </summary>
public class Debrief : MonoBehaviour {

	/// <summary>
	/// When set, Start replaces the banked tokens and both enemy counts with random values from 10
	/// to 99 and awards one random medal from 0 to 17, so the debrief can run without playing a
	/// mission first.
	/// </summary>
	public bool test;

	/// <summary>
	/// Buttons shared by all three notification overlays; each Toggle method shows and enables them
	/// together with its own panel.
	/// </summary>
	public GameObject buttons_NotificationBox;

	public Sprite fireButton_Text_Buy;

	/// <summary>
	/// Seconds the fire button must be held for a press to count as a hold; a release before this
	/// counts as a tap, and in Shopping a completed hold leaves for the tactical map.
	/// </summary>
	public float buttonHeldTriggerTime = 1f;
	
	/// <summary>
	/// Hold time of the current fire press; FireButtonPressed adds to it and FireButtonReleased
	/// sets it back to zero.
	/// </summary>
	public float buttonPressTime;
	/// <summary>
	/// Seconds without input while Shopping; DoTouchHelpOverlay shows the touch help once this
	/// passes 30, and any fire input or column change resets it to 0.
	/// </summary>
	public float idleTime;
	
	public GameObject touchHelpGroup;

	private GameObject PROGRESS_PERMANENT;										// Object that manages all permanently stored state over multiple plays
	private GameObject transitioner;                                            // Object that manages all map scene transitions

	/// <summary>
	/// Phases of the scene. Handlers compare gameState against these values to decide what an input
	/// does, and no handler acts on BuyingItem or Null, so setting either one during a purchase or
	/// a scene exit makes taps, holds and direction input do nothing.
	/// </summary>
	public enum GState
	{
		Null,
		Notifications,
		NotificationsAwaitingFire,
		BrowseMedals,
		TransitioningToShop,
		Shopping,
		BuyingItem,
		ReadyToExit,
		ReadyToLoadNextSection
	}
	// ================================== Gameplay state variables ==================================
	public Debrief.GState gameState;						// Primary Game State

	public Sprite cursorSprite_Medal;
	public Sprite cursorSprite_Idol;

	/// <summary>
	/// Indexed by medal number; the same index picks the medal's MedalSlots child, its block of
	/// lines in txt_Medals and its flag in medalsEarned.
	/// </summary>
	public Sprite[] medals;
	public TextAsset txtFile_Medals;
	private string[] txt_Medals;
	public GameObject newMedalSparkle;

	/// <summary>
	/// DisplayIdols picks sprite i / 3 for idol slot i, so three slots share each sprite, while the
	/// idol notification indexes this array directly by planet group.
	/// </summary>
	public Sprite[] idols;
	public TextAsset txtFile_Idols;
	/// <summary>
	/// Two lines per idol slot, header at i * 2 and description at i * 2 + 1, read by keyboard
	/// cursor moves and the idol buttons.
	/// </summary>
	private string[] txt_Idols;

	public TextAsset txtFile_Conquest;
	/// <summary>
	/// DoNotifications draws a random description from the first ten lines, so the file needs at
	/// least ten lines.
	/// </summary>
	private string[] txt_Conquest;
	/// <summary>
	/// Indexed by ConquestProgress.planetToPlay to show the conquered planet.
	/// </summary>
	public Sprite[] planets;

	public AudioClip audio_Notification;
	public AudioClip audio_ItemBought;
	public AudioClip audio_CursorMove;
	public AudioClip audio_ShopColumnChange;

	/// <summary>
	/// Background box shared by the conquest, idol and medal overlays; hiding any one overlay also
	/// hides this box.
	/// </summary>
	public GameObject OV_NotificationBox;
	public GameObject OV_ConquestNotification;
	public GameObject OV_IdolDestroyed;
	public GameObject OV_MedalNotification;
	public GameObject OV_GameComplete;

	public bool missionSuccess;
	public int tokensBanked;
	public int tokensLost;
	public int enemiesSpawned;
	public int enemiesKilled;

	/// <summary>
	/// Handshake between input and DoNotifications: a tap in NotificationsAwaitingFire or the
	/// notification box button sets it, and the coroutine clears it after each overlay so the next
	/// one needs a fresh press.
	/// </summary>
	public bool fireButtonPress;

	/// <summary>
	/// Throttles keyboard cursor moves; it stays false until the notifications finish, then
	/// DoCursorDelay clears it for 0.1 s after each move.
	/// </summary>
	public bool allowCursorMove;

	/// <summary>
	/// Spawned eight at once when the ship lands.
	/// </summary>
	public GameObject steamPuff;
	/// <summary>
	/// One instance is spawned per banked token during the banking animation.
	/// </summary>
	public GameObject sucked_Zog;
	public int temp_tokensBanked;
	/// <summary>
	/// Set only at the very end of DoZogBankSequence; DoTransitionToShop keeps running until it is
	/// true.
	/// </summary>
	bool bankingComplete;

	/// <summary>
	/// Spendable balance, kept in step with ConquestProgress.zogs: Start adds the banked tokens to
	/// it, and BuyItem writes it back after every purchase attempt.
	/// </summary>
	public int zogs;

	/// <summary>
	/// Prefabs cloned onto shop slots to mark upgrade levels; DisplayShopItems and
	/// UpdateUpgradeColumn name the clones with suffixes so they can be found and destroyed later.
	/// </summary>
	public GameObject shade_Mid;
	public GameObject maxedOut;
	public GameObject gradeStars_2;
	public GameObject gradeStars_3;
	/// <summary>
	/// Number of extra-item columns; it bounds both the extras loop in DisplayShopItems and the
	/// last column ChangeShopColumn can reach.
	/// </summary>
	private int numExtras = 1;

	/// <summary>
	/// Selected shop column: 0 to 6 perks, 7 to 13 missiles, 14 to 20 BBall items, 21 to 27 probes,
	/// and 28 onward extras. Each column is 64 units wide in the PowerUpItems row.
	/// </summary>
	public int onCol;
	/// <summary>
	/// True while DoColumnChange slides the row; it blocks further column changes, so every slide
	/// finishes and the row stays aligned to whole 64-unit columns.
	/// </summary>
	public bool inMotion;

	public bool buy;

	/// <summary>
	/// Each shop file holds three lines per item: name at index * 3, description at index * 3 + 1
	/// and price at index * 3 + 2. The Lev1, Lev2 and Lev3 files give the text for the purchase,
	/// the first upgrade and the second upgrade.
	/// </summary>
	public TextAsset txtFile_Probe_Lev1;
	private string[] txt_Probe_Lev1;	
	public TextAsset txtFile_Probe_Lev2;
	private string[] txt_Probe_Lev2;
	public TextAsset txtFile_Probe_Lev3;
	private string[] txt_Probe_Lev3;
	public TextAsset txtFile_BBall_Lev1;
	private string[] txt_BBall_Lev1;
	public TextAsset txtFile_BBall_Lev2;
	private string[] txt_BBall_Lev2;
	public TextAsset txtFile_BBall_Lev3;
	private string[] txt_BBall_Lev3;
	public TextAsset txtFile_Miss_Lev1;
	private string[] txt_Miss_Lev1;
	public TextAsset txtFile_Miss_Lev2;
	private string[] txt_Miss_Lev2;
	public TextAsset txtFile_Miss_Lev3;
	private string[] txt_Miss_Lev3;
	public TextAsset txtFile_Perk_Lev1;
	private string[] txt_Perk_Lev1;
	public TextAsset txtFile_Perk_Lev2;
	private string[] txt_Perk_Lev2;
	public TextAsset txtFile_Perk_Lev3;
	private string[] txt_Perk_Lev3;
	public TextAsset txtFile_Extra_Lev1;
	private string[] txt_Extra_Lev1;
	public TextAsset txtFile_Extra_Lev2;
	private string[] txt_Extra_Lev2;
	public TextAsset txtFile_Extra_Lev3;
	private string[] txt_Extra_Lev3;
	
	// ============================ =================================================================
	void Start()
	{
		// PROGRESS_PERMANENT must already exist when this scene starts, because nearly everything
		// below reads or writes its ConquestProgress component.
		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
		
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase = ConquestProgress.GPhase.DebriefShop;
		
		// Build medal and idol arrays from medal file
		txt_Medals = txtFile_Medals.text.Split('\n');
		txt_Idols = txtFile_Idols.text.Split('\n');

		txt_Conquest = txtFile_Conquest.text.Split('\n');
		
		// Build shop item arrays from files
		txt_Probe_Lev1 = txtFile_Probe_Lev1.text.Split('\n');
		// Splitting on '\n' alone leaves a trailing '\r' on each entry of a file saved with
		// Windows line endings; int.Parse in BuyItem accepts that trailing whitespace when it
		// reads prices.
		txt_Probe_Lev2 = txtFile_Probe_Lev2.text.Split('\n');
		txt_Probe_Lev3 = txtFile_Probe_Lev3.text.Split('\n');
		
		txt_BBall_Lev1 = txtFile_BBall_Lev1.text.Split('\n');
		txt_BBall_Lev2 = txtFile_BBall_Lev2.text.Split('\n');
		txt_BBall_Lev3 = txtFile_BBall_Lev3.text.Split('\n');
		
		txt_Miss_Lev1 = txtFile_Miss_Lev1.text.Split('\n');
		txt_Miss_Lev2 = txtFile_Miss_Lev2.text.Split('\n');
		txt_Miss_Lev3 = txtFile_Miss_Lev3.text.Split('\n');
		
		txt_Perk_Lev1 = txtFile_Perk_Lev1.text.Split('\n');
		txt_Perk_Lev2 = txtFile_Perk_Lev2.text.Split('\n');
		txt_Perk_Lev3 = txtFile_Perk_Lev3.text.Split('\n');
		
		txt_Extra_Lev1 = txtFile_Extra_Lev1.text.Split('\n');
		txt_Extra_Lev2 = txtFile_Extra_Lev2.text.Split('\n');
		txt_Extra_Lev3 = txtFile_Extra_Lev3.text.Split('\n');

		// ---------------------------------------------------------------

		gameState = GState.Notifications;
				
		transitioner = GameObject.Find("Transitioner");
		// The run's banked tokens are moved out of ConquestProgress: they are added to the overall
		// total and the per-run counter is zeroed. A later Start, such as an entry from the base,
		// then reads zero here unless something sets the counter again.
		tokensBanked = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tokensBanked;
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().overallTokensBanked += tokensBanked;         // Updating overall score
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tokensBanked = 0;                               // Clear banked token score
		
		enemiesSpawned = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().enemiesSpawned;                // Grab enemy stats
		enemiesKilled = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().enemiesKilled;
		
		zogs = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zogs;

		// Test values overwrite only the local copies, after overallTokensBanked has already
		// received the stored count, so they change the zog balance and the banking animation but
		// not the overall total.
		if (test)
		{
			tokensBanked = Random.Range(10, 100);
			enemiesSpawned = Random.Range(10, 100);
			enemiesKilled = Random.Range(10, 100);
	
			int debug_medal = Random.Range(0, 18);
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(debug_medal);
		}

		// Example: 40 zogs saved plus 75 tokens banked gives 115, both here and in
		// ConquestProgress.
		zogs += tokensBanked;
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zogs = zogs;

		// Banking 200 or more tokens in one run awards medal 3 through AddNewMedal.
		if (tokensBanked >= 200)
		{
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(3);
		}

		// The save runs before any notification, so it includes the new zog balance and the
		// cleared token count but not the medalsEarned flags or the demoPlanetsCompleted increment
		// that DoNotifications applies later.
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SaveGame();

		// Slots are first drawn from stored state; DoNotifications later places each newly
		// announced medal into its slot with a sparkle.
		DisplayMedals();
		DisplayIdols();
		DisplayShopItems();

		// DoJetFlip runs for the life of the scene, whichever branch follows.
		StartCoroutine(DoJetFlip());

		// The idle help overlay is only started when ConquestProgress.useDragger is set.
		if (ConquestProgress.useDragger)
		{
			StartCoroutine(DoTouchHelpOverlay());
		}

		// Mission path: the banking animation and the notification chain run in parallel
		// coroutines, and the transition opens over them.
		if (!PROGRESS_PERMANENT.GetComponent<ConquestProgress>().accessDebriefFromBase)
		{
			StartCoroutine(DoZogBankSequence());
			StartCoroutine(DoNotifications());
			transitioner.GetComponent<Transition>().OpenTransition();
		}
		else
		{
			// The flag is cleared at once so the next debrief entry takes the mission path again.
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().accessDebriefFromBase = false;
			gameState = GState.TransitioningToShop;

			// Fixing up artifacts left over from notification text attempt etc.
			GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = string.Empty;
			GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = string.Empty;
			GameObject.Find("Text_ZogsBanked").GetComponent<Text>().text = string.Empty;
			
			// GRAB ALL OBJECTS - MAKE SURE THEY'RE IN POS_END POINTS
			GameObject atcGuy = GameObject.Find("ATC_Guy");
			atcGuy.transform.position = GameObject.Find("Pos_ATCGuy_End").transform.position;
			
			GameObject ship = GameObject.Find("Ship");
			ship.transform.position = GameObject.Find("Pos_Ship_End").transform.position;
			
			// Jet and feet mask are hidden to match the end of the landing in DoZogBankSequence.
			ship.transform.FindChild("Jet").GetComponent<SpriteRenderer>().enabled = false;
			ship.transform.FindChild("FeetMask").GetComponent<SpriteRenderer>().enabled = false;
			
			GameObject shopGroup = GameObject.Find("ShopGroup");
			Vector3 v3temp = shopGroup.transform.position;
			// Places ShopGroup at y 112 directly instead of using the 14-step slide in
			// DoTransitionToShop.
			v3temp.y = 112F;
			shopGroup.transform.position = v3temp;
			
			gameState = GState.Shopping;

			// The shop setup from here on mirrors the end of DoTransitionToShop, so changes to one
			// belong in the other as well.
			GameObject.Find("ShopZog").GetComponent<SpriteRenderer>().enabled = true;
			
			GameObject.Find("Text_ZogsAvailable").GetComponent<Text>().text = zogs.ToString();
			GameObject.Find("Text_ZogsAvailable").GetComponent<Text>().enabled = true;
			GameObject.Find("Buttons_Shop").GetComponent<CanvasGroup>().alpha = 1f;
			GameObject.Find("Buttons_Shop").GetComponent<CanvasGroup>().interactable = true;
			GameObject.Find("Buttons_Shop").GetComponent<CanvasGroup>().blocksRaycasts = true;
			UpdateShopItemDescription();
			
			transitioner.GetComponent<Transition>().OpenTransition();

			// The fire button case is opened in its own coroutine because it has to wait for the
			// transition to finish.
			StartCoroutine(Do_FireButtonFromTacMap());
		}
	}

	/// <summary>
	/// Skips one frame, puts the buy label on the fire button, then polls every frame until the
	/// transition stops reporting transitioning before opening the fire button case.
	/// </summary>
	IEnumerator Do_FireButtonFromTacMap() {
		yield return 0;
		GameObject.Find("FireButton_Text").GetComponent<Image>().sprite = fireButton_Text_Buy;
		while(transitioner.GetComponent<Transition>().transitioning) { //We wait for this Debrief scene to fully open before we transition the fire button.
			yield return null;
		}
		GameObject.Find ("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
	}

	/// <summary>
	/// Copies the sprite of each earned medal onto the MedalSlots child named by its index; for
	/// example, medalsEarned[5] true puts medals[5] on child "5". Unearned slots keep whatever the
	/// scene already shows, and medals must be at least as long as medalsEarned.
	/// </summary>
	public void DisplayMedals()
	{
		// Display earned medals
		bool[] medalCheck = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().medalsEarned;
		
		for (int t = 0; t < medalCheck.Length; t++)
		{
			if (medalCheck[t] == true)
			{
				GameObject medalSlots = GameObject.Find("MedalSlots");
				medalSlots.transform.FindChild("" + t).GetComponent<SpriteRenderer>().sprite = medals[t];
			}
		}
	}
	
	/// <summary>
	/// Shows each destroyed idol on the scene object Idol_i using sprite i / 3, so idols 0 to 2
	/// take sprite 0, idols 3 to 5 take sprite 1, and idol 7 takes sprite 2.
	/// </summary>
	public void DisplayIdols()
	{
		// Display destroyed idols
		bool[] idolCheck = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().idolsDestroyed;
		
		for (int i = 0; i < idolCheck.Length; i++)
		{
			if (idolCheck[i] == true)
			{
				int blockType = i/3;
				string idol_number = "Idol_" + i;
				GameObject.Find(idol_number).GetComponent<SpriteRenderer>().sprite = idols[blockType];
			}
		}
	}

	/// <summary>
	/// Builds upgrade overlays for every item from the stored levels, then scrolls PowerUpItems to
	/// the stored column. Each item has slots _0, _1 and _2. Level 1 shades _0, reveals _1 and puts
	/// two-star marks on it. Level 2 or 3 shades _0 and _1, reveals _2 with three-star marks, and
	/// level 3 adds the maxed-out mark. Clones carry _shade, _stars and _maxout suffixes, which
	/// UpdateUpgradeColumn uses to find them. Start calls this once; calling it again would stack
	/// duplicate clones.
	/// </summary>
	public void DisplayShopItems()
	{
		int[] tempInt;

		tempInt = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks;
		// Perks, missiles, BBall items and probes each loop over seven items, so each stored level
		// array needs at least seven entries.
		for (int t = 0; t < 7; t++)
		{
			if (tempInt[t] == 1)
			{
				string fakeSprite = "Perk_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Perk_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true; 
				clone = GameObject.Instantiate(gradeStars_2, GameObject.Find(fakeSprite).transform.position, gradeStars_2.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

			}

			if (tempInt[t] >= 2)
			{
				string fakeSprite = "Perk_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Perk_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Perk_" + t + "_2";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(gradeStars_3, GameObject.Find(fakeSprite).transform.position, gradeStars_3.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

				// Only level 3 gets the maxed-out mark, placed on the _2 slot at the same sorting
				// order as its stars.
				if (tempInt[t] == 3)
				{
					clone = GameObject.Instantiate(maxedOut, GameObject.Find(fakeSprite).transform.position, maxedOut.transform.rotation) as GameObject;
					clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
					clone.transform.parent = GameObject.Find("PowerUpItems").transform;
					clone.name = fakeSprite + "_maxout";
				}

			}			
		}
	
		tempInt = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Missiles;
		for (int t = 0; t < 7; t++)
		{
			if (tempInt[t] == 1)
			{
				string fakeSprite = "Missile_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Missile_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true; 
				clone = GameObject.Instantiate(gradeStars_2, GameObject.Find(fakeSprite).transform.position, gradeStars_2.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

			}

			if (tempInt[t] >= 2)
			{
				string fakeSprite = "Missile_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Missile_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Missile_" + t + "_2";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(gradeStars_3, GameObject.Find(fakeSprite).transform.position, gradeStars_3.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

				if (tempInt[t] == 3)
				{
					clone = GameObject.Instantiate(maxedOut, GameObject.Find(fakeSprite).transform.position, maxedOut.transform.rotation) as GameObject;
					clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
					clone.transform.parent = GameObject.Find("PowerUpItems").transform;
					clone.name = fakeSprite + "_maxout";
				}
			}			
		}

		tempInt = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls;
		for (int t = 0; t < 7; t++)
		{
			if (tempInt[t] == 1)
			{
				string fakeSprite = "BBall_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "BBall_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true; 
				clone = GameObject.Instantiate(gradeStars_2, GameObject.Find(fakeSprite).transform.position, gradeStars_2.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

			}

			if (tempInt[t] >= 2)
			{
				string fakeSprite = "BBall_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "BBall_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "BBall_" + t + "_2";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(gradeStars_3, GameObject.Find(fakeSprite).transform.position, gradeStars_3.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

				if (tempInt[t] == 3)
				{
					clone = GameObject.Instantiate(maxedOut, GameObject.Find(fakeSprite).transform.position, maxedOut.transform.rotation) as GameObject;
					clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
					clone.transform.parent = GameObject.Find("PowerUpItems").transform;
					clone.name = fakeSprite + "_maxout";
				}
			}			
		}										

		tempInt = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes;
		for (int t = 0; t < 7; t++)
		{
			if (tempInt[t] == 1)
			{
				string fakeSprite = "Probe_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Probe_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true; 
				clone = GameObject.Instantiate(gradeStars_2, GameObject.Find(fakeSprite).transform.position, gradeStars_2.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

			}

			if (tempInt[t] >= 2)
			{
				string fakeSprite = "Probe_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Probe_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Probe_" + t + "_2";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(gradeStars_3, GameObject.Find(fakeSprite).transform.position, gradeStars_3.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

				if (tempInt[t] == 3)
				{
					clone = GameObject.Instantiate(maxedOut, GameObject.Find(fakeSprite).transform.position, maxedOut.transform.rotation) as GameObject;
					clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
					clone.transform.parent = GameObject.Find("PowerUpItems").transform;
					clone.name = fakeSprite + "_maxout";
				}
			}			
		}

		tempInt = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Extras;
		// Extras loop over numExtras items rather than seven, matching the single extras column
		// ChangeShopColumn allows.
		for (int t = 0; t < numExtras; t++)
		{
			if (tempInt[t] == 1)
			{
				string fakeSprite = "Extra_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Extra_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true; 
				clone = GameObject.Instantiate(gradeStars_2, GameObject.Find(fakeSprite).transform.position, gradeStars_2.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

			}

			if (tempInt[t] >= 2)
			{
				string fakeSprite = "Extra_" + t + "_0";
				GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Extra_" + t + "_1";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(shade_Mid, GameObject.Find(fakeSprite).transform.position, shade_Mid.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_shade";

				fakeSprite = "Extra_" + t + "_2";
				GameObject.Find(fakeSprite).GetComponent<SpriteRenderer>().enabled = true;
				clone = GameObject.Instantiate(gradeStars_3, GameObject.Find(fakeSprite).transform.position, gradeStars_3.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = fakeSprite + "_stars";

				if (tempInt[t] == 3)
				{
					clone = GameObject.Instantiate(maxedOut, GameObject.Find(fakeSprite).transform.position, maxedOut.transform.rotation) as GameObject;
					clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
					clone.transform.parent = GameObject.Find("PowerUpItems").transform;
					clone.name = fakeSprite + "_maxout";
				}
			}			
		}													
		
		// Each column is 64 units wide, so resuming on column 3 shifts the row left by 192;
		// DoColumnChange later moves it by the same 64 per column.
		onCol = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().onShopColumn;
		Vector3 v3temp = GameObject.Find("PowerUpItems").transform.position;
		v3temp.x -= (onCol*64);
		GameObject.Find("PowerUpItems").transform.position = v3temp;
	}

	/// <summary>
	/// Plays the post-mission notifications in order: the conquered planet, then the planet group's
	/// idol if a group was completed, then each new medal. Each is shown with a sound and held
	/// until fireButtonPress is set. Every overlay waits one second before it accepts a tap,
	/// switches gameState to NotificationsAwaitingFire only for the wait, and clears the flag
	/// afterwards. The chain ends by enabling the medal and idol browser and setting BrowseMedals.
	/// </summary>
	IEnumerator DoNotifications()
	{
		gameState = GState.Notifications;

		// The first overlay appears two seconds in, while DoZogBankSequence is still animating.
		yield return new WaitForSeconds (2f);

		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().demoPlanetsCompleted++;

		// FIRST - SHOW THE PLANET THE PLAYER COMPLETED
		string planet_Name = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetName;
		Color textColor = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().textColor;
		int planetType = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetToPlay;
		GameObject.Find("Text_InfoBox_Conquest_Name").GetComponent<Text>().color = textColor;
		GameObject.Find("Text_InfoBox_Conquest_Name").GetComponent<Text>().text = planet_Name;
		GameObject.Find("Text_InfoBox_Conquest_Description").GetComponent<Text>().text = txt_Conquest[Random.Range(0, 10)];
		GameObject.Find("ConqueredPlanet").GetComponent<Image>().sprite = planets[planetType];

		Toggle_OVConquest(true);
		
		GetComponent<AudioSource>().PlayOneShot(audio_Notification);
		yield return new WaitForSeconds (1f);

		// A fire tap only reaches fireButtonPress in this state. The notification box button sets
		// it directly, even during the one-second delay above, and in that case the loop below
		// ends at once.
		gameState = GState.NotificationsAwaitingFire;
		while (fireButtonPress != true)
		{
			yield return null;
		}
		
		fireButtonPress = false;
		gameState = GState.Notifications;
		
		Toggle_OVConquest(false);
		yield return new WaitForSeconds (0.5f);

		// SECOND - CHECK IF OVERALL A BLOCK OF QUIMBY COMPLETED (AND THEREBY AN IDOL DESTROYED)
		int pgc = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetGroupConquered;
		// A value of -1 means no group was completed this run; otherwise pgc indexes both the
		// group names below and the idols array.
		if (pgc != -1)
		{
			string[] pGroupNames = new string[10];
			
			pGroupNames[0] = "Rock Fields";
			pGroupNames[1] = "Water Planets";
			pGroupNames[2] = "Ruins";
			pGroupNames[3] = "Organic Masses";
			pGroupNames[4] = "Star Mines";
			pGroupNames[5] = "Green Planets";
			pGroupNames[6] = "Hive Planets";
			pGroupNames[7] = "Space Wrecks";
			pGroupNames[8] = "Gas Giants";
			pGroupNames[9] = "Outposts";
			
			GameObject.Find("Text_InfoBox_IdolDestroyed_Name").GetComponent<Text>().color = textColor;
			GameObject.Find("Text_InfoBox_IdolDestroyed_Name").GetComponent<Text>().text = pGroupNames[pgc];
			// All three idol images show the group's sprite, consistent with DisplayIdols, where
			// three slots share sprite i / 3.
			GameObject.Find("IdolDestroyed_Idol_0").GetComponent<Image>().sprite = idols[pgc];
			GameObject.Find("IdolDestroyed_Idol_1").GetComponent<Image>().sprite = idols[pgc];
			GameObject.Find("IdolDestroyed_Idol_2").GetComponent<Image>().sprite = idols[pgc];


			Toggle_OVIdol(true);
			GetComponent<AudioSource>().PlayOneShot(audio_Notification);
			yield return new WaitForSeconds (1f);

			gameState = GState.NotificationsAwaitingFire;
			while (fireButtonPress != true)
			{
				yield return null;
			}
			
			fireButtonPress = false;
			gameState = GState.Notifications;
			
			Toggle_OVIdol(false);
			yield return new WaitForSeconds (0.5f);

		}

		// THIRD - CHECK FOR NEW MEDALS
		List<int> new_Medals = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().new_Medals;
		
		if (new_Medals.Count > 0)
		{
			int i = 0;
			while (i < new_Medals.Count)
			{
				GameObject.Find("Text_InfoBox_NewMedal_Name").GetComponent<Text>().text = txt_Medals[new_Medals[i] * 3];
				GameObject.Find("Text_InfoBox_NewMedal_Description").GetComponent<Text>().text = txt_Medals[new_Medals[i] * 3 + 2];
				GameObject.Find("AwardedMedal").GetComponent<Image>().sprite = medals[new_Medals[i]];
				
				Toggle_OVMedal(true);
				GetComponent<AudioSource>().PlayOneShot(audio_Notification);
				
				yield return new WaitForSeconds (1f);
				
				gameState = GState.NotificationsAwaitingFire;
				while (fireButtonPress != true)
				{
					yield return null;
				}
				
				fireButtonPress = false;
				gameState = GState.Notifications;

				Toggle_OVMedal(false);

				// After the overlay closes, the medal appears in its slot with a sparkle and is
				// flagged in medalsEarned, so a later DisplayMedals would also draw it.
				GameObject medalSlots = GameObject.Find("MedalSlots");
				Transform nms = medalSlots.transform.FindChild("" + new_Medals[i]);
				nms.GetComponent<SpriteRenderer>().sprite = medals[new_Medals[i]];
				Instantiate(newMedalSparkle, nms.transform.position, newMedalSparkle.transform.rotation);
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().medalsEarned[new_Medals[i]] = true;

				yield return new WaitForSeconds (0.5f);
				i++;
			}
		}
		
		// Empties the pending list once every entry has been shown, including when it was already
		// empty.
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().ClearNewMedalList();

		// Cursor input and the medal and idol buttons only become available here; before
		// BrowseMedals is set, DirectionInput ignores cursor moves.
		allowCursorMove = true;
		GameObject.Find("Cursor_Magnet").GetComponent<SpriteRenderer>().enabled = true;

		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
		GameObject.Find("Buttons_Medals_Idols").GetComponent<CanvasGroup>().alpha = 1f;
		GameObject.Find("Buttons_Medals_Idols").GetComponent<CanvasGroup>().interactable = true;
		GameObject.Find("Buttons_Medals_Idols").GetComponent<CanvasGroup>().blocksRaycasts = true;

		gameState = GState.BrowseMedals;
		yield return null;
	}

	/// <summary>
	/// Plays the landing and banking animation. The ATC figure tweens to its end marker over 3 s
	/// while the ship steps right 28 times by 8 units, 224 units in about 1.4 s. The engine is then
	/// hidden, eight steam puffs spawn, and the sucker steps out 24 units. One zog spawns per
	/// banked token every 0.1 s, so 50 tokens take about 5 s while the counter text counts up.
	/// Finally the sucker steps back and bankingComplete is set.
	/// </summary>
	IEnumerator DoZogBankSequence()
	{
		GameObject atcGuy = GameObject.Find("ATC_Guy");
		atcGuy.GetComponent<Animator>().SetTrigger("WaveIn");

		Vector3 toPos = GameObject.Find("Pos_ATCGuy_End").transform.position;
		// The coroutine does not wait for the tween, so the ship starts moving halfway through the
		// figure's 3 s move.
		iTween.MoveTo(atcGuy, iTween.Hash("position",toPos,"easeType","linear","time",3f));
		
		// TIMING FOR ATC GUY . . . 
		yield return new WaitForSeconds(1.5f);

		GameObject ship = GameObject.Find("Ship");
		for (int i=0; i < 28; i++)
		{
			Vector3 v3temp = ship.transform.position;
			v3temp.x += 8;
			ship.transform.position = v3temp;
			yield return new WaitForSeconds(0.05f);
		}

		atcGuy.GetComponent<Animator>().SetTrigger("StopWaveIn");
		yield return new WaitForSeconds(0.25f);
		ship.transform.FindChild("Jet").GetComponent<SpriteRenderer>().enabled = false;
		ship.transform.FindChild("FeetMask").GetComponent<SpriteRenderer>().enabled = false;
		
		// All eight puffs spawn in the same frame at the SmokeSpawn child.
		for (int i=0; i < 8; i++)
		{
			Instantiate(steamPuff, ship.transform.FindChild("SmokeSpawn").transform.position, steamPuff.transform.rotation);
		}
		
		yield return new WaitForSeconds(1f);

		GameObject sucker = GameObject.Find("Sucker");
		for (int i=0; i < 3; i++)
		{
			Vector3 v3temp = sucker.transform.position;
			v3temp.x += 8;
			sucker.transform.position = v3temp;
			yield return new WaitForSeconds(0.2f);
		}
		
		if (tokensBanked > 0)
		{
			GameObject zogCounter = GameObject.Find("Text_ZogsBanked");
			zogCounter.GetComponent<Text>().enabled = true;
			
			for (int i = 0; i < tokensBanked; i++)
			{
				// Stops spawning once the player has moved on to the shop; DoTransitionToShop has
				// already blanked the counter text by then.
				if (gameState == GState.TransitioningToShop)
				{
					break;
				}
				zogCounter.GetComponent<Text>().text = (i+1) + " ZOGS BANKED";
				Vector3 v3temp = GameObject.Find("ZogSpawn").transform.position;
				// A random vertical offset from -8 to 8 spreads the zogs; parenting them to
				// ShopGroup makes them move with it when the shop slides.
				float randOffset = Random.Range(-8f, 8f);
				v3temp.y += randOffset;
				GameObject sz = Instantiate(sucked_Zog, v3temp, sucked_Zog.transform.rotation) as GameObject;
				sz.transform.parent = GameObject.Find("ShopGroup").transform;
				yield return new WaitForSeconds(0.1f);
			}
		}

		yield return new WaitForSeconds(1f);

		for (int i=0; i < 3; i++)
		{
			Vector3 v3temp = sucker.transform.position;
			v3temp.x -= 8;
			sucker.transform.position = v3temp;
			yield return new WaitForSeconds(0.1f);
		}

		bankingComplete = true;

		yield return null;
	}
	
	/// <summary>
	/// Counts a UI text up from 1 to val, one step every 0.05 s, wrapping each number in prefix and
	/// suffix; a val of 0 or less leaves the text unchanged. For example, val 3 shows 1, 2 and 3
	/// over 0.15 s.
	/// </summary>
	IEnumerator DisplayStat(GameObject txtObj, string prefix, int val, string suffix)
	{
		int count = 0;
		
		while (count < val)
		{
			count++;
			txtObj.GetComponent<Text>().text = prefix + count + suffix;
			yield return new WaitForSeconds(0.05f);
		}
		yield return null;
	}

	/// <summary>
	/// Each call adds the frame's delta to buttonPressTime and updates the rim toward
	/// buttonHeldTriggerTime, so the hold is timed correctly only when this runs once per frame
	/// while the button is down. When the hold reaches the trigger time in Shopping, the column is
	/// stored and the exit starts. Load_TacticalMap sets gameState to Null before its first yield,
	/// so later calls during the same hold do not start the exit again.
	/// </summary>
	public virtual void FireButtonPressed()
	{
		idleTime = 0; //Reset the idle timer since the player pressed a button.
		buttonPressTime += Time.deltaTime;

		GameObject.Find ("Fire Button").GetComponent<FireButtonManager>().UpdateRim(buttonPressTime, buttonHeldTriggerTime);
		if(buttonPressTime >= buttonHeldTriggerTime && gameState == GState.Shopping) {
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().onShopColumn = onCol; //Set the column so that the player sees it on the map tactical screen.
			StartCoroutine(Load_TacticalMap());
		}
	}

	/// <summary>
	/// A release shorter than the hold threshold counts as a tap and is routed by phase:
	/// BrowseMedals opens the shop, Shopping buys the selected item, and NotificationsAwaitingFire
	/// advances the overlay. A longer release only resets the timer and the rim. DoTransitionToShop
	/// sets TransitioningToShop before its first yield, so the tap that opens the shop does not
	/// also reach the Shopping branch and buy an item.
	/// </summary>
	public void FireButtonReleased() {
		idleTime = 0; //Reset the idle timer since the player pressed a button.
		if(buttonPressTime < buttonHeldTriggerTime) { //A short tap rather than a held press.
			buttonPressTime = 0f;
			GameObject.Find ("Fire Button").GetComponent<FireButtonManager>().ClearRim();
			if (gameState == GState.BrowseMedals)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
				StartCoroutine(DoTransitionToShop());
		}
		
		if (gameState == GState.Shopping)
		{
			StartCoroutine(BuyItem());
		}
		
		if (gameState == GState.NotificationsAwaitingFire)
		{
			fireButtonPress = true;
		}
	} else {
		buttonPressTime = 0f;
		GameObject.Find ("Fire Button").GetComponent<FireButtonManager>().ClearRim();
	}

	}
	
	// Update is called once per frame
	void Update()
	{
	}
    
    public void DirectionInput(Vector2 direction)
    {
		// After normalising, only the direction counts: a zero vector stays zero, and in Shopping
		// a horizontal component of at least 0.5 means input within 60 degrees of horizontal.
		direction = direction.normalized; //Normalizes vector so it's unit vector magnitude
					
		if (gameState == GState.BrowseMedals)
		{
			// Skipped in dragger mode, during the DoCursorDelay cooldown, and for zero input.
			if (!ConquestProgress.useDragger && allowCursorMove && direction!=(new Vector2(0,0)))
			{
				direction *= 16f;
				
				GameObject cursor = GameObject.Find("Cursor_RP");
				Vector3 v3temp = cursor.transform.position;
				
				// Clamping happens before the step is added, so the cursor can sit up to 16 units
				// outside the 16–236 by 40–112 box after a move. For example, x 236 plus a
				// rightward step gives 252, and the next move clamps it back to 236 before adding.
				if (v3temp.x > 236f)
				{
					v3temp.x = 236f;
				}
				if (v3temp.x < 16f)
				{
					v3temp.x = 16f;
				}
				if (v3temp.y > 112f)
				{
					v3temp.y = 112f;
				}
				if (v3temp.y < 40f)
				{
					v3temp.y = 40f;
				}
				
				v3temp += (Vector3)direction;
				
				cursor.transform.position = v3temp;
				
				// Cursor_RP keeps the free position while the visible Cursor_Magnet snaps to the
				// nearest tagged magnet; the sound and the text only change when that nearest
				// magnet differs from the current one.
				GameObject closestMagnet = FindClosestMagnet(cursor.transform.position);
				
				GameObject move = GameObject.Find("Cursor_Magnet");
				
				if (move.transform.position != closestMagnet.transform.position)
				{
					move.transform.position = closestMagnet.transform.position;
					GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
					
					// The magnet's layer decides between medal and idol text. The magnet's name
					// must parse as an integer, the medal or idol number, or int.Parse throws.
					if (closestMagnet.layer == LayerMask.NameToLayer("Debrief_Medals"))
					{
						move.GetComponent<SpriteRenderer>().sprite = cursorSprite_Medal;
						
						
						int m = int.Parse (closestMagnet.name);
						GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Medals[(m * 3)];
						GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Medals[(m * 3) + 1];
					}
					else if (closestMagnet.layer == LayerMask.NameToLayer("Debrief_Idols"))
					{
						move.GetComponent<SpriteRenderer>().sprite = cursorSprite_Idol;
						
						
						int i = int.Parse (closestMagnet.name);
						GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Idols[(i * 2)];
						GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Idols[(i * 2) + 1];
					}
				}
				// The cooldown starts after every accepted move, even when the magnet did not
				// change.
				StartCoroutine(DoCursorDelay());
			}
		}
		
		if (gameState == GState.Shopping && !inMotion)
		{
			// Rightward input calls ChangeShopColumn(-1), which increments onCol and slides the
			// row left; leftward input does the reverse.
			if (direction.x >= 0.5f)
			{
				ChangeShopColumn(-1);
			}
			
			if (direction.x <= -0.5f)
			{
				ChangeShopColumn(1);
			} 
		}
	}
	
	/// <summary>
	/// Blocks keyboard cursor moves for 0.1 s, so held input steps the cursor at most about ten
	/// times a second.
	/// </summary>
	IEnumerator DoCursorDelay()
	{
		allowCursorMove = false;
		yield return new WaitForSeconds(0.1f);
		allowCursorMove = true;
		yield return null;
	}

	/// <summary>
	/// Scans every object tagged Debrief_CursorMagnet and compares squared distances, which rank
	/// the same as true distances without a square root. The strict less-than keeps the first of
	/// two equally near magnets, and the result is null when no object carries the tag.
	/// </summary>
	GameObject FindClosestMagnet(Vector3 nearThisPoint) 
	{
		GameObject[] gos;
		
		gos = GameObject.FindGameObjectsWithTag("Debrief_CursorMagnet"); 
		
		GameObject closest = null; 
		
		float distance = Mathf.Infinity; 
		
		Vector3 position = nearThisPoint; 
		
		foreach (GameObject go in gos) { 
			
			Vector3 diff = (go.transform.position - position); 
			
			float curDistance = diff.sqrMagnitude;
			
			if (curDistance < distance) { 
				
				closest = go; 
				
				distance = curDistance; 
				
			} 
		} 
		
		return closest; 
	}
	
	/// <summary>
	/// Mirrors the Jet sprite vertically every 0.05 s for as long as the component lives; once the
	/// jet renderer is hidden, the flipping continues but cannot be seen.
	/// </summary>
	IEnumerator DoJetFlip()
	{
		GameObject jet = GameObject.Find("Jet");
		
		while (true)
		{
			Vector3 v3temp = jet.transform.localScale;
			v3temp.y *= (-1);
			jet.transform.localScale = v3temp;
			yield return new WaitForSeconds(0.05f);
			
		}
	}

	/// <summary>
	/// Moves from the medal browser to the shop. It hides the browse buttons and the summary text,
	/// slides ShopGroup down 14 steps of 8 units (112 units in about 0.28 s), then switches to
	/// Shopping, shows the balance and the shop buttons, puts the buy label on the fire button and
	/// reopens it. Setting TransitioningToShop first stops DoZogBankSequence from spawning more
	/// zogs if banking is still running. After setup the coroutine waits until bankingComplete is
	/// set.
	/// </summary>
	IEnumerator DoTransitionToShop()
	{
		gameState = GState.TransitioningToShop;
		

		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
		GameObject.Find("Buttons_Medals_Idols").GetComponent<CanvasGroup>().alpha = 0f;
		GameObject.Find("Buttons_Medals_Idols").GetComponent<CanvasGroup>().interactable = false;
		GameObject.Find("Buttons_Medals_Idols").GetComponent<CanvasGroup>().blocksRaycasts = false;

		GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = string.Empty;
		GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = string.Empty;
		GameObject.Find("Text_ZogsBanked").GetComponent<Text>().text = string.Empty;

		GameObject shopGroup = GameObject.Find("ShopGroup");
		
		for (int i=0; i < 14; i++)
		{
			Vector3 v3temp = shopGroup.transform.position;
			v3temp.y -= 8;
			shopGroup.transform.position = v3temp;
			yield return new WaitForSeconds(0.02f);
		}

		gameState = GState.Shopping;
		
		GameObject.Find("ShopZog").GetComponent<SpriteRenderer>().enabled = true;
		
		GameObject.Find("Text_ZogsAvailable").GetComponent<Text>().text = zogs.ToString();
		GameObject.Find("Text_ZogsAvailable").GetComponent<Text>().enabled = true;

		GameObject.Find("Buttons_Shop").GetComponent<CanvasGroup>().alpha = 1f;
		GameObject.Find("Buttons_Shop").GetComponent<CanvasGroup>().interactable = true;
		GameObject.Find("Buttons_Shop").GetComponent<CanvasGroup>().blocksRaycasts = true;
		GameObject.Find("FireButton_Text").GetComponent<Image>().sprite = fireButton_Text_Buy;
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
		UpdateShopItemDescription();

		while (bankingComplete != true)
		{
			yield return null;
		}
		yield return null;
	}


	/// <summary>
	/// A dir of 1 moves toward column 0 and a dir of -1 toward the last column, 27 + numExtras,
	/// which is 28 with one extra; at either end the input is ignored and no sound plays. The slide
	/// starts before onCol changes, but DoColumnChange only reads onCol after its eight steps, so
	/// the description shows the new column. Any other dir only resets idleTime.
	/// </summary>
	void ChangeShopColumn(int dir)
	{
		idleTime = 0; //Reset the idle timer since the player pressed a button.
		if (dir == 1)
		{
			if (onCol > 0)
			{
				StartCoroutine(DoColumnChange(1));
				onCol--;
			}
		}

		if (dir == -1)
		{

			if (onCol < 27 + numExtras)
			{
				StartCoroutine(DoColumnChange(-1));
				onCol++;
			}
			
		}			
	}
	
	IEnumerator DoColumnChange(int dir)
	{
		inMotion = true;
		GetComponent<AudioSource>().PlayOneShot(audio_ShopColumnChange);
		// Eight steps of 8 units move the row one 64-unit column in about 0.16 s; a dir of 1
		// slides it right, toward lower columns.
		for (int i = 0; i < 8; i++)
		{
			Vector3 tpos = GameObject.Find("PowerUpItems").transform.position;
			tpos.x += (dir * 8);
			GameObject.Find("PowerUpItems").transform.position = tpos;
			yield return new WaitForSeconds(0.02f);
		}
		inMotion = false;
		
		UpdateShopItemDescription();
		yield return null;
	}
	
	public void UpdateShopItemDescription()
	{
		if (onCol < 7)
		{
			int pc = onCol;
			int[] pFlags = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks;
			
			switch (pFlags[pc])
			{
				case 0:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "BUY " + txt_Perk_Lev1[pc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Perk_Lev1[pc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Perk_Lev1[pc * 3 + 2];
					break;
				case 1:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Perk_Lev2[pc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Perk_Lev2[pc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Perk_Lev2[pc * 3 + 2];
					break;
				case 2:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Perk_Lev3[pc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Perk_Lev3[pc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Perk_Lev3[pc * 3 + 2];
					break;
				case 3:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Perk_Lev3[pc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = "No further upgrades available";
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = string.Empty;
					break;					
			}
		}
		
		if (onCol >= 7 && onCol < 14)
		{
			int mc = onCol - 7;
			int[] mFlags = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Missiles;
			
			switch (mFlags[mc])
			{
				case 0:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "BUY " + txt_Miss_Lev1[mc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Miss_Lev1[mc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Miss_Lev1[mc * 3 + 2];
					break;
				case 1:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Miss_Lev2[mc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Miss_Lev2[mc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Miss_Lev2[mc * 3 + 2];
					break;
				case 2:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Miss_Lev3[mc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Miss_Lev3[mc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Miss_Lev3[mc * 3 + 2];
					break;
				case 3:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Miss_Lev3[mc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = "No further upgrades available";
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = string.Empty;
					break;					
			}
		}
		
		if (onCol >= 14 && onCol < 21)
		{
			int ibc = onCol - 14;
			int[] ibFlags = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls;
			
			switch (ibFlags[ibc])
			{
				case 0:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "BUY " + txt_BBall_Lev1[ibc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_BBall_Lev1[ibc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_BBall_Lev1[ibc * 3 + 2];
					break;
				case 1:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_BBall_Lev2[ibc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_BBall_Lev2[ibc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_BBall_Lev2[ibc * 3 + 2];
					break;
				case 2:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_BBall_Lev3[ibc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_BBall_Lev3[ibc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_BBall_Lev3[ibc * 3 + 2];
					break;
				case 3:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_BBall_Lev3[ibc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = "No further upgrades available";
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = string.Empty;
					break;					
			}
		}


		if (onCol >= 21 && onCol < 28)
		{
			int bpc = onCol - 21;
			int[] bpFlags = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes;
			
			switch (bpFlags[bpc])
			{
				case 0:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "BUY " + txt_Probe_Lev1[bpc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Probe_Lev1[bpc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Probe_Lev1[bpc * 3 + 2];
					break;
				case 1:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Probe_Lev2[bpc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Probe_Lev2[bpc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Probe_Lev2[bpc * 3 + 2];
					break;
				case 2:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Probe_Lev3[bpc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Probe_Lev3[bpc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Probe_Lev3[bpc * 3 + 2];
					break;
				case 3:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Probe_Lev3[bpc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = "No further upgrades available";
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = string.Empty;
					break;					
			}
		}

		// Extras accept columns 28 to 49 here, although ChangeShopColumn stops at 27 + numExtras.
		if (onCol >= 28 && onCol < 50)
		{
			int exc = onCol - 28;
			int[] exFlags = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Extras;
			
			switch (exFlags[exc])
			{
				case 0:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "BUY " + txt_Extra_Lev1[exc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Extra_Lev1[exc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Extra_Lev1[exc * 3 + 2];
					break;
				case 1:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Extra_Lev2[exc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Extra_Lev2[exc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Extra_Lev2[exc * 3 + 2];
					break;
				case 2:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = "UPGRADE " + txt_Extra_Lev3[exc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Extra_Lev3[exc * 3 + 1];
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = txt_Extra_Lev3[exc * 3 + 2];
					break;
				case 3:
					GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Extra_Lev3[exc * 3];
					GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = "No further upgrades available";
					GameObject.Find("Text_ItemPrice").GetComponent<Text>().text = string.Empty;
					break;					
			}			
		}
	}

	/// <summary>
	/// Gets the selected item's level array, index and name prefix from onCol, and parses the price
	/// from the third line of the next level's file. If the balance covers it, the price is
	/// deducted, the level rises by one, the column is redrawn and the description refreshed. At
	/// level 3, or when the price is too high, nothing changes, but the balance is still
	/// redisplayed and written back. With 120 zogs and a price of 80, the level rises and 40
	/// remains.
	/// </summary>
	IEnumerator BuyItem()
	{
		// While gameState is BuyingItem, for the 0.25 s below, fire taps do nothing, so one tap
		// buys at most once.
		gameState = GState.BuyingItem;

		int[] itemType = new int[0];
		int itemIndex = 0;
		string findString = string.Empty;
		int price = 0;
		int upgradeTo = 0;
		
		bool allowUpgrade = true;
		
		// Establish costumes for filling appropriate gubbins
		if (onCol < 7)
		{
			itemType = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks;
			itemIndex = onCol;
			findString = "Perk_";
			switch (itemType[itemIndex])
			{
				case 0:
					// int.Parse throws on a price line that is not a whole number, which ends the
					// coroutine while gameState is still BuyingItem.
					price = int.Parse(txt_Perk_Lev1[itemIndex*3+2]);
					upgradeTo = 1;
					break;
				case 1:
					price = int.Parse(txt_Perk_Lev2[itemIndex*3+2]);
					upgradeTo = 2;
					break;
				case 2:
					price = int.Parse(txt_Perk_Lev3[itemIndex*3+2]);
					upgradeTo = 3;
					break;
				case 3:
					allowUpgrade = false;
					break;
			}
		}
		
		if (onCol >= 7 && onCol < 14)
		{
			itemType = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Missiles;
			itemIndex = onCol - 7;
			findString = "Missile_";
			switch (itemType[itemIndex])
			{
				case 0:
					price = int.Parse(txt_Miss_Lev1[itemIndex*3+2]);
					upgradeTo = 1;
					break;
				case 1:
					price = int.Parse(txt_Miss_Lev2[itemIndex*3+2]);
					upgradeTo = 2;
					break;
				case 2:
					price = int.Parse(txt_Miss_Lev3[itemIndex*3+2]);
					upgradeTo = 3;
					break;
				case 3:
					allowUpgrade = false;
					break;
			}			
		}
		
		if (onCol >= 14 && onCol < 21)
		{
			itemType = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls;
			itemIndex = onCol - 14;
			findString = "BBall_";
			switch (itemType[itemIndex])
			{
				case 0:
					price = int.Parse(txt_BBall_Lev1[itemIndex*3+2]);
					upgradeTo = 1;
					break;
				case 1:
					price = int.Parse(txt_BBall_Lev2[itemIndex*3+2]);
					upgradeTo = 2;
					break;
				case 2:
					price = int.Parse(txt_BBall_Lev3[itemIndex*3+2]);
					upgradeTo = 3;
					break;
				case 3:
					allowUpgrade = false;
					break;
			}			
		}
		
		if (onCol >= 21 && onCol < 28)
		{
			itemType = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes;
			itemIndex = onCol - 21;
			findString = "Probe_";
			switch (itemType[itemIndex])
			{
				case 0:
					price = int.Parse(txt_Probe_Lev1[itemIndex*3+2]);
					upgradeTo = 1;
					break;
				case 1:
					price = int.Parse(txt_Probe_Lev2[itemIndex*3+2]);
					upgradeTo = 2;
					break;
				case 2:
					price = int.Parse(txt_Probe_Lev3[itemIndex*3+2]);
					upgradeTo = 3;
					break;
				case 3:
					allowUpgrade = false;
					break;
			}			
		}
		
		if (onCol >= 28 && onCol < 50)
		{
			itemType = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Extras;
			itemIndex = onCol - 28;
			findString = "Extra_";
			switch (itemType[itemIndex])
			{
				case 0:
					price = int.Parse(txt_Extra_Lev1[itemIndex*3+2]);
					upgradeTo = 1;
					break;
				case 1:
					price = int.Parse(txt_Extra_Lev2[itemIndex*3+2]);
					upgradeTo = 2;
					break;
				case 2:
					price = int.Parse(txt_Extra_Lev3[itemIndex*3+2]);
					upgradeTo = 3;
					break;
				case 3:
					allowUpgrade = false;
					break;
			}			
		}
		
		if (allowUpgrade)
		{
			if (zogs >= price)
			{
				zogs -= price;
				
				// The new level is written into the array read from ConquestProgress for this
				// category.
				itemType[itemIndex] = upgradeTo;
				GetComponent<AudioSource>().PlayOneShot(audio_ItemBought);
				UpdateUpgradeColumn(itemType, itemIndex, findString);
				UpdateShopItemDescription();
			}
		}
		
		GameObject.Find("Text_ZogsAvailable").GetComponent<Text>().text = zogs.ToString();
		// Kept in step with ConquestProgress on every attempt, whether or not anything was bought.
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zogs = zogs;

		yield return new WaitForSeconds(0.25f);
		gameState = GState.Shopping;
		yield return null;
	}
	
	/// <summary>
	/// Destroys the item's old shade and star clones by their suffixed names, then recreates the
	/// overlays for its current level the same way DisplayShopItems does. Going from level 1 to 2
	/// removes the _0 shade and the _1 stars, then adds shades on _0 and _1 and three-star marks on
	/// _2. The _maxout clone is not in the destroy list; it is only created on reaching level 3,
	/// the last level.
	/// </summary>
	void UpdateUpgradeColumn(int[] itemType, int itemIndex, string findString)
	{
		string col = (findString + itemIndex.ToString());

		GameObject findGameObject = GameObject.Find(col + "_0_shade");
		if (findGameObject != null)
			Destroy(findGameObject);
		
		findGameObject = GameObject.Find(col + "_1_shade");
		if (findGameObject != null)
			Destroy(findGameObject);
		
		findGameObject = GameObject.Find(col + "_1_stars");
		if (findGameObject != null)
			Destroy(findGameObject);
		
		findGameObject = GameObject.Find(col + "_2_stars");
		if (findGameObject != null)
			Destroy(findGameObject);
		
		if (itemType[itemIndex] == 1)
		{
			col = (findString + itemIndex + "_0");
			GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(col).transform.position, shade_Mid.transform.rotation) as GameObject;
			clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
			clone.transform.parent = GameObject.Find("PowerUpItems").transform;
			clone.name = col + "_shade";
			
			col = (findString + itemIndex + "_1");
			GameObject.Find(col).GetComponent<SpriteRenderer>().enabled = true; 
			clone = GameObject.Instantiate(gradeStars_2, GameObject.Find(col).transform.position, gradeStars_2.transform.rotation) as GameObject;
			clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
			clone.transform.parent = GameObject.Find("PowerUpItems").transform;
			clone.name = col + "_stars";
		}
		
		if (itemType[itemIndex] >= 2)
		{
			col = (findString + itemIndex + "_0");
			GameObject clone = GameObject.Instantiate(shade_Mid, GameObject.Find(col).transform.position, shade_Mid.transform.rotation) as GameObject;
			clone.GetComponent<SpriteRenderer>().sortingOrder = 1;
			clone.transform.parent = GameObject.Find("PowerUpItems").transform;
			clone.name = col + "_shade";
			
			col = (findString + itemIndex + "_1");
			GameObject.Find(col).GetComponent<SpriteRenderer>().enabled = true;
			clone = GameObject.Instantiate(shade_Mid, GameObject.Find(col).transform.position, shade_Mid.transform.rotation) as GameObject;
			clone.GetComponent<SpriteRenderer>().sortingOrder = 3;
			clone.transform.parent = GameObject.Find("PowerUpItems").transform;
			clone.name = col + "_shade";
			
			col = (findString + itemIndex + "_2");
			GameObject.Find(col).GetComponent<SpriteRenderer>().enabled = true;
			clone = GameObject.Instantiate(gradeStars_3, GameObject.Find(col).transform.position, gradeStars_3.transform.rotation) as GameObject;
			clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
			clone.transform.parent = GameObject.Find("PowerUpItems").transform;
			clone.name = col + "_stars";
			
			if (itemType[itemIndex] == 3)
			{
				clone = GameObject.Instantiate(maxedOut, GameObject.Find(col).transform.position, maxedOut.transform.rotation) as GameObject;
				clone.GetComponent<SpriteRenderer>().sortingOrder = 5;
				clone.transform.parent = GameObject.Find("PowerUpItems").transform;
				clone.name = col + "_maxout";
			}
		}
	}
    
    /// <summary>
    /// Leaves the scene. Setting gameState to Null makes every input handler ignore further input;
    /// the first-play flag is cleared, the transition and the fire button case close, and once
    /// transitioning reports false, ConquestProgress.SpawnNewScene(0) loads the next scene.
    /// </summary>
    IEnumerator Load_TacticalMap()
    {
		gameState = GState.Null;

		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().firstPlayThrough = false;


			GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();
			GameObject.Find ("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
			while (GameObject.Find("Transitioner").GetComponent<Transition>().transitioning) { //Waiting until the transition closes before loading NextScene.
				yield return null;
			}

			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);
			yield return null;
    }


	// UI Button Functions

	public void Button_Shop_Buy()
	{
		// Starts a purchase without checking gameState, unlike a fire tap, which only buys in
		// Shopping.
		StartCoroutine(BuyItem());
	}

	/// <summary>
	/// Same exit as a held fire press in Shopping, but with no phase check.
	/// </summary>
	public void Button_Shop_Exit()
	{
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().onShopColumn = onCol;
		StartCoroutine(Load_TacticalMap());
	}

	public void Button_NotificationBox_Exit()
	{
		// Sets the flag in any phase; a press during an overlay's one-second delay is consumed as
		// soon as that overlay starts waiting.
		fireButtonPress = true;
	}

	// Overlay gubbin

	public void Toggle_OVConquest(bool makeVisible)
	{
		// Shows or hides the shared box, the conquest panel and the notification buttons together.
		// Alpha alone only makes the buttons invisible, so interactable and blocksRaycasts are
		// switched as well to stop hidden buttons from taking clicks.
		if (makeVisible == true)
		{
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
			OV_ConquestNotification.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().interactable = true;
			buttons_NotificationBox.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			OV_ConquestNotification.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().interactable = false;
			buttons_NotificationBox.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}

	/// <summary>
	/// Same pattern as Toggle_OVConquest, for the medal panel.
	/// </summary>
	public void Toggle_OVMedal(bool makeVisible)
	{
		if (makeVisible == true)
		{
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
			OV_MedalNotification.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().interactable = true;
			buttons_NotificationBox.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			OV_MedalNotification.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().interactable = false;
			buttons_NotificationBox.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	/// <summary>
	/// Same pattern as Toggle_OVConquest, for the idol panel.
	/// </summary>
	public void Toggle_OVIdol(bool makeVisible)
	{
		if (makeVisible == true)
		{
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
			OV_IdolDestroyed.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().interactable = true;
			buttons_NotificationBox.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			OV_IdolDestroyed.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NotificationBox.GetComponent<CanvasGroup>().interactable = false;
			buttons_NotificationBox.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}

	public void Button_Medal_Highlight(int medal_ID)
	{
		// Button counterpart of the keyboard cursor: moves Cursor_Magnet onto MedalSlots child
		// medal_ID and shows lines medal_ID * 3 and medal_ID * 3 + 1, the same lines
		// DirectionInput uses; it checks neither gameState nor allowCursorMove.
		GameObject cursor = GameObject.Find("Cursor_Magnet");
		Transform selected = GameObject.Find("MedalSlots").transform.FindChild("" + medal_ID);
		cursor.transform.position = selected.transform.position;
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		
		cursor.GetComponent<SpriteRenderer>().sprite = cursorSprite_Medal;
		GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Medals[(medal_ID * 3)];
		GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Medals[(medal_ID * 3) + 1];
	}

	public void Button_Idol_Highlight(int idol_ID)
	{
		// Idol version of the highlight, using IdolSlots and two text lines per idol starting at
		// idol_ID * 2.
		GameObject cursor = GameObject.Find("Cursor_Magnet");
		Transform selected = GameObject.Find("IdolSlots").transform.FindChild("" + idol_ID);
		cursor.transform.position = selected.transform.position;
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		
		cursor.GetComponent<SpriteRenderer>().sprite = cursorSprite_Idol;
		GameObject.Find("Text_SummaryHeader").GetComponent<Text>().text = txt_Idols[(idol_ID * 2)];
		GameObject.Find("Text_SummaryDescription").GetComponent<Text>().text = txt_Idols[(idol_ID * 2) + 1];
	}

	public void Button_ToShop()
    {
		// DoTransitionToShop does not check the current phase, so this button opens the shop from
		// whatever phase the scene is in.
		StartCoroutine(DoTransitionToShop());
	}

	/// <summary>
	/// Endless loop in which idle time only grows while Shopping, so time spent buying, browsing or
	/// in notifications does not count. After more than 30 s it enables every sprite renderer under
	/// touchHelpGroup, waits until some input resets idleTime, hides them again, and starts the
	/// next cycle from zero.
	/// </summary>
	IEnumerator DoTouchHelpOverlay() {
		while(true) {
			idleTime = 0;
			while(idleTime <= 30f) { //Wait until the idle timer passes 30 seconds. The timer resets on fire button input and shop column changes.
				if(gameState == GState.Shopping) {
					idleTime += Time.deltaTime;
				}
				yield return null;
			}
			SpriteRenderer[] bits = touchHelpGroup.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in bits) {
				sr.enabled = true;
			}
			while(idleTime > 30f) { //Wait until something sets the idle timer back down for another 30 seconds.
				yield return null;
			}
			foreach(SpriteRenderer sr in bits) {
				sr.enabled = false;
			}
		}
	}
}
