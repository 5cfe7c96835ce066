/*
 * Builds and runs the galaxy-map scene: a 31 by 31 hex grid of planets, a 62 by 62 pixel minimap,
 * and the overlays for the tutorial choice, base menu, mail and new planet types. All layout and
 * naming comes from a fixed table of numbers read in order from a text asset. So the same start
 * seed and table give the same galaxy on every load, and conquest state from the ConquestProgress
 * object decides what is shown. Start builds everything once and then starts coroutines that poll
 * shared flags and gameState. Input handlers only set those flags, and every scene exit saves the
 * map position back to ConquestProgress first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class TacticalMap : MonoBehaviour
{
	/// <summary>
	/// gameState holds one of these values and every input handler branches on it. Coroutines set
	/// Null for short pauses so that presses made during a transition or fade fall through every
	/// branch and do nothing.
	/// </summary>
	public enum GState
	{
		Null,
		LevelSelection,
		TutorialOptionActive,
		ReadyToLoadTutorial,
		StartMissionOptionActive,
		BaseOptionsActive,
		ZMailActive,
		NewPlanetTypeNotificationActive,
		ReadyToLoadMainGame
	};
	
	
	public bool doDemoIntro = false;
	
	public GameObject buttons_BaseOptions;
	public GameObject buttons_ZMail;
	public GameObject buttons_Tutorial;
	public GameObject buttons_StartMission;
	public GameObject buttons_NewPlanetType;
	public GameObject buttons_BaseInfo;
	public GameObject buttons_IAP;
	
	/// <summary>
	/// Once buttonPressTime reaches this value, Update calls B_ButtonPressed on every frame until
	/// the release resets the timer, so holding fire for one second acts as the second button.
	/// </summary>
	public float buttonHeldTriggerTime = 1.0f;
	/// <summary>
	/// Grows by Time.deltaTime on each FireButtonPressed call and is set back to 0 on release.
	/// Overlay coroutines wait for it to be 0 so that the press which opened them is not also read
	/// as a choice.
	/// </summary>
	public float buttonPressTime = 0f;
	
	/// <summary>
	/// Counted up only in LevelSelection by DoTouchHelpOverlay and set back to 0 by movement and
	/// fire input. Passing 30 seconds shows the touch help.
	/// </summary>
	public float idleTime = 0f;		//	used for touch help overlay

	public TextAsset randomNumberList;
	/// <summary>
	/// One integer per line of randomNumberList. Every layout, name, seed and idol choice is a read
	/// from this table, never a call to a runtime random source.
	/// </summary>
	public int[] randNumTable;
	public int startSeed = 0;
	
	/// <summary>
	/// Index of the next table entry to read. It advances by counterStep after each read and wraps
	/// by subtracting the table length.
	/// </summary>
	int randCounter;
	/// <summary>
	/// Set once in Start to one more than the entry at startSeed, so it is at least 1 as long as
	/// that entry is not negative.
	/// </summary>
	int counterStep;
	
	public GameObject planetPrefab;
	
	GameObject planetGridGroup;
	GameObject planetLineGroup;
	
	/// <summary>
	/// Type index per cell, indexed [column, row]. Values 0 to 9 are ordinary types and 10 marks
	/// the station at the centre cell (15, 15).
	/// </summary>
	public int[,] planets;
	public GameObject[,] planetObjects;
	
	/// <summary>
	/// Set by MapMoveEnded when the focused cell lies within columns and rows 14 to 16.
	/// DoBaseOptionsInfo waits while it is true.
	/// </summary>
	bool baseOnScreen = true;
	
	GameObject floatMap;
	
	bool freezeMap = false;
	GameObject mapCentre;
	GameObject crossHair;
	
	public Sprite crossHair_On;
	public Sprite crossHair_Off;
	
	public GameObject[] planetPrefabs;
	
	GameObject conquestFrame;
	GameObject generatedMap;
	
	public GameObject conquestMapMarker;
	
	public float percentageComplete = 0f;
	
	public GameObject PP_proto;
	GameObject PROGRESS_PERMANENT;
	
	/// <summary>
	/// True from the start of a move tween until MapMoveEnded. While it is set, DirectionInput and
	/// LevelSelected ignore input.
	/// </summary>
	bool mapMoving = false;
	/// <summary>
	/// Hostility sprite index shown now. DisplayPlanetData moves it one step per tick toward the
	/// focused planet's difficulty, so the rating counts up or down instead of jumping.
	/// </summary>
	int currentRating = 1;
	
	public GameObject mapLine_1;
	public GameObject mapLine_2;
	public GameObject mapLine_3;
	
	public GameObject mapLineGroup;
	
	public GameObject[,] mapLines;
	
	public GameObject specialPlanetHighlight;
	
	GameObject flashMapMarker;
	
	GameObject map_Origin;
	
	public Sprite testPlanet;
	GameObject planetInFocus;
	
	GameObject text_Percent;
	GameObject text_PlanetType;
	GameObject text_PlanetName_Line1;
	GameObject text_PlanetName_Line2;
	
	GameObject panel_HostilityRating;
	public Sprite[] hostilityRatings;
	
	GameObject transitioner;
	
	bool planetSelected = false;
	
	public int maxNumSpecialPlanets = 10;			//	how many very special / rare planets are allowed per galaxy map
	
	public TextAsset planetNameBank;
	string[] planetNames;
	
	public GState gameState;
	
	public Sprite undiscoveredPlanetType;
	
	public bool clearStartMissionOverlay = false;
	
	/// <summary>
	/// Highlighted base-menu entry, kept between openings of the menu. It starts at 4, the branch
	/// in DoBaseOptions that simply returns to the map.
	/// </summary>
	int baseOption_Index = 4;
	
	public bool tutorialChoiceMade = false;
	public bool zMailQuit = false;
	
	public GameObject appearingMapLines;
	public GameObject appearingPlanets;
	
	public bool doTutorial = true;
	
	bool baseOptionChoiceMade = false;
	
	/// <summary>
	/// Two pixels square per grid cell: cell (e, p) owns pixels 2e to 2e+1 and 2p to 2p+1, which is
	/// why the texture is 62 by 62 for a 31 by 31 grid.
	/// </summary>
	Texture2D conquestMapTexture;
	
	//		game audio
	
	public AudioClip audio_Notification;
	public AudioClip audio_CursorMove;
	public AudioClip audio_OptionSelection;
	public AudioClip audio_MapMove;
	public AudioClip audio_PlanetSelection;
	public AudioClip audio_PlanetUnlock;
	public AudioClip audio_NewMail;
	
	//		new planet types data
	
	List<int>		pl_BRock;
	List<int>		pl_Coral;
	List<int>		pl_Egypt;
	List<int>		pl_Fleshy;
	List<int>		pl_Gears;
	List<int>		pl_Grassy;
	List<int>		pl_Hex;
	List<int>		pl_SWreck;
	List<int>		pl_Sun;
	List<int>		pl_Tech;
	
	public TextAsset		txtFile_NewPlanetType;
	string[]				txt_NewPlanetTypes;
	
	bool	genericProceed;		//	used for the new planet type overlay
	
	//	new overlays
	
	public GameObject		OV_NotificationBox;
	
	public GameObject		Overlay_BaseInfo;
	public GameObject		Overlay_BaseOptions;
	public GameObject		Overlay_DoTutorial;
	public GameObject		Overlay_EndDemo;
	public GameObject		Overlay_NewPlanetType;
	public GameObject		Overlay_StartMission;
	public GameObject		Overlay_ZMail;
	public GameObject		Overlay_IAP;
	
	public GameObject	OV_BaseOptionsBox;
	
	/// <summary>
	/// Awake runs before Start, so the ConquestProgress arrays that BuildGalaxy reads already exist
	/// even when the scene is entered before a map was made.
	/// </summary>
	void Awake()
	{
		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase = ConquestProgress.GPhase.TacticalMap;
		
		if(!PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapGenerated)
		{
			//	this check is a failsafe in case the player gets to this scene without the map being generated
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GenerateMap();
		}
	}

	// Use this for initialization
	void Start ()
	{
		// Set before any coroutine starts, so DoCheckDragState enables dragging at once and the
		// first direction input already moves the map.
		gameState = GState.LevelSelection;
		
		StartCoroutine(DoCheckDragState());
		
		//		new planet type overlay stuff
		
		planetNames = planetNameBank.text.Split ('\n');
		
		// Line i of this asset is the description shown for planet type index i in
		// DoNewPlanetTypeNotification.
		txt_NewPlanetTypes = txtFile_NewPlanetType.text.Split ('\n');
		
		// Read in file and make text asset
		string[] randomNumberFile = randomNumberList.text.Split ("\n"[0]);
		
		// Set size of int array
		randNumTable = new int[randomNumberFile.Length];
		
		// Convert from text to int for each row and store in table
		int rCount = 0;
		
		// Every line must parse as an integer. An empty line, such as one after a final newline,
		// makes int.Parse throw, and Start stops before the map is built.
		while(rCount < randomNumberFile.Length)
		{
			randNumTable [rCount] = int.Parse( randomNumberFile[rCount] );
			rCount ++;
		}

		// Setup counter and set start seed
		randCounter = startSeed;
		// With a start seed of 0 and a first entry of 7, reads take entries 0, 8, 16 and so on,
		// wrapping past the end of the table.
		counterStep = randNumTable[startSeed] + 1;
		
		conquestFrame = GameObject.Find ("ConquestPanel");
		generatedMap = GameObject.Find ("GeneratedMap");
		
		planetGridGroup = GameObject.Find ("PlanetGridGroup");
		planetLineGroup = GameObject.Find ("PlanetLineGroup");
		
		floatMap = GameObject.Find ("FloatMap");
		
		map_Origin = GameObject.Find ("Map_Origin");			
		
		crossHair = GameObject. Find ("CrossHair");
		
		text_Percent = GameObject.Find ("Text_Percent");
		
		flashMapMarker = GameObject.Find ("FlashMapMarker");
		
		text_PlanetType = GameObject.Find ("Text_PlanetType");
		text_PlanetName_Line1 = GameObject.Find ("Text_PlanetName_Line1");
		text_PlanetName_Line2 = GameObject.Find ("Text_PlanetName_Line2");
		
		panel_HostilityRating = GameObject.Find ("Panel_HostilityRating");
		
		transitioner = GameObject.Find ("Transitioner");
		
		// These grids are 31 by 31 and indexed [column, row]. Every loop in this file runs 0 to 30
		// on both axes, and RevealPlanet and SetIdolAdjacent reject anything outside that range.
		planets = new int[31,31];
		mapLines = new GameObject[31,31];
		
		planetObjects = new GameObject[31,31];
		
		Global_Vars.objectMoveModifier = 1f;
		
		BuildGalaxy ();
		
		DetermineSpecialPlanets();
		
		// Apply uploads the pixels set by both BuildGalaxy (green and clear) and
		// DetermineSpecialPlanets (cyan). Calling it any earlier would leave the idol marks off
		// the minimap.
		conquestMapTexture.Apply();
		
		// Setting center on a zero-size Rect puts x and y at 0. Width and height are then set,
		// which gives a rectangle of (0, 0, 62, 62) covering the whole texture.
		Rect r1 = new Rect();
		r1.center = new Vector2(0, 0);
		r1.height = conquestMapTexture.height;
		r1.width = conquestMapTexture.width;
		
		// The pivot is in the middle and there is 1 pixel per unit, so the minimap sprite is 62
		// world units wide before any scaling on its object.
		Sprite mySprite = Sprite.Create(conquestMapTexture, r1, new Vector2(0.5f,0.5f), 1.0f);
		
		generatedMap.GetComponent<SpriteRenderer>().sprite = mySprite;
	}
	
	/// <summary>
	/// Creates the planet grid, then paints conquest state onto the minimap and draws map lines. It
	/// then draws seeds, difficulty and names from the number table and restores HUD values, score
	/// and the saved view. Last it starts the scene coroutines, with the post-tutorial sequence or
	/// map movement depending on tutorial status, and saves. The number of table reads in the grid
	/// loop and the naming loop is fixed, so a given table and seed always yield the same galaxy.
	/// </summary>
	void BuildGalaxy ()
	{
		//		set up the galaxy map texture
		
		conquestMapTexture = new Texture2D(62, 62);
		// Point filtering keeps each 2 by 2 cell block sharp when the small texture is scaled up,
		// instead of blurring neighbouring cells together.
		conquestMapTexture.filterMode = FilterMode.Point;
		
		
		// Determine planets
		int neededMapPieces = 0;
		
		// Alternates between 0 and 32 per row, shifting every odd row half a cell to the right.
		// This is what makes the square array a hex layout.
		int apOffset = 0;
		
		for (int p = 0; p < 31; p ++)
		{
			for (int e = 0; e < 31; e ++)
			{
				// Cells are 64 units apart. For example, cell (3, 1) is in an odd row and sits at
				// x = 3*64 + 32 = 224, y = 64.
				Vector3 negPos = new Vector3( (e * 64) + apOffset, (p * 64), 0);
				
				// Make reference table of adjacent planets
				int[] refTable = new int[6];
				// The unused slots stay at -1, which can never match because
				// GetValidUnusedRandomNumber only returns values from 0 up.
				refTable[0] = -1;
				refTable[1] = -1;
				refTable[2] = -1;
				refTable[3] = -1;
				refTable[4] = -1;
				refTable[5] = -1;
				
				// In even rows the already-placed neighbours are the left cell and the two cells
				// below at columns e-1 and e. Cells to the right and above are not placed yet and
				// so are not checked.
				if (apOffset == 0)
				{
					if (e > 0){
						
						refTable [0] = planets[e - 1, p];
						
						if (p > 0){
							refTable [1] = planets[e - 1, p - 1];
						}
					}
					
					if (p > 0){
						refTable [2] = planets[e, p - 1];
					}
					
				}else{
					
					// Odd rows are shifted right, so the two cells below are at columns e and e+1
					// instead of e-1 and e.
					if (e > 0){
						refTable [0] = planets[e - 1, p];
					}
					if (p > 0){
						refTable [1] = planets[e, p - 1];
						
						if (e < 30){
							refTable [2] = planets[e + 1, p - 1];
						}
					}
				}
				
				// Planet
				int planetCounter = GetValidUnusedRandomNumber(0, 10, refTable);
				
				//	new rule - space station is always in the middle
				
				if(e == 15 && p == 15)
				{
					// Forcing 10 here cannot clash with a neighbour, since ordinary cells only get
					// 0 to 9. Because the draw above still ran, the table position is the same as
					// for any other cell.
					planetCounter = 10;
				}
				
				//	end new rule
				
				planets[e, p] = planetCounter;
				
				// Prefab slots are offset by one from the type index: type 0 uses planetPrefabs[1]
				// and the station's 10 uses planetPrefabs[11].
				planetObjects[e, p] = Instantiate(planetPrefabs[(planetCounter + 1)], negPos, planetPrefab.transform.rotation) as GameObject;
				
				planetObjects[e, p].transform.parent = planetGridGroup.transform;
				
				// From here on the type comes from the prefab's own Planet_Data, and that is what
				// the discovery table is indexed with.
				int target = planetObjects[e, p].GetComponent<Planet_Data>().planetType;
				
				// The station is treated as discovered. An undiscovered type takes the else branch
				// and shows the undiscovered sprite whatever its conquest state.
				if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetTypeDiscovered[target] || planetObjects[e, p].GetComponent<Planet_Data>().planetType == 10)
				{
						// planetGroupConquered holds the type of the planet just conquered in the
						// previous scene, or -1. A match here logs the cell as conquered and shows
						// its neighbours.
						if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetGroupConquered != -1 && PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetGroupConquered == planetCounter)
						{
							//		we just conquered one of these
		
							//		log planet and reveal adjacent planets
		
							PROGRESS_PERMANENT.GetComponent<ConquestProgress>().LogConqueredAndUnlockNeighbours(e, p);
		
							//		reveal adjacent planets
		
							int offsetXval = 0;
		
							// This is true only for odd rows. For example, p = 7 gives 3.5 against
							// 3. Odd rows are shifted right, so their neighbours above and below
							// are one column further right.
							if(p/2f != p/2)
							{
								offsetXval = 1;
							}
		
							// The six hex neighbours are two above, two below, left and right.
							// Edge cells pass coordinates outside the grid, and RevealPlanet drops
							// them.
							RevealPlanet(e-1+offsetXval, p+1);
							RevealPlanet(e+offsetXval, p+1);
							RevealPlanet(e-1+offsetXval, p-1);
							RevealPlanet(e+offsetXval, p-1);
							RevealPlanet(e-1, p);
							RevealPlanet(e+1, p);
						}
		
						// In this file conquestProgress is 0 for a hidden cell, 1 for an open one
						// and 2 for a conquered one.
						if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[e, p] == 2)
						{
							//	completed
		
							//			logo it on the tiny map
		
							planetObjects[e, p].GetComponent<SpriteRenderer>().sprite = planetObjects[e, p].GetComponent<Planet_Data>().conqueredSprite;
		
							// This is the cell's 2 by 2 block on the minimap. For example, cell
							// (4, 9) fills pixels (8, 18), (9, 18), (8, 19) and (9, 19).
							conquestMapTexture.SetPixel(e*2, p*2, Color.green);
							conquestMapTexture.SetPixel((e*2)+1, p*2, Color.green);
							conquestMapTexture.SetPixel(e*2, (p*2)+1, Color.green);
							conquestMapTexture.SetPixel((e*2)+1, (p*2)+1, Color.green);
		
							//	max % completed then 960
							//
							//	100/960 - how much the conquest bar needs to go up for each conquered planet
		
							if(e != 15 || p != 15)
							{
								//	not the space station
								percentageComplete += 0.10416f;
								// Counts conquered cells except the station. All 960 other cells
								// give 960 * 0.10416, about 99.99 percent.
								neededMapPieces++;
							}
		
							//	set up the lines under this planet
		
							negPos.z ++;
		
							// The line group is built at the planet's position, one unit deeper in
							// z so the lines draw behind the planets.
							GameObject mapLine = Instantiate(mapLineGroup, negPos, mapLineGroup.transform.rotation) as GameObject;
							Transform[] pieces = mapLine.GetComponentsInChildren<Transform>();
		
							foreach(Transform piece in pieces)
							{
								piece.transform.parent = planetLineGroup.transform;
							}
		
							// GetComponentsInChildren includes the group's root, so every piece,
							// root included, was moved under planetLineGroup first. Destroying the
							// root afterwards removes only the empty wrapper, and the line pieces
							// stay.
							DestroyObject(mapLine);
						}
		
						// Without this, a cell that is not conquered would keep whatever pixel the
						// new 62 by 62 texture started with.
						if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[e, p] != 2)
						{
							// not conquered - clear any marker on conquest map
							conquestMapTexture.SetPixel(e*2, p*2, Color.clear);
							conquestMapTexture.SetPixel((e*2)+1, p*2, Color.clear);
							conquestMapTexture.SetPixel(e*2, (p*2)+1, Color.clear);
							conquestMapTexture.SetPixel((e*2)+1, (p*2)+1, Color.clear);
						}
		
						//	show/hide on Big Map
		
						if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[e, p] == 0)
						{
							// A discovered type in a cell never revealed stays invisible on the
							// big map.
							planetObjects[e, p].GetComponent<SpriteRenderer>().enabled = false;
						}
				}else{
					
					//	not discovered
					
					if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[e, p] == 0)
					{
						// Hidden and undiscovered: the sprite is disabled, but it is swapped now
						// so the planet shows as undiscovered once RevealPlanet enables it.
						planetObjects[e, p].GetComponent<SpriteRenderer>().enabled = false;
						
						//	change sprite to undiscovered
						
						planetObjects[e, p].GetComponent<SpriteRenderer>().sprite = undiscoveredPlanetType;
						
					}else if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[e, p] == 1)
					{
						// Open but of an undiscovered type: the planet is visible with the
						// placeholder sprite.
						planetObjects[e, p].GetComponent<SpriteRenderer>().sprite = undiscoveredPlanetType;
					}
					
					// Undiscovered types never show on the minimap, even when conquestProgress is
					// 2.
					conquestMapTexture.SetPixel(e*2, p*2, Color.clear);
					conquestMapTexture.SetPixel((e*2)+1, p*2, Color.clear);
					conquestMapTexture.SetPixel(e*2, (p*2)+1, Color.clear);
					conquestMapTexture.SetPixel((e*2)+1, (p*2)+1, Color.clear);
				}
			}
			
			// Flips the row shift after each row: 0, 32, 0, 32 and so on.
			apOffset += 32;
			
			if (apOffset == 64){
				apOffset = 0;
			}
		}
		
		Debug.Log ("NMP = " + neededMapPieces);
		
		// 960 is every cell of the 31 by 31 grid except the station, so this starts the
		// end-of-game scene change three seconds later.
		if(neededMapPieces == 960)
		{
			StartCoroutine(DoEndGame());
		}
		
		// check for any mapLines left on screen
		
		Transform[] allLines = planetLineGroup.GetComponentsInChildren<Transform>();
		// GetComponentsInChildren also returns planetLineGroup itself. The tag check keeps that
		// root and any untagged pieces from being destroyed.
		foreach(Transform line in allLines)
		{
			float xPos = line.transform.position.x;
			float yPos = line.transform.position.y;
			
			if(line.CompareTag("MapLine"))
			{
				// These bounds are just around the grid's extent. Columns reach x = 30*64 + 32 =
				// 1952 and rows reach y = 1920, so line pieces that point off the edge of the
				// galaxy are removed.
				if(xPos < 8f || xPos > 1944f || yPos < -24f || yPos > 1944f)
				{
					DestroyObject(line.gameObject);
				}
			}
		}
		
		// temp change position of planetgridgroup
		
		Vector3 newPlanetGridPos = planetGridGroup.transform.position;
		
		// This shift brings the centre cell (15, 15), at (960, 960) in grid space, close to the
		// MapCentre origin once the group is parented to it.
		newPlanetGridPos.x = -896f;
		newPlanetGridPos.y = -864f;
		
		planetGridGroup.transform.position = newPlanetGridPos;
		
		mapCentre = GameObject.Find("MapCentre");
		
		planetGridGroup.transform.parent = mapCentre.transform;

		// Restores the view saved by StoreMapPosition. floatMap is what the move tweens act on,
		// and MapMovement makes mapCentre follow it.
		floatMap.transform.position = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapCentre;
		
		flashMapMarker.transform.position = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapCursorPos;
		
		//		set up our nice planet names, seeds and random numbers
		
		for (int p = 0; p < 31; p ++)
		{
			for (int e = 0; e < 31; e ++)
			{
				// Three table reads combined as decimal digits. For example, 4, 7 and 2 give a
				// seed of 472.
				int rand01 = GetNextRandomNumber();
				int rand02 = GetNextRandomNumber();
				int rand03 = GetNextRandomNumber();
				
				int seed = (rand01 *100) + (rand02 * 10) + rand03;
				
				planetObjects[e, p].GetComponent<Planet_Data>().randSeed = seed;
				// Row-major cell number: cell (5, 2) is 2*31 + 5 = 67. SimpleID_to_Coords turns it
				// back into (5, 2).
				planetObjects[e, p].GetComponent<Planet_Data>().simpleID = (p * 31) + e;
				
				//	set difficulty modifier
				
				float dist = Vector3.Distance(crossHair.transform.position, planetObjects[e, p].transform.position);
				
				// Difficulty grows by one for every 130 units from the crosshair, and at this
				// point the crosshair is on the restored view. For example, a distance of 650
				// gives 5, and a following draw of 9 adds two to give 7. The cap below keeps it at
				// or under 9.
				int dMod = (int)Mathf.Clamp(dist/130f, 0f, 10f);
				
				rand01 = GetNextRandomNumber();
				
				// A draw of 7 or more adds one step and a draw of exactly 9 adds a second, so 9
				// gives +2 and 7 or 8 give +1.
				if(rand01 >= 7)
				{
					dMod++;
				}
				
				if(rand01 == 9)
				{
					dMod++;
				}
				
				if(dMod > 9)
				{
					//	max star rating is pirate - below at 9, which is the unstarred planet option
					dMod = 9;
				}
				
				planetObjects[e, p].GetComponent<Planet_Data>().difficultyModifier = dMod;
				
				//	assign map reference for later
				
				planetObjects[e, p].GetComponent<Planet_Data>().galaxyMapCoords_X = e;
				// Stored on the planet so later code can go from a planet object back to its grid
				// cell without searching.
				planetObjects[e, p].GetComponent<Planet_Data>().galaxyMapCoords_Y = p;
				
				//	set names
				
				//	1st & 2nd are type specific
				
				int indx = planetObjects[e, p].GetComponent<Planet_Data>().planetType - 1;	// type
				
				indx = (indx * 30) + 0;		// first name is indexes 0-9
				
				rand01 = GetNextRandomNumber();
				rand02 = GetNextRandomNumber();
				
				indx = indx + rand01 + rand02;
				
				string name_1 = planetNames[indx];
				
				indx = planetObjects[e, p].GetComponent<Planet_Data>().planetType - 1;	// type
				
				indx = (indx * 30) + 20;		// third name is indexes 20-29
				
				rand01 = GetNextRandomNumber();
				
				indx = indx + rand01;
				
				string name_2 = planetNames[indx];
				
				planetObjects[e, p].GetComponent<Planet_Data>().planetName_1 = name_1;
				planetObjects[e, p].GetComponent<Planet_Data>().planetName_2 = name_2;
			}
		}
		
		//	set space station name
		
		planetObjects[15, 15].GetComponent<Planet_Data>().planetName_1 = "Velvero Nebula";
		planetObjects[15, 15].GetComponent<Planet_Data>().planetName_2 = "Base";
		// Difficulty 0 goes with the station's overwritten names. DisplayPlanetData hides the
		// hostility panel for this cell anyway.
		planetObjects[15, 15].GetComponent<Planet_Data>().difficultyModifier = 0;
		
		//	enable conquest map
		
		crossHair.transform.FindChild("On").gameObject.SetActive(true);
		// Sets the crosshair to its on state for the first frame. MapMoveEnded sets the real state
		// after the first move.
		crossHair.transform.FindChild("Off").gameObject.SetActive(false);
		
		text_Percent.GetComponent<Text>().enabled = true;
		generatedMap.GetComponent<SpriteRenderer>().enabled = true;
		conquestFrame.GetComponent<SpriteRenderer>().enabled = true;
		
		// One decimal place. For example, 48 conquered cells give 48 * 0.10416 = 4.99968, shown as
		// 5.0%.
		text_Percent.GetComponent<Text>().text = percentageComplete.ToString("F1") + "%";
		
		//	set percentage complete in PROGRESS_PERMANENT
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().percentComplete = percentageComplete;
		
		//	money!
		
		float oT = (percentageComplete * 100000f);	// + everything we've earned through tokens
		
		// The score is percentage times 100000 plus banked tokens. For example, 5.0 percent and
		// 1200 tokens give 501200.
		oT += PROGRESS_PERMANENT.GetComponent<ConquestProgress>().overallTokensBanked;
		
		GameObject.Find("Text_Score").GetComponent<Text>().text = oT.ToString("F0");
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().playerScore = (int)oT;
		
		//	log new player's score on HS platform if applicable
		
		if(GameObject.Find("HSController") != null)
		{
			// Score logging only runs when a scene object with this name exists. Without one it is
			// skipped.
			GameObject.Find("HSController").GetComponent<HSController>().LogPlayerScore();
		}
		
		//	zogs
		
		GameObject.Find("Text_Zogs").GetComponent<Text>().text = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zogs.ToString();
		
		// The focus is restored from the saved cell, so DisplayPlanetData has a planet to read
		// before the first map move.
		planetInFocus = planetObjects[(int)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapPlanetInFocus.x, (int)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapPlanetInFocus.y];
		
		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().firstPlayThrough)
		{
			// This is started by name so that DoReturnFromTutorial can stop it with StopCoroutine
			// by name. A coroutine started from an IEnumerator would not stop that way.
			StartCoroutine("HighLightStation");
		}
		
		if(transitioner != null)
		{
			transitioner.GetComponent<Transition>().OpenTransition();
		}
		
		StartCoroutine(DisplayPlanetData());
		
		StartCoroutine(DoBaseOptionsInfo());
		
		// After a tutorial the intro sequence runs and starts MapMovement itself at its end. In
		// every other case map movement starts now.
		switch(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tutorialStatus)
		{
			case(ConquestProgress.TutState.JustCompleted):
		
				StartCoroutine(DoReturnFromTutorial());
		
				break;
			default:
		
				StartCoroutine(MapMovement());
		
				break;
		}
		
		//	do planet type notification if new
		
		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().newPlanetTypeNotification != 0)		//	0 is the null type - the space station
		{
			// A coroutine runs to its first yield at once, so the notification index is cleared
			// before the SaveGame call below and is not shown again on the next load.
			StartCoroutine(DoNewPlanetTypeNotification());
		}
		
		//	check for new / unread mail
		
		StartCoroutine(DoDealWithMail());
		
		// Cleared after the grid loop has used it, so returning to this scene later does not
		// unlock the same neighbours a second time.
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetGroupConquered = -1;		//	clear planet conquer flag
		
		// This save holds the changes made above this point. DoDealWithMail yields a frame before
		// its event runs, so the mail event's own changes come after this save.
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SaveGame();

		if(ConquestProgress.useDragger == true)
		{
			// The idle help overlay is only run when the drag control is in use.
			StartCoroutine(DoTouchHelpOverlay());
		}
	}

	/// <summary>
	/// Shows the new-mail flash while the mail is unread. For an event not yet run, it starts the
	/// coroutine named DoMailEvent_ followed by the event's string form, then marks it run so it
	/// cannot fire on a later load.
	/// </summary>
	public IEnumerator DoDealWithMail()
	{
		// Waits one frame, so the mail event runs after BuildGalaxy has finished and saved.
		yield return null;
		
		switch(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zMailStatus)
		{
			
			case(ConquestProgress.MailState.Executed_Unread):
				
				GameObject.Find("Text_InfoBox_BaseOption_2").GetComponent<Text>().text = "Z-Mail (1 new message)";
				StartCoroutine(DoNewMail());
				
				break;
				
			case(ConquestProgress.MailState.UnExecuted_Unread):
				
				GameObject.Find("Text_InfoBox_BaseOption_2").GetComponent<Text>().text = "Z-Mail (1 new message)";
				StartCoroutine(DoNewMail());
				// For example, an event value of 2 starts DoMailEvent_2, which grants currency. A
				// value with no method of that name gives no event.
				string methodIndx = "DoMailEvent_" + PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mailEvent.ToString();
				
				StartCoroutine(methodIndx);
				// Starting a coroutine by name runs its body up to the first yield right away, so
				// the event's work is done before the status becomes Executed_Unread.
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.Executed_Unread;
				
				break;
		}
	}
	
	/// <summary>
	/// Puts the scene in Null so that no input handler acts, then waits two seconds and ends.
	/// </summary>
	public IEnumerator EndDemo()
	{
		gameState = GState.Null;
		
		yield return new WaitForSeconds(2.0f);
		
		yield return null;
	}
	
	//	enables planets in the neighbourhood of one just conquered
	
	void RevealPlanet(int xCoord, int yCoord)
	{
		// Out-of-range neighbours of edge cells are ignored here, so callers can pass all six
		// offsets without checking.
		if(xCoord >= 0 && xCoord <= 30 && yCoord >= 0 && yCoord <= 30)
		{
			if(planetObjects[xCoord, yCoord] != null)
			{
				planetObjects[xCoord, yCoord].GetComponent<SpriteRenderer>().enabled = true;
			}
		}
	}
	
	/// <summary>
	/// Held-fire check. It keeps calling B_ButtonPressed on every frame the timer stays past the
	/// trigger, and the coroutines it starts guard against repeats by leaving LevelSelection at
	/// once.
	/// </summary>
	void Update ()
	{
		//	check for held buttons
		
		if(buttonPressTime >= buttonHeldTriggerTime)
		{
			B_ButtonPressed();
		}
	}
	
	/// <summary>
	/// Turns a stick or button direction into a map step, a yes or no highlight, or a base-menu
	/// index change, depending on gameState. Thresholds are ±0.5 on each axis. The map moves
	/// against the input, so pressing right shifts the map left and brings the next planet to the
	/// right under the crosshair.
	/// </summary>
	public void DirectionInput(UnityEngine.Vector2 direction)
	{
		
		if(gameState == GState.LevelSelection)
		{
			if(!mapMoving)
			{
				//	not from the touch function
				
				if(!planetSelected)
				{
					// Each diagonal step is half a cell across (32) and one row (64), which
					// follows the hex layout where the next row is shifted by half a cell.
					if(direction.x >= 0.5f)
					{
						//right
						if(direction.y >= 0.5f)
						{
							//	right up
							
							DoMapMove(new UnityEngine.Vector2(-32f, -64f));
							
						}else if(direction.y <= -0.5f)
						{
							//	right down
							
							DoMapMove(new UnityEngine.Vector2(-32f, 64f));
							
						}else{
							
							//	pure right
							
							DoMapMove(new UnityEngine.Vector2(-64f, 0f));
						}
					}
					
					if(direction.x <= -0.5f)
					{
						//left
						if(direction.y >= 0.5f)
						{
							//	left up
							
							DoMapMove(new UnityEngine.Vector2(32f, -64f));
							
						}else if(direction.y <= -0.5f)
						{
							//	left down
							
							DoMapMove(new UnityEngine.Vector2(32f, 64f));
							
						}else{
							
							//	pure left
							
							DoMapMove(new UnityEngine.Vector2(64f, 0f));
						}
					}
					
					// Pure up uses the same step as right-up and pure down the same as left-down,
					// because a hex cell has no neighbour straight above or below.
					if(direction.x < 0.5f && direction.x > -0.5f)
					{
						//no left / right
						if(direction.y >= 0.5f)
						{
							//	pure up
							
							DoMapMove(new UnityEngine.Vector2(-32f, -64f));
							
						}else if(direction.y <= -0.5f)
						{
							//	pure down
							
							DoMapMove(new UnityEngine.Vector2(32f, 64f));
						}
					}
				}
			}
			
		}else if(gameState == GState.TutorialOptionActive)
		{
			// Right moves the highlight from Yes to No and clears doTutorial. Pressing again when
			// No is already lit changes nothing and plays no sound.
			if(direction.x >= 0.5f)
			{
				if(GameObject.Find("OptionHighlight_Yes").GetComponent<Image>().enabled == true)
				{
					//	turn off yes highlight
					
					//	switch on no highlight
					
					GameObject.Find("OptionHighlight_No").GetComponent<Image>().enabled = true;
					GameObject.Find("OptionHighlight_Yes").GetComponent<Image>().enabled = false;
					
					GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
					
					doTutorial = false;
				}
			}
			
			if(direction.x <= -0.5f)
			{
				if(GameObject.Find("OptionHighlight_No").GetComponent<Image>().enabled == true)
				{
					//	turn off no highlight
					
					//	switch on yes highlight
					
					GameObject.Find("OptionHighlight_No").GetComponent<Image>().enabled = false;
					GameObject.Find("OptionHighlight_Yes").GetComponent<Image>().enabled = true;
					
					GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
					
					doTutorial = true;
				}
			}
			
		}else if(gameState == GState.BaseOptionsActive)
		{
			// The index wraps over the six entries 0 to 5. Up from 0 gives 5 and down from 5 gives
			// 0.
			if(direction.y >= 0.5f)
			{
				baseOption_Index--;
				
				if(baseOption_Index < 0)
				{
					baseOption_Index = 5;
				}
				
				StartCoroutine(UpdateBaseOptionsHighlight());
			}
			
			if(direction.y <= -0.5f)
			{
				baseOption_Index++;
				
				if(baseOption_Index > 5)
				{
					baseOption_Index = 0;
				}
				
				StartCoroutine(UpdateBaseOptionsHighlight());
			}
		}
	}
	
	/// <summary>
	/// Tweens floatMap by one step over 0.3 seconds and sets the crosshair to off until
	/// MapMoveEnded decides again. A step that would leave the allowed box skips the tween and
	/// calls MapMoveEnded at once, which clears mapMoving so input is not stuck.
	/// </summary>
	void DoMapMove(UnityEngine.Vector2 toPos)
	{
		idleTime = 0f;		// override in map touch func is needed - any direction resets idle timer
		
		GetComponent<AudioSource>().PlayOneShot(audio_MapMove);
		
		mapMoving = true;
		
		Vector3 newMapPos = floatMap.transform.position;
		newMapPos.x += toPos.x;
		newMapPos.y += toPos.y;
		
		crossHair.transform.FindChild("On").gameObject.SetActive(false);
		crossHair.transform.FindChild("Off").gameObject.SetActive(true);
		
		// The allowed range keeps the crosshair over the grid. For example, from x = 1056 a
		// further -64 step is allowed, but +64 would give 1120 and is refused.
		if(newMapPos.x <= 1088f && newMapPos.x >= - 864f && newMapPos.y <= 1056f && newMapPos.y >= -864f)
		{
			iTween.MoveTo(floatMap, iTween.Hash("position", newMapPos, "easeType", "linear", "time", 0.3f, "oncomplete", "MapMoveEnded", "onCompleteTarget", gameObject));
		}else{
			
			MapMoveEnded();
		}
	}
	
	/// <summary>
	/// Finds the planet under the crosshair (within 16 units, while cells are 64 apart), makes it
	/// the focus, sets the crosshair and baseOnScreen, and moves the minimap marker to the matching
	/// pixel.
	/// </summary>
	void MapMoveEnded()
	{
		int nearestX = 0;
		int nearestY = 0;
		
		for(int u = 0; u < 31; u++)
		{
			for(int i = 0; i < 31; i++)
			{
				float dist = Vector3.Distance(crossHair.transform.position, planetObjects[i, u].transform.position);
				
				// The break leaves only the inner loop, and later rows are still scanned. Cells
				// are 64 apart, so at most one planet can be within 16 units.
				if(dist <= 16)
				{
					planetInFocus = planetObjects[i, u];
					
					int target = planetInFocus.GetComponent<Planet_Data>().planetType;
					
					nearestX = i;
					nearestY = u;
					
					if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[i, u] == 0 || !PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetTypeDiscovered[target])
					{
						crossHair.transform.FindChild("On").gameObject.SetActive(false);
						crossHair.transform.FindChild("Off").gameObject.SetActive(true);
					}else{
						
						crossHair.transform.FindChild("On").gameObject.SetActive(true);
						crossHair.transform.FindChild("Off").gameObject.SetActive(false);
					}
					
					// baseOnScreen counts the station plus a ring around it. For example, column
					// 14 and row 16 count as on screen.
					if(nearestX > 13 && nearestX < 17 && nearestY > 13 && nearestY < 17)
					{
						baseOnScreen = true;
					}else{
						
						baseOnScreen = false;
					}
					
					break;
				}
			}
		}
		
		Vector3 markerPos = flashMapMarker.transform.position;
		
		// The marker uses the minimap's 2 units per cell. Cell (10, 20) goes to origin + (20, 40).
		// If no planet was found, nearestX and nearestY stay 0 and the marker goes to the origin.
		markerPos.x = map_Origin.transform.position.x + (nearestX * 2);
		markerPos.y = map_Origin.transform.position.y + (nearestY * 2);
		markerPos.z = -2f;
		
		flashMapMarker.transform.position = markerPos;
		
		mapMoving = false;
	}
	
	/// <summary>
	/// Each call adds one frame's time, so it has to be called on every frame the button is held
	/// for the held trigger to work.
	/// </summary>
	public virtual void FireButtonPressed()
	{
		idleTime = 0f;		//	touch help overlay stays off if fire button is pressed
		
		buttonPressTime += Time.deltaTime;
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().UpdateRim(buttonPressTime, buttonHeldTriggerTime);
	}
	
	/// <summary>
	/// A short press sets the flag that the coroutine for the current state is polling. A press
	/// held past the trigger has already run B_ButtonPressed from Update and is only reset here.
	/// </summary>
	public void FireButtonReleased()
	{
		idleTime = 0f;			//	touch help overlay stays off if fire button is pressed
		
		if(buttonPressTime < buttonHeldTriggerTime)
		{
			//	normal selection
			
			buttonPressTime = 0f;
			GameObject.Find("Fire Button").GetComponent<FireButtonManager>().ClearRim();
			
			//	depending on game state, we get normal actions
			
			if(gameState == GState.LevelSelection)
			{
				// On the map, selection needs the fire button case to be open. DisplayPlanetData
				// opens it only over the station or an open, discovered planet.
				if(GameObject.Find("Fire Button").GetComponent<FireButtonManager>().caseState == FireButtonManager.GState.Open)
				{
					GetComponent<AudioSource>().PlayOneShot(audio_PlanetSelection);
					
					LevelSelected();
				}
			}
			
			if(gameState == GState.TutorialOptionActive)
			{
				tutorialChoiceMade = true;
			}
			
			if(gameState == GState.StartMissionOptionActive)
			{
				clearStartMissionOverlay = true;
			}
			
			if(gameState == GState.BaseOptionsActive)
			{
				baseOptionChoiceMade = true;
			}
			
			if(gameState == GState.ZMailActive)
			{
				zMailQuit = true;
			}
			
			if(gameState == GState.NewPlanetTypeNotificationActive)
			{
				genericProceed = true;
			}
			
		}else{
			//	held button - blank for now
			
			buttonPressTime = 0f;
			GameObject.Find("Fire Button").GetComponent<FireButtonManager>().ClearRim();
		}
	}
	
	/// <summary>
	/// Second-button action. On the map it opens the tutorial question while the tutorial is not
	/// done and the base menu after that. In mail or start-mission overlays it sets their dismiss
	/// flags.
	/// </summary>
	public void B_ButtonPressed()
	{
		if(gameState == GState.LevelSelection)
		{
			ConquestProgress.TutState target = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tutorialStatus;
			
			if(target == ConquestProgress.TutState.NotDone)
			{
				StartCoroutine(DoTutorialOption());
			}else{
				StartCoroutine(DoBaseOptions());
			}
		}
		
		if(gameState == GState.ZMailActive)
		{
			zMailQuit = true;
		}
		
		if(gameState == GState.StartMissionOptionActive)
		{
			// not an option
			
			clearStartMissionOverlay = true;
		}
	}
	
	/// <summary>
	/// Runs only when nothing is moving, selected or transitioning. It finds the planet under the
	/// crosshair and then either opens the station's question or menu, or copies that planet's data
	/// to ConquestProgress and loads the game scene. In any other case the selection lock is
	/// released.
	/// </summary>
	public void LevelSelected()
	{
		// planetSelected is set first, so a second press before the load starts is ignored.
		if(!mapMoving && !planetSelected && !transitioner.GetComponent<Transition>().transitioning)
		{
			planetSelected = true;
			
			GameObject target = null;
			
			int indX = 0;
			int indY = 0;
			
			for(int i = 0; i < 31; i++)
			{
				for(int p = 0; p < 31; p++)
				{
					// This scan is row by row like MapMoveEnded, with a break for each loop, so
					// the first planet within 16 units is used.
					float dist = Vector3.Distance(crossHair.transform.position, planetObjects[p, i].transform.position);
					
					if(dist <= 16)
					{
						target = planetObjects[p, i];
						
						indX = p;
						indY = i;
						
						break;
					}
				}
				
				// A GameObject converts to false when it is null or destroyed, so this stops the
				// outer loop once a planet is found.
				if(target)
				{
					break;
				}
			}
			
			int targetPlanet = target.GetComponent<Planet_Data>().planetType;
			
			// The station cell never loads a level. It leads to the same choice as the held fire
			// button.
			if(indX == 15 && indY == 15)
			{
				//	what to do if Sector 0:0?
				
				ConquestProgress.TutState tutState = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tutorialStatus;
				
				if(tutState == ConquestProgress.TutState.NotDone)
				{
					StartCoroutine(DoTutorialOption());
				}else{
					
					StartCoroutine(DoBaseOptions());
				}
				
			}else if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[indX, indY] == 1 && PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetTypeDiscovered[targetPlanet])
			{
				//	load GameScene
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetToPlay = target.GetComponent<Planet_Data>().planetType;
				
				// Everything the game scene needs is copied onto ConquestProgress before the scene
				// change, because this scene's planet objects are not kept.
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().randSeed = target.GetComponent<Planet_Data>().randSeed;
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier = target.GetComponent<Planet_Data>().difficultyModifier;
				
				//	idols
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().idolLocation = target.GetComponent<Planet_Data>().idolLocation;
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().idolAdjacent = target.GetComponent<Planet_Data>().idolAdjacent;
				
				//	Debug text
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetCoords_X = target.GetComponent<Planet_Data>().galaxyMapCoords_X;
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetCoords_Y = target.GetComponent<Planet_Data>().galaxyMapCoords_Y;
				
				//	loaded planet variables
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetName = target.GetComponent<Planet_Data>().planetName_1 + " " + target.GetComponent<Planet_Data>().planetName_2;
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().textColor = target.GetComponent<Planet_Data>().textCol;
				
				//	planet ambience
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().audio_Ambience = target.GetComponent<Planet_Data>().audio_Ambience;
				
				StartCoroutine(Load_MainGame());
				
			}else{
				
				// The lock is released for hidden, undiscovered or conquered planets, so the
				// player can move on and select again.
				planetSelected = false;				//	temp undo for ongoing development
			}
		}
	}
	
	/// <summary>
	/// Moves mapCentre to floatMap's position, rounded down toward zero to a multiple of 8 (or 1 in
	/// smooth mode), every 0.025 seconds (0.003125 in smooth mode). The map then moves in coarse
	/// steps while the tween on floatMap is smooth. For example, x = -13.5 becomes -8 and x = 21
	/// becomes 16.
	/// </summary>
	IEnumerator MapMovement()
	{
		int movementMultiplier = 8;
		
		Vector3 tPos;
		tPos.x = (int)(floatMap.transform.position.x/movementMultiplier) * movementMultiplier;
		tPos.y = (int)(floatMap.transform.position.y/movementMultiplier) * movementMultiplier;
		tPos.z = 0f;
		
		mapCentre.transform.position = tPos;
		
		// The first snap happens before this wait, so the map is in place behind the opening
		// transition.
		while(transitioner.GetComponent<Transition>().transitioning)
		{
			yield return null;
		}
		
		while(!freezeMap)
		{
			float movementDelay = 0.025f;
			
			// Checked on every pass, so a change to smooth mode takes effect at once. Once
			// switched, the multiplier stays at 1 for the rest of the loop.
			if(ConquestProgress.smoothMode)		//	moved targeting here
			{
				movementMultiplier = 1;
				movementDelay /= 8f;
			}
			
			tPos.x = (int)(floatMap.transform.position.x/movementMultiplier) * movementMultiplier;
			tPos.y = (int)(floatMap.transform.position.y/movementMultiplier) * movementMultiplier;
			tPos.z = 0f;
			
			mapCentre.transform.position = tPos;
			
			yield return new WaitForSeconds(movementDelay);
		}
	}
	
	/// <summary>
	/// Reads table entries in sequence until one lies in [min, max) and matches no entry of
	/// checkAgainst (null skips that test). Every rejected read still uses up a table position, so
	/// later draws shift. Note that it only ends once such an entry turns up.
	/// </summary>
	int GetValidUnusedRandomNumber(int min, int max, int[] checkAgainst)
	{
		// check table to see if number is valid
		
		bool validCheck = false;
		int retValue = new int();
		
		do
		{
			// grab random number from table
			
			retValue = randNumTable[randCounter];
			
			// update counter
			
			randCounter += counterStep;
			
			// One subtraction wraps the counter. For example, a table of 1000 entries at 995 with
			// a step of 8 goes to 1003 and then to 3.
			if(randCounter >= randNumTable.Length)
			{
				randCounter -= randNumTable.Length;
			}
			
			validCheck = true;
			
			if(checkAgainst != null)
			{
				for(int u = 0; u < checkAgainst.Length; u ++)
				{
					if(retValue == checkAgainst[u])
					{
						validCheck = false;
						break;
					}
				}
			}
			
			// check if valid - return value
			
			if(retValue < min ||  retValue >= max)
			{
				// The range check comes after the neighbour check. With min 0, the -1 placeholders
				// in BuildGalaxy's neighbour table can never match a returned value.
				validCheck = false;
			}
			
		}while(!validCheck);

		return retValue;
	}
	
	/// <summary>
	/// A plain read with no range or repeat check. Each call moves the shared counter, so adding or
	/// removing a call changes every value that follows.
	/// </summary>
	int GetNextRandomNumber()
	{
			// grab random number from table
			
			int retValue = randNumTable[randCounter];
			
			// update counter
			
			randCounter += counterStep;
			
			if(randCounter >= randNumTable.Length)
			{
				randCounter -= randNumTable.Length;
			}
		
		return retValue;
	}
	
	/// <summary>
	/// Uses the same snapping as MapMovement but with a 0.05 second base delay. It loops while
	/// freezeMap is false.
	/// </summary>
	IEnumerator ConquestMapMarker()
	{
		while(!freezeMap)
		{
			int movementMultiplier = 8;
			float movementDelay = 0.05f;
			
			if(ConquestProgress.smoothMode)
			{
				movementMultiplier = 1;
				movementDelay /= 8f;
			}
			
			Vector3 tPos;
			tPos.x = (int)(floatMap.transform.position.x/movementMultiplier) * movementMultiplier;
			tPos.y = (int)(floatMap.transform.position.y/movementMultiplier) * movementMultiplier;
			tPos.z = 0f;
			
			mapCentre.transform.position = tPos;
			
			yield return new WaitForSeconds(movementDelay);
		}
	}
	
	/// <summary>
	/// Every 0.1 seconds it refreshes the coordinates, type and name texts, the hostility panel and
	/// the fire button case from the focused planet and its conquest state. It reads planetInFocus,
	/// so that has to be set before it starts.
	/// </summary>
	IEnumerator DisplayPlanetData()
	{
		while(!freezeMap)
		{
			//	show planet type
			
			int xPos = planetInFocus.GetComponent<Planet_Data>().galaxyMapCoords_X;
			int yPos = planetInFocus.GetComponent<Planet_Data>().galaxyMapCoords_Y;
			
			GameObject.Find("Text_PlanetCoords").GetComponent<Text>().text = xPos + ":" + yPos;
			
			int indx = planetInFocus.GetComponent<Planet_Data>().planetType;
			bool discovered = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetTypeDiscovered[indx];
			
			// Names show only for cells that are not hidden and of a discovered type. Anything
			// else reads "Uncharted" with the name lines blanked.
			if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[xPos, yPos] != 0 && discovered)
			{
				text_PlanetType.GetComponent<Text>().text = planetInFocus.GetComponent<Planet_Data>().planetName_Type;
				text_PlanetType.GetComponent<Text>().color = Color.white;
				
				text_PlanetName_Line1.GetComponent<Text>().text = planetInFocus.GetComponent<Planet_Data>().planetName_1;
				text_PlanetName_Line1.GetComponent<Text>().color = planetInFocus.GetComponent<Planet_Data>().textCol;
				
				text_PlanetName_Line2.GetComponent<Text>().text = planetInFocus.GetComponent<Planet_Data>().planetName_2;
				text_PlanetName_Line2.GetComponent<Text>().color = planetInFocus.GetComponent<Planet_Data>().textCol;
			}else{
				
				text_PlanetType.GetComponent<Text>().text = "Uncharted";
				text_PlanetType.GetComponent<Text>().color = Color.blue;
				
				text_PlanetName_Line1.GetComponent<Text>().text = string.Empty;
				text_PlanetName_Line2.GetComponent<Text>().text = string.Empty;
			}
			
			// The station cell is checked first, so it opens the fire button whatever its conquest
			// state. The case only opens while the map has input.
			if(xPos == 15 && yPos == 15)
			{
				//	Sector 0 - 0
				
				//	hide hostility rating
				
				panel_HostilityRating.GetComponent<SpriteRenderer>().enabled = false;
					
				if(gameState == GState.LevelSelection)
				{
					GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
				}
			
			}else if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[xPos, yPos] == 0 || !PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetTypeDiscovered[planetInFocus.GetComponent<Planet_Data>().planetType])
			{
				//	hide hostility rating
				
				panel_HostilityRating.GetComponent<SpriteRenderer>().enabled = false;
				
				//	close firebutton
				
				GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
				
			}else if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[xPos, yPos] == 1)
			{
				//	display hostility rating
				
				if(currentRating < planetInFocus.GetComponent<Planet_Data>().difficultyModifier)
				{
					// One step per 0.1 second tick. Going from 1 to 6 shows 2, 3, 4 and 5 and
					// reaches 6 after half a second.
					currentRating ++;
				}else if(currentRating > planetInFocus.GetComponent<Planet_Data>().difficultyModifier){
					
					currentRating --;
				}
				
				// Indexes 0 to 9 are difficulty ratings, which is why BuildGalaxy caps difficulty
				// at 9, and 10 is the conquered glyph.
				panel_HostilityRating.GetComponent<SpriteRenderer>().sprite = hostilityRatings[currentRating];
				
				panel_HostilityRating.GetComponent<SpriteRenderer>().enabled = true;
				
				//	open firebutton
				
				if(gameState == GState.LevelSelection)
				{
					GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();
				}
			}else if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[xPos, yPos] == 2)
			{
				//		conquered
				
				//		show conquered glyph
				
				panel_HostilityRating.GetComponent<SpriteRenderer>().sprite = hostilityRatings[10];
				panel_HostilityRating.GetComponent<SpriteRenderer>().enabled = true;
				
				//	close firebutton
				
				GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
				
			}else{
				GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
			}
			
			// Because of this delay, the fire case and texts can lag a focus change by up to 0.1
			// seconds.
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	/// <summary>
	/// Shows Text_Demo in white for a second, then steps through the colour list every 0.1 seconds
	/// and hides it.
	/// </summary>
	IEnumerator DoNotInDemo()
	{
		Color[] colList = new Color[8];
		colList[0] = Color.yellow;
		colList[1] = Color.cyan;
		colList[2] = Color.magenta;
		colList[3] = Color.red;
		colList[4] = Color.blue;
		
		Text demoTxt = GameObject.Find("Text_Demo").GetComponent<Text>();
		
		int count = 0;
		
		demoTxt.color = Color.white;
		demoTxt.enabled = true;
		
		yield return new WaitForSeconds(1.0f);
		
		// Only the first five colours are set. The last three are the default Color, which is all
		// zero and so fully transparent, so the text fades out before it is disabled.
		while(count < colList.Length)
		{
			demoTxt.color = colList[count];
			count ++;
			yield return new WaitForSeconds(0.1f);
		}
		
		demoTxt.enabled = false;
		
		yield return null;
	}
	
	/// <summary>
	/// Shows the yes or no tutorial overlay, waits for a choice and then loads the tutorial or
	/// marks it skipped and runs the intro sequence.
	/// </summary>
	IEnumerator DoTutorialOption()
	{
		// Null for half a second keeps the press that opened this from also moving the highlight
		// or choosing.
		gameState = GState.Null;
		
		yield return new WaitForSeconds(0.5f);
		
		gameState = GState.TutorialOptionActive;
		
		Toggle_OVTutorial(true);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
		
		GetComponent<AudioSource>().PlayOneShot(audio_Notification);
		
		// Waits for the fire button to be released, so a held press that opened the question
		// through B_ButtonPressed cannot answer it.
		while(buttonPressTime != 0f)
		{
			yield return null;
		}
		
		// Set by a short fire release while the overlay is up, or by the yes and no buttons, which
		// also set doTutorial.
		while(!tutorialChoiceMade)
		{
			yield return null;
		}
		
		GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
		
		//	check results of the choice
		if(doTutorial == true)
		{
			Toggle_OVTutorial(false);
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			StartCoroutine(Load_Tutorial());
			
		}else{
			
			Toggle_OVTutorial(false);
			OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tutorialStatus = ConquestProgress.TutState.Skipped;
			StartCoroutine(DoReturnFromTutorial());
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Shows the description, name, colour and sprite of the newly found planet type, waits for the
	/// player, and then returns to the map and restarts map movement.
	/// </summary>
	IEnumerator DoNewPlanetTypeNotification()
	{

		gameState = GState.Null;

		int pIndex = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().newPlanetTypeNotification;
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().newPlanetTypeNotification = 0;		//	this kills the notification
		
		GameObject.Find("Text_InfoBox_NewPlanetType_Description").GetComponent<Text>().text = txt_NewPlanetTypes[pIndex];
		GameObject.Find("Text_InfoBox_NewPlanetType_Name").GetComponent<Text>().text = planetPrefabs[pIndex].GetComponent<Planet_Data>().planetName_Type;
		GameObject.Find("Text_InfoBox_NewPlanetType_Name").GetComponent<Text>().color = planetPrefabs[pIndex].GetComponent<Planet_Data>().textCol;
		
		GameObject.Find("NPT_PlanetImage").GetComponent<Image>().sprite = planetPrefabs[pIndex].GetComponent<SpriteRenderer>().sprite;
		
		yield return new WaitForSeconds(1.0f);
		
		gameState = GState.NewPlanetTypeNotificationActive;
		
		Toggle_OVNewPlanetType(true);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
		
		GetComponent<AudioSource>().PlayOneShot(audio_Notification);
		
		// Cleared just before the wait, so a press that happened before the overlay appeared is
		// not counted.
		genericProceed = false;
		
		while(!genericProceed)
		{
			yield return null;
		}
		
		GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
		
		Toggle_OVNewPlanetType(false);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
		
		yield return new WaitForSeconds(0.25f);
		
		gameState = GState.LevelSelection;
		StartCoroutine(MapMovement());
		planetSelected = false;
		
		yield return null;
	}

	/// <summary>
	/// Runs after the tutorial or a skip. It shows the base info overlay, plays the first unlock of
	/// the station's neighbours if the station is not yet conquered, shows the start-mission
	/// overlay and then gives control back to the map.
	/// </summary>
	IEnumerator DoReturnFromTutorial()
	{
		// This stops the station highlight started by name in BuildGalaxy, since the highlight is
		// not shown during this sequence.
		StopCoroutine("HighLightStation");
		
		gameState = GState.Null;
		
		yield return new WaitForSeconds(1.0f);
		
		Toggle_OVBaseInfo(true);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
		
		GetComponent<AudioSource>().PlayOneShot(audio_Notification);
		
		gameState = GState.StartMissionOptionActive;
		
		// Both overlays in this sequence are closed through clearStartMissionOverlay, by either
		// fire release or a button.
		while(!clearStartMissionOverlay)
		{
			yield return null;
		}
		
		gameState = GState.Null;
		
		GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
		
		Toggle_OVBaseInfo(false);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
		
		yield return new WaitForSeconds(1.0f);
		
		//	do the unlocking thing
		
		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[15, 15] != 2)			//	2 = conquered
		{
			//	space station isn't conquered yet so this is the first time in the game
			
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().LogConqueredAndUnlockNeighbours(15, 15);
			
			// The unlock is saved at once, so leaving the scene during the animation below does
			// not repeat the first unlock.
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SaveGame();
			
			// Placed at the station's position in the line group, so the new lines appear under
			// the planets.
			GameObject mLine = Instantiate(appearingMapLines, planetObjects[15,15].transform.position, mapLineGroup.transform.rotation) as GameObject;
			mLine.transform.parent = planetLineGroup.transform;
			
			yield return new WaitForSeconds(1.0f);
			
			// Each neighbour gets the appearing effect, then a sound, and a quarter second later
			// its sprite is enabled. The six are (15,16), (16,16), (16,15), (16,14), (15,14) and
			// (14,15), the station's hex neighbours in its odd row.
			Instantiate(appearingPlanets, planetObjects[15, 16].transform.position, appearingPlanets.transform.rotation);
			
			GetComponent<AudioSource>().PlayOneShot(audio_PlanetUnlock);
			
			yield return new WaitForSeconds(0.25f);
			planetObjects[15, 16].GetComponent<SpriteRenderer>().enabled = true;
			
			
			Instantiate(appearingPlanets, planetObjects[16, 16].transform.position, appearingPlanets.transform.rotation);
			
			GetComponent<AudioSource>().PlayOneShot(audio_PlanetUnlock);
			
			yield return new WaitForSeconds(0.25f);
			planetObjects[16, 16].GetComponent<SpriteRenderer>().enabled = true;
			
			Instantiate(appearingPlanets, planetObjects[16, 15].transform.position, appearingPlanets.transform.rotation);
			
			GetComponent<AudioSource>().PlayOneShot(audio_PlanetUnlock);
			
			yield return new WaitForSeconds(0.25f);
			planetObjects[16, 15].GetComponent<SpriteRenderer>().enabled = true;
			
			Instantiate(appearingPlanets, planetObjects[16, 14].transform.position, appearingPlanets.transform.rotation);
			
			GetComponent<AudioSource>().PlayOneShot(audio_PlanetUnlock);
			
			yield return new WaitForSeconds(0.25f);
			planetObjects[16, 14].GetComponent<SpriteRenderer>().enabled = true;
			
			Instantiate(appearingPlanets, planetObjects[15, 14].transform.position, appearingPlanets.transform.rotation);
			
			GetComponent<AudioSource>().PlayOneShot(audio_PlanetUnlock);
			
			yield return new WaitForSeconds(0.25f);
			planetObjects[15, 14].GetComponent<SpriteRenderer>().enabled = true;
			
			Instantiate(appearingPlanets, planetObjects[14, 15].transform.position, appearingPlanets.transform.rotation);
			
			GetComponent<AudioSource>().PlayOneShot(audio_PlanetUnlock);
			
			yield return new WaitForSeconds(0.25f);
			planetObjects[14, 15].GetComponent<SpriteRenderer>().enabled = true;
			
			yield return new WaitForSeconds(0.25f);
		}
		
		yield return new WaitForSeconds(1.0f);
		
		Toggle_OVStartMission(true);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 1f;
		
		GetComponent<AudioSource>().PlayOneShot(audio_Notification);
		
		gameState = GState.StartMissionOptionActive;
		
		// Reset before the second wait so that the press which closed the base info overlay does
		// not also close this one.
		clearStartMissionOverlay = false;
		
		while(!clearStartMissionOverlay)
		{
			yield return null;
		}
		
		GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
		
		Toggle_OVStartMission(false);
		
		OV_NotificationBox.GetComponent<CanvasGroup>().alpha = 0f;
		
		yield return new WaitForSeconds(0.25f);
		
		gameState = GState.LevelSelection;
		StartCoroutine(MapMovement());
		planetSelected = false;
		
		// Marked done only at the very end, so if the scene is left part way through, the sequence
		// is not recorded as finished here.
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().tutorialStatus = ConquestProgress.TutState.Done;
		
		yield return null;
	}
	
	/// <summary>
	/// Plays the appearing effect on the station every four seconds and removes the previous copy
	/// before spawning the next. It only stops through StopCoroutine or when the scene unloads.
	/// </summary>
	IEnumerator HighLightStation()
	{	
		while(true)		//	it's done this way so we can say "while this scene is running, HighLightStation is" - should restart the coroutine next load
		{
			GameObject mPlan = Instantiate(appearingPlanets, planetObjects[15,15].transform.position, appearingPlanets.transform.rotation) as GameObject;
			mPlan.transform.parent = planetLineGroup.transform;
			
			yield return new WaitForSeconds(4.0f);
			
			Destroy(mPlan);
		}
	}
	
	/// <summary>
	/// Shows the six-entry base menu and acts on baseOption_Index after a choice. Entry 0 is the
	/// tutorial, 1 the leaderboard, 2 mail, 3 the shop, 4 back to the map and 5 the front end. Only
	/// mail loops back to the menu. Every other entry hides it and leaves by scene change or by
	/// returning to LevelSelection.
	/// </summary>
	IEnumerator DoBaseOptions()
	{
		gameState = GState.Null;
		
		yield return new WaitForSeconds(0.2f);
		
		gameState = GState.BaseOptionsActive;
		
		Toggle_BaseOptions(true);
		
		// The case is closed so a fire press here is read only as a menu choice, not as a planet
		// selection.
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
		
		OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 1f;
		
		GetComponent<AudioSource>().PlayOneShot(audio_Notification);
		
		bool showMenu = true;
		
		// showMenu is cleared at the top of each pass and set again only by the mail branch, so
		// other choices end the loop.
		while(showMenu)
		{
			showMenu = false;
			
			// Waits for release, so the held press that may have opened the menu cannot count as a
			// choice.
			while(buttonPressTime != 0f)
			{
				yield return null;
			}
			
			// Cleared on each pass so that the press which closed the mail view is not taken as a
			// menu choice.
			baseOptionChoiceMade = false;
			
			while(!baseOptionChoiceMade)
			{
				yield return null;
			}
			
			GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
			
			// Sets the same tutorial planet, difficulty and colour as Load_Tutorial, which sets
			// them again before the scene change.
			if(baseOption_Index == 0)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				Toggle_BaseOptions(false);
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 0f;
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetToPlay = 6;
				
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier = 9;
				PROGRESS_PERMANENT.GetComponent<ConquestProgress>().textColor = Color.green;
				
				yield return new WaitForSeconds(0.25f);
				
				StartCoroutine(Load_Tutorial());
			}
			
			if(baseOption_Index == 1)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				Toggle_BaseOptions(false);
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 0f;
				
				yield return new WaitForSeconds(0.25f);
				
				StartCoroutine(Load_Leaderboard());
			}
			
			if(baseOption_Index == 2)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				Toggle_BaseOptions(false);
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 0f;
				
				yield return new WaitForSeconds(0.25f);
				
				Toggle_ZMail(true);
				
				yield return new WaitForSeconds(0.25f);
				
				// Input in ZMailActive reaches only the mail quit flag, through fire release, the
				// second button or the exit button.
				gameState = GState.ZMailActive;
				
				while(buttonPressTime != 0f)
				{
					yield return null;
				}
				
				// Cleared after the release wait, so a quit press left over from earlier does not
				// close the mail at once.
				zMailQuit = false;
				
				while(!zMailQuit)
				{
					yield return null;
				}
				
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				yield return new WaitForSeconds(0.25f);
				
				//	update unread variable
				
				switch(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zMailStatus)
				{
					// Only the two unread states change on close. They move to the matching read
					// state, and read states are left as they are.
					case(ConquestProgress.MailState.Executed_Unread):
					
						PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.Executed_Read;
					
						break;
					
					case(ConquestProgress.MailState.UnExecuted_Unread):
					
						PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zMailStatus = ConquestProgress.MailState.Unexecuted_Read;
					
						break;
				}
				
				GameObject.Find("Text_InfoBox_BaseOption_2").GetComponent<Text>().text = "Z-Mail (0 new messages)";
				
				Toggle_ZMail(false);
				
				yield return new WaitForSeconds(0.25f);
				
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 1f;
				Toggle_BaseOptions(true);
				
				gameState = GState.BaseOptionsActive;
				
				// continue goes back to the top of the menu loop, which waits for a new choice
				// with the menu shown again.
				showMenu = true;
				continue;
			}
			
			if(baseOption_Index == 3)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				Toggle_BaseOptions(false);
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 0f;
				
				yield return new WaitForSeconds(0.25f);
				
				StartCoroutine(Load_Shop());
			}
			
			if(baseOption_Index == 4)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				Toggle_BaseOptions(false);
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 0f;
				
				yield return new WaitForSeconds(0.25f);
				
				// Returning to the map does not start MapMovement again. The instance started
				// earlier is still looping.
				gameState = GState.LevelSelection;
				planetSelected = false;
				
				yield return null;
			}
			
			if(baseOption_Index == 5)
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionSelection);
				
				Toggle_BaseOptions(false);
				OV_BaseOptionsBox.GetComponent<CanvasGroup>().alpha = 0f;
				
				yield return new WaitForSeconds(0.25f);
				
				// The campaign is left: the front end's own PROGRESS_PERMANENT takes over, so a new campaign starts clean.
				Destroy(GameObject.Find("PROGRESS_PERMANENT"));
				SceneManager.LoadScene("FrontEnd");
				
				yield return null;
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// Lights only the highlight image whose number matches baseOption_Index, then blocks direction
	/// input for a quarter second so a held stick moves one entry per 0.25 seconds.
	/// </summary>
	IEnumerator UpdateBaseOptionsHighlight()
	{
		// Null also stops fire releases from setting baseOptionChoiceMade during the quarter
		// second.
		gameState = GState.Null;
		
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		
		int n = 0;
		
		while(n < 6)
		{
			GameObject target = GameObject.Find("OptionHighlight_BaseOption_" + n);
			
			if(n == baseOption_Index)
			{
				target.GetComponent<Image>().enabled = true;
			}else{
				
				target.GetComponent<Image>().enabled = false;
			}
			
			n++;
		}
		
		// When this ends, the state is set back to BaseOptionsActive even if another path has
		// changed gameState in the meantime.
		yield return new WaitForSeconds(0.25f);
		
		gameState = GState.BaseOptionsActive;
		
		yield return null;
	}	
	
	
	/// <summary>
	/// Saves the snapped map centre, the marker position and the focused cell. BuildGalaxy restores
	/// these into floatMap, the marker and planetInFocus on the next load. Each Load_ coroutine
	/// calls this after the closing transition, just before it changes scene.
	/// </summary>
	void StoreMapPosition()
	{
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapCentre = mapCentre.transform.position;
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapCursorPos = flashMapMarker.transform.position;
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapPlanetInFocus.x = planetInFocus.GetComponent<Planet_Data>().galaxyMapCoords_X;
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().mapPlanetInFocus.y = planetInFocus.GetComponent<Planet_Data>().galaxyMapCoords_Y;
	}
	
	/// <summary>
	/// Closes the transition, waits for it to end, saves the map view and asks ConquestProgress for
	/// scene 1. The selected planet's data was copied to ConquestProgress before this started.
	/// </summary>
	IEnumerator Load_MainGame()
	{
		//		standard transition
		
		gameState = GState.Null;
		
		if(transitioner != null)
		{
			transitioner.GetComponent<Transition>().CloseTransition();
		}
		
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();		//	stop the player pushing the enter button during level loading
		
		// The view is stored only after the transition, so any map movement that ends during the
		// fade is included.
		while(transitioner.GetComponent<Transition>().transitioning)
		{
			yield return null;
		}
		
		StoreMapPosition();
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SpawnNewScene(1);
		
		yield return null;
	}
	
	/// <summary>
	/// Same order as Load_MainGame but for scene 3. It first sets accessDebriefFromBase so the next
	/// scene can tell it was opened from the base menu.
	/// </summary>
	IEnumerator Load_Shop()
	{
		//		standard transition
		
		gameState = GState.Null;
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().accessDebriefFromBase = true;
		
		transitioner.GetComponent<Transition>().CloseTransition();
		
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();		//	stop the player pushing the enter button during level loading
		
		while(transitioner.GetComponent<Transition>().transitioning)
		{
			yield return null;
		}
		
		StoreMapPosition();
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SpawnNewScene(3);
		
		yield return null;
	}

	/// <summary>
	/// Sets the tutorial planet type 6, difficulty 9 and green text before the transition, then
	/// loads scene 4.
	/// </summary>
	IEnumerator Load_Tutorial()
	{
		//		standard transition
		
		gameState = GState.Null;
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().planetToPlay = 6;
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier = 9;
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().textColor = Color.green;
		
		transitioner.GetComponent<Transition>().CloseTransition();
		
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();		//	stop the player pushing the enter button during level loading
		
		while(transitioner.GetComponent<Transition>().transitioning)
		{
			yield return null;
		}
		
		StoreMapPosition();
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SpawnNewScene(4);
		
		yield return null;
	}
	
	/// <summary>
	/// Same transition and save order as the other loaders, for scene 5.
	/// </summary>
	IEnumerator Load_Leaderboard()
	{
		//		standard transition
		
		gameState = GState.Null;
		
		transitioner.GetComponent<Transition>().CloseTransition();
		
		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();		//	stop the player pushing the enter button during level loading
		
		while(transitioner.GetComponent<Transition>().transitioning)
		{
			yield return null;
		}
		
		StoreMapPosition();
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SpawnNewScene(5);
		
		yield return null;
	}
	
	/// <summary>
	/// Three seconds after the call it plays the mail sound and shows the mail text and icon in
	/// white. After three more seconds it steps both through the colour list every 0.1 seconds and
	/// hides them.
	/// </summary>
	IEnumerator DoNewMail()
	{
		Color[] colList = new Color[8];
		colList[0] = Color.yellow;
		colList[1] = Color.cyan;
		colList[2] = Color.magenta;
		colList[3] = Color.red;
		colList[4] = Color.blue;
		
		Text zMailTxt = GameObject.Find("Text_NewZMail").GetComponent<Text>();
		Image ZMailIcon = GameObject.Find("Icon_NewZMail").GetComponent<Image>();
		
		int count = 0;
		
		yield return new WaitForSeconds(3f);
		
		GetComponent<AudioSource>().PlayOneShot(audio_NewMail);
		
		zMailTxt.color = Color.white;
		zMailTxt.enabled = true;
		
		ZMailIcon.color = Color.white;
		ZMailIcon.enabled = true;
		
		yield return new WaitForSeconds(3f);
		
		// As in DoNotInDemo, the last three list entries are the all-zero default Color, so the
		// text and icon go transparent before they are hidden.
		while(count < colList.Length)
		{
			zMailTxt.color = colList[count];
			ZMailIcon.color = colList[count];
			count ++;
			yield return new WaitForSeconds(0.1f);
		}
		
		zMailTxt.enabled = false;
		ZMailIcon.enabled = false;
		
		yield return null;
	}

	/// <summary>
	/// Sorts every cell except the station and its six neighbours into one list per type (0 to 9),
	/// then places three idols in each type's list. Each call reads the shared number table, so it
	/// has to run after BuildGalaxy for the same table position and so the same idol placement on
	/// every load.
	/// </summary>
	public void DetermineSpecialPlanets()
	{
		//	make nested list split by planet type
		
		pl_BRock = new List<int>();
		pl_Coral = new List<int>();
		pl_Egypt = new List<int>();
		pl_Fleshy = new List<int>();
		pl_Gears = new List<int>();
		pl_Grassy = new List<int>();
		pl_Hex = new List<int>();
		pl_SWreck = new List<int>();
		pl_Sun = new List<int>();
		pl_Tech = new List<int>();
		
		for(int p = 0; p < 31; p ++)
		{
			for(int e = 0; e < 31; e ++)
			{
				//	clear the array while we're at it - all idols are set in this method and the target arrayis only read later
				
				planetObjects[e, p].GetComponent<Planet_Data>().idolAdjacent = 0;
				
				//	add index to list
				
				int simpleID = e + (p * 31);
				
				// By simpleID = e + p*31, 480 is the station (15, 15), and 511, 512, 481, 450, 449
				// and 479 are its six neighbours unlocked by DoReturnFromTutorial. None of these
				// cells can hold an idol.
				if(simpleID == 511 // Space station location
					|| simpleID == 512
					|| simpleID == 479
					|| simpleID == 480
					|| simpleID == 481
					|| simpleID == 449
					|| simpleID == 450)
				{
					//	do nothing! don't want to plant an idol on space station or on one of the unlockable planets
					//	which can have terrible consequences for the conquestMap array
				}else{
					
					int targetPlanet = planets[e, p];
					
					// Only types 0 to 9 have a list, so the station's 10 would be dropped even
					// without the check above.
					switch(targetPlanet)
					{
					case 0:
						pl_BRock.Add(e + (p * 31));
						break;
					case 1:
						pl_Coral.Add(e + (p * 31));
						break;
					case 2:
						pl_Egypt.Add(e + (p * 31));
						break;
					case 3:
						pl_Fleshy.Add(e + (p * 31));
						break;
					case 4:
						pl_Gears.Add(e + (p * 31));
						break;
					case 5:
						pl_Grassy.Add(e + (p * 31));
						break;
					case 6:
						pl_Hex.Add(e + (p * 31));
						break;
					case 7:
						pl_SWreck.Add(e + (p * 31));
						break;
					case 8:
						pl_Sun.Add(e + (p * 31));
						break;
					case 9:
						pl_Tech.Add(e + (p * 31));
						break;
					}
				}
			}
		}
		
		//	hand off to the next method to decide a planet index target per type
		
		AssignIdols(pl_BRock);
		AssignIdols(pl_Coral);
		AssignIdols(pl_Egypt);
		AssignIdols(pl_Fleshy);
		AssignIdols(pl_Gears);
		AssignIdols(pl_Grassy);
		AssignIdols(pl_Hex);
		AssignIdols(pl_SWreck);
		AssignIdols(pl_Sun);
		AssignIdols(pl_Tech);
	}
	
	/// <summary>
	/// Builds a two-digit number from two range-checked draws and draws again until the result is
	/// at most limit. With tenMultiplier 11 the values run 0 to 119. For example, with a limit of
	/// 84, draws of 9 and 3 give 93 and are rejected, and draws of 6 and 2 then give 62.
	/// </summary>
	public int GetBigRandNum(int tenMultiplier, int limit)
	{
		//	do this in Start when we create the map
		
		int retVal;
		
		do
		{
			int bigNum = GetValidUnusedRandomNumber(0, tenMultiplier+1, null);
			
			int smallNum = GetValidUnusedRandomNumber(0, 10, null);
			
			// Every retry uses up table positions, so a small limit uses more of the table than a
			// large one.
			retVal = (bigNum * 10) + smallNum;
			
		}while(retVal > limit);
		
		return retVal;
	}
	
	/// <summary>
	/// Turns a cell number back into (column, row). For example, 511 gives row 16 and column 511 -
	/// 496 = 15.
	/// </summary>
	public Vector2 SimpleID_to_Coords(int source)
	{
		int row = source / 31;
		
		int index = source - (row * 31);
		
		Vector2 retVal = new Vector2(index, row);
		
		return retVal;
	}
	
	/// <summary>
	/// Picks three different positions in one type's list, marks those planets as idols 1 to 3 and
	/// moves them under IdolPlanets. It paints a cyan minimap mark for each idol already in play
	/// and not yet conquered, and adds direction bits to each idol's neighbours.
	/// </summary>
	public void AssignIdols(List<int> planets)
	{
		int[] hitCheck = new int[3];
		
		int count = 0;
		
		while(count < 3)
		{
			bool duplicate;
			
			do
			{
				// The limit is the last valid list index, so the pick always falls inside the
				// list.
				hitCheck[count] = GetBigRandNum(11, planets.Count-1);
				
				duplicate = false;
				
				// Only positions already chosen for this type are compared, so the three idols of
				// one type are always on different planets.
				for(int i = 0; i < count; i ++)
				{
					if(hitCheck[count] == hitCheck[i])
					{
						duplicate = true;
						break;
					}
				}
				
			}while(duplicate);
			
			Vector2 targetSpot = SimpleID_to_Coords(planets[hitCheck[count]]);
			
			// The parameter named planets is this type's list and hides the planets grid field.
			// hitCheck holds list positions, which the list turns into cell numbers.
			planetObjects[(int)targetSpot.x, (int)targetSpot.y].GetComponent<Planet_Data>().idolLocation = count +1;		//	idol location planet data 1 index is idol 1 etc
			
			// Changing the parent leaves the grid array entry and cell coordinates as they are.
			// Only the scene hierarchy changes.
			planetObjects[(int)targetSpot.x, (int)targetSpot.y].transform.SetParent(GameObject.Find("IdolPlanets").transform);
			
			
			//	check idol state for remapping override
			
			int iState = 0;										//	start at idol 1 - no idols need relocation
			
			// Idol 1 counts as in play after 21 completed planets, idol 2 after 35 and idol 3
			// after 40. For example, 36 completed gives iState 2, which marks idols 1 and 2.
			if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().numPlanetsCompleted >= 21)
			{
				iState = 1;
			}
			
			if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().numPlanetsCompleted >= 35)
			{
				iState = 2;
			}
			
			if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().numPlanetsCompleted >= 40)
			{
				iState = 3;
			}
			
			//	target idol is in play and not conquered
			
			if(iState > count && PROGRESS_PERMANENT.GetComponent<ConquestProgress>().conquestProgress[(int)targetSpot.x, (int)targetSpot.y] != 2)
			{
				// Cyan is painted after BuildGalaxy's green and clear pixels, so it shows over
				// them. Start's Apply call comes after this method.
				conquestMapTexture.SetPixel((int)targetSpot.x * 2, (int)targetSpot.y *2, Color.cyan);
				conquestMapTexture.SetPixel(((int)targetSpot.x *2) + 1, (int)targetSpot.y *2, Color.cyan);
				conquestMapTexture.SetPixel((int)targetSpot.x * 2, ((int)targetSpot.y *2) + 1, Color.cyan);
				conquestMapTexture.SetPixel(((int)targetSpot.x *2) + 1, ((int)targetSpot.y *2) + 1, Color.cyan);
			}
			
			//	log adjacents
			
			int offsetXval = 0;
			
			// An odd-row test like the one in BuildGalaxy, done with a float compare. Row 9 gives
			// 4.5 against 4, so the neighbour columns shift right by one.
			if(targetSpot.y/2 != (int)(targetSpot.y/2))
			{
				offsetXval = 1;
			}
			
			// Each direction adds its own bit to the neighbour: 8 and 16 for the two cells above,
			// 2 and 1 for the two below, 4 for the left cell and 32 for the right. Two idols are
			// never on the same cell, so no neighbour gets the same bit twice, and the sum decodes
			// as a bit mask.
			SetIdolAdjacent((int)targetSpot.x/1-1+offsetXval, (int)targetSpot.y/1+1, 8);
			SetIdolAdjacent((int)targetSpot.x/1+offsetXval, (int)targetSpot.y/1+1, 16);
			SetIdolAdjacent((int)targetSpot.x/1-1+offsetXval, (int)targetSpot.y/1-1, 2);
			SetIdolAdjacent((int)targetSpot.x/1+offsetXval, (int)targetSpot.y/1-1, 1);
			SetIdolAdjacent((int)targetSpot.x/1-1, (int)targetSpot.y/1, 4);
			SetIdolAdjacent((int)targetSpot.x/1+1, (int)targetSpot.y/1, 32);
			
			count++;
		}
	}
	
	/// <summary>
	/// Adds the bit to a cell in range. idolAdjacent is reset to 0 for every cell in
	/// DetermineSpecialPlanets first, because this only adds.
	/// </summary>
	void SetIdolAdjacent(int xCoord, int yCoord, int adjVal)
	{
		if(xCoord >= 0 && xCoord <= 30 && yCoord >= 0 && yCoord <= 30)
		{
			if(planetObjects[xCoord, yCoord] != null)
			{
				planetObjects[xCoord, yCoord].GetComponent<Planet_Data>().idolAdjacent += adjVal;
			}
		}
	}
	
	/// <summary>
	/// Mail events are found by name from DoDealWithMail. A new event needs a coroutine named
	/// DoMailEvent_ followed by its value.
	/// </summary>
	IEnumerator DoMailEvent_0()
	{
		//	none!
		
		yield return null;
	}
	
	IEnumerator DoMailEvent_1()
	{
		yield return null;
	}
	
	/// <summary>
	/// Grants 500 currency, updates the HUD counter and saves at once, so the grant is stored with
	/// its own save.
	/// </summary>
	IEnumerator DoMailEvent_2()
	{
		//	free Z for now
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zogs += 500;
		GameObject.Find("Text_Zogs").GetComponent<Text>().text = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().zogs.ToString();
		
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SaveGame();
		
		yield return null;
	}
	
	IEnumerator DoMailEvent_3()
	{
		yield return null;
	}
	
	/// <summary>
	/// Sets all four weapon levels to 7 on ConquestProgress. Nothing in this coroutine saves them.
	/// </summary>
	IEnumerator DoMailEvent_4()
	{
		//	start with highest level of weaps
		
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Perk = 7;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Missile = 7;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall = 7;
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Probe = 7;
		
		yield return null;
	}
	
	/// <summary>
	/// Each time the base goes off screen, it waits two seconds and fades the base-access tip in,
	/// holds it for three seconds, fades it out and then waits thirty seconds before checking
	/// again.
	/// </summary>
	IEnumerator DoBaseOptionsInfo()
	{
		Color[] colList = new Color[8];
		colList[0] = Color.yellow;
		colList[1] = Color.cyan;
		colList[2] = Color.magenta;
		colList[3] = Color.red;
		colList[4] = Color.blue;
		
		Text baseAccessTip = GameObject.Find("Text_BaseAccess").GetComponent<Text>();
		
		while(true)
		{
			// The fade-in loop runs from 4 down to 1, so colours 4 to 1 are used. It leaves count
			// at 0, where the fade-out starts.
			int count = 4;
			
			while(baseOnScreen)
			{
				yield return null;
			}
			
			yield return new WaitForSeconds(2.0f);
			
			baseAccessTip.color = Color.black;
			baseAccessTip.enabled = true;
			
			// baseOnScreen is not checked during the display, so the tip finishes its cycle even
			// if the base comes back into view.
			while(count > 0)
			{
				baseAccessTip.color = colList[count];
				count --;
				yield return new WaitForSeconds(0.1f);
			}
			
			yield return new WaitForSeconds(3.0f);
			
			// Entries 5 to 7 are the default all-zero Color, so the tip goes transparent before it
			// is disabled.
			while(count < colList.Length)
			{
				baseAccessTip.color = colList[count];
				count ++;
				yield return new WaitForSeconds(0.1f);
			}
			
			baseAccessTip.enabled = false;
			
			yield return new WaitForSeconds(30.0f);
		}
	}

	/// <summary>
	/// Called from BuildGalaxy when all 960 planets other than the station are conquered. It waits
	/// three seconds and then loads the GameComplete scene.
	/// </summary>
	IEnumerator DoEndGame()
	{
		yield return new WaitForSeconds(3.0f);
		
		SceneManager.LoadScene("GameComplete");
	}

	#region new UI
	
	/// <summary>
	/// The on-screen direction buttons pass unit vectors to DirectionInput. For example, up-left
	/// sends (-1, 1), which moves the map by (32, -64).
	/// </summary>
	public void Button_UL()
	{
		DirectionInput(new UnityEngine.Vector2(-1.0f, 1.0f));
	}

	public void Button_U()
	{
		DirectionInput(new UnityEngine.Vector2(0.0f, 1.0f));
	}

	public void Button_UR()
	{
		DirectionInput(new UnityEngine.Vector2(1.0f, 1.0f));
	}

	public void Button_L()
	{
		DirectionInput(new UnityEngine.Vector2(-1.0f, 0.0f));
	}

	public void Button_R()
	{
		DirectionInput(new UnityEngine.Vector2(1.0f, 0.0f));
	}

	public void Button_DL()
	{
		DirectionInput(new UnityEngine.Vector2(-1.0f, -1.0f));
	}

	public void Button_D()
	{
		DirectionInput(new UnityEngine.Vector2(0.0f, -1.0f));
	}

	public void Button_DR()
	{
		DirectionInput(new UnityEngine.Vector2(1.0f, -1.0f));
	}
	
	/// <summary>
	/// Keeps the drag collider on only while the map has input, so dragging cannot move the map
	/// behind an overlay or during a transition. Each state change between LevelSelection and other
	/// states flips it once.
	/// </summary>
	IEnumerator DoCheckDragState()
	{
		while(true) {
			
			//	switch on touch dragger
			
			GameObject.Find("DragObject").GetComponent<BoxCollider2D>().enabled = true;
			
			Debug.Log ("Dragging on");
			
			while(gameState == GState.LevelSelection)
			{
				yield return null;
			}
			
			//	switch off touch dragger
			
			GameObject.Find("DragObject").GetComponent<BoxCollider2D>().enabled = false;
			
			Debug.Log ("Dragging off");
			
			while(gameState != GState.LevelSelection)
			{
				yield return null;
			}
		}
	}
	
	#endregion
	
	#region overlay funcs
	
	
	//		BaseOptions
	
	public void Toggle_BaseOptions(bool makeVisible)
	{
		// Alpha hides the overlay art. The button group also gets interactable and blocksRaycasts
		// so hidden buttons cannot be pressed. The other Toggle_ methods follow the same pattern.
		if(makeVisible)
		{
			Overlay_BaseOptions.GetComponent<CanvasGroup>().alpha = 1f;
			
			buttons_BaseOptions.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_BaseOptions.GetComponent<CanvasGroup>().interactable = true;
			buttons_BaseOptions.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_BaseOptions.GetComponent<CanvasGroup>().alpha = 0f;
			
			buttons_BaseOptions.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_BaseOptions.GetComponent<CanvasGroup>().interactable = false;
			buttons_BaseOptions.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	/// <summary>
	/// A button press sets the index and the choice flag together, so DoBaseOptions acts on the
	/// entry that was clicked, whatever the highlight shows.
	/// </summary>
	public void Button_Base_ChoiceMade(int choice)
	{
		baseOption_Index = choice;
		
		baseOptionChoiceMade = true;
	}
	
	//		ZMail
	
	public void Toggle_ZMail(bool makeVisible)
	{
		if(makeVisible)
		{
			Overlay_ZMail.GetComponent<CanvasGroup>().alpha = 1f;
			
			buttons_ZMail.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_ZMail.GetComponent<CanvasGroup>().interactable = true;
			buttons_ZMail.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_ZMail.GetComponent<CanvasGroup>().alpha = 0f;
			
			buttons_ZMail.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_ZMail.GetComponent<CanvasGroup>().interactable = false;
			buttons_ZMail.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Button_ZMail_Exit()
	{
		zMailQuit = true;
	}
	
	//		Do Tutorial
	
	public void Toggle_OVTutorial(bool makeVisible)
	{
		if(makeVisible)
		{
			Overlay_DoTutorial.GetComponent<CanvasGroup>().alpha = 1f;
			
			buttons_Tutorial.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_Tutorial.GetComponent<CanvasGroup>().interactable = true;
			buttons_Tutorial.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_DoTutorial.GetComponent<CanvasGroup>().alpha = 0f;
			
			buttons_Tutorial.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_Tutorial.GetComponent<CanvasGroup>().interactable = false;
			buttons_Tutorial.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	/// <summary>
	/// Sets the choice before the flag that DoTutorialOption polls, so the coroutine reads the
	/// answer from this button.
	/// </summary>
	public void Button_Tutorial_ChoiceMade_Yes()
	{
		//	set doTut
		
		Debug.Log("tut choice yes");
		
		doTutorial = true;
		
		tutorialChoiceMade = true;
	}
	
	public void Button_Tutorial_ChoiceMade_No()
	{
		//	set doTut
		
		Debug.Log("tut choice no");
		
		doTutorial = false;
		
		tutorialChoiceMade = true;
	}
	
	//		Start Mission
	
	public void Toggle_OVStartMission(bool makeVisible)
	{
		if(makeVisible)
		{
			Overlay_StartMission.GetComponent<CanvasGroup>().alpha = 1f;
			
			buttons_StartMission.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_StartMission.GetComponent<CanvasGroup>().interactable = true;
			buttons_StartMission.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_StartMission.GetComponent<CanvasGroup>().alpha = 0f;
			
			buttons_StartMission.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_StartMission.GetComponent<CanvasGroup>().interactable = false;
			buttons_StartMission.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Button_StartMission_Exit()
	{
		clearStartMissionOverlay = true;
	}
	
	//		New Planet Type
	
	public void Toggle_OVNewPlanetType(bool makeVisible)
	{
		if(makeVisible)
		{
			Overlay_NewPlanetType.GetComponent<CanvasGroup>().alpha = 1f;
			
			buttons_NewPlanetType.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_NewPlanetType.GetComponent<CanvasGroup>().interactable = true;
			buttons_NewPlanetType.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_NewPlanetType.GetComponent<CanvasGroup>().alpha = 0f;
			
			buttons_NewPlanetType.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_NewPlanetType.GetComponent<CanvasGroup>().interactable = false;
			buttons_NewPlanetType.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Button_NewPlanetType_Exit()
	{
		genericProceed = true;
	}
	
	//		Base Info
	
	public void Toggle_OVBaseInfo(bool makeVisible)
	{
		if(makeVisible)
		{
			Overlay_BaseInfo.GetComponent<CanvasGroup>().alpha = 1f;
			
			buttons_BaseInfo.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_BaseInfo.GetComponent<CanvasGroup>().interactable = true;
			buttons_BaseInfo.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_BaseInfo.GetComponent<CanvasGroup>().alpha = 0f;
			
			buttons_BaseInfo.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_BaseInfo.GetComponent<CanvasGroup>().interactable = false;
			buttons_BaseInfo.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Button_BaseInfo_Exit()
	{
		clearStartMissionOverlay = true;
	}
	
	//		Store
	
	public void Toggle_OVIAP(bool makeVisible)
	{
		// Unlike the other toggles, this sets alpha, interactable and raycasts on the overlay
		// object itself.
		if(makeVisible)
		{
			Overlay_IAP.GetComponent<CanvasGroup>().alpha = 1f;
			
			Overlay_IAP.GetComponent<CanvasGroup>().alpha = 1f;
			Overlay_IAP.GetComponent<CanvasGroup>().interactable = true;
			Overlay_IAP.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}else{
			
			Overlay_IAP.GetComponent<CanvasGroup>().alpha = 0f;
			
			Overlay_IAP.GetComponent<CanvasGroup>().alpha = 0f;
			Overlay_IAP.GetComponent<CanvasGroup>().interactable = false;
			Overlay_IAP.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Button_IAP_ChoiceMade_Yes()
	{
		Debug.Log("IAP choice yes");
	}
	
	public void Button_IAP_ChoiceMade_No()
	{
		Debug.Log("IAP choice no");
	}
	
	#endregion
	
	//	touch help overlay - shows after 30 seconds inactivity
	//  idle time is overidden with a 0f everywhere the player is using the controls in the map screen
	
	IEnumerator DoTouchHelpOverlay()
	{	
		// Each cycle starts from zero idle time, counts to 30 seconds of map inactivity, shows
		// TouchHelp and hides it again once any input sets idleTime back to 0.
		while(true)
		{
			idleTime = 0f;
			
			while(idleTime <= 30f)
			{	
				// Time spent in overlays or transitions is not counted, so the help only appears
				// after 30 seconds idle on the map itself.
				if(gameState == GState.LevelSelection)		// limits touch help overlay to base map level selection
				{
					idleTime += Time.deltaTime;
				}
				
				yield return null;
			}
			
			GameObject.Find("TouchHelp").GetComponent<CanvasGroup>().alpha = 1f;
			
			// DoMapMove, FireButtonPressed and FireButtonReleased set idleTime to 0, which ends
			// this wait and hides the help.
			while(idleTime > 30f)
			{
				yield return null;
			}
			
			GameObject.Find("TouchHelp").GetComponent<CanvasGroup>().alpha = 0f;
		}
	}
}
