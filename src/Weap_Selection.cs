/*
 * Runs the loadout screen where one perk, missile, BBall and probe are picked from the owned-item
 * arrays on the ConquestProgress component of PROGRESS_PERMANENT. Start builds four scrolling
 * columns from those arrays, each closed by a standard row, and scrolls each column to the saved
 * choice. DelayStart then opens the scene, may show a one-time info overlay, and enables input.
 * Row and column moves run as sliding coroutines guarded by inMotion, and each move ends by
 * refreshing the shared two-line description text and the preview ship. A short fire press saves
 * the choices and spawns scene 2, while holding fire for buttonHeldTriggerTime spawns scene 0
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
public class Weap_Selection : MonoBehaviour {

	/// <summary>
	/// Null blocks every input path. LoadoutInfoActive only lets a fire release dismiss the info
	/// overlay. WeaponSelection enables row and column moves and both ways of leaving the screen.
	/// </summary>
	public enum GState {Null, LoadoutInfoActive, WeaponSelection, ReadyToLoadMainGame};//0, 1, 2, 3

#region Variables
	/// <summary>
	/// Seconds the fire button must be held before Update treats the press as a hold and starts
	/// Load_TacticalMap instead of Load_MainGame.
	/// </summary>
	public float buttonHeldTriggerTime = 1.0f;
	/// <summary>
	/// Accumulated hold time. It grows in FireButtonPressed and is reset on release, and again just
	/// before selection is enabled, so a press held through the intro does not count.
	/// </summary>
	public float buttonPressTime;
	
	/// <summary>
	/// Seconds without input while in WeaponSelection. DoTouchHelpOverlay shows the help group once
	/// this passes 30, and hides it when an input handler resets the value to zero.
	/// </summary>
	public float idleTime;

	/// <summary>
	/// Vertical distance between rows. Start offsets each column by row times this value, and
	/// DoRowShift slides it in 8-unit steps. It must stay a multiple of 8 for the two to agree; 40
	/// gives 5 steps.
	/// </summary>
	public float tileHeight = 40;
	/// <summary>
	/// Horizontal distance the column highlight slides per column change, in 8-unit steps; 56 gives
	/// 7 steps.
	/// </summary>
	public float tileWidth = 56;
	/// <summary>
	/// Parent whose SpriteRenderers DoTouchHelpOverlay switches on after a long idle and off again
	/// on input.
	/// </summary>
	public GameObject touchHelpGroup;

	//Text Files
	public TextAsset txtFile_Probe_Lev1;
	string[] txt_Probe_Lev1;
	public TextAsset txtFile_Probe_Lev2;
	string[] txt_Probe_Lev2;
	public TextAsset txtFile_Probe_Lev3;
	string[] txt_Probe_Lev3;

	public TextAsset txtFile_BBall_Lev1;
	string[] txt_BBall_Lev1;
	public TextAsset txtFile_BBall_Lev2;
	string[] txt_BBall_Lev2;
	public TextAsset txtFile_BBall_Lev3;
	string[] txt_BBall_Lev3;

	public TextAsset txtFile_Miss_Lev1;
	string[] txt_Miss_Lev1;
	public TextAsset txtFile_Miss_Lev2;
	string[] txt_Miss_Lev2;
	public TextAsset txtFile_Miss_Lev3;
	string[] txt_Miss_Lev3;

	public TextAsset txtFile_Perk_Lev1;
	string[] txt_Perk_Lev1;
	public TextAsset txtFile_Perk_Lev2;
	string[] txt_Perk_Lev2;
	public TextAsset txtFile_Perk_Lev3;
	string[] txt_Perk_Lev3;

	/// <summary>
	/// Text colour per grade, indexed by the grade held in a row's y: 1 to 3, or 0 on the error
	/// path.
	/// </summary>
	public Color[] txt_Col;

	public int[]	w_Perks;
	public int[]	w_Missiles;
	public int[]	w_BBalls;
	public int[]	w_Probes;
	
	int[]	w_Perks_Stored;
	int[]	w_Missiles_Stored;
	int[]	w_BBalls_Stored;
	int[]	w_Probes_Stored;
	
	public Sprite[]		pfab_Perks;
	public GameObject[]	slots_Perks;
	public GameObject[] perks_Grades;
	/// <summary>
	/// One entry per visible row, with the same layout in the missile, BBall and probe arrays. x
	/// holds the item index into the owned array, or 7 for the standard row. y holds the grade, and
	/// is left at 0 on the standard row.
	/// </summary>
	Vector2[]			slots_PerksIndex;
	/// <summary>
	/// Count of owned perks. This is also the row index of the closing standard row, so valid rows
	/// run from 0 to numPerks inclusive.
	/// </summary>
	int numPerks;
	/// <summary>
	/// Row currently under the cursor in the perk column.
	/// </summary>
	int onRow_Perks;
	Sprite[]			perks_Desc;
	
	public Sprite[]		pfab_Missiles;
	public GameObject[]	slots_Missiles;
	public GameObject[] missiles_Grades;	
	Vector2[]			slots_MissilesIndex;
	int numMissiles;
	int onRow_Missiles;
	Sprite[]			missiles_Desc;
	
	public Sprite[]		pfab_BBalls;
	public GameObject[]	slots_BBalls;
	public GameObject[] bballs_Grades;	
	public Vector2[]	slots_BBallsIndex;
	int numBBalls;
	int onRow_BBalls;
	Sprite[]			bballs_Desc;
	
	public Sprite[]		pfab_Probes;
	public GameObject[]	slots_Probes;
	public GameObject[] probes_GradeOverlay;
	public Vector2[]	slots_ProbesIndex;
	int numProbes;
	int onRow_Probes;
	public Sprite[]		probe_Desc;
	
	//Level Sprites
	public Sprite[]		gradeSprites;

	//Col_Highlight
	public GameObject	col_Highlight;
	/// <summary>
	/// Column holding the cursor: 0 perks, 1 missiles, 2 BBalls, 3 probes.
	/// </summary>
	int					onCol;	
	public GameObject[]	colHeaders;
	public Sprite[]		colHeaderSprite_Off;
	public Sprite[]		colHeaderSprite_On;


	/// <summary>
	/// True while a row or column slide runs. DirectionInput drops input during that time, and
	/// DoMonitorColumnHighlight waits until it clears.
	/// </summary>
	bool 	inMotion;
	public 	GState gameState;

	/// <summary>
	/// The Transition component on this object gates selection through its transitioning flag, and
	/// both load coroutines wait on that flag.
	/// </summary>
	GameObject transitioner;
	/// <summary>
	/// One-shot latch, so only the first of a release or a hold starts a scene load.
	/// </summary>
	bool allowSelection;
	
	/// <summary>
	/// Set by a fire release in LoadoutInfoActive or by Button_BaseInfo_Exit. DelayStart polls it
	/// to close the info overlay.
	/// </summary>
	bool clearLoadoutInfoOverlay;

	//Sound
	public AudioClip audio_Notification;
	public AudioClip audio_CursorMove;
	public AudioClip audio_ColumnMove;
	public AudioClip audio_OptionSelection;
	
	//Loadout Info Overlay
	public GameObject OV_LoadoutInfo;

#endregion
	/// <summary>
	/// When mailEvent is 1 and weapons are not yet stored, this calls StoreWeapons first and then
	/// grants one random item in each of the four categories. Random.Range with integer bounds
	/// excludes the maximum, so the item index is 1 to 6 and the level is 1 to 3. A roll only
	/// replaces a lower level: an owned level 2 with a roll of 1 stays 2. Because Awake runs before
	/// Start, granted items appear in the columns.
	/// </summary>
	void Awake () {

		//First check for mail event addition.
		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent == 1
		&& !GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Weapons_Stored) {
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().StoreWeapons();
			int ran = Random.Range(1, 7);	int lev = Random.Range(1, 4);
			if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Perks[ran] < lev) {
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Perks[ran] = lev;
			}
			
			ran = Random.Range(1, 7);	lev = Random.Range(1, 4);
			if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Missiles[ran] < lev) {
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Missiles[ran] = lev;
			}
			
			ran = Random.Range(1, 7);	lev = Random.Range(1, 4);
			if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_BBalls[ran] < lev) {
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_BBalls[ran] = lev;
			}
			
			ran = Random.Range(1, 7);	lev = Random.Range(1, 4);
			if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Probes[ran] < lev) {
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Probes[ran] = lev;
			}			
		}

	}
	
	/// <summary>
	/// Builds the four columns with the same steps for perks, missiles, BBalls and probes. Each
	/// nonzero entry of the owned array becomes the next row, and a standard row using sprite 7
	/// with no grade closes the column. Example: owned perks at indices 2 and 5 with saved perk 5
	/// give row 0 (index 2), row 1 (index 5) and row 2 (standard). Target is then 1, and the column
	/// is raised by 40.
	/// </summary>
	void Start () {					
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase = ConquestProgress.GPhase.LoadoutBay;
		gameState = GState.Null;		
		transitioner = GameObject.Find("Transitioner");
		
		// String.Split keeps empty entries, so a line's position in the asset is its array index.
		txt_Probe_Lev1 = txtFile_Probe_Lev1.text.Split('\n');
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
		
		// Eight rows per column hold the owned items plus the closing standard row.
		slots_PerksIndex = new Vector2[8];
		slots_MissilesIndex = new Vector2[8];
		slots_BBallsIndex = new Vector2[8];
		slots_ProbesIndex = new Vector2[8];
		
		//Moving on to the function proper

		//Now prepare the links
		int[] weap = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Perks;
		int saveTarget = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Perk;
		int target = 0;
		for (int i = 0; i < weap.Length; i++) {
			if(weap[i] != 0) {
				slots_Perks[numPerks].GetComponent<SpriteRenderer>().sprite = pfab_Perks[i];
				slots_PerksIndex[numPerks].x = i;
				slots_PerksIndex[numPerks].y = weap[i];
				perks_Grades[numPerks].GetComponent<SpriteRenderer>().sprite = gradeSprites[weap[i]];
				// Remembers the row of the saved choice. If the saved perk is neither owned nor 7,
				// target stays 0 and the column opens on its first row.
				if(i == saveTarget) { target = numPerks; }
				numPerks ++;				
			}
		}			
		// The closing standard row gets sprite and index 7 and no grade sprite, and its y keeps
		// the default 0.
		slots_Perks[numPerks].GetComponent<SpriteRenderer>().sprite = pfab_Perks[7];
		slots_PerksIndex[numPerks].x = 7;
		perks_Grades[numPerks].GetComponent<SpriteRenderer>().sprite = null;
		if(saveTarget == 7) { target = numPerks; }		
		
		// Raising the column by target rows puts that row under the cursor. ShiftRow later moves
		// it one tileHeight at a time from this offset.
		float p = target * tileHeight;
		GameObject thing = GameObject.Find("Col_Perks");
		Vector3 tpos = thing.transform.position;
		tpos.y += p;
		thing.transform.position = tpos;
		onRow_Perks = target;		
		
		
		
		//Now prepare the links
		weap = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Missiles;
		saveTarget = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Missile;
		target = 0;
		for (int i = 0; i < weap.Length; i++) {
			if(weap[i] != 0) {
				slots_Missiles[numMissiles].GetComponent<SpriteRenderer>().sprite = pfab_Missiles[i];
				slots_MissilesIndex[numMissiles].x = i;
				slots_MissilesIndex[numMissiles].y = weap[i];
				missiles_Grades[numMissiles].GetComponent<SpriteRenderer>().sprite = gradeSprites[weap[i]];
				if(i == saveTarget) { target = numMissiles; }
				numMissiles ++;
			}
		}	
		slots_Missiles[numMissiles].GetComponent<SpriteRenderer>().sprite = pfab_Missiles[7];
		slots_MissilesIndex[numMissiles].x = 7;
		missiles_Grades[numMissiles].GetComponent<SpriteRenderer>().sprite = null;
		if(saveTarget == 7) { target = numMissiles; }
		p = target * tileHeight;
		thing = GameObject.Find("Col_Missiles");
		tpos = thing.transform.position;
		tpos.y += p;
		thing.transform.position = tpos;
		onRow_Missiles = target;
		
		
	
		//Now prepare the links
		weap = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_BBalls;
		saveTarget = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall;
		target = 0;
		for (int i = 0; i < weap.Length; i++) {
			if(weap[i] != 0) {
				slots_BBalls[numBBalls].GetComponent<SpriteRenderer>().sprite = pfab_BBalls[i];
				slots_BBallsIndex[numBBalls].x = i;
				slots_BBallsIndex[numBBalls].y = weap[i];
				bballs_Grades[numBBalls].GetComponent<SpriteRenderer>().sprite = gradeSprites[weap[i]];
				if(i == saveTarget) { target = numBBalls; }
				numBBalls ++;				
			}
		}		
		// For this column the standard-row target is set before the row is filled, which gives the
		// same result as the order used for perks and missiles. A saved outrider no longer owned
		// also opens on the standard row, as the preview ship falls back to it.
		if(saveTarget == 7 || weap[saveTarget] == 0) { target = numBBalls; }
		slots_BBalls[numBBalls].GetComponent<SpriteRenderer>().sprite = pfab_BBalls[7];
		slots_BBallsIndex[numBBalls].x = 7;
		bballs_Grades[numBBalls].GetComponent<SpriteRenderer>().sprite = null;
		
		p = target * tileHeight;
		thing = GameObject.Find("Col_BBalls");
		tpos = thing.transform.position;
		tpos.y += p;
		thing.transform.position = tpos;
		onRow_BBalls = target;
		
		
		//Now prepare the links
		weap = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().w_Probes;
		saveTarget = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Probe;
		target = 0;
		for (int i = 0; i < weap.Length; i++) {
			if(weap[i] != 0) {
				slots_Probes[numProbes].GetComponent<SpriteRenderer>().sprite = pfab_Probes[i];
				slots_ProbesIndex[numProbes].x = i;
				slots_ProbesIndex[numProbes].y = weap[i];
				probes_GradeOverlay[numProbes].GetComponent<SpriteRenderer>().sprite = gradeSprites[weap[i]];
				if(i == saveTarget) { target = numProbes; }
				numProbes ++;				
			}
		}
		if(saveTarget == 7) { target = numProbes; }
		slots_Probes[numProbes].GetComponent<SpriteRenderer>().sprite = pfab_Probes[7];
		slots_ProbesIndex[numProbes].x = 7;
		probes_GradeOverlay[numProbes].GetComponent<SpriteRenderer>().sprite = null;
		p = target * tileHeight;
		thing = GameObject.Find("Col_Probes");
		tpos = thing.transform.position;
		tpos.y += p;
		thing.transform.position = tpos;
		onRow_Probes = target;
		
		// The intro runs as a coroutine, so Start returns as soon as the columns are built.
		StartCoroutine(DelayStart());		
	}
	
	/// <summary>
	/// Sequences the screen's opening. The four description coroutines each run up to their first
	/// yield at once, so every one sets its part on the preview ship; the perk text, written last,
	/// is what stays on screen. Input stays blocked under Null until the transition ends, the
	/// optional overlay is dismissed, and a further quarter second passes.
	/// </summary>
	IEnumerator DelayStart () {
	
		gameState = GState.Null;
		
		// Started by name, as DoRowShift and DoMonitorColumnHighlight also do.
		StartCoroutine("ProbeDescriptions");
		StartCoroutine("BBallDescriptions");
		StartCoroutine("MissileDescriptions");
		StartCoroutine("PerkDescriptions");
		
		transitioner.GetComponent<Transition>().OpenTransition();
		// Polls once per frame until the opening transition reports it is done.
		while(GameObject.Find("Transitioner").GetComponent<Transition>().transitioning) {	yield return null;	}		
			
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
		// Runs for the life of this object and reacts to every change of touchPanelID.
		StartCoroutine(DoMonitorColumnHighlight());

		// The overlay shows only while tutorial box 1 is unseen. The flag is then saved as true,
		// so later visits go straight to selection.
		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().tutBoxesDisplayed[1] == false) {
		
				gameState = GState.Null;
		
				yield return new WaitForSeconds(0.5f);
				OV_LoadoutInfo.SetActive(true);
				GetComponent<AudioSource>().PlayOneShot(audio_Notification);
				gameState = GState.LoadoutInfoActive;
				// Polled each frame until a fire release or the exit button sets the flag.
				while(!clearLoadoutInfoOverlay)	{	yield return null;	}
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				OV_LoadoutInfo.SetActive(false);
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().tutBoxesDisplayed[1] = true;
		
			yield return null;
		}
		
		yield return new WaitForSeconds(0.25f);		
		// Discards hold time built up while the overlay or transition was active, so the first
		// release or hold after this counts from zero.
		buttonPressTime = 0;
		gameState = GState.WeaponSelection;		
		allowSelection = true;
		// The idle help overlay only runs when ConquestProgress.useDragger is set.
		if(ConquestProgress.useDragger) {
			StartCoroutine(DoTouchHelpOverlay());
		}
		yield return null;
	}
	
#region Directional Inputs
	//Handling Directional Input for player control
	public void DirectionInput(Vector2 direction) {	
		// Moves happen only in WeaponSelection and never during a slide. Input that arrives
		// mid-animation is dropped, not queued.
		if(!inMotion && gameState == GState.WeaponSelection) {	//are we allowed to input player control?
			// A purely vertical direction shifts rows, and any nonzero x is handled as a column
			// change. Components between -0.5 and 0.5 do nothing: (0.3, 0.9) moves neither row nor
			// column.
			if(direction.x == 0) {	//player does not intend for horizontal movement
			
			//take value based on the column that we're on
			onCol = GetComponent<Input_Manager>().touchPanelID;
			
				// The column is re-read from Input_Manager before each vertical move, so a touch
				// panel switch changes which list ShiftRow scrolls.
				if(direction.y >= 0.5f) { ShiftRow(1);	}	//moving up
				else if(direction.y <= -0.5f) { ShiftRow(-1);	}	//moving down
			} else {
				if(direction.x >= 0.5f) { ChangeColumn(1);	}	//moving right
				if(direction.x <= -0.5f) { ChangeColumn(-1);	}	//moving left				
			}
		}
	}
	
	/// <summary>
	/// Each call adds one frame's Time.deltaTime, so the hold time is only right if this is called
	/// every frame the button is down. UpdateRim receives both the running time and the trigger
	/// time.
	/// </summary>
	public virtual void FireButtonPressed() {
		idleTime = 0;
		buttonPressTime += Time.deltaTime;
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().UpdateRim(buttonPressTime, buttonHeldTriggerTime);
	}
	
	void Update () {
		// Once the hold passes the trigger, this fires every frame until release, but
		// allowSelection lets only the first call act. With the default 1.0, a 1.2 second hold
		// starts Load_TacticalMap at the one-second mark, and the later release finds
		// allowSelection false.
		if(buttonPressTime >= buttonHeldTriggerTime) {
			B_ButtonPressed();
		}
	}
	
	
	public void FireButtonReleased() {
		idleTime = 0;
		buttonPressTime = 0;
		// Load_TacticalMap sets Null on its first step, so a release that follows a completed hold
		// starts nothing here.
		if(gameState == GState.WeaponSelection && allowSelection == true && !transitioner.GetComponent<Transition>().transitioning) {
			allowSelection = false;
			GetComponent<AudioSource>().PlayOneShot (audio_OptionSelection);		
			StartCoroutine (Load_MainGame());
		}	
		
		// In the overlay state the release only dismisses the overlay; no load starts, because
		// gameState is not WeaponSelection.
		if(gameState == GState.LoadoutInfoActive) {
			clearLoadoutInfoOverlay = true;
		}
		
	}
	

	
	public void B_ButtonPressed() {
		// Uses the same gate as FireButtonReleased. Whichever passes first clears allowSelection
		// and blocks the other.
		if(gameState == GState.WeaponSelection && allowSelection == true && !transitioner.GetComponent<Transition>().transitioning) {
			allowSelection = false;
			GetComponent<AudioSource>().PlayOneShot (audio_OptionSelection);		
			StartCoroutine (Load_TacticalMap());
		}	
	}

	//How to move on the rows of menu elements
	void ShiftRow(int shiftDirection) {
		// Row moves reset the idle timer that drives the touch help overlay.
		idleTime = 0;
		//FORWARDS
		if(shiftDirection == 1) {
			// Up input lowers the row number and slides the column down one tile, the reverse of
			// the offset Start applied. Row 0 is the lower bound.
			switch(onCol) {
				case 0:		if(onRow_Perks > 0) {			onRow_Perks --;
								StartCoroutine(DoRowShift(GameObject.Find("Col_Perks"), -1, "PerkDescriptions"));		}
							break;			
				case 1:		if(onRow_Missiles > 0) {		onRow_Missiles --;
								StartCoroutine(DoRowShift(GameObject.Find("Col_Missiles"), -1, "MissileDescriptions"));		}
							break;
				case 2:		if(onRow_BBalls > 0) {			onRow_BBalls --;
								StartCoroutine(DoRowShift(GameObject.Find("Col_BBalls"), -1, "BBallDescriptions"));		}
							break;
				case 3:		if(onRow_Probes > 0) {			onRow_Probes --;
								StartCoroutine(DoRowShift(GameObject.Find("Col_Probes"), -1, "ProbeDescriptions"));		}
							break;	
			}
		}
		//BACKWARDS
		if(shiftDirection == -1) {
			switch(onCol) {
				// Down input can reach the count, which is the closing standard row, but cannot go
				// past it.
				case 0:		if(onRow_Perks < numPerks) {	onRow_Perks ++;
								StartCoroutine(DoRowShift(GameObject.Find("Col_Perks"), 1, "PerkDescriptions"));		}
							break;			
				case 1:		if(onRow_Missiles < numMissiles) {	onRow_Missiles ++;
								StartCoroutine(DoRowShift(GameObject.Find("Col_Missiles"), 1, "MissileDescriptions"));		}
							break;
				case 2:		if(onRow_BBalls < numBBalls) {		onRow_BBalls ++;
								StartCoroutine(DoRowShift(GameObject.Find("Col_BBalls"), 1, "BBallDescriptions"));		}
							break;
				case 3:		if(onRow_Probes < numProbes) {		onRow_Probes ++;
								StartCoroutine(DoRowShift(GameObject.Find("Col_Probes"), 1, "ProbeDescriptions"));		}
							break;				
			}
		}		
	}

	/// <summary>
	/// Slides a column one tile in direction dir over tileHeight/8 steps of 8 units every 0.05
	/// seconds, which is 0.25 seconds for a tile of 40. The named description coroutine starts only
	/// after inMotion clears, so the text and preview ship change once the column has stopped.
	/// </summary>
	IEnumerator DoRowShift(GameObject column, int dir, string descriptor) {
		
		inMotion = true;
		GetComponent<AudioSource>().PlayOneShot (audio_ColumnMove);
		
		for(int i=0; i < tileHeight/8;  i++) {		//slide!	8 px per 0.05 sec
			Vector3 tpos = column.transform.position;
			tpos.y += dir * 8;
			column.transform.position = tpos;
			yield return new WaitForSeconds(0.05f);
		}
		inMotion = false;
		StartCoroutine(descriptor);		
		yield return null;
	}
	
	/// <summary>
	/// The bounds keep onCol between 0 and 3. A move past either edge starts no slide and plays no
	/// sound.
	/// </summary>
	void ChangeColumn (int dir) {
		idleTime = 0;
		if(dir == 1 && onCol < 3) {	StartCoroutine(DoColumnChange(1));	}
		if(dir == -1 && onCol > 0) {	StartCoroutine(DoColumnChange(-1));	}
	}
	
	/// <summary>
	/// Hides every column highlight, slides col_Highlight by tileWidth, then updates onCol and
	/// touchPanelID. The final snap onto the new column's marker absorbs any rounding in the slide.
	/// The description refresh for the new column comes from DoMonitorColumnHighlight, which
	/// notices the new touchPanelID once inMotion is false.
	/// </summary>
	IEnumerator DoColumnChange(int dir) {	

		foreach(GameObject g in colHeaders) {
			g.GetComponent<SpriteRenderer>().color = Color.magenta;
		}
		GetComponent<AudioSource>().PlayOneShot (audio_CursorMove);		
		
		inMotion = true;
		
		for(int i = 0; i < 4; i ++) {
			GameObject.Find("Col_Highlight_" + i).GetComponent<SpriteRenderer>().enabled = false;
			GameObject.Find("Col_Highlight_Icon_" + i).GetComponent<SpriteRenderer>().enabled = false;
		}
		
		
		for(int i=0; i < tileWidth/8; i++) {
			Vector3 tpos = col_Highlight.transform.position;
			tpos.x += dir * 8;
			col_Highlight.transform.position = tpos;
			yield return new WaitForSeconds(0.03f);	
		}
		
		onCol += dir;	
		// Writing touchPanelID keeps Input_Manager and DoMonitorColumnHighlight in step with the
		// column chosen here.
		GetComponent<Input_Manager>().touchPanelID = onCol;
		GameObject.Find("Col_Highlight_" + onCol).GetComponent<SpriteRenderer>().enabled = true;
		GameObject.Find("Col_Highlight_Icon_" + onCol).GetComponent<SpriteRenderer>().enabled = true;
		col_Highlight.transform.position = GameObject.Find("Col_Highlight_" + onCol).transform.position;
		inMotion = false;
	}
#endregion	
	
#region Descriptions
	IEnumerator PerkDescriptions() {
		// Computed before the standard-row check. For that row x is 7, but the index is not used
		// there.
		int txtIndex = (int)slots_PerksIndex[onRow_Perks].x * 3;
		if(onRow_Perks < numPerks) {
			int grade = (int)slots_PerksIndex[onRow_Perks].y;
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = txt_Col[grade];
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = txt_Col[grade];
			
			switch(grade) {
				case 1:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Perk_Lev1[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Perk_Lev1[txtIndex+1];
					break;
				case 2:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Perk_Lev2[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Perk_Lev2[txtIndex+1];
					break;
				case 3:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Perk_Lev3[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Perk_Lev3[txtIndex+1];
					break;
				default:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "ERROR - GRADE SET TO 0 - NOT ALLOWED";
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "";
					break;			
			}
		} else {
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "";
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "";
		}
		
		// The ship is found by name and skipped if absent. On the standard row it receives 7.
		if(GameObject.Find("Ship") != null) {
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().ChangeActivePerk((int)slots_PerksIndex[onRow_Perks].x);
		}
		yield return null;
	}
	
	/// <summary>
	/// Same lookup as PerkDescriptions, plus three flags for the ship. Grade 1 sets lower; grade 2
	/// sets upper and lower; grade 3 sets all three. The standard row sets lower alone, and grade 0
	/// leaves all three false.
	/// </summary>
	IEnumerator MissileDescriptions() {
		int txtIndex = (int)slots_MissilesIndex[onRow_Missiles].x * 3;		
		bool upper = false;
		bool lower = false;
		bool plus = false;
		if(onRow_Missiles < numMissiles) {
			int grade = (int)slots_MissilesIndex[onRow_Missiles].y;
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = txt_Col[grade];
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = txt_Col[grade];
			
			switch(grade) {
				case 1:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Miss_Lev1[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Miss_Lev1[txtIndex+1];
					lower = true;
					break;
				case 2:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Miss_Lev2[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Miss_Lev2[txtIndex+1];
					upper = true;
					lower = true;
					break;
				case 3:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Miss_Lev3[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Miss_Lev3[txtIndex+1];
					upper = true;
					lower = true;
					plus = true;
					break;
				default:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "ERROR - GRADE SET TO 0 - NOT ALLOWED";
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "";
					break;			
			}
		} else {
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "FORWARD FIRING MISSILE";
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "Fitted as standard.";
			lower = true;
		}
		
		if(GameObject.Find("Ship") != null) {
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().ChangeActiveMissile((int)slots_MissilesIndex[onRow_Missiles].x);
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().gotMissile_Upper = upper;
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().gotMissile_Lower = lower;			
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().gotMissile_Plus = plus;			
		}		
		yield return null;
	}
	
	/// <summary>
	/// Same steps as PerkDescriptions for the BBall column, but the standard row shows fixed grey
	/// text instead of empty lines.
	/// </summary>
	IEnumerator BBallDescriptions() {
		int txtIndex = (int)slots_BBallsIndex[onRow_BBalls].x * 3;
		if(onRow_BBalls < numBBalls) {
			int grade = (int)slots_BBallsIndex[onRow_BBalls].y;
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = txt_Col[grade];
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = txt_Col[grade];
			
			switch(grade) {
				case 1:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_BBall_Lev1[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_BBall_Lev1[txtIndex+1];
					break;
				case 2:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_BBall_Lev2[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_BBall_Lev2[txtIndex+1];
					break;
				case 3:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_BBall_Lev3[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_BBall_Lev3[txtIndex+1];
					break;
				default:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "ERROR - GRADE SET TO 0 - NOT ALLOWED";
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "";
					break;			
			}
		} else {
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "BASIC OUTRIDER";
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "Fitted as standard.";
		}
		
		if(GameObject.Find("Ship") != null) {
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().ChangeActiveBBall((int)slots_BBallsIndex[onRow_BBalls].x);
		}		
		yield return null;
	}

	/// <summary>
	/// Same steps for the probe column. The ship receives the choice through ChangeActiveForce.
	/// </summary>
	IEnumerator ProbeDescriptions() {
		int txtIndex = (int)slots_ProbesIndex[onRow_Probes].x * 3;
		if(onRow_Probes < numProbes) {
			int grade = (int)slots_ProbesIndex[onRow_Probes].y;
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = txt_Col[grade];
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = txt_Col[grade];
			
			switch(grade) {
				case 1:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Probe_Lev1[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Probe_Lev1[txtIndex+1];
					break;
				case 2:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Probe_Lev2[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Probe_Lev2[txtIndex+1];
					break;
				case 3:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = txt_Probe_Lev3[txtIndex];
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = txt_Probe_Lev3[txtIndex+1];
					break;
				default:
					GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "ERROR - GRADE SET TO 0 - NOT ALLOWED";
					GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "";
					break;			
			}
		} else {
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().color = new Color(0.75f, 0.75f, 0.75f);
			GameObject.Find("Text_ItemDescription_L1").GetComponent<Text>().text = "REGULATION PROBE";
			GameObject.Find("Text_ItemDescription_L2").GetComponent<Text>().text = "Fitted as standard.";
		}
		
		if(GameObject.Find("Ship") != null) {
			GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().ChangeActiveForce((int)slots_ProbesIndex[onRow_Probes].x);
		}
		yield return null;
	}	

#endregion
	/// <summary>
	/// Leaves for scene 2 after a short fire press. Setting Null first stops further input, then
	/// the four chosen item indices are saved, with 7 meaning standard. The scene spawns only after
	/// the closing transition finishes, and the phase is switched to InGame just before.
	/// </summary>
	IEnumerator Load_MainGame() {
	
		gameState = GState.Null;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Perk = (int)slots_PerksIndex[onRow_Perks].x;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Missile = (int)slots_MissilesIndex[onRow_Missiles].x;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall = (int)slots_BBallsIndex[onRow_BBalls].x;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Probe = (int)slots_ProbesIndex[onRow_Probes].x;
		
		transitioner.GetComponent<Transition>().introPlanet = true;
		transitioner.GetComponent<Transition>().CloseTransition();	
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
		
		while(transitioner.GetComponent<Transition>().transitioning) {
			yield return null;
		}
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase = ConquestProgress.GPhase.InGame;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(2);
		yield return null;
	}

	/// <summary>
	/// Leaves for scene 0 after a held fire press. The choices are saved only when mailEvent is not
	/// 1; otherwise the stored loadout keeps its earlier values. The game phase is not changed
	/// here.
	/// </summary>
	IEnumerator Load_TacticalMap() {
	
		gameState = GState.Null;
		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().mailEvent != 1) {
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Perk = (int)slots_PerksIndex[onRow_Perks].x;
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Missile = (int)slots_MissilesIndex[onRow_Missiles].x;
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall = (int)slots_BBallsIndex[onRow_BBalls].x;
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Probe = (int)slots_ProbesIndex[onRow_Probes].x;
		}
		
		transitioner.GetComponent<Transition>().CloseTransition();	
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
		
		while(transitioner.GetComponent<Transition>().transitioning) {
			yield return null;
		}
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);
		yield return null;
	}
	
	/// <summary>
	/// Enables the four drag colliders whenever the state enters WeaponSelection and disables them
	/// when it leaves. It checks once per frame and logs each switch.
	/// </summary>
	IEnumerator DoCheckDragState () {
		while(true) {
			GameObject.Find("DragObject_0").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("DragObject_1").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("DragObject_2").GetComponent<BoxCollider2D>().enabled = true;
			GameObject.Find("DragObject_3").GetComponent<BoxCollider2D>().enabled = true;
			Debug.Log("Dragging on");
			while(gameState == GState.WeaponSelection) {	yield return null;	}
			
			GameObject.Find("DragObject_0").GetComponent<BoxCollider2D>().enabled = false;
			GameObject.Find("DragObject_1").GetComponent<BoxCollider2D>().enabled = false;
			GameObject.Find("DragObject_2").GetComponent<BoxCollider2D>().enabled = false;
			GameObject.Find("DragObject_3").GetComponent<BoxCollider2D>().enabled = false;
			Debug.Log("Dragging off");
			while(gameState != GState.WeaponSelection) {	yield return null;	}
		}
	}



	
#region Buttons
	public void Button_BaseInfo_Exit() {
		// Same effect as a fire release in LoadoutInfoActive: DelayStart closes the overlay on its
		// next poll.
		clearLoadoutInfoOverlay = true;
	}
#endregion

	/// <summary>
	/// Keeps the highlight and description in step with touchPanelID, whatever changes it.
	/// currentColumn starts at 0, so nothing is redrawn until the id first differs from 0. After a
	/// change it waits for any slide to end, shows only the new column's highlight and icon, moves
	/// col_Highlight onto it, and starts that column's description coroutine.
	/// </summary>
	IEnumerator DoMonitorColumnHighlight () {
		int currentColumn = 0;
		while(true) {
			// While the column is unchanged, this inner wait is the loop's only yield.
			while(currentColumn == GetComponent<Input_Manager>().touchPanelID) {	yield return null;	}	
			while(inMotion) {	yield return null;	}
			
			for(int i = 0; i < 4; i++) {
				if(i == GetComponent<Input_Manager>().touchPanelID) {
					GameObject.Find("Col_Highlight_" + i).GetComponent<SpriteRenderer>().enabled = true;
					GameObject.Find("Col_Highlight_Icon_" + i).GetComponent<SpriteRenderer>().enabled = true;
					col_Highlight.transform.position = GameObject.Find("Col_Highlight_" + i).transform.position;
				} else {
					GameObject.Find("Col_Highlight_" + i).GetComponent<SpriteRenderer>().enabled = false;
					GameObject.Find("Col_Highlight_Icon_" + i).GetComponent<SpriteRenderer>().enabled = false;				
				}
			}
			
			currentColumn = GetComponent<Input_Manager>().touchPanelID;
			switch(currentColumn) {
				case 0: StartCoroutine("PerkDescriptions");		break;
				case 1: StartCoroutine("MissileDescriptions");		break;
				case 2: StartCoroutine("BBallDescriptions"); 		break;
				case 3: StartCoroutine("ProbeDescriptions"); 		break;
			}
		}
	}
	
	/// <summary>
	/// Counts idle time only in WeaponSelection, so time spent in the overlay or a transition does
	/// not count. After more than 30 seconds it enables every SpriteRenderer under touchHelpGroup.
	/// It then waits for an input handler to zero idleTime, and hides them again before the next
	/// count.
	/// </summary>
	IEnumerator DoTouchHelpOverlay () {
		
		while(true) {
			// Starting each cycle from zero means the overlay reappears only after another 30 idle
			// seconds.
			idleTime = 0.0f;
		//wait for our idle time to exceed a certain amount	
			while(idleTime <= 30.0f) {
				if(gameState == GState.WeaponSelection) {
					idleTime += Time.deltaTime;
				}
				yield return null;			
			}
		
		//Then show the touch help overlay	
			SpriteRenderer[] bits = touchHelpGroup.GetComponentsInChildren<SpriteRenderer>();
			foreach(SpriteRenderer sr in bits) {	sr.enabled = true;	}
		
		//Don't disable it until someone wakes me up
			while(idleTime > 30.0f) {
				yield return null;
			}
			foreach(SpriteRenderer sr in bits) {	sr.enabled = false;	}
		}
	}

}
