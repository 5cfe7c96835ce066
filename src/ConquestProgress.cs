/*
 * Holds game-wide state in one persistent MonoBehaviour: the 31 by 31 conquest grid, weapon
 * levels, medal counters, mail state and player stats. GenerateMap seeds a new campaign from the
 * startup options, and LogCompletedPlanet with LogConqueredAndUnlockNeighbours advances the grid
 * and feeds medal checks into AddNewMedal's pending list. SaveGame and LoadGame copy the same
 * fields to and from PlayerPrefs under slot-suffixed keys. A repeatable number stream is read from
 * a text table starting at randSeed, and ResetRandCounter must run before a sequence of draws is
 * meant to repeat. SpawnNewScene swaps scene prefabs by destroying every object outside the
 * DONOTDELETE layer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;


public class ConquestProgress : MonoBehaviour {


	/// <summary>
	/// Set by the first Awake; any later copy destroys its own GameObject so one instance carries
	/// state across scenes.
	/// </summary>
	public static ConquestProgress instance;

	public enum GPhase {
		Null,
		Loading,
		FrontEnd,
		TacticalMap,
		LoadoutBay,
		InGame,
		DebriefShop
	}

    public enum TutState
    {
        NotDone,
        /// <summary>
        /// NotStarted is an alias with the same value 0 as NotDone; the value is saved as an int,
        /// so reordering members changes the meaning of existing saves.
        /// </summary>
        NotStarted = NotDone,
        Skipped,
        JustCompleted,
        Done
    }

	public enum MailState {
		AwaitingNewMail,
		/// <summary>
		/// OLD shares value 0 with AwaitingNewMail; SaveGame stores the int and LoadGame casts it
		/// back, so member order must stay fixed.
		/// </summary>
		OLD = AwaitingNewMail,
		UnExecuted_Unread,
		Executed_Unread,
		Executed_Read,
		Unexecuted_Read
	}

	// The z-mail events run by TacticalMap.DoMailEvent_0..4; 0 is none.
	public enum MailEvents {
		NONE_0
	}

	public static bool useTouch = true;
	public static bool useCRT = true;
	public static float timeDeltaTimeMultiplier = 45f;
	public static bool useLoadLines = true;
	public static bool useDragger = true;
	public static float uiTrans = 1;
    public static bool smoothMode = true;
	/// <summary>
	/// Awake overwrites this default with the pixel width of one of 32 columns, which
	/// GetGriddedScreenPosition uses to step one grid cell in screen space.
	/// </summary>
	public static float screenDivision = 25.71429f;
	public float fireFrequency_Modifier = 0.6f;
	public float health_Modifier = 6;
	public int testCounter = 1;


    [Header("DONOTTOUCH")]
	public bool testMode;
	public static int keysConfig = 0;

	public static bool staticDPadSpawned = false;

	public GameObject[] game_Group;

	public GameObject loadBorders;
	public GameObject loadCamera;
	public GPhase game_Phase;

	public bool firstPlayThrough = true;

	public bool[] tutBoxesDisplayed;

	//STARTUP OPTIONS 
	public int galaxyOption = 0;
	public int weaponsOption = 0;
	public int movementOption = 0;

	//GAME PROGRESS
	public TutState tutorialStatus = TutState.NotDone;
	public bool mapGenerated = false;
	/// <summary>
	/// Indexed [x,y] with both from 0 to 30; cells hold 0 when untouched, 1 once unlocked by
	/// UnlockNewPlanet or the galaxy option, and 2 once conquered.
	/// </summary>
	public int[,] conquestProgress;

	public int planetGroupConquered = -1;

	public int planetDiscoveryLevel = 0;

	/// <summary>
	/// Built with 11 entries by GenerateMap and indexed by planet type; LogCompletedPlanet turns
	/// more types on at completion milestones.
	/// </summary>
	public bool[] planetTypeDiscovered;

	/// <summary>
	/// Holds the type index most recently unlocked by LogCompletedPlanet.
	/// </summary>
	public int newPlanetTypeNotification = 0;

	public Vector2 mapPlanetInFocus;

	public int planetToPlay;
	/// <summary>
	/// SaveGame and LoadGame act only for slots 0 to 2, so the default -1 makes both do nothing.
	/// </summary>
	public int saveGameSlot = -1;
	
	/// <summary>
	/// Start index into randNumTable for the strided stream and base index for GetOptionalChoice,
	/// so it must be below the table length.
	/// </summary>
	public int randSeed;

	public int difficultyModifier = 0;

	public int planetCoords_X;
	public int planetCoords_Y;

	public int idolLocation;
	public int idolAdjacent;

	public string planetName;
	public Color textColor;
	public AudioClip[] audio_Ambience;

	//TACTICAL MAP
	public Vector3 mapCentre;

	public Vector3 mapCursorPos;

	//LOADOUT BAY VARS
	//The weapon selections from the Tac Map
	public int[] w_Perks;
	/// <summary>
	/// Like w_Perks, GenerateMap writes indices 0 to 6 here, so each of the four arrays needs at
	/// least seven entries before it runs; the levels it writes range from 0 to 3.
	/// </summary>
	public int[] w_Missiles;
	public int[] w_BBalls;
	public int[] w_Probes;
	public int[] w_Extras;
	//Stored weapons
	public bool w_Weapons_Stored = false;
	/// <summary>
	/// Snapshots filled by StoreWeapons and handed back by RestoreWeapons; w_Extras has no
	/// snapshot.
	/// </summary>
	public int[] w_Perks_Stored;
	public int[] w_Missiles_Stored;
	public int[] w_BBalls_Stored;
	public int[] w_Probes_Stored;
	
	//weapons currently equipped
	public int weap_Perk;
	public int weap_Missile;
	public int weap_BBall;
	public int weap_Probe;
	

	//TEMP VARS FOR TEST MODE
	public Sprite testMarker;

	//PLAYER STAT TRACKING
	public string playerName;
	public int playerScore;
	public float percentComplete;
	public int numPlanetsCompleted;
	public int demoPlanetsCompleted;
	public int gameTime;
	public int zogs;
	/// <summary>
	/// Indexed by medal ID; GenerateMap and Awake build it with 18 entries, and AddNewMedal skips
	/// IDs already marked true.
	/// </summary>
	public bool[] medalsEarned;
	public bool[] idolsDestroyed;
	/// <summary>
	/// Medal IDs awaiting display, kept free of duplicates by AddNewMedal and emptied by
	/// ClearNewMedalList.
	/// </summary>
	public List<int> new_Medals;
	public bool missionSuccess;
	public int tokensBanked;
	public int tokensLost;
	public int enemiesSpawned;
	public int enemiesKilled;
	public int overallTokensBanked;
	public bool accessDebriefFromBase = false;
	public int onShopColumn;

	/// <summary>
	/// Reaching 4 corner planets queues medal 2; reaching 6 planets around the base queues medal
	/// 10.
	/// </summary>
	public int med2_cornerPlanetCount;
	public int med5_deathCounter;
	public int med10_basePlanetCount;
	/// <summary>
	/// One flag per planet type, set at index planetToPlay-1; when all ten are true
	/// LogCompletedPlanet queues medal 14.
	/// </summary>
	public bool[] med14_oneOfEveryType;

	public int med13_killXFoes;
	public int med12_killXTotalFoes;

	//EMAILS
	public int mailEvent;
	public MailState zMailStatus = MailState.AwaitingNewMail;

	//AUDIO
	public AudioClip music_MainMenu;
	public AudioClip music_InterLevel;
	
	/// <summary>
	/// Expected to hold one integer per line; Awake parses it into randNumTable.
	/// </summary>
	public TextAsset randomNumberList;
	public int[] randNumTable;
	/// <summary>
	/// Read position in randNumTable for GetValidUnusedRandomNumber.
	/// </summary>
	int randCounter;
	/// <summary>
	/// Stride added after each read; Awake and ResetRandCounter replace this default with
	/// table[randSeed]+1, and the +1 keeps the stride at 1 rather than 0 when that entry is 0.
	/// </summary>
	int counterStep = 5647;

	/// <summary>
	/// Offset from randSeed for the next GetOptionalChoice read.
	/// </summary>
	int optNumIndex;
	/// <summary>
	/// Running sum of every number handed out by the two draw methods, zeroed by ResetRandCounter.
	/// </summary>
	int testCheckSum;

	/// <summary>
	/// Static so the static GetGriddedScreenPosition can reach the marker transforms found in
	/// Awake.
	/// </summary>
	public static Transform scBL_Pos;
	public static Transform scTR_Pos;


	void Awake() {

		if (instance == null) {
			instance = this;
		} else if (instance != this) {
			Destroy(gameObject);
		}

		// Keeps the object across scene loads; SpawnNewScene's clean-up is separate and spares
		// only the DONOTDELETE layer.
		DontDestroyOnLoad(transform.gameObject);

		if (SystemInfo.deviceType == DeviceType.Handheld) {
			useTouch = true;
		}

		// Allocated here so the grid exists before GenerateMap or LoadGame replaces it.
		conquestProgress = new int[31,31];
		tutBoxesDisplayed = new bool[3];

		// Test mode builds a campaign at once and grants 100000 zogs.
		if (testMode == true) {
			GenerateMap();
			zogs = 100000;
		}

		medalsEarned = new bool[18];

		string myRandomNumberTxt = randomNumberList.text;
		// Splits on newline only; an empty line, such as one after a final newline, makes
		// int.Parse throw.
		string[] numberLines = myRandomNumberTxt.Split("\n"[0]);
		
		//works out size of array by counting lines in TXT file
		randNumTable = new int[numberLines.Length];
		for(int i = 0; i < numberLines.Length; i++) {
			randNumTable[i] = int.Parse(numberLines[i]);
		}

		randCounter = randSeed;
		// Example: if the entry at randSeed were 4, draws would read randSeed, randSeed+5,
		// randSeed+10 and so on, wrapping at the table end.
		counterStep = randNumTable[randSeed]+1;

		// GameObject.Find returns null for any missing name, so each of these marker objects and
		// the camera must exist when Awake runs.
		Vector3 sc_BL_Pos = GameObject.Find("SE_TR").transform.position;
		Vector3 sc_TR_Pos = GameObject.Find("SE_BL").transform.position;
		Camera tmpCam = GameObject.Find("Main Camera").GetComponent<Camera>();
		Vector3 sc_A1 = tmpCam.WorldToScreenPoint(sc_BL_Pos);
		Vector3 sc_A2 = tmpCam.WorldToScreenPoint(sc_TR_Pos);


		// The screen x of the SE_TR marker minus that of SE_BL, divided by 32, gives pixels per
		// column; markers 800 px apart give 25.
		screenDivision = ((sc_A1.x - sc_A2.x) / 32f);

		scBL_Pos = GameObject.Find("Screen_BL").transform;
		scTR_Pos = GameObject.Find("Screen_TR").transform;

	}

	/// <summary>
	/// Restores the stream to the same start as Awake and zeroes the option index and checksum, so
	/// later draws repeat for the same seed.
	/// </summary>
	public void ResetRandCounter() {
		randCounter = randSeed;
		counterStep = randNumTable[randSeed]+1;
		optNumIndex = 0;
		testCheckSum = 0;
	}

	/// <summary>
	/// Resets medal and discovery state, lays out the grid by galaxyOption, sets weapon levels by
	/// weaponsOption and movement by movementOption, then centres the map view on the base.
	/// </summary>
	public void GenerateMap() {

		new_Medals = new List<int>();
		medalsEarned = new bool[18];
		med14_oneOfEveryType = new bool[10];
		idolsDestroyed = new bool[30];

		planetTypeDiscovered = new bool[11];
		// Types 10, 1 and 7 start discovered; the rest come from LogCompletedPlanet milestones or
		// galaxy option 2.
		planetTypeDiscovered[10] = true;
		
		planetTypeDiscovered[1] = true;
		planetTypeDiscovered[7] = true;

		conquestProgress = new int[31,31];
		// With galaxy option 0 this is the only non-zero cell, as nothing else below writes the
		// grid in that case.
		conquestProgress[15,15] = 1; //we start on the base, planet number 1

		switch (galaxyOption) {

		case 2:
			// GeneratePlanetPath has no yield before its walk ends, and StartCoroutine runs a
			// coroutine up to its first yield at once, so the whole path exists before this call
			// returns.
			StartCoroutine(GeneratePlanetPath(15,15));
			for (int i = 1; i < 10; i++) {
				planetTypeDiscovered[i] = true;
			}

			break;
		case 1:
			// Option 1 unlocks every cell, the base included, with nothing marked conquered.
			for (int i = 0; i < 31; i++) {
				for (int j = 0; j < 31; j++) {
					conquestProgress[j,i] = 1;
				}
			}
			break;
		case 0:
			break;
		default:
			break;
		}

		switch (weaponsOption) {
		case 2:
			//random level weapons

			for (int i = 0; i < 7; i++) {
				// Integer Random.Range excludes its maximum, so each level is 0 to 3.
				w_Perks[i] = UnityEngine.Random.Range(0,4);
				w_Missiles[i] = UnityEngine.Random.Range(0,4);
				w_BBalls[i] = UnityEngine.Random.Range(0,4);
				w_Probes[i] = UnityEngine.Random.Range(0,4);
			}

			break;
		case 1:
			//Max

			for (int i = 0; i < 7; i++) {
				w_Perks[i] = 3;
				w_Missiles[i] = 3;
				w_BBalls[i] = 3;
				w_Probes[i] = 3;
			}

			break;
		case 0:
			//a zero is a zero
			
			for (int i = 0; i < 7; i++) {
				w_Perks[i] = 0;
				w_Missiles[i] = 0;
				w_BBalls[i] = 0;
				w_Probes[i] = 0;
			}
			break;
		// Any other option value leaves the arrays as they were.
		default:
			break;
		}

		switch (movementOption) {
		case 1:
			smoothMode = false;//jerky mode
			break;
		case 0:
			smoothMode = true;
			break;
		default:
			break;
		}

		Debug.Log ("movement option = " + movementOption);
		Debug.Log ("so smooth mode is = " + smoothMode);


		// Default view: map centre, cursor and focus on the base cell at 15,15.
		mapCentre = new Vector3(96,96,0);
		mapCursorPos = new Vector3(216,48,-2);
		mapPlanetInFocus = new Vector2(15,15);

		// Saved by SaveGame and restored by LoadGame.
		mapGenerated = true;
	
	}	

	/// <summary>
	/// Reads planetCoords_X, planetCoords_Y and planetToPlay, so the caller must set them for the
	/// planet just won before calling.
	/// </summary>
	public void LogCompletedPlanet() {
		LogConqueredAndUnlockNeighbours(planetCoords_X, planetCoords_Y);
		numPlanetsCompleted++;

		zMailStatus = MailState.AwaitingNewMail;
		
		// Example: the third completion discovers type 4 and sets the notification to 4; counts
		// between milestones change nothing.
		switch (numPlanetsCompleted) {
		case 3:
			planetTypeDiscovered[4] = true;
			newPlanetTypeNotification = 4;
			break;
		case 5:
			planetTypeDiscovered[9] = true;
			newPlanetTypeNotification = 9;
			break;
		case 8:
			planetTypeDiscovered[6] = true;
			newPlanetTypeNotification = 6;
			break;
		case 12:
			planetTypeDiscovered[5] = true;
			newPlanetTypeNotification = 5;
			break;
		case 18:
			planetTypeDiscovered[3] = true;
			newPlanetTypeNotification = 3;
			break;
		case 24:
			planetTypeDiscovered[2] = true;
			newPlanetTypeNotification = 2;
			break;
		case 30:
			planetTypeDiscovered[8] = true;
			newPlanetTypeNotification = 8;
			break;
		default:
			break;
		}

		//check for new medals
		if (((planetCoords_X == 0) && (planetCoords_Y == 0)) || ((planetCoords_X == 30) && (planetCoords_Y == 0)) || ((planetCoords_X == 0) && (planetCoords_Y == 30)) || ((planetCoords_X == 30) && (planetCoords_Y == 30))) {
			med2_cornerPlanetCount++;
			if(med2_cornerPlanetCount ==4) {
				AddNewMedal(2);
			}
		}
		// These are exactly the six cells LogConqueredAndUnlockNeighbours unlocks around the base
		// at 15,15, an odd row.
		if (((planetCoords_X == 15) && (planetCoords_Y == 16)) || ((planetCoords_X == 16) && (planetCoords_Y == 16)) || ((planetCoords_X == 14) && (planetCoords_Y == 15)) || ((planetCoords_X == 16) && (planetCoords_Y == 15)) || ((planetCoords_X == 15) && (planetCoords_Y == 14)) || ((planetCoords_X == 16) && (planetCoords_Y == 14))) {
			med10_basePlanetCount++;
			if(med10_basePlanetCount ==6) {
				AddNewMedal(10);
			}
		}
		// planetToPlay from 1 to 10 maps to indices 0 to 9 of the ten-entry array.
		med14_oneOfEveryType[planetToPlay-1] = true;

		bool metMed14 = true;
		for (int i = 0; i < med14_oneOfEveryType.Length; i++) {
			if (med14_oneOfEveryType[i] == false) {
				metMed14 = false;
			}
		}
		if (metMed14 == true) {
			AddNewMedal(14);
		}

		// Queued only when the count equals exactly 10.
		if (numPlanetsCompleted == 10) {
			AddNewMedal(8);
		}
	
	}

	void UnlockNewPlanet(int xCoord, int yCoord) {
		// Off-grid neighbours are dropped silently, and only 0 becomes 1, so conquered cells keep
		// their value of 2.
		if (xCoord>=0 && xCoord<=30 && yCoord>=0 && yCoord<=30) {
			if (conquestProgress[xCoord,yCoord] == 0) {
				conquestProgress[xCoord,yCoord] = 1;
			}
		}

	}	


	// FADEMUSIC*********************************************************************************************

	public void RestartMusic() {
		// Rewinds and restores full volume without calling Play.
		GetComponent<AudioSource>().time = 0;
		GetComponent<AudioSource>().volume = 1f;
	}

	public void FadeMusic() {
		StartCoroutine(FadeMusicDown());
	}

	IEnumerator FadeMusicDown() {
		float vol = GetComponent<AudioSource>().volume;
		// Lowers volume by 0.005 per step with a 0.01 s wait, so from 1 it takes 200 steps, about
		// 2 s or longer when frames are slow; WaitForSeconds follows Time.timeScale.
		while (vol > 0) {
			vol -= 0.005f;
			GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.01f);
		}

	}

	// GENERATE PLANET PATH**********************************************************************************

	IEnumerator GeneratePlanetPath(int xStart, int yStart) {
		
		// Random walk: each step adds -1, 0 or 1 to both x and y, so it may stay put or move
		// diagonally, and it ends once it leaves the grid; the start cell is conquered without
		// being counted.
		LogConqueredAndUnlockNeighbours(xStart,yStart);
		//start on current planet to mark as won
				
		//pick random up left right down
		int rx, ry;
		while (true) {
				rx = UnityEngine.Random.Range(-1,2);
				ry = UnityEngine.Random.Range(-1,2);
				
				xStart += rx;
				yStart += ry;		
				
				if (xStart < 0 || xStart > 30 || yStart < 0 || yStart > 30) {
					break;
				}
				
				// Only cells not yet conquered are conquered and counted, so revisits leave
				// numPlanetsCompleted alone.
				if (conquestProgress[xStart,yStart] < 2) {
					LogConqueredAndUnlockNeighbours(xStart,yStart);
					numPlanetsCompleted++;
				}
		}

		yield return null;
	}

	/// <summary>
	/// Marks a cell conquered and unlocks its six neighbours on a grid whose odd rows sit shifted;
	/// the caller must pass coordinates from 0 to 30, as only neighbours are bounds-checked.
	/// </summary>
	public void LogConqueredAndUnlockNeighbours(int xco, int yco) {
		conquestProgress[xco,yco] = 2; //CONQUERED TIME
		

		int adjustY = 0;
		// True for odd rows, where the diagonal neighbours shift one column right: row 15 at x 15
		// unlocks x 15 and 16 above and below, while row 10 at x 10 unlocks x 9 and 10.
		if (yco / 2 != (float)yco/2) {
			adjustY = 1;
		}
		UnlockNewPlanet(xco-1+adjustY,yco+1);
		UnlockNewPlanet(xco+adjustY,yco+1);
		UnlockNewPlanet(xco-1+adjustY,yco-1);
		UnlockNewPlanet(xco+adjustY,yco-1);
		UnlockNewPlanet(xco-1,yco);
		UnlockNewPlanet(xco+1,yco);
	}

	public static IEnumerator WaitForRealSeconds(float time) {
	   float start = Time.realtimeSinceStartup;
	   // Polls realtimeSinceStartup each frame, so the wait keeps running when Time.timeScale is
	   // 0.
	   while (Time.realtimeSinceStartup < start + time) {
	    yield return null;
	   }
	}

	// NEW MEDALS********************************************************************************************

	public void AddNewMedal(int medalID) {
		Debug.Log ("Adding new medal " + medalID);

		// medalID must index medalsEarned; the ID is queued only if it is not earned and not
		// already pending, so repeat calls add it once.
		if (medalsEarned[medalID] == false) {
			bool alreadyAdded = false;

			for (int i = 0; i < new_Medals.Count; i++) {
				if (new_Medals[i] == medalID) {
					alreadyAdded = true;
				}
			}

			if (alreadyAdded == false) {
				new_Medals.Add(medalID);
			}
		}


	}

	public void ClearNewMedalList() {
		// Replaces the list instead of clearing it, so any reference taken earlier keeps its old
		// contents.
		new_Medals = new List<int>();
	}


	// GAME TIMER *******************************************************************************************

	public void StartGameTimer() {
		// Started by name so StopGameTimer can stop it by the same name; StopCoroutine with a name
		// stops every copy started that way.
		StartCoroutine("DoGameTimer");
	}

	public void StopGameTimer() {
		StopCoroutine("DoGameTimer");
	}
	
	IEnumerator DoGameTimer() {
		while (true) {
			gameTime++;

			// gameTime counts real seconds, so 10800 is three hours of play before medal 1 is
			// queued.
			if (gameTime > 10800 && medalsEarned[1] == false) {
				AddNewMedal(1);
			}

			// Waits for the nested real-time wait to finish before the next tick.
			yield return StartCoroutine(WaitForRealSeconds(1f));
		}

	}

	// STORE WEAPONS ON TACTICAL MAP*************************************************************************

	public void StoreWeapons() {
		w_Weapons_Stored = true;
		w_Perks_Stored = new int[7];
		// Clone gives separate arrays, so later edits to the live weapon arrays leave the snapshot
		// as it was.
		w_Perks_Stored = (int[])w_Perks.Clone();
		w_Missiles_Stored = new int[7];
		w_Missiles_Stored = (int[])w_Missiles.Clone();
		w_BBalls_Stored = new int[7];
		w_BBalls_Stored = (int[])w_BBalls.Clone();
		w_Probes_Stored = new int[7];
		w_Probes_Stored = (int[])w_Probes.Clone();

	}

	public void RestoreWeapons() {
		
		w_Weapons_Stored = false;
		// The live fields take the snapshot arrays themselves, so both names refer to the same
		// arrays until StoreWeapons runs again.
		w_Perks = w_Perks_Stored;
		w_Missiles = w_Missiles_Stored;
		w_BBalls = w_BBalls_Stored;
		w_Probes = w_Probes_Stored;
	
	}

	// SAVE AND LOAD GAME******************************************************************************************

	public void SaveGame() {

		// Every key is the field name plus an underscore and the slot, so the three slots never
		// share values.
		if (saveGameSlot >= 0 && saveGameSlot <= 2) {
			// The notification runs alongside the save and needs an object named Text_LoadSave.
			StartCoroutine(DoLoadSaveNotification(false));
			int checkSum = 0;

			PlayerPrefs.SetInt("tutorialStatus_" + saveGameSlot, (int)tutorialStatus);

			PlayerPrefsX.SetBool("firstPlayThrough_" + saveGameSlot, firstPlayThrough);
			PlayerPrefsX.SetBool("mapGenerated_" + saveGameSlot, mapGenerated);

			int[] flattenedArray = new int[31*31];

			for(int j=0; j<31; j++) {
				for(int k=0; k<31; k++) {
					// Cell [k,j] goes to index j*31+k, so y picks the block of 31 and x the place
					// in it; x 3, y 2 lands at index 65.
					flattenedArray[j*31 + k] = conquestProgress[k,j];
					checkSum += conquestProgress[k,j];
				}
			}

			PlayerPrefsX.SetIntArray("conquestProgress_" + saveGameSlot, flattenedArray); //master

			PlayerPrefsX.SetVector3("mapCentre_" + saveGameSlot, mapCentre); 
			PlayerPrefsX.SetVector3("mapCursorPos_" + saveGameSlot, mapCursorPos);
			// The Vector2 converts to a Vector3 with z 0.
			PlayerPrefsX.SetVector3("mapPlanetInFocus_" + saveGameSlot, mapPlanetInFocus);

			PlayerPrefsX.SetIntArray("w_Perks_" + saveGameSlot, w_Perks);
			PlayerPrefsX.SetIntArray("w_Missiles_" + saveGameSlot, w_Missiles);
			PlayerPrefsX.SetIntArray("w_BBalls_" + saveGameSlot, w_BBalls);
			PlayerPrefsX.SetIntArray("w_Probes_" + saveGameSlot, w_Probes);
			PlayerPrefsX.SetIntArray("w_Extras_" + saveGameSlot, w_Extras);

			PlayerPrefs.SetInt("weap_Perk_" + saveGameSlot, weap_Perk);
			PlayerPrefs.SetInt("weap_Missile_" + saveGameSlot, weap_Missile);
			PlayerPrefs.SetInt("weap_BBall_" + saveGameSlot, weap_BBall);
			PlayerPrefs.SetInt("weap_Probe_" + saveGameSlot, weap_Probe);


			PlayerPrefs.SetInt("shop_Column_" + saveGameSlot, onShopColumn);


			PlayerPrefs.SetString("playerName_" + saveGameSlot, playerName); 
			PlayerPrefs.SetInt("playerScore_" + saveGameSlot, playerScore); 
			PlayerPrefs.SetFloat("percentComplete_" + saveGameSlot, percentComplete); 
			PlayerPrefs.SetInt("numPlanetsCompleted_" + saveGameSlot, numPlanetsCompleted); 
			PlayerPrefs.SetInt("overallTokensBanked_" + saveGameSlot, overallTokensBanked); 
			PlayerPrefs.SetInt("gameTime_" + saveGameSlot, gameTime); 
			PlayerPrefs.SetInt("zogs_" + saveGameSlot, zogs); 
			PlayerPrefsX.SetBoolArray("medalsEarned_" + saveGameSlot, medalsEarned);
			PlayerPrefsX.SetBoolArray("idolsDestroyed_" + saveGameSlot, idolsDestroyed);
			PlayerPrefs.SetInt("planetGroupConquered_" + saveGameSlot, planetGroupConquered); 
			PlayerPrefsX.SetBoolArray("planetTypeDiscovered_" + saveGameSlot, planetTypeDiscovered);
			PlayerPrefs.SetInt("med2_cornerPlanetCount_" + saveGameSlot, med2_cornerPlanetCount);
			PlayerPrefs.SetInt("med5_deathCounter_" + saveGameSlot, med5_deathCounter);
			PlayerPrefs.SetInt("med10_basePlanetCount_" + saveGameSlot, med10_basePlanetCount);
			PlayerPrefsX.SetBoolArray("med14_oneOfEveryType_" + saveGameSlot, med14_oneOfEveryType);
			PlayerPrefs.SetInt("med12_killXTotalFoes_" + saveGameSlot, med12_killXTotalFoes); 
			PlayerPrefsX.SetBoolArray("tutBoxesDisplayed_" + saveGameSlot, tutBoxesDisplayed);

			PlayerPrefs.SetInt("zMailEvent_" + saveGameSlot, mailEvent);
			PlayerPrefs.SetInt("zMailStatus_" + saveGameSlot, (int)zMailStatus);

			//SaveChecks
			checkSum += playerScore+numPlanetsCompleted+zogs+overallTokensBanked;

			// Example: grid cells summing 40 with score 500, 3 planets, 20 zogs and 7 tokens store
			// 570.
			PlayerPrefs.SetInt("CS_" + saveGameSlot, checkSum); 
		}
	}

	public void LoadGame() {
		
		if (saveGameSlot >= 0 && saveGameSlot <= 2) {
			
			StartCoroutine(DoLoadSaveNotification(true));
			int checkSum = 0;

			// The int is cast straight back to TutState, matching SaveGame's cast.
			tutorialStatus = (TutState)PlayerPrefs.GetInt("tutorialStatus_" + saveGameSlot);

			firstPlayThrough = PlayerPrefsX.GetBool("firstPlayThrough_" + saveGameSlot);
			mapGenerated = PlayerPrefsX.GetBool("mapGenerated_" + saveGameSlot);

			//CONQUEST PROGRESS CONVERSION
			int[] flattenedArray = PlayerPrefsX.GetIntArray("conquestProgress_" + saveGameSlot);
			int[,] unflattenedArray = new int[31,31];
			int index = 0;
			
			for(int j=0; j<31; j++) {
				for(int k=0; k<31; k++) {
					unflattenedArray[k,j] = flattenedArray[index];
					checkSum += flattenedArray[index];
					index++;
				}
			}
	
			conquestProgress = unflattenedArray;
			//END


			mapCentre = PlayerPrefsX.GetVector3("mapCentre_" + saveGameSlot);
			mapCursorPos = PlayerPrefsX.GetVector3("mapCursorPos_" + saveGameSlot);
			// The stored Vector3 becomes a Vector2, dropping z.
			mapPlanetInFocus = PlayerPrefsX.GetVector3("mapPlanetInFocus_" + saveGameSlot);

			w_Perks = PlayerPrefsX.GetIntArray("w_Perks_" + saveGameSlot);
			w_Missiles = PlayerPrefsX.GetIntArray("w_Missiles_" + saveGameSlot);
			w_BBalls = PlayerPrefsX.GetIntArray("w_BBalls_" + saveGameSlot);
			w_Probes = PlayerPrefsX.GetIntArray("w_Probes_" + saveGameSlot);
			w_Extras = PlayerPrefsX.GetIntArray("w_Extras_" + saveGameSlot);

			weap_Perk = PlayerPrefs.GetInt("weap_Perk_" + saveGameSlot);
			weap_Missile = PlayerPrefs.GetInt("weap_Missile_" + saveGameSlot);
			weap_BBall = PlayerPrefs.GetInt("weap_BBall_" + saveGameSlot);
			weap_Probe = PlayerPrefs.GetInt("weap_Probe_" + saveGameSlot);

			onShopColumn = PlayerPrefs.GetInt("shop_Column_" + saveGameSlot);

			playerName = PlayerPrefs.GetString("playerName_" + saveGameSlot); 
			playerScore = PlayerPrefs.GetInt("playerScore_" + saveGameSlot); 
			percentComplete = PlayerPrefs.GetFloat("percentComplete_" + saveGameSlot); 
			numPlanetsCompleted = PlayerPrefs.GetInt("numPlanetsCompleted_" + saveGameSlot); 
			overallTokensBanked = PlayerPrefs.GetInt("overallTokensBanked_" + saveGameSlot); 
			gameTime = PlayerPrefs.GetInt("gameTime_" + saveGameSlot); 
			zogs = PlayerPrefs.GetInt("zogs_" + saveGameSlot); 
			medalsEarned = PlayerPrefsX.GetBoolArray("medalsEarned_" + saveGameSlot);
			idolsDestroyed = PlayerPrefsX.GetBoolArray("idolsDestroyed_" + saveGameSlot);
			planetGroupConquered = PlayerPrefs.GetInt("planetGroupConquered_" + saveGameSlot); 
			planetTypeDiscovered = PlayerPrefsX.GetBoolArray("planetTypeDiscovered_" + saveGameSlot);
			med2_cornerPlanetCount = PlayerPrefs.GetInt("med2_cornerPlanetCount_" + saveGameSlot);
			med5_deathCounter = PlayerPrefs.GetInt("med5_deathCounter_" + saveGameSlot);
			med10_basePlanetCount = PlayerPrefs.GetInt("med10_basePlanetCount_" + saveGameSlot);
			med14_oneOfEveryType = PlayerPrefsX.GetBoolArray("med14_oneOfEveryType_" + saveGameSlot);
			med12_killXTotalFoes = PlayerPrefs.GetInt("med12_killXTotalFoes_" + saveGameSlot); 
			tutBoxesDisplayed = PlayerPrefsX.GetBoolArray("tutBoxesDisplayed_" + saveGameSlot);
			
			mailEvent = PlayerPrefs.GetInt("zMailEvent_" + saveGameSlot);
			zMailStatus = (MailState)PlayerPrefs.GetInt("zMailStatus_" + saveGameSlot);

			//LoadCheck
			checkSum += playerScore+numPlanetsCompleted+zogs+overallTokensBanked;
			
		}
	}
		
	IEnumerator DoLoadSaveNotification(bool load) {
		
		// Shows the label for one second, then blinks it six times at 0.15 s on and 0.05 s off,
		// leaving it hidden after about 2.2 s.
		if (load) {
			GameObject.Find ("Text_LoadSave").GetComponent<Text>().text = "Loading...";
		} else {
			GameObject.Find ("Text_LoadSave").GetComponent<Text>().text = "Saving...";
		}
		
		yield return new WaitForSeconds(1f);
		
		for (int i = 0; i < 6; i++) {
			GameObject.Find ("Text_LoadSave").GetComponent<Text>().enabled = true;
			yield return new WaitForSeconds(0.15f);
			GameObject.Find ("Text_LoadSave").GetComponent<Text>().enabled = false;
			yield return new WaitForSeconds(0.05f);
		}
		
		yield return null;
	}

	// RANDOM NUMBER*****************************************************************************************
	
	
	public int GetValidUnusedRandomNumber(int min, int max, int[] checkAgainst = null) {

		bool allowed = false;
		int randomElement;
		do {

			// Reads the stream and advances it; values in checkAgainst or outside [min, max) are
			// skipped, and the loop never returns if no table value qualifies.
			randomElement = randNumTable[randCounter];
			randCounter += counterStep;
			allowed = true;
			
			// Subtracts the length once, so the stride must not exceed the table length; with
			// length 100, counter 97 and stride 5 the next read is at 2.
			if (randCounter >= randNumTable.Length) {
				randCounter -= randNumTable.Length;
			}
			
			//check if its in the checkAgainst array if it has been provided
			if (checkAgainst != null) {
				for (int i = 0; i < checkAgainst.Length; i++) {
					if (randomElement == checkAgainst[i]) {
						allowed = false;
						break;
					}
				}
			}
			
			if ((randomElement < min) || (randomElement >= max)) { //Check the next number in the table is within the min/max
				allowed = false;
			}
		} while (allowed == false);
		
		testCheckSum += randomElement;
		
		return randomElement;



	}

	// CONVERT WORLD TO CANVAS***********************************************************************************

	public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position) 
	{
		//Vector position (percentage from 0 to 1) considering camera size.
		//For example (0,0) is lower left, middle is (0.5,0.5)
		Vector2 temp = camera.WorldToViewportPoint(position);
		
		//Calculate position considering our percentage, using our canvas size
		//So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
		temp.x *= canvas.sizeDelta.x;
		temp.y *= canvas.sizeDelta.y;
		
		//The result is ready, but, this result is correct if canvas recttransform pivot is 0,0 - left lower corner.
		//But in reality its middle (0.5,0.5) by default, if we set 0,0 and assume its lower left, it will be not correct.
		//That is why we need to subtract height / 2 and width / 2 (or we can add if we need an opposite calculation)
		  temp.x -= canvas.sizeDelta.x * canvas.pivot.x;
		  temp.y -= canvas.sizeDelta.y * canvas.pivot.y;
		
		return temp;
	}

	// OPTIONAL PLAYER CHOICE*************************************************************************************
	
	
	public bool GetOptionalChoice() {

		// Reads the table directly at randSeed plus a call count, apart from the strided stream,
		// so GetValidUnusedRandomNumber draws do not shift these choices; the index grows until
		// ResetRandCounter and must stay inside the table.
		int optionalNumber = randSeed+optNumIndex;
		int tester = randNumTable[optionalNumber];
		testCheckSum += tester;
		optNumIndex++;
		
		// An entry of 5 or more gives true.
		if(tester >=5) {
			return true;
		} else {
			return false;
		}
	}
	
	// GET GRIDDED SCREEN POSITION *************************************************************

    public static Vector3 GetGriddedScreenPosition(GameObject obj) {

		Camera vCam = GameObject.Find("DummyCamera").GetComponent<Camera>();

		// Offsets are measured from the Screen_BL marker moved by 4 units on both axes.
		Vector3 vBL_Pos = scTR_Pos.position;
		Vector3 vTR_Pos = scBL_Pos.position;

        vBL_Pos.x += 4;
        vBL_Pos.y += 4;
        vTR_Pos.x += 4;
        vTR_Pos.y += 4;

        float ptx = obj.transform.position.x - vTR_Pos.x;
        // Casting to int truncates toward zero before dividing by 8, giving whole cells: an offset
        // of 19 gives 2 and one of -9 gives -1.
        ptx = (int)ptx / 8;//INT
        float pty = obj.transform.position.y - vTR_Pos.y;
        pty = (int)pty / 8;//INT

        Vector3 vScreenBL = vCam.WorldToScreenPoint(vTR_Pos); 
		// Steps in screen pixels with screenDivision, so the snapped point follows the 32-column
		// screen grid rather than world units.
		vScreenBL.x += (ptx*screenDivision) ;
		vScreenBL.y += (pty*screenDivision) ;

		// The screen point keeps the depth WorldToScreenPoint gave the reference point, so the
		// result lies at that depth.
		Vector3 vWorldRet = vCam.ScreenToWorldPoint(vScreenBL);

		return vWorldRet;
	}

    // CHANGE SCENE************************************************************************************


    public void SpawnNewScene(int nextScene) {
        StartCoroutine(DoSceneTransition(nextScene));
    }
    
    
    IEnumerator DoSceneTransition(int nextScene) {

		// Scenes 2 and 4 mute the music and wait for the load-lines transition to clear its
		// loading flag before the swap.
		if ((nextScene == 2 || nextScene == 4)) {
			if(useLoadLines) {
				GetComponent<AudioSource>().volume = 0;
				loadBorders.GetComponent<LevelLoadLines>().LoadLines_Level();
				while(loadBorders.GetComponent<LevelLoadLines>().loading) {
					//do nothing
					yield return null;
				}
			}
		}

		// Switches to the inter-level track for scene 0 unless it is already the current clip.
		if (nextScene == 0) {
			if (GetComponent<AudioSource>().clip != music_InterLevel) {

				GetComponent<AudioSource>().clip = music_InterLevel;
				GetComponent<AudioSource>().Play();
				GetComponent<AudioSource>().volume = 1;
			}
		}

		// DontDestroyOnLoad does not stop Destroy, so persistent objects, this one included,
		// survive only on the DONOTDELETE layer.
		GameObject[] allObjects = GameObject.FindObjectsOfType<GameObject>();
		
		for(int i=0; i < allObjects.Length; i++) { 
			if(allObjects[i] != null) { 	
				if (allObjects[i].layer != LayerMask.NameToLayer("DONOTDELETE")) {
					Destroy(allObjects[i]);
				}
			}
		}
		
		// game_Group is indexed by scene number, so nextScene must be a valid index into it.
		Instantiate(game_Group[nextScene], new Vector3(0,0,0), new Quaternion(0,0,0,0));

		// Waits one frame so the deferred Destroy calls complete and Find below sees the new
		// prefab's objects, not the old ones.
		yield return 0;

		// With dragging off, the new scene must contain an object named Static Joystick with a
		// Joystick_Toggler.
		if (!useDragger) {
			GameObject.Find("Static Joystick").GetComponent<Joystick_Toggler>().JoystickOn();
		}
	
		yield return null;

	}
}
