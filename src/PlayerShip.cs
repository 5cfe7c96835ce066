/*
 * Runs the player ship: it moves the ship on an 8-unit grid from direction input or a touch
 * dragger, fires its guns, and drives a 30-segment power bar that turns collected tokens into
 * upgrades. Start reads the chosen weapons and grades from the persistent ConquestProgress object,
 * builds the bar, spawns the perk, buddy ball and probe, and then starts the fly-in movement
 * coroutine. Holding fire adds to buttonPressTime, and the PowerBar coroutine uses it to advance
 * powBarPointer along the segments. Releasing fire either invokes the power-up slot under the
 * pointer by method name from powerUpFunctions or fires the weapons. The movement, follow and
 * power-bar loops all idle while freezeShip is set, which death and pause use to halt the ship.
 */
using UnityEngine;
using System.Collections;

public class PlayerShip : MonoBehaviour
{
	/// <summary>
	/// The fields under this header record whether the default buddy ball was used; when it was,
	/// AddBuddyBalls always applies level 1.
	/// </summary>
	[Space(8)]
	[Header("Defaults")]
	bool perk_Default,bball_Default,probe_Default;
	public bool missile_Default;
	public GameObject buddyBallProto_Default;
	public GameObject probeProto_Default;
	public GameObject missileProto_Default;

	public GameObject waveBeam;

	public Camera shipCam;

	public bool powerBarPresent = true;

	public int tokensPerSlot = 1;

	public bool tutorial;
	public bool testMode;
	public bool infiniteTokens;
	public bool randomUpgrades;

	/// <summary>
	/// powBarPointer is the next segment to highlight while fire is held; PowerBar keeps it between
	/// 0 and 29 and returns it to 0 once the button is released.
	/// </summary>
	[Space(8)]
	[Header("Power Bar")]
	int powBarPointer = 0;

	/// <summary>
	/// Filled in Start with the zero vector and then eight unit directions going clockwise from up.
	/// </summary>
	Vector2[] moveDirections;

	/// <summary>
	/// Each value's ordinal indexes powBarColorSprites when a segment is repainted; segments set to
	/// Busy are skipped and keep their current sprite.
	/// </summary>
	public enum PBarCol{Blue,Purple,White,White_Highlighted,Green,Yellow,Cyan,Cyan_Highlighted,Busy}
	/// <summary>
	/// Unavailable_NotGot means the slot is not affordable yet, Available_NotGot means it is green
	/// and can be bought, Got means it is used up, and AdditionalFunction means it can be triggered
	/// again without spending tokens.
	/// </summary>
	public enum PowState{Unavailable_NotGot,Available_NotGot,Got,AdditionalFunction}

	public GameObject onScreenPowerBar;
	public GameObject powerBarProto;
	public PBarCol[] powBarColor;
	public Sprite[] powBarColorSprites;
	GameObject powBarStartPos;
	GameObject[] powBarSegments;
	public GameObject powBarSegmentProto;
	public AudioClip powerUpSelected_Audio;
	public AudioClip powerUpEscalated_Audio;
	/// <summary>
	/// Tracks how far the held-fire charge has escalated (0 to 5), so that each beep and mini-bar
	/// sprite happens only once per press.
	/// </summary>
	int escalationBeep;
	/// <summary>
	/// tokensCollected is the unspent count that fills slots, toBank adds up the tokens spent on
	/// buying power-ups, and tokensBanked is not written in this class.
	/// </summary>
	public int tokensCollected;
	public int toBank;
	public int tokensBanked;
	public AudioClip tokenCollected_Audio;
	public PowState[] powerUpStatus;
	int powUpSelected;
	/// <summary>
	/// Holds the names of methods to run through Invoke, one per bar slot; "NULL" marks a slot with
	/// nothing left to give.
	/// </summary>
	public string[] powerUpFunctions;
	public Sprite[] powUp_Perks;
	public Sprite powUpName_Missile1,powUpName_Missile2,powUpName_MissilePlus;
	public Sprite powUpName_Buddy1,powUpName_Buddy2,powUpName_BuddyPlus;
	public Sprite powUpName_Probe;
	public Sprite powUpName_Detach;
	public Sprite powUpName_Recall;
	public Sprite powUpName_QuestionMark,powUpName_Blank,powUpName_Max;
	GameObject[] powBarFlashes;

	bool doBlastShot;
	public GameObject blastBullet;
	public GameObject zog_Lost;
	public Sprite[] miniBar_Sprite;

	GameObject shipTargetPos;

	Vector3 newShipPos;

	public bool freezeShip;

	GameObject shipCentre;

	/// <summary>
	/// Seconds between 8-unit steps; moveSpeedScaleFactor multiplies it, so a smaller factor makes
	/// the ship move faster.
	/// </summary>
	public float movementDelay;
	public int movementMultiplier = 8;
	float md;

	GameObject rp;
	float rpSpeed;

	public float moveSpeedScaleFactor = 1;
	GameObject forwardMissileSpawnPoint;

	public GameObject basicBullet;

	Vector2 moveDirection;

	GameObject jet;
	public GameObject explosion;

	public Sprite ship_Default;
	public Sprite ship_Up;
	public Sprite ship_Down;

	public Sprite[] shipUpgrade_A;
	public Sprite[] shipUpgrade_B;
	public Sprite[] shipUpgrade_C;

	/// <summary>
	/// FlyIn turns off screen clamping in the keyboard movement loop; Paused is set only by
	/// DoPauseMenu.
	/// </summary>
	public enum GState{FlyIn,MainGame,Paused,LevelComplete};
	public GState gameState;

	public GameObject PROGRESS_PERMANENT;
	public GameObject[] perkProtos;
	public GameObject perk;
	public int perksAvailable;
	/// <summary>
	/// Ordinals of these weapon enums index the prototype arrays and match the indexes stored in
	/// ConquestProgress; None is ordinal 7.
	/// </summary>
	public enum Perk{White,Yellow,Green,Cyan,Magenta,Red,Blue,None}
	public Perk PerkActive;
	public bool invulnerable;
	public bool shielded;
	public Sprite[] jetFrame_Default;
	public Sprite[] jetFrame_Boost;
	bool speedBoostActive = false;
	public float speedBoostDuration = 8;
	public float tokenBoostDuration = 8;
	public int tokenBoostMultiplier = 1;

	public Color[] textFadeColors;

	public enum Missiles{White,Yellow,Green,Cyan,Magenta,Red,Blue,None}
	public Missiles MissilesActive;
	/// <summary>
	/// The upper and lower flags each allow one live missile of that kind at a time; the Plus flag
	/// is only set, at missile level 3.
	/// </summary>
	[Space(8)]
	[Header("Missiles")]
	public bool gotMissile_Upper;
	public bool gotMissile_Lower;
	public bool gotMissile_Plus;
	public GameObject missileUpper;
	public GameObject missileLower;
	public GameObject[] missileUpper_Proto;
	public GameObject[] missileLower_Proto;

	public enum BBs{White,Yellow,Green,Cyan,Magenta,Red,Blue,None}
	public BBs BuddyBallActive;
	[Space(8)]
	[Header("Buddy Balls")]
	public GameObject buddyBall;
	public GameObject[] buddyBallProtos;

	public enum Prb{White,Yellow,Green,Cyan,Magenta,Red,Blue,None}
	public Prb ProbeActive;
	/// <summary>
	/// buttonPressTime counts the seconds fire has been held; FireButtonPressed adds to it and
	/// FireButtonReleased sets it back to zero.
	/// </summary>
	[Space(8)]
	[Header("Probes")]
	public float buttonPressTime;
	public bool gotForce;
	public GameObject theForce;
	public GameObject theForce_OffScreenPos;
	public GameObject theForceAttackPos_Forward;
	public GameObject theForceAttackPos_Rear;
	public GameObject theForceDockPos_Forward;
	public GameObject theForceDockPos_Rear;
	public GameObject theForceDockPos_Rear_Alt;
	/// <summary>
	/// When this is 1, firing while docked uses only the probe's docked weapon, and the bar's probe
	/// icon is drawn unmirrored.
	/// </summary>
	public int forceDocked;
	public GameObject[] probeProtos_L1;
	public GameObject[] probeProtos_L2;
	public GameObject[] probeProtos_L3;

	/// <summary>
	/// The order of steps matters: powerUpFunctions and the child lookups must be in place before
	/// the SetUp methods use them, and SetupPowerBar must run before SetUpPerks so the perk icon
	/// can be set.
	/// </summary>
	public virtual void Start()
	{

		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
		testMode = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().testMode;

		// Infinite tokens start the count at 7, which is enough to turn slots green once
		// TokenCollected runs.
		if(!infiniteTokens)
		{
			tokensCollected = 0;
		}else{
			tokensCollected = 7;
		}

		// Random.Range with integers leaves out the upper bound, so this picks a weapon index from
		// 0 to 6 (never None) and a grade from 1 to 3 for each category, and then grants buddy
		// balls and probe three seconds later.
		if(randomUpgrades)
		{

			int GiveRandom = Random.Range(0,7);
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Perk = GiveRandom;
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks[GiveRandom] = Random.Range(1,4);

			GiveRandom = Random.Range(0,7);
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Missile = GiveRandom;
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Missiles[GiveRandom] = Random.Range(1,4);
			
			GiveRandom = Random.Range(0,7);
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_BBall = GiveRandom;
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls[GiveRandom] = Random.Range(1,4);
			
			GiveRandom = Random.Range(0,7);
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Probe = GiveRandom;
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes[GiveRandom] = Random.Range(1,4);

			this.PerkActive = (Perk)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Perk;
			this.MissilesActive = (Missiles)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Missile;
			this.BuddyBallActive = (BBs)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_BBall;
			this.ProbeActive = (Prb)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Probe;

			StartCoroutine(Test_AddUpgrades());
		}

		// The active kinds are read again here whether or not random upgrades ran, and the
		// tutorial then replaces all four with White.
		this.PerkActive = (Perk)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Perk;
		this.MissilesActive = (Missiles)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Missile;
		this.BuddyBallActive = (BBs)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_BBall;
		this.ProbeActive = (Prb)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Probe;

		if(tutorial)
		{
			this.PerkActive = Perk.White;
			this.MissilesActive = Missiles.White;
			this.BuddyBallActive = BBs.White;
			this.ProbeActive = Prb.White;
		}

		gameState = GState.MainGame;

		// These child lookups have to happen before SetUpPerks and SetUpBBalls, which spawn at
		// shipCentre, and before SetUpProbe, which spawns at theForce_OffScreenPos.
		forwardMissileSpawnPoint = this.transform.FindChild("ForwardMissileSpawnPoint").gameObject;
		shipCentre = this.transform.FindChild("ShipCentre").gameObject;

		jet = this.transform.FindChild("ShipJet").gameObject;

		theForce_OffScreenPos = GameObject.Find("TheForce_OffScreen");

		// The array has ten entries, but only 0 to 8 are assigned here, so entry 9 stays at the
		// zero vector.
		moveDirections = new Vector2[10];
		moveDirections[0].x = 0;
		moveDirections[0].y = 0;
		moveDirections[1].x = 0;
		moveDirections[1].y = 1;
		moveDirections[2].x = 1;
		moveDirections[2].y = 1;
		moveDirections[3].x = 1;
		moveDirections[3].y = 0;
		moveDirections[4].x = 1;
		moveDirections[4].y = -1;
		moveDirections[5].x = 0;
		moveDirections[5].y = -1;
		moveDirections[6].x = -1;
		moveDirections[6].y = -1;
		moveDirections[7].x = -1;
		moveDirections[7].y = 0;
		moveDirections[8].x = -1;
		moveDirections[8].y = 1;

		// Five entries, one per bar slot, allocated before the SetUp methods write their method
		// names into them.
		powerUpFunctions=new string[5];
	
		// The bar exists only in the InGame phase; elsewhere powerUpStatus and onScreenPowerBar
		// stay unset, so code that uses them checks powerBarPresent or null first.
		powerBarPresent = false;
		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame)
		{
			powerBarPresent = true;
			SetupPowerBar();
		}

		SetUpPerks();
		SetUpMissiles();
		SetUpBBalls();
		SetUpProbe();

		int ret;
		// w_Extras[0] values 1, 2 and 3 swap in an upgraded sprite set ordered default, up, down;
		// any other value keeps the sprites set in the inspector.
		ret = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Extras[0];
		switch(ret)
		{
			case 1:
				ship_Default = shipUpgrade_A[0];
				ship_Up = shipUpgrade_A[1];
				ship_Down = shipUpgrade_A[2];
				break;
			case 2:
				ship_Default = shipUpgrade_B[0];
				ship_Up = shipUpgrade_B[1];
				ship_Down = shipUpgrade_B[2];
				break;
			case 3:
				ship_Default = shipUpgrade_C[0];
				ship_Up = shipUpgrade_C[1];
				ship_Down = shipUpgrade_C[2];
				break;
			default:
				break;
		}
		GetComponent<SpriteRenderer>().sprite = ship_Default;

		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame)
		{
			// Uses the same w_Extras[0] value to grant missiles, buddy balls and probe on the next
			// frame.
			StartCoroutine(DoShipUpgradeCheck());
		}

		// Started by name so that JetOn and DisableAndMakeInvisible can stop it by name.
		StartCoroutine("DisplayJet");

		StartCoroutine(DoTargetPositionMovement());


		
	}

	public virtual void SetupPowerBar()
	{
		// The bar prefab is spawned at the origin; its flash and start markers are then found by
		// child name.
		onScreenPowerBar = Instantiate(powerBarProto,new Vector3(0,0,0),new Quaternion(0,0,0,0)) as GameObject;

		powBarFlashes = new GameObject[5];
		powBarFlashes[0]=onScreenPowerBar.transform.FindChild("PowBarFlash_SP").gameObject;
		powBarFlashes[1]=onScreenPowerBar.transform.FindChild("PowBarFlash_MI").gameObject;
		powBarFlashes[2]=onScreenPowerBar.transform.FindChild("PowBarFlash_BU").gameObject;
		powBarFlashes[3]=onScreenPowerBar.transform.FindChild("PowBarFlash_PR").gameObject;


		powBarStartPos = onScreenPowerBar.transform.FindChild("PowBarStart").gameObject;

		// The 30 segments sit 8 units apart from PowBarStart, so segment 3 is at start x + 24, and
		// they all begin Blue.
		powBarColor = new PBarCol[30];
		powBarSegments = new GameObject[30];
		for(int bCol = 0; bCol<powBarColor.Length; bCol++)
		{
			powBarColor[bCol]  = PBarCol.Blue;
			Vector3 posOffset = powBarStartPos.transform.position;
			posOffset.x += bCol*8;
			powBarSegments[bCol] = Instantiate(powBarSegmentProto,posOffset,powBarSegmentProto.transform.rotation) as GameObject; 
			powBarSegments[bCol].name = "PBAR_SEGMENT_" + bCol;
			powBarSegments[bCol].transform.parent = onScreenPowerBar.transform;
		}

		// All five slots start unaffordable; TokenCollected and FillPowerBarSlot_Green move them
		// to Available_NotGot.
		powerUpStatus = new PowState[5];
		for(int j = 0; j<powerUpStatus.Length; j++)
		{
			powerUpStatus[j] = PowState.Unavailable_NotGot;
		}


		StartCoroutine(PowerBar());
	}

	/// <summary>
	/// perksAvailable starts at the stored perk grade and picks the icon; each AddPerk step counts
	/// it down.
	/// </summary>
	public virtual void SetUpPerks()
	{
		if(PerkActive!= Perk.None)
		{
			perksAvailable = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks[PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Perk];

			if(this.onScreenPowerBar != null)
			{
				GameObject displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Speed").gameObject;
				displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUp_Perks[perksAvailable];
			}

			//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
			powerUpFunctions[0] = "AddPerk_1";

			// The perk is parented to the ship so it moves along with it; Setup is called right
			// after spawning.
			perk = Instantiate(perkProtos[(int)PerkActive],shipCentre.transform.position,perkProtos[(int)PerkActive].transform.rotation) as GameObject;
			perk.transform.SetParent(this.transform);
			perk.GetComponent<Perk_Base>().Setup();
		}else{

			// With no perk, slot 0 shows blank, runs nothing and is marked Got, so tokens can
			// never make it buyable.
			GameObject displayPerkAvailable = null;
			if(this.onScreenPowerBar != null)
			{
				displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Speed").gameObject;
			}
			if(displayPerkAvailable != null)
			{
				displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Blank;
			}
			powerUpFunctions[0] = "NULL";
			if(this.powerBarPresent)
			{
				powerUpStatus[0] = PowState.Got;
			}
		}
		
	}

	public virtual void SetUpMissiles()
	{
		//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
		powerUpFunctions[1] = "AddMissiles";
	}

	/// <summary>
	/// Both paths spawn a buddy ball at the ship centre, parented to the ship's parent rather than
	/// to the ship; the default path sets bball_Default so that AddBuddyBalls uses level 1.
	/// </summary>
	public virtual void SetUpBBalls()
	{
		if(BuddyBallActive != BBs.None)
		{
			//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
			powerUpFunctions[2] = "AddBuddyBalls";

			buddyBall = Instantiate(buddyBallProtos[(int)BuddyBallActive],shipCentre.transform.position,buddyBallProtos[(int)BuddyBallActive].transform.rotation) as GameObject;
			buddyBall.transform.parent = this.transform.parent;
		}else{
			bball_Default = true;
			//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
			powerUpFunctions[2] = "AddBuddyBalls";
			
			buddyBall = Instantiate(buddyBallProto_Default,shipCentre.transform.position,buddyBallProto_Default.transform.rotation) as GameObject;
			buddyBall.transform.parent = this.transform.parent;
		}
		

	}

	public virtual void SetUpProbe()
	{
		if(ProbeActive!= Prb.None)
		{
			//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
			powerUpFunctions[3] = "AddProbe";


			// The probe level picks which prototype array to use; the tutorial forces level 1.
			int theLevel = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Probes[PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Probe];
			if(tutorial)
			{
				theLevel = 1;
			}
			switch(theLevel)
			{
				case 1:
					theForce = Instantiate(probeProtos_L1[(int)ProbeActive],theForce_OffScreenPos.transform.position,probeProtos_L1[(int)ProbeActive].transform.rotation) as GameObject;
					break;
				case 2:
					theForce = Instantiate(probeProtos_L2[(int)ProbeActive],theForce_OffScreenPos.transform.position,probeProtos_L2[(int)ProbeActive].transform.rotation) as GameObject;
					break;
				case 3:
					theForce = Instantiate(probeProtos_L3[(int)ProbeActive],theForce_OffScreenPos.transform.position,probeProtos_L3[(int)ProbeActive].transform.rotation) as GameObject;
					break;

			}
			// The probe starts out parked following the off-screen marker with its collider off,
			// and it only fires through the ship once AddProbe sets gotForce.
			theForce.GetComponent<Sattelite_movement_V2>().followObject  = theForce_OffScreenPos;
			theForce.GetComponent<BoxCollider2D>().enabled = false;
			theForce.GetComponent<Probe_Base>().grade = theLevel;
		}else{
			//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
			powerUpFunctions[3] = "AddProbe";
			
			theForce = Instantiate(probeProto_Default,theForce_OffScreenPos.transform.position,probeProto_Default.transform.rotation) as GameObject;
			
			
			theForce.GetComponent<Sattelite_movement_V2>().followObject  = theForce_OffScreenPos;
			theForce.GetComponent<BoxCollider2D>().enabled = false;
			theForce.GetComponent<Probe_Base>().grade = 1;
		}
	}

	/// <summary>
	/// Speeds up movement for speedBoostDuration seconds, swaps in the boost jet frames, and keeps
	/// the jet visible until the boost ends.
	/// </summary>
	public void IncreaseSpeed()
	{
		speedBoostActive = true;
		ShipJet theJet = GameObject.Find("ShipJet").GetComponent<ShipJet>();
		theJet.jetFrames[0] = jetFrame_Boost[0];
		theJet.jetFrames[1] = jetFrame_Boost[1];
		// Scaling the step delay by 0.8 makes steps 25% more frequent: a 0.1 s delay becomes 0.08
		// s; ReturnSpeedToNormal divides by 0.8 to undo it.
		moveSpeedScaleFactor*=0.8f;

		StartCoroutine(PerkActivatedText("Speed Boost"));
		StartCoroutine("ReturnSpeedToNormal");
		JetOn();
	}

	IEnumerator ReturnSpeedToNormal()
	{
		yield return new WaitForSeconds(speedBoostDuration);
		speedBoostActive = false;

		moveSpeedScaleFactor /=0.8f;

		// The child is looked up again because DisableAndMakeInvisible may have destroyed the jet
		// during the boost.
		ShipJet jet = GetComponentInChildren<ShipJet>();
		if(jet)
		{
			jet.jetFrames[0] = jetFrame_Default[0];
			jet.jetFrames[1] = jetFrame_Default[1];
		}

		JetOn();
		yield return null;
	}

	public void DirectionInput_Ended()
	{
		moveDirection = new Vector2(0,0);
	}

	/// <summary>
	/// Each axis is snapped to -1, 0 or 1 with a threshold of 0.5, so (0.7, -0.3) becomes (1, 0)
	/// and shows the default sprite; only rightward input lights the jet.
	/// </summary>
	public void DirectionInput(Vector2 direction)
	{
		if(direction.x >= 0.5f)
		{
			direction.x = 1; 
			JetOn();
		}
		if(direction.x <= -0.5f)
		{
			direction.x = -1;
		}
		if(direction.x > -0.5f && direction.x < 0.5f)
		{
			direction.x = 0;
		}

		if(direction.y >= 0.5f)
		{
			direction.y = 1;
			if(!freezeShip)
			{
				GetComponent<SpriteRenderer>().sprite = ship_Up;
			}
		}
		if(direction.y <= -0.5f)
		{
			direction.y = -1;
			if(!freezeShip)
			{
				GetComponent<SpriteRenderer>().sprite = ship_Down;
			}
		}
		if(direction.y > -0.5f && direction.y < 0.5f)
		{
			direction.y = 0;
			if(!freezeShip)
			{
				GetComponent<SpriteRenderer>().sprite = ship_Default;
			}
		}	

		moveDirection = direction;
	}

	/// <summary>
	/// Moves an invisible target object in 8-unit steps, and the ship then follows it, either by
	/// snapping (chunky mode) or by lerping (smooth mode); the ship flies in first and then control
	/// passes to input.
	/// </summary>
	public IEnumerator DoTargetPositionMovement()
	{
		shipTargetPos = new GameObject();
		shipTargetPos.name = this.name + "_TargetPosition";
		shipTargetPos.transform.position = this.transform.position;
		shipTargetPos.transform.parent = this.transform.parent;

		 
		// In chunky mode a separate coroutine snaps the ship onto the target once per step delay.
		if(!ConquestProgress.smoothMode)
		{
			Debug.Log("PLAYER SHIP CHUNKY");
			StartCoroutine("ShipFollowTarget_Chunky");

		}

		gameState = GState.FlyIn;
		

		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame)
		{
			//START THE SHIP SHIELDED COROUTINE
			yield return 0;
			// Started by name with 15 blink cycles, giving 1.5 seconds of invulnerability, so that
			// ShipHit can stop it by name.
			StartCoroutine("ShipShielded",15);

			//PID THE START POSITION OF THE SHIP
			moveDirection = new Vector2(1,0);
			// The fly-in pushes the target right by 8 units per step until it reaches or passes
			// ShipStartPos.
			float startPosX = GameObject.Find("ShipStartPos").transform.position.x;

			//DEFAULT FLY IN MOVEMENT
			while(shipTargetPos.transform.position.x< startPosX)
			{
				Vector3 spx = shipTargetPos.transform.position;
				spx.x +=8;
				shipTargetPos.transform.position = spx;

				// Each step starts a lerp lasting exactly one step delay, so the lerps chain into
				// one steady glide.
				StartCoroutine(ShipFollowTarget_Smooth(transform.position,shipTargetPos.transform.position,movementDelay*moveSpeedScaleFactor));

				yield return new WaitForSeconds(movementDelay*moveSpeedScaleFactor);
			}

		

		}

		// The fly-in is over: movement input is cleared so the forced rightward direction does not
		// carry on, and the player gets control.
		gameState = GState.MainGame;

		DirectionInput_Ended();

		// Goes to any GivePlayerControl method on this GameObject's components; having no receiver
		// is not an error.
		this.SendMessage("GivePlayerControl",SendMessageOptions.DontRequireReceiver);

		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().OpenFireButtonCase();

		//STAY IN MAIN GAME MOVEMENT
		if(PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame && ConquestProgress.useTouch && ConquestProgress.useDragger)
		{
			// With touch dragging, DoTouchMovement moves the ship itself, so the chunky follower
			// is stopped.
			StopCoroutine("ShipFollowTarget_Chunky");
			StartCoroutine(DoTouchMovement());
		}else{

			// Each pass moves the target by moveDirection × 8 once per step delay, and it idles
			// while the ship is frozen.
			while(true)
			{
				while(!freezeShip)
				{
		
					Vector3 pos = shipTargetPos.transform.position;
					Vector3 oldpos = pos;
					pos += (Vector3)(moveDirection*8);
			
					//LIMIT TO SCREEN ONLY IN MAIN GAME
					Vector3 tr = GameObject.Find("Screen_TR").transform.position;
					Vector3 bl = GameObject.Find("Screen_BL").transform.position;
					// Outside FlyIn, a move that would reach or cross a screen edge is undone on
					// that axis only, so sliding along an edge still works.
					if(!(gameState==GState.FlyIn))
					{
						if(pos.x >= tr.x)
						{
							pos.x = oldpos.x;
						}
						if(pos.x <= bl.x)
						{
							pos.x = oldpos.x;
						}
						if(pos.y >= tr.y)
						{
							pos.y = oldpos.y;
						}
						if(pos.y <= bl.y)
						{
							pos.y = oldpos.y;
						}
					}
					shipTargetPos.transform.position =pos;

					if(ConquestProgress.smoothMode)
					{
						// In smooth mode, a new lerp starts only when the ship is more than 2
						// units from the target.
						if(Vector3.Distance(transform.position,shipTargetPos.transform.position)>2)
						{
							StartCoroutine(ShipFollowTarget_Smooth(transform.position,shipTargetPos.transform.position,movementDelay*moveSpeedScaleFactor));
						}
					}


					yield return new WaitForSeconds(movementDelay*moveSpeedScaleFactor);
				}
				while(freezeShip)
				{
					yield return null;
				}
			}
		}
	}

	IEnumerator ShipFollowTarget_Chunky()
	{
		while(true)
		{
			while(!freezeShip)
			{
				transform.position = shipTargetPos.transform.position;
				yield return new WaitForSeconds(movementDelay*moveSpeedScaleFactor);
			}
			while(freezeShip)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Moves from source to target as elapsed time over overTime goes from 0 to 1; the loop ends
	/// once the time is up without placing the ship exactly on target, and the next lerp begins
	/// from wherever the ship is.
	/// </summary>
	public IEnumerator ShipFollowTarget_Smooth(Vector3 source, Vector3 target, float overTime)
	{

		float startTime = Time.time;
		while(Time.time < startTime + overTime)
		{
			transform.position = Vector3.Lerp(source, target, (Time.time - startTime)/overTime);
			yield return null;
		}

	}

	/// <summary>
	/// When the probe is docked and forceDocked is 1, only the probe fires; in any other probe
	/// state the basic bullet also fires; without the probe, only the basic bullet fires. The buddy
	/// ball and missiles then fire as well.
	/// </summary>
	public void FireWeapon()
	{
		firedShot = true;
		 //STANDARD WEAPON
		if(theForce && gotForce)
		{
			if(theForce.GetComponent<Probe_Base>().stateIndex == Probe_Base.StIndx.Docked)
			{
				if(forceDocked ==1)
				{
					theForce.GetComponent<Probe_Base>().FireWeapon_Docked();
				}else{
					theForce.GetComponent<Probe_Base>().FireWeapon_Docked();
					Instantiate(basicBullet,forwardMissileSpawnPoint.transform.position,basicBullet.transform.rotation);
					forwardMissileSpawnPoint.GetComponent<AudioSource>().Play();
				}
			}else{

				theForce.GetComponent<Probe_Base>().FireWeapon_Detached();
				Instantiate(basicBullet,forwardMissileSpawnPoint.transform.position,basicBullet.transform.rotation);
				forwardMissileSpawnPoint.GetComponent<AudioSource>().Play();
			}
		
		}else{
			Instantiate(basicBullet,forwardMissileSpawnPoint.transform.position,basicBullet.transform.rotation);
			forwardMissileSpawnPoint.GetComponent<AudioSource>().Play();
		}

		if(buddyBall != null)
		{
			buddyBall.GetComponent<BuddyBall_Base>().Fire();
		}



		//BIG BALLS MKII
		FireMissiles();

		// Clears allowFire for 0.1 s; FireButtonReleased checks allowFire before it calls
		// FireWeapon.
		StartCoroutine(DoFireLimiter());

	}

	/// <summary>
	/// A missile launches only after the previous one on that side is gone, since Unity treats a
	/// destroyed object as null.
	/// </summary>
	public virtual void FireMissiles()
	{
		//BIG BALLS
		if(gotMissile_Upper)
		{
			if(missileUpper==null)
			{
				LaunchMissile_Upper();
			}
		}
		if(gotMissile_Lower)
		{
			if(missileLower==null)
			{
				LaunchMissile_Lower();
			}
		}
	}

	/// <summary>
	/// Restarting the coroutine by name resets its one-second timer, so repeated calls keep the jet
	/// lit.
	/// </summary>
	public void JetOn()
	{
		StopCoroutine("DisplayJet");
		StartCoroutine("DisplayJet");
		
	}

	/// <summary>
	/// Shows the jet for one second and then hides it, unless a speed boost is still active.
	/// </summary>
	IEnumerator DisplayJet()
	{
		if(jet != null)
		{
			jet.GetComponent<SpriteRenderer>().enabled = true;
			yield return new WaitForSeconds(1);
			if(!speedBoostActive)
			{
				jet.GetComponent<SpriteRenderer>().enabled = false;
			}
		}
	}

	public void PowBarBoostStart()
	{
		StartCoroutine(DoPowBarBoostStart());
	}

	/// <summary>
	/// Turns slot 0 green at once, then after a second turns slots 1 up to the perk grade green
	/// (grade 2 fills slots 1 and 2), marks slot 0 as maxed and clears highlights without resetting
	/// token-bought slots.
	/// </summary>
	IEnumerator DoPowBarBoostStart()
	{
		if(powerBarPresent)
		{
			

			FillPowerBarSlot_Green(0);

			yield return new WaitForSeconds(1);
			StartCoroutine(PerkActivatedText("Headstart"));
	
			int pGrade = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Perks[PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Perk];

			if(pGrade >= 1)
			{
				FillPowerBarSlot_Green(1);
			}

			if(pGrade >= 2)
			{
				FillPowerBarSlot_Green(2);
			}
			if(pGrade >=3)
			
			{
			FillPowerBarSlot_Green(3);
			}

			StartCoroutine(FlashNewPowerUp(0));
			GameObject powSlot = onScreenPowerBar.transform.FindChild("PowerBar_Speed").gameObject;
			
			powSlot.GetComponent<SpriteRenderer>().sprite = powUpName_Max;
			powerUpFunctions[0] = "NULL";
			powerUpStatus[0] = PowState.Got;
			
			UpdatePowerBarColors(false);

			
		}
		yield return null;
	}

	/// <summary>
	/// Slot s covers segments 10+5s to 14+5s, so slot 2 paints 20 to 24; slots 0 to 3 keep this
	/// within the 30 segments.
	/// </summary>
	public void FillPowerBarSlot_Green(int slot)
	{
		if(powerBarPresent)
		{
		powerUpStatus[slot] = PowState.Available_NotGot;
		powBarColor[(slot*5)+10] = PBarCol.Green;
		powBarColor[(slot*5)+11] = PBarCol.Green;
		powBarColor[(slot*5)+12] = PBarCol.Green;
		powBarColor[(slot*5)+13] = PBarCol.Green;
		powBarColor[(slot*5)+14] = PBarCol.Green;
		}
	}

	public void TokenBoost()
	{
		// Doubles token value for tokenBoostDuration seconds; for example 1 becomes 2 and then
		// goes back to 1 when ReturnTokenValueToNormal halves it.
		tokenBoostMultiplier*=2;
		StartCoroutine(PerkActivatedText("Zogs x "+tokenBoostMultiplier));
		StartCoroutine("ReturnTokenValueToNormal");
	}

	IEnumerator ReturnTokenValueToNormal()
	{
		yield return new WaitForSeconds(tokenBoostDuration);
		tokenBoostMultiplier/=2;
		yield return null;
	}

	public void TokenCollected()
	{
		
		GetComponent<AudioSource>().PlayOneShot(tokenCollected_Audio);
		
		// With a multiplier of 2 each token adds 2.
		tokensCollected+=1*tokenBoostMultiplier;
		
		// Checks slots 0 to 3: slot i turns green once the count reaches (i+1) × tokensPerSlot, so
		// with tokensPerSlot 1 and two tokens, slots 0 and 1 are green. Slots already bought or
		// repeatable are left alone.
		for(int i =0; i<powerUpStatus.Length-1;i++)
		{
			if(tokensCollected >= (i+1)*tokensPerSlot && powerUpStatus[i]==PowState.Unavailable_NotGot)
			{
				FillPowerBarSlot_Green(i);
			}
		}
	}

	/// <summary>
	/// Called for each frame the button is held, which is how buttonPressTime adds up in seconds;
	/// the fire button rim shows the charge only in game.
	/// </summary>
	public virtual void FireButtonPressed()
	{
		buttonPressTime+=Time.deltaTime;

		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame)
		{
			GameObject.Find("Fire Button").GetComponent<FireButtonManager>().UpdateRim(buttonPressTime,2);
		}
	}

	IEnumerator DoFireLimiter()
	{
		allowFire = false;
		yield return new WaitForSeconds(0.1f);
		allowFire = true;
		yield return null;
	}

	public virtual void FireButtonReleased()
	{
		// Releasing fire also sets pauseExit, which ends the wait in DoPauseMenu.
		pauseExit = true;
		bool blastedShot = false;

		if(!freezeShip)
		{
			GameObject.Find("Ship_BlastBuild").GetComponent<SpriteRenderer>().enabled = false;
			// A charge past segment 5 fires the blast bullet, and blastedShot then stops a normal
			// shot on the same release.
			if(doBlastShot)
			{
				doBlastShot = false;
				Instantiate(blastBullet,forwardMissileSpawnPoint.transform.position,blastBullet.transform.rotation);
				forwardMissileSpawnPoint.GetComponent<AudioSource>().Play();
				blastedShot = true;
			}
			
			// The pointer is mapped to a slot with integer division that truncates toward zero:
			// pointer 0 gives (−7)/5 = −1, pointer 11 gives 0 (no power-up), 12 to 16 give slot 0,
			// 17 to 21 slot 1, 22 to 26 slot 2, and 27 to 29 slot 3.
			powUpSelected = (powBarPointer-7)/5;
			
			if(powUpSelected>=1)
			{
				powUpSelected--;
				// Buying a slot spends every collected token into toBank, runs the slot's method
				// by name, and then resets the bar so other green slots drop back to unaffordable.
				if(powerUpStatus[powUpSelected] == PowState.Available_NotGot)
				{
					powerUpStatus[powUpSelected] = PowState.Got;
					
					
					if(!infiniteTokens)
					{
						if(powUpSelected==4)
						{
							toBank = tokensCollected;
						}
						toBank += tokensCollected;
						tokensCollected = 0;
					}
					StartCoroutine(FlashNewPowerUp(powUpSelected));
					Invoke(powerUpFunctions[powUpSelected],0);
					
					UpdatePowerBarColors(true);
					
				}
				// A repeatable slot such as probe detach or recall runs its method without
				// spending tokens and keeps the other green slots.
				if(powerUpStatus[powUpSelected] == PowState.AdditionalFunction)
				{
					StartCoroutine(FlashNewPowerUp(powUpSelected));
					Invoke(powerUpFunctions[powUpSelected],0);
					
					UpdatePowerBarColors(false);
				}
			}else{
				if(!blastedShot)
				{
					if(allowFire)
					{
						FireWeapon();
					}
				}
			}
			blastedShot = false;
		}
		GameObject.Find("MiniBar").GetComponent<SpriteRenderer>().sprite = null;
		escalationBeep = 0;
		
		buttonPressTime = 0;
		
		if(GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().game_Phase == ConquestProgress.GPhase.InGame)
		{
			GameObject.Find("Fire Button").GetComponent<FireButtonManager>().ClearRim();
		}
	}

	/// <summary>
	/// With tokensZeroed, every Purple, Yellow or Green segment returns to Blue and every
	/// affordable slot becomes unaffordable again; without it, only the highlights are undone
	/// (Yellow to Green, Purple to Blue). White and Cyan stay in both cases, so the probe slot's
	/// Cyan segments survive a purchase.
	/// </summary>
	public void UpdatePowerBarColors(bool tokensZeroed)
	{
		for(int i = 0; i<powBarColor.Length;i++)
		{
			if(tokensZeroed)
			{
				if(powBarColor[i] == PBarCol.Purple || powBarColor[i] == PBarCol.Yellow || powBarColor[i] == PBarCol.Green)
				{
					powBarColor[i] = PBarCol.Blue;
				}
				if(powBarColor[i] == PBarCol.White_Highlighted)
				{
					powBarColor[i] = PBarCol.White;
				}
				if(powBarColor[i] == PBarCol.Cyan_Highlighted)
				{
					powBarColor[i] = PBarCol.Cyan;
				}
			}else{
				if(powBarColor[i] == PBarCol.Yellow)
				{
					powBarColor[i] = PBarCol.Green;
				}
				if(powBarColor[i] == PBarCol.Purple)
				{
					powBarColor[i] = PBarCol.Blue;
				}
				if(powBarColor[i] == PBarCol.White_Highlighted)
				{
					powBarColor[i] = PBarCol.White;
				}
				if(powBarColor[i] == PBarCol.Cyan_Highlighted)
				{
					powBarColor[i] = PBarCol.Cyan;
				}
			}

		}

		for(int j = 0;j<powerUpStatus.Length;j++)
		{
			if(tokensZeroed)
			{
				if(powerUpStatus[j] == PowState.Available_NotGot)
				{
					powerUpStatus[j] = PowState.Unavailable_NotGot;
				}
			}
		}


	}
	
	

	/// <summary>
	/// Plays the selection sound and lights the slot's flash sprite for one second.
	/// </summary>
	public IEnumerator FlashNewPowerUp(int pow)
	{
		if(powerBarPresent)
		{

		GetComponent<AudioSource>().PlayOneShot(powerUpSelected_Audio);


		powBarFlashes[pow].GetComponent<SpriteRenderer>().enabled = true;
		yield return new WaitForSeconds(1);
		powBarFlashes[pow].GetComponent<SpriteRenderer>().enabled = false;
		}
		yield return null;
	}

	public virtual void LaunchMissile_Upper()
	{
		Transform theChild = transform.FindChild("MissileUpperSpawn");
		theChild.GetComponent<AudioSource>().Play();
		missileUpper = Instantiate(missileUpper_Proto[(int)MissilesActive],theChild.transform.position,new Quaternion(0,0,0,0)) as GameObject;
	}


	public virtual void LaunchMissile_Lower()
	{
		Transform theChild = transform.FindChild("MissileLowerSpawn");
		theChild.GetComponent<AudioSource>().Play();
		if(!missile_Default)
		{
			missileLower = Instantiate(missileLower_Proto[(int)MissilesActive],theChild.transform.position,new Quaternion(0,0,0,0)) as GameObject;
		}else{
			missileLower = Instantiate(missileProto_Default,theChild.transform.position,new Quaternion(0,0,0,0)) as GameObject;
		}
	}

	public virtual void ActivateForce()
	{
		if(theForce)
		{
			theForce.GetComponent<Probe_Base>().SendCommandIssued();
		}
	}

	/// <summary>
	/// Turns slot 3 into a repeatable Recall action with Cyan segments 25 to 29; the icon is
	/// mirrored when forceDocked is not 1.
	/// </summary>
	public void ForceReadyForRecall()
	{
		//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
		powerUpFunctions[3] = "RecallForce";
		
		//THIS PERK BECOMES AVAILABLE ON THE POWER BAR
		if(powerBarPresent)
		{
		powerUpStatus[3] = PowState.AdditionalFunction;
		
		GameObject displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Probe").gameObject;
		displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Recall;
		Vector3 PSCALE = displayPerkAvailable.transform.localScale;
		PSCALE.x=1;
		if(forceDocked!=1)
		{
			PSCALE.x=-1;
		}
		displayPerkAvailable.transform.localScale = PSCALE;
		
		
		powBarColor[25] = PBarCol.Cyan;
		powBarColor[26] = PBarCol.Cyan;
		powBarColor[27] = PBarCol.Cyan;
		powBarColor[28] = PBarCol.Cyan;
		powBarColor[29] = PBarCol.Cyan;
		}
	}
	
	public virtual void RecallForce()
	{
		if(theForce)
		{
			theForce.GetComponent<Probe_Base>().RecallForce();
		}
	}
	
	/// <summary>
	/// Turns slot 3 into a repeatable Detach action that runs ActivateForce, using the same icon
	/// mirroring and Cyan segments as ForceReadyForRecall.
	/// </summary>
	public virtual void DockTheForce()
	{
		//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
		powerUpFunctions[3] = "ActivateForce";		
		
		//THIS PERK BECOMES AVAILABLE ON THE POWER BAR
		powerUpStatus[3] = PowState.AdditionalFunction;	
		
		GameObject displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Probe").gameObject;
		displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Detach;
		Vector3 PSCALE = displayPerkAvailable.transform.localScale;
		PSCALE.x=1;
		if(forceDocked!=1)
		{
			PSCALE.x=-1;
		}
		displayPerkAvailable.transform.localScale = PSCALE;
		
		
		powBarColor[25] = PBarCol.Cyan;
		powBarColor[26] = PBarCol.Cyan;
		powBarColor[27] = PBarCol.Cyan;
		powBarColor[28] = PBarCol.Cyan;
		powBarColor[29] = PBarCol.Cyan;
	}

	/// <summary>
	/// Once every two smoothed frame times, while fire has been held for more than 0.2 s, the
	/// segment at the pointer is highlighted and the pointer moves on; crossing 5, 11, 16, 21 and
	/// 26 sets off each charge stage once. Releasing the button resets the pointer, and the
	/// segments are repainted from powBarColor.
	/// </summary>
	IEnumerator PowerBar()
	{
		while(true)
		{
			while(!freezeShip)
			{
				if(buttonPressTime > 0.2f)
				{
					if(powBarColor[powBarPointer] == PBarCol.Blue)
					{
						powBarColor[powBarPointer] = PBarCol.Purple;
					}
					if(powBarColor[powBarPointer] == PBarCol.White)
					{
						powBarColor[powBarPointer] = PBarCol.White_Highlighted;
					}
					if(powBarColor[powBarPointer] == PBarCol.Green)
					{
						powBarColor[powBarPointer] = PBarCol.Yellow;
					}
					if(powBarColor[powBarPointer] == PBarCol.Cyan)
					{
						powBarColor[powBarPointer] = PBarCol.Cyan_Highlighted;
					}
					
					powBarPointer++;
					// Reaching segment 5 arms the blast shot and shows the charge sprite; the
					// later stages raise the beep pitch by 0.1 each time and move the mini-bar
					// sprite on.
					if(powBarPointer ==5 && escalationBeep==0)
					{
						escalationBeep = 1;
						GameObject.Find("Ship_BlastBuild").GetComponent<SpriteRenderer>().enabled = true;

						GameObject.Find("MiniBar").GetComponent<SpriteRenderer>().sprite = miniBar_Sprite[0];
						doBlastShot = true;

					}
					if(powBarPointer ==11 && escalationBeep==1)
					{
						powBarStartPos.GetComponent<AudioSource>().pitch = 1+(0.1f);
						powBarStartPos.GetComponent<AudioSource>().PlayOneShot(powerUpEscalated_Audio);
						escalationBeep = 2;
						GameObject.Find("MiniBar").GetComponent<SpriteRenderer>().sprite = miniBar_Sprite[1];
					}
					if(powBarPointer ==16 && escalationBeep==2)
					{
						powBarStartPos.GetComponent<AudioSource>().pitch = 1+(0.2f);
						powBarStartPos.GetComponent<AudioSource>().PlayOneShot(powerUpEscalated_Audio);

						escalationBeep = 3;
						GameObject.Find("MiniBar").GetComponent<SpriteRenderer>().sprite = miniBar_Sprite[2];
					}
					if(powBarPointer ==21 && escalationBeep==3)
					{
						powBarStartPos.GetComponent<AudioSource>().pitch = 1+(0.3f);
						powBarStartPos.GetComponent<AudioSource>().PlayOneShot(powerUpEscalated_Audio);
						
						escalationBeep = 4;
						GameObject.Find("MiniBar").GetComponent<SpriteRenderer>().sprite = miniBar_Sprite[3];
					}
					if(powBarPointer ==26 && escalationBeep==4)
					{
						powBarStartPos.GetComponent<AudioSource>().pitch = 1+(0.4f);
						powBarStartPos.GetComponent<AudioSource>().PlayOneShot(powerUpEscalated_Audio);
						
						escalationBeep = 5;
						GameObject.Find("MiniBar").GetComponent<SpriteRenderer>().sprite = miniBar_Sprite[4];
					}
					
					// The pointer stops at the last segment, so holding longer keeps selecting
					// slot 3.
					if(powBarPointer > 29)
					{
						Debug.Log("TIME IS = "+buttonPressTime);
						powBarPointer = 29;
					}
				}else{
					powBarPointer = 0;
				}

				for(int i = 0; i<powBarColor.Length;i++)
				{
					// While the pointer is 0 (button released), all highlights go back to their
					// base colours every tick.
					if(powBarPointer==0)
					{
						if(powBarColor[i] == PBarCol.Purple)
						{
							powBarColor[i] = PBarCol.Blue;
						}
						if(powBarColor[i] == PBarCol.White_Highlighted)
						{
							powBarColor[i] = PBarCol.White;
						}
						if(powBarColor[i] == PBarCol.Yellow)
						{
							powBarColor[i] = PBarCol.Green;
						}
						if(powBarColor[i] == PBarCol.Cyan_Highlighted)
						{
							powBarColor[i] = PBarCol.Cyan;
						}

					}
					if(powBarColor[i] != PBarCol.Busy)
					{
						powBarSegments[i].GetComponent<SpriteRenderer>().sprite = powBarColorSprites[(int)powBarColor[i]];
					}
				}
				yield return new WaitForSeconds(Time.smoothDeltaTime*2);
			}
			while(freezeShip)
			{
				yield return null;
			}
		}
	}

	void OnTriggerEnter2D(Collider2D col)
	{

		ShipHit(col.gameObject);
	}

	/// <summary>
	/// Only objects on the Enemies, Landscape, EnemyBullet or HexTrails layers do damage, and test
	/// mode or invulnerability ignores them. Without a shield the ship dies and drops one lost
	/// token per collected token; with a shield, the shield perk takes the hit and the blink
	/// restarts for 0.5 s.
	/// </summary>
	public virtual void ShipHit(GameObject hitObject)
	{
		if(hitObject.layer == LayerMask.NameToLayer("Enemies") 
		   || 
		   hitObject.layer == LayerMask.NameToLayer("Landscape")  
		   ||
		   hitObject.layer ==LayerMask.NameToLayer("EnemyBullet")
		   ||
		   hitObject.layer ==LayerMask.NameToLayer("HexTrails")
		   )
		{

			if(!testMode)
			{
				if(!invulnerable)
				{
					if(!shielded)
					{
						DisableAndMakeInvisible();
						Instantiate(explosion,this.gameObject.transform.position,this.explosion.transform.rotation);
						
						for(int i = 0; i < tokensCollected; i++)
						{
							Instantiate(zog_Lost,transform.position,zog_Lost.transform.rotation);
						}
						
						GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().BeginPlayerDeathSequence();
					}else{
						GameObject.Find("Perk").GetComponent<Perk_Shield>().ShipHit();
						StopCoroutine("ShipShielded");
						StartCoroutine("ShipShielded",5);
					}
				}
			}
		}
	}



	

	/// <summary>
	/// Each cycle hides the sprite for 0.05 s and then shows it for 0.05 s, so 15 cycles last 1.5
	/// s, and the ship stays invulnerable the whole time.
	/// </summary>
	IEnumerator ShipShielded(int cycles)
	{
		invulnerable = true;

			for(int i = 0; i < cycles; i++)
			{
				GetComponent<SpriteRenderer>().enabled = false;
				yield return new WaitForSeconds(0.05f);
				GetComponent<SpriteRenderer>().enabled = true;
				yield return new WaitForSeconds(0.05f);
			}

		invulnerable = false;
		yield return null;
	}
	

	/// <summary>
	/// The perk upgrades chain through powerUpFunctions: with grade 2, AddPerk_1 leaves 1 and
	/// queues AddPerk_2, which leaves 0 and shows Max. While levels remain, the slot goes back to
	/// unaffordable and must be refilled with tokens.
	/// </summary>
	void AddPerk_1()
	{
		
		
		GameObject displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Speed").gameObject;
		
		perksAvailable--;
		
		if(perksAvailable >0)
		{
			displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUp_Perks[perksAvailable];
			//WHAT HAPPENS WHEN THIS POWERUP IS COLLECTED
			powerUpFunctions[0] = "AddPerk_2";
			
			powerUpStatus[0] = PowState.Unavailable_NotGot;
		}else{
			displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Max;
			powerUpFunctions[0] = "NULL";
			powerUpStatus[0] = PowState.Got;
		}

		if(perk != null)
		{
			perk.GetComponent<Perk_Base>().AddPerk_Level_1();
		}
		
	}
	
	void AddPerk_2()
	{
		
		GameObject displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Speed").gameObject;
		perksAvailable--;
		
		if(perksAvailable >0)
		{
			displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUp_Perks[perksAvailable];
			powerUpFunctions[0] = "AddPerk_3";
			
			powerUpStatus[0] = PowState.Unavailable_NotGot;
		}else{
			displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Max;
			powerUpFunctions[0] = "NULL";
			powerUpStatus[0] = PowState.Got;
		}

		if(perk != null)
		{
			perk.GetComponent<Perk_Base>().AddPerk_Level_2();
		}
	}

	

	/// <summary>
	/// The last step in the chain: it shows Max without counting down perksAvailable.
	/// </summary>
	void AddPerk_3()
	{
		GameObject displayPerkAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Speed").gameObject;
		displayPerkAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Max;
		powerUpFunctions[0] = "NULL";
		powerUpStatus[0] = PowState.Got;

		if(perk != null)
		{
			perk.GetComponent<Perk_Base>().AddPerk_Level_3();
		}
	}


	/// <summary>
	/// Missile level 1 gives the lower missile, level 2 adds the upper one, and level 3 also sets
	/// the Plus flag. No missile type, the default missile or the tutorial forces level 1, and the
	/// slot is then maxed.
	/// </summary>
	void AddMissiles()
	{
		//WE HAVE THE SAME LEVEL MISSILES AS WE DID FROM SWAP CALLING
		MissilesActive = (Missiles)PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Missile;

		if(MissilesActive == Missiles.None)
		{
			missile_Default = true;
		}

		GameObject displayMissileAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Missile").gameObject;
		int theLevel = missile_Default ? 1 : PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Missiles[PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_Missile];
		if(tutorial)
		{
			theLevel = 1;
		}

		if(missile_Default)
		{
			theLevel = 1;
		}

		switch(theLevel)
		{
			case 1:
				gotMissile_Lower = true;
				break;
			case 2:
				gotMissile_Lower = true;
				gotMissile_Upper = true;
				break;
			case 3:
				gotMissile_Lower = true;
				gotMissile_Upper = true;
				gotMissile_Plus = true;
				break;
		}

		displayMissileAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Max;
		powerUpFunctions[1] = "NULL";
		powerUpStatus[1] = PowState.Got;

		
	}

	/// <summary>
	/// Level 1, 2 or 3 picks which buddy ball upgrade to apply; the default ball or the tutorial
	/// forces level 1, and the slot is then maxed.
	/// </summary>
	void AddBuddyBalls()
	{
		//WE HAVE THE SAME LEVEL BUDDY BALLS AS WE DID FROM SWAP CALLING
		GameObject displayBBAvailable = onScreenPowerBar.transform.FindChild("PowerBar_Buddy").gameObject;

		int theLevel = bball_Default ? 1 : PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_BBalls[PROGRESS_PERMANENT.GetComponent<ConquestProgress>().weap_BBall];
		if(tutorial)
		{
			theLevel = 1;
		}

		if(bball_Default)
		{
			theLevel = 1;
		}

		switch(theLevel)
		{
		case 1:
			buddyBall.GetComponent<BuddyBall_Base>().AddBuddyBall_1();
			break;
		case 2:
			buddyBall.GetComponent<BuddyBall_Base>().AddBuddyBall_2();
			break;
		case 3:
			buddyBall.GetComponent<BuddyBall_Base>().AddBuddyBall_Plus();
			break;
	}

		displayBBAvailable.GetComponent<SpriteRenderer>().sprite = powUpName_Max;
		powerUpFunctions[2] = "NULL";
		powerUpStatus[2] = PowState.Got;

		

	}

	void AddProbe()
	{
		// From now on FireWeapon also goes through the probe.
		gotForce = true;
	}

	IEnumerator Test_AddUpgrades()
	{
		yield return new WaitForSeconds(3);

		this.AddBuddyBalls();
		this.AddProbe();
		yield return null;
	}

	/// <summary>
	/// The text appears on the panel away from the ship: lower when the ship is above local y 0,
	/// upper otherwise. It steps through textFadeColors every 0.2 s, so five colours last one
	/// second, and is then cleared.
	/// </summary>
	public IEnumerator PerkActivatedText(string pText)
	{
	
		GameObject back;
		GameObject text;

		if(transform.localPosition.y > 0)
		{
			back = GameObject.Find("PerkTextBack_lower");
			text = GameObject.Find("Text_PerkActivated_lower");
		}else{
			back = GameObject.Find("PerkTextBack_upper");
			text = GameObject.Find("Text_PerkActivated_upper");
		}

		int tx_col = 0;

		if(back!= null && text!=null)
		{
			back.GetComponent<UnityEngine.UI.Image>().enabled = true;

			text.GetComponent<UnityEngine.UI.Text>().text = pText;
			while(tx_col<textFadeColors.Length)
			{
				text.GetComponent<UnityEngine.UI.Text>().color  = textFadeColors[tx_col];
				tx_col++;
				yield return new WaitForSeconds(0.2f); 
			}

			text.GetComponent<UnityEngine.UI.Text>().text = "";
			back.GetComponent<UnityEngine.UI.Image>().enabled = false;
		}
		yield return null;

	}


	

	

	public GameObject lollipop;

	/// <summary>
	/// Closes the fire button and the dragger, removes the jet and blast sprite, hides the ship and
	/// turns off its collider, freezes all movement loops, and hides the probe, buddy ball and
	/// shield.
	/// </summary>
	public void DisableAndMakeInvisible()
	{

		GameObject.Find("Fire Button").GetComponent<FireButtonManager>().CloseFireButtonCase();
		if(ConquestProgress.useDragger)
		{
			lollipop.GetComponent<Lollipop_Controls>().DraggerOff();
		}
		 StopCoroutine("DisplayJet");
		Destroy(jet);
		Destroy(gameObject.transform.FindChild("Ship_BlastBuild").gameObject);
		
		this.gameObject.GetComponent<SpriteRenderer>().enabled = false;
		this.gameObject.GetComponent<BoxCollider2D>().enabled = false;

		freezeShip = true;
		if(theForce!=null)
		{
			theForce.GetComponent<SpriteRenderer>().enabled = false;
			theForce.GetComponent<BoxCollider2D>().enabled = false;
			
		}
		if(buddyBall!= null)
		{
			buddyBall.GetComponent<BuddyBall_Base>().DisableElements();
		}
		if(shielded)
		{
			GameObject.Find("Perk").GetComponent<Perk_Shield>().DisableElements();
		}
		
	}

	/// <summary>
	/// Waits one frame and then grants upgrades by w_Extras[0]: 1 gives missiles, 2 also gives
	/// buddy balls, and 3 also gives the probe.
	/// </summary>
	IEnumerator DoShipUpgradeCheck()
	{
		yield return 0;
		int ret;
		ret = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().w_Extras[0];
		switch(ret)
		{
			case 1:
				AddMissiles();
			break;

			case 2:
				AddMissiles();
				AddBuddyBalls();
			break;

			case 3:
				AddMissiles();
				AddBuddyBalls();
				AddProbe();
			break;
			default:
			break;
		}

		yield return null;
	}


	public void Cheat_ButtonPressed()
	{
		GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().BeginEndLevelSequence();
	}


	public Vector3 oldPos;
	public GameObject screen_BL;
	public GameObject screen_TR;
	public bool inWater;

	public bool firedShot;

	bool allowFire = true;
	public bool allowBanking=true;
	public IEnumerator DoTouchMovement()
	{
		yield return 0;
		shipCam = transform.parent.FindChild("Main Camera").GetComponent<Camera>();
		// The dragger maps to the ship through a fixed offset and a 1.5× scale measured from
		// screen_BL, so small drags cover the whole play area.
		Vector2 offset = new Vector2(72,16);

		float step = 3;
		float mFactor = 1.5f;
		
		// The ship's position is turned back into a dragger position (distance from screen_BL
		// divided by 1.5, minus the offset) so the ship does not jump when dragging begins.
		Vector3 shPos = transform.position;
		Vector2 df;
		df.x = (transform.position.x - screen_BL.transform.position.x);
		df.y = (transform.position.y - screen_BL.transform.position.y);

		df/=mFactor;
		shPos.x = screen_BL.transform.position.x + df.x;
		shPos.y = screen_BL.transform.position.y + df.y;
		shPos-= (Vector3)offset;
		lollipop.transform.position = shipCam.WorldToScreenPoint(shPos);
		lollipop.GetComponent<Lollipop_Controls>().DraggerOn();

		// Steps come every 0.03 s in smooth mode and every 0.09 s in chunky mode, before
		// moveSpeedScaleFactor is applied.
		movementDelay =0.03f;
		if(!ConquestProgress.smoothMode)
		{
			movementDelay*=3;
		}

		while(true)
		{
			while(!freezeShip)
			{

				Vector3 oldpos = transform.position;
				Vector3 mousePos = lollipop.transform.position;

				

			
				// Maps the dragger forward: if the world position plus offset is 40 units right of
				// screen_BL, the ship aims 60 units right of it, clamped to the screen corners.
				Vector3 newPos = shipCam.ScreenToWorldPoint(mousePos);
				newPos.z = 0;
				newPos+= (Vector3)offset;
				Vector2 diff;
				diff.x = (newPos.x - screen_BL.transform.position.x);
				diff.y = (newPos.y - screen_BL.transform.position.y);

				diff *=mFactor;

				
				newPos.x = screen_BL.transform.position.x + diff.x;
				newPos.y = screen_BL.transform.position.y + diff.y;


					if(newPos.x >= screen_TR.transform.position.x )
					{
						newPos.x = screen_TR.transform.position.x;
					}
					if(newPos.x <= screen_BL.transform.position.x)
					{
						newPos.x = screen_BL.transform.position.x;
					}
					if(newPos.y >= screen_TR.transform.position.y)
					{
						newPos.y = screen_TR.transform.position.y;
					}
					if(newPos.y <= screen_BL.transform.position.y)
					{
						newPos.y = screen_BL.transform.position.y;
					}

				if(ConquestProgress.smoothMode)
				{
					// Smooth mode moves at most 3 units per step.
					transform.position = Vector3.MoveTowards(transform.position,newPos,step);
				}else{
					// Chunky mode moves one 8-unit grid step per axis, and only when the target is
					// more than 8 units away on that axis.
					Vector3 addPos = new Vector3(0,0,0);
					if(transform.position.x -newPos.x>8)
					{
						addPos.x = -8;
					}
					if(transform.position.x -newPos.x<-8)
					{
						addPos.x = 8;
					}

					if(transform.position.y -newPos.y>8)
					{
						addPos.y = -8;
					}
					if(transform.position.y -newPos.y<-8)
					{
						addPos.y = 8;
					}

					transform.localPosition+=addPos;
				}

				if(newPos.x > oldpos.x)
				{
					JetOn();
				}
					

				yield return new WaitForSeconds(movementDelay*moveSpeedScaleFactor);
					
			}
			while(freezeShip)
			{
				yield return null;
			}
		}

	}
	
	
	public virtual void Pause_ButtonPressed()
	{
	}

	public bool pauseExit;
	/// <summary>
	/// Shows the pause menu, freezes the ship and sets timeScale to 0, then waits frame by frame
	/// until FireButtonReleased sets pauseExit, and restores everything after that.
	/// </summary>
	IEnumerator DoPauseMenu()
	{
		this.gameState = GState.Paused;
		GameObject.Find("PauseMenu").GetComponent<CanvasGroup>().alpha = 1;
		this.freezeShip = true;
		Time.timeScale = 0;
		pauseExit = false;
		while(!pauseExit)
		{
			yield return null;
		}
		GameObject.Find("PauseMenu").GetComponent<CanvasGroup>().alpha = 0;
		this.freezeShip = false;
		Time.timeScale = 1;
		this.gameState = GState.MainGame;
	}



}
