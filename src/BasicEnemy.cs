/*
 * Runs a 2D scripted enemy from spawn to death. Initialization hides the enemy and turns off its
 * collider until it is triggered by camera distance, a timer or a call from another enemy.
 * Triggering starts parallel coroutines for table-driven movement, sprite animation, timed firing,
 * follower spawning and movement audio, all coordinated through stateIndex. Movement steps a
 * separate target object through movePatternTable, and the sprite either snaps to it or lerps
 * toward it. Hits from EnemyHit reduce health, flash the sprite and end in DeathSequence, while
 * off-screen checks remove the enemy quietly with DiscreteDestroy.
 */
using UnityEngine;
using System.Collections;

public class BasicEnemy : Enemy_Base
{
	[Space(8)]
	[Header("Basic Setup")]
    public bool									canBeStrippedForDifficulty			=	true;
	
	[Space(8)]
    [Header("Health")]
    public int 									health								=	1;
    /// <summary>
    /// Units moved per movement step. Each table vector is multiplied by it, so with the default of
    /// 8 a Right entry moves 8 units per step.
    /// </summary>
    public int 									movementMultiplier					=	8;
    /// <summary>
    /// Seconds between movement steps, before division by Global_Vars.objectMoveModifier. It is
    /// also the default animation frame time.
    /// </summary>
    public float 								movementDelay                       =   0.05f;
	public GameObject 							PROGRESS_PERMANENT;
	
	[Space(8)]
	[Header("Kill Borders")]
	public float								offScreenKillLeft					=	-64.0f;
	public float								offScreenKillRight					=	64.0f;
	public float								offScreenKillTop					=	64.0f;
	public float								offScreenKillBottom					=	-64.0f;
	/// <summary>
	/// Starts DoOffScreenDeathCheck, which removes an enemy that hasn't entered the play area 2
	/// seconds after being triggered.
	/// </summary>
	public bool									checkReachedPlayArea				=	true;
	/// <summary>
	/// Landscape contact kills the enemy only while this is true. A positive startsInLandscape
	/// clears it for that many seconds after triggering.
	/// </summary>
	public bool									destroyedByLandscape;
	public bool 								indestructible;
	public float								startsInLandscape;

	[Space(8)]
	[Header("Triggers")]
	public bool									invisibleUntilTriggered				=	true;
    /// <summary>
    /// When true, Update triggers the enemy once the camera group's x reaches spawn x plus
    /// triggerDist. When false, a positive triggerTime starts a timer instead.
    /// </summary>
    public bool                                 triggeredByDistance                 =   true;
	/// <summary>
	/// Follower i is triggered followGapInSeconds * (i + 1) seconds after its initialization.
	/// </summary>
	public float								followGapInSeconds					=	2.0f;
	public bool									followersInheritAudio				=	true;
	public bool									allowFiring							=	true;
	public bool									fireFromStart						=	true;
	/// <summary>
	/// Seconds between shots, or the upper bound of the gap when randomFireFrequencyMin is set.
	/// Zero turns off timed firing. ModifyForDifficulty shrinks it.
	/// </summary>
	public float								fireFrequency						=	1.0f;
	
	[Space(8)]
	[Header("Movement")]
	Vector3[]                                   movePatternTableVectorValues;
    /// <summary>
    /// Script of moves, consumed one entry per movement step. A direction followed by x_n is held
    /// for n steps. Trigger followed by x_n starts the coroutine M_Trigger_n.
    /// </summary>
    public MoveOpts[]                           movePatternTable;

    public int                                  startAt;
    public bool                                 allowRandomStart;
    /// <summary>
    /// Index the table returns to after running past its end.
    /// </summary>
    public int                                  loopBackTo;
	public int									movementTableIndex;
	/// <summary>
	/// Steps left in a held move. While it is nonzero, movementTableIndex still points at the held
	/// direction.
	/// </summary>
	int											repeatMoveCounter;
	Vector3										repeatMoveVector;
	public GameObject							rp;
	public bool									forceSmooth;

    /// <summary>
    /// Each value doubles as an index into movePatternTableVectorValues, so the numbering must stay
    /// in step with that table.
    /// </summary>
    public enum                                 MoveOpts
    {
        Static = 0, Up = 1, UpRight = 2, Right = 3, DownRight = 4, Down = 5, DownLeft = 6, Left = 7, UpLeft = 8, x_1 = 9, x_2 = 10, x_3 = 11, x_4 = 12, 
        x_5 = 13, x_6 = 14, x_7 = 15, x_8 = 16, x_9 = 17, x_10 = 18, x_11 = 19, x_12 = 20, x_13 = 21, x_14 = 22, x_15 = 23, x_16 = 24, x_17 = 25, 
        x_18 = 26, x_19 = 27, x_20 = 28, Trigger = 29
    }
    /// <summary>
    /// Lifecycle stage; Update, firing, hits and the off-screen check all branch on it. The usual
    /// path is WaitingToTrigger, then Triggered at the end of TriggerSequence, then EnteredPlayArea
    /// in Update, then Dying. WaitingForPlayerProximity comes in between when a proximity distance
    /// is set.
    /// </summary>
    public enum                                 StIndx
    {
        WaitingToTrigger = 0, Triggered = 1, WaitingForPlayerProximity = 2, TriggeredButNotActive = 3, EnteredPlayArea = 4, Dying = 5
    }
	
	[Space(8)]
	[Header("Animation")]
	public bool									noAnimation;
    public Sprite[]                             animFrame;
    public Sprite[]                             animAltFrame;
	/// <summary>
	/// When non-empty, DoLoopingAnimation runs in place of the direction-based DoAnimation.
	/// </summary>
	public Sprite[]								loopingSequence;
	public int									loopBackToFrame;
	public int									loopAnimCounter;
	public int 									matchFrame;
	public bool									allowRandomFrameStart;
	
	public float								animAltFrameRate;
	public float								randomAnimAltFrameRateMin;
	/// <summary>
	/// While the renderer shows this sprite, animation and fire frames don't replace it;
	/// UseSpriteOrStoreIt only records the new frame.
	/// </summary>
	public Sprite								flashFrame;
	int											altFrameCounter;
	/// <summary>
	/// The most recent animation frame, kept even while the flash frame blocks it from showing.
	/// </summary>
	Sprite										storedFrame;
	public Sprite								firingFrame;
	/// <summary>
	/// Guards FlashFrame so a hit during a flash doesn't start a second flash, which would store
	/// the flash material as the original.
	/// </summary>
	bool										inFlashFrame;
	
	public Material								flashMat;
	
	[Space(8)]
	[Header("Movement speed")]
	public bool									childSoNoMovement;
	public Vector3								moveVector;
	/// <summary>
	/// A target object created on trigger and parented to this enemy's parent, not to the enemy. It
	/// has to be destroyed alongside the enemy, as DoDeathSequence and DiscreteDestroy do.
	/// </summary>
	public GameObject 							enemyTargetPos;
	
	/// <summary>
	/// Camera x at which a distance-triggered enemy activates. It is fixed at initialization as
	/// spawn x plus triggerDist.
	/// </summary>
	float 										triggerX;
	public float								triggerTime;
	public float								triggerDist;
	/// <summary>
	/// Distance to the Ship object that must be reached before the trigger sequence runs. Zero runs
	/// it at once.
	/// </summary>
	public float								triggeredByProximity;
	
	/// <summary>
	/// Stays true until one frame after the collider is enabled. During that window a WaterZone
	/// contact swaps in the water material.
	/// </summary>
	public bool                                 justSpawned = true;
	public bool                                 triggered;
	/// <summary>
	/// Other enemies triggered when this one's sequence starts; null entries are skipped.
	/// </summary>
	public GameObject[]                         triggerWave;
	public bool                                 stopMovement;
	
	[Space(8)]
	[Header("Followers")]
	public int									followers;
	public GameObject[]							followerProto;
	public Sprite								follower_AltSprite;
	public Sprite								follower_AltFlashFrame;
	public int									minYOffset_Chars;
	public int									maxYOffset_Chars;
	public int									minXOffset_Chars;
	public int									maxXOffset_Chars;
	public float								movementDelayVariance;
	public bool									followersCanBeStripped;
	/// <summary>
	/// Set on self-clones so that they skip ModifyForDifficulty.
	/// </summary>
	public bool									isFollower;
	
	[Space(8)]
	[Header("Explosions & guns")]
	public float								deathDelay;
	
	public GameObject 							explosion;
	public GameObject 							impact;
	
	public GameObject[]							gunPos;
	public GameObject[]							bulletType;
	public GameObject[]							fireBlastType;
	/// <summary>
	/// Lower bound of a random firing gap whose upper bound is fireFrequency. Zero means a fixed
	/// gap.
	/// </summary>
	public float								randomFireFrequencyMin;
	
	/// <summary>
	/// Table indices that fire every gun once when movement reaches them. fireFrameUsed limits each
	/// entry to one shot per pass through the table.
	/// </summary>
	public int[]								fireOnMovementFrame;
	bool[]										fireFrameUsed;
	/// <summary>
	/// Fires one gun per shot, cycling through gunPos, instead of all guns at once.
	/// </summary>
	public bool 								fireSequential;
	int											fireSequenceCounter;
	public bool 								makeBulletChild;
	public bool                                 singleShot;
	/// <summary>
	/// Together with singleShot, the enemy mirrors the fired object's material and dies once that
	/// object is gone.
	/// </summary>
	public bool                                 singleShot_DeathOnChildDeath;
	public bool                                 explodeChildrenOnDeath;

	/// <summary>
	/// The gun position object this enemy was fired from. It is set when another enemy's shot is
	/// itself a BasicEnemy.
	/// </summary>
	public GameObject							spawnedFrom;
    [Space(8)]
    [Header("Tokens")]
    public GameObject 							powerUp;
    /// <summary>
    /// A drop happens on one in this many deaths; zero never drops.
    /// </summary>
    public int 									powerUpDepositChance;

    public StIndx                               stateIndex;
    public GameObject                           camMover;
    public bool                                 testSmooth;

	[Space(8)]
	[Header("Audio")]
	public AudioClip							audio_MoveSound;
	/// <summary>
	/// Zero loops the move clip on the AudioSource, -1 plays it once, and any other value replays
	/// it with this many seconds between starts.
	/// </summary>
	public float								moveSoundLoopGap;
	public AudioClip							audio_Fire;
	
    // Use this for initialization

    public virtual void Start()
    {
        // DoInitialization has no waits, so all of its setup finishes within this StartCoroutine
        // call.
        StartCoroutine(DoInitialization());
    }

    /// <summary>
    /// Setup order matters. Difficulty stripping and scaling come first, then the move table,
    /// hiding, disabling the collider and resetting state. The trigger paths come last, because an
    /// immediate TriggerEnemy needs the table, the start index and fireFrameUsed already in place.
    /// </summary>
    IEnumerator DoInitialization()
    {
        flashMat = Resources.Load("Flash", typeof(Material)) as Material;

        PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
        // Example: with difficultyModifier 3, only rolls above 5 remove the enemy, so a higher
        // modifier keeps more enemies.
        if (canBeStrippedForDifficulty)
        {
            int rand = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, 10);
            if (rand > PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier +2)
            {
                Destroy(gameObject);
            }
        }
        
		if (!isFollower)
        {
            ModifyForDifficulty();
        }
        
		camMover = GameObject.Find("CameraMoveGroup");
		triggerX = gameObject.transform.position.x + triggerDist;
	
		//////////////////// DEFINE VECTOR VALUES ////////////////////
		movePatternTableVectorValues	=	new Vector3[30];
        movePatternTableVectorValues[0] = new Vector3(0.0f, 0.0f, 0.0f);        //    Static
        movePatternTableVectorValues[1] = new Vector3(0.0f, 1.0f, 1.0f);        //    Up           N
        movePatternTableVectorValues[2] = new Vector3(1.0f, 1.0f, 2.0f);        //    UpRight      NE
        movePatternTableVectorValues[3] = new Vector3(1.0f, 0.0f, 3.0f);        //    Right        E
        movePatternTableVectorValues[4] = new Vector3(1.0f, -1.0f, 4.0f);       //    DownRight    SE
        movePatternTableVectorValues[5] = new Vector3(0.0f, -1.0f, 5.0f);       //    Down         S
        movePatternTableVectorValues[6] = new Vector3(-1.0f, -1.0f, 6.0f);      //    DownLeft     SW
        movePatternTableVectorValues[7] = new Vector3(-1.0f, 0.0f, 7.0f);       //    Left         W
        movePatternTableVectorValues[8] = new Vector3(-1.0f, 1.0f, 8.0f);       //    UpLeft       NW
		
        // x_1 to x_20 store only their repeat count, in x.
        movePatternTableVectorValues[9] = new Vector3(1.0f,     0.0f,   0.0f);
        movePatternTableVectorValues[10] = new Vector3(2.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[11] = new Vector3(3.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[12] = new Vector3(4.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[13] = new Vector3(5.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[14] = new Vector3(6.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[15] = new Vector3(7.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[16] = new Vector3(8.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[17] = new Vector3(9.0f,    0.0f,   0.0f);
        movePatternTableVectorValues[18] = new Vector3(10.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[19] = new Vector3(11.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[20] = new Vector3(12.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[21] = new Vector3(13.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[22] = new Vector3(14.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[23] = new Vector3(15.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[24] = new Vector3(16.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[25] = new Vector3(17.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[26] = new Vector3(18.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[27] = new Vector3(19.0f,   0.0f,   0.0f);
        movePatternTableVectorValues[28] = new Vector3(20.0f,   0.0f,   0.0f);
		
        movePatternTableVectorValues[29] = new Vector3(99.0f,   0.0f,   0.0f);  //	TRIGGER
		//////////////////// DEFINE VECTOR VALUES ////////////////////
	
		if (invisibleUntilTriggered)
		{
			if(GetComponent<SpriteRenderer>())
            {
                gameObject.GetComponent<SpriteRenderer>().enabled = false;
            }
			
			// Child renderers are hidden as well, so multi-part enemies stay invisible until
			// triggered.
			if (transform.childCount > 0)
			{
				SpriteRenderer[] sections;
			   	sections = GetComponentsInChildren<SpriteRenderer>();
				foreach (SpriteRenderer sr in sections)
    			{
        			sr.enabled = false;
    			}
			}
		}
		
		// The collider stays off until DoTriggerEnemy, so a dormant enemy can't be hit.
		GetComponent<BoxCollider2D>().enabled	=	false;
		
		stateIndex								=	StIndx.WaitingToTrigger;
		
		if (checkReachedPlayArea)
		{
			StartCoroutine(DoOffScreenDeathCheck());
		}
		
		// A random start is drawn only among plain moves (values 0 to 8), because x_n and Trigger
		// entries are read as modifiers of the entry around them.
		if (allowRandomStart)
		{
			int rand;
			do
			{
				rand							=	UnityEngine.Random.Range(0, movePatternTable.Length);
			}
			while ((int)movePatternTable[rand] > 8);						// can't start at a repeat
			movementTableIndex					=	rand;
		}
		else
		{
			movementTableIndex					=	startAt;
		}														
		
		storedFrame 							= 	gameObject.GetComponent<SpriteRenderer>().sprite;	
		// One flag per fire frame. AdvanceMovementTableIndex clears the flags when the table
		// wraps.
		fireFrameUsed							=	new bool[fireOnMovementFrame.Length];
		
		AdditionalSetup();
		
		// Timed triggering applies only when distance triggering is off. Followers take this path
		// because SpawnFollowers sets triggeredByDistance to false and sets triggerTime.
		if (!triggeredByDistance && triggerTime > 0)
		{
			StartCoroutine(TriggeredAfterTime());
		}
		
		// A zero trigger distance triggers at once instead of waiting for Update's camera check.
		if ( triggeredByDistance && triggerDist == 0)
		{
			TriggerEnemy();
		}
		yield break;
	}
	
	/// <summary>
	/// Shortens firing gaps and raises health with difficulty. Example: difficultyModifier 3 gives
	/// diff 4. With fireFrequency_Modifier 0.5, div is 0.05 and modifier is 0.8, so a 1 s gap
	/// becomes 0.8 s. With health_Modifier 0.5, the modifier is 0.2 and health 10 becomes 12.
	/// </summary>
	void ModifyForDifficulty()
	{
		int diff				=	PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier;
		diff++;
		float fireFrequency_Modifier			=	PROGRESS_PERMANENT.GetComponent<ConquestProgress>().fireFrequency_Modifier;
		
		
		float div				=	(1.0f - fireFrequency_Modifier) / 10.0f ;
		float modifier			=	1.0f - (div * diff);
		
		fireFrequency			=	fireFrequency * modifier;
		randomFireFrequencyMin	=	randomFireFrequencyMin * modifier;
		
		
		if (health > 1)
		{
			float health_Modifier	=	PROGRESS_PERMANENT.GetComponent<ConquestProgress>().health_Modifier;
			
			div						=	 health_Modifier / 10.0f ;
			modifier				=	div  * diff;
			
			// The bonus is truncated to int, so a small health may gain nothing: health 3 with
			// modifier 0.2 adds (int)0.6, which is 0.
			health					=	 health +  (int)(health * modifier);
		}
	}
	
	/// <summary>
	/// Hook called near the end of initialization, before any trigger path starts.
	/// </summary>
	public virtual void 		AdditionalSetup()
	{

    }
	
    // Update is called once per frame

    public virtual   void       Update ()
    {
		// The play area is a 256 by 192 box centred on the camera group. The borders are
		// recomputed every frame as the camera moves.
		float borderLeft		=	camMover.transform.position.x - 128.0f;
		float borderRight		=	camMover.transform.position.x + 128.0f;
		float borderTop			=	camMover.transform.position.y + 96.0f;
		float borderBottom		=	camMover.transform.position.y - 96.0f;
		
        if (!triggered && triggeredByDistance)
        {
            // Both sides are truncated to int before comparing. TriggerEnemy sets triggered at
            // once, so this fires only once.
            if ((int)camMover.transform.position.x >= (int)triggerX)
            {
                TriggerEnemy();
            }
        }

		Vector3 pos					=	transform.position;
		// Only a Triggered enemy inside the box is promoted. Firing and hit handling wait for
		// EnteredPlayArea.
		if (stateIndex == StIndx.Triggered
		    && pos.x < borderRight 
		    && pos.x > borderLeft
		    && pos.y < borderTop
		    &&  pos.y > borderBottom)
		{
			stateIndex 				= 	StIndx.EnteredPlayArea;
		}
		
		// The kill margins apply only after entry, so enemies that spawn off screen aren't removed
		// before they arrive.
		if (stateIndex == StIndx.EnteredPlayArea 
		    && camMover.GetComponent<CameraMover>().IsOffScreen(gameObject, offScreenKillLeft, offScreenKillRight, offScreenKillTop, offScreenKillBottom))
		{
		    DiscreteDestroy();
		}
		
		// Spawns one bullet per gun when movementTableIndex reaches a listed entry. bulletType is
		// read at every gunPos index.
		if (fireOnMovementFrame.Length > 0)
		{
			for (int i = 0; i < fireOnMovementFrame.Length; i++)
			{
				if (movementTableIndex == fireOnMovementFrame[i]
					&& fireFrameUsed[i] == false)
				{
					fireFrameUsed[i]	=	true;
					for (int w = 0; w < gunPos.Length; w++)
					{
						GameObject g	=	Instantiate(bulletType[w], gunPos[w].transform.position, bulletType[w].transform.rotation) as GameObject;
						if (makeBulletChild)
						{
							g.transform.parent	=	transform;
						}
					}
				}
			}
		}
    }
	
	/// <summary>
	/// Sets triggered at once, so Update's distance check stops calling this, then runs the staged
	/// reveal.
	/// </summary>
	public override void TriggerEnemy()
	{
        triggered		=	true;
		StartCoroutine(DoTriggerEnemy());
	}

    /// <summary>
    /// Enables the collider, then waits one frame before clearing justSpawned so a WaterZone
    /// overlap can reach EnemyHit first. It waits one more frame before showing the sprites.
    /// </summary>
    public virtual IEnumerator DoTriggerEnemy()
    {
        GetComponent<BoxCollider2D>().enabled = true;
        yield return 0;
        justSpawned = false;
        yield return 0;
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        if (transform.childCount > 0)
        {
            SpriteRenderer[] sections;
            sections = GetComponentsInChildren<SpriteRenderer>();
            foreach (SpriteRenderer sr in sections)
            {
                sr.enabled = true;
            }
        }
            if (triggeredByProximity == 0)
            {
                TriggerSequence();
            }
            else
            {
                StartCoroutine(WaitForProximity());
            }

        
    }
	
	/// <summary>
	/// Polls the distance to the Ship object every frame. The state stays
	/// WaitingForPlayerProximity, which also holds DoOffScreenDeathCheck until TriggerSequence sets
	/// Triggered.
	/// </summary>
	public IEnumerator WaitForProximity()
	{
		stateIndex			=	StIndx.WaitingForPlayerProximity;
		
		GameObject target	=	GameObject.Find("Ship");
		
		float dist			=	999;
		while ( dist > triggeredByProximity)
		{
			dist			=	Vector3.Distance(transform.position, target.transform.position);
		
			yield return null;
		}
		TriggerSequence();
	}
	
	/// <summary>
	/// Starts every running behaviour of an active enemy. Movement, animation and firing are
	/// started by name, which StopCoroutine(string) needs in order to stop them. stateIndex becomes
	/// Triggered only after all of them have started.
	/// </summary>
	public void TriggerSequence()
	{
		if (followers > 0)
		{
			StartCoroutine(SpawnFollowers(transform.position));
		}
		
		if (triggerWave.Length > 0)
		{
			for (int i = 0; i < triggerWave.Length; i++)
			{
				if (triggerWave[i])
				{
			        triggerWave[i].GetComponent<BasicEnemy>().TriggerEnemy();
				}
			}
		}
		
		if (!childSoNoMovement)
		{					
			StartCoroutine("DoTargetPositionMovement");
		}

        if (!noAnimation)
        {
            if (loopingSequence.Length == 0)
            {
                StartCoroutine("DoAnimation");
            }
        	else
        	{
        		StartCoroutine("DoLoopingAnimation");
        	}
        }

        if (fireFrequency != 0 && fireFromStart)
        {
        	StartCoroutine("EnemyFiring");
        }
		
		// The enemy ignores landscape for startsInLandscape seconds, after which
		// DoMakeDestructible turns landscape death back on.
		if (startsInLandscape > 0)
		{
			destroyedByLandscape		=	false;
			
			StartCoroutine(DoMakeDestructible(startsInLandscape));
		}
		
		// audio
		if (audio_MoveSound != null)
		{
			if (moveSoundLoopGap == 0)
			{
				GetComponent<AudioSource>().loop	=	true;
				GetComponent<AudioSource>().clip	=	audio_MoveSound;
				GetComponent<AudioSource>().Play();
			}
			else
			{
				if (moveSoundLoopGap == -1)
				{
					GetComponent<AudioSource>().PlayOneShot(audio_MoveSound);
				}
				else
				{
					StartCoroutine(DoLoopSound());
				}
					
			}
		}
		
		SendMessage("DoAddOns", SendMessageOptions.DontRequireReceiver);
		stateIndex			=	StIndx.Triggered;
		
		AdditionalTriggerEnemy();
	}
	
	/// <summary>
	/// Steps the target every movementDelay / objectMoveModifier seconds; for example, 0.05 with
	/// modifier 1 gives 20 steps a second, and a Right step moves 8 units. In chunky mode one
	/// coroutine snaps to the target every frame. In smooth mode a new lerp starts each step and
	/// lasts exactly one step interval.
	/// </summary>
	public virtual IEnumerator DoTargetPositionMovement()
	{
		enemyTargetPos							=	new GameObject();
		enemyTargetPos.name 					=	name + "_TargetPosition";
		
		enemyTargetPos.transform.position 		=	transform.position;
        // Sharing the enemy's parent keeps target and enemy in the same space, so movement of the
        // parent carries both.
        enemyTargetPos.transform.parent			=	transform.parent;
		
        if (!ConquestProgress.smoothMode && !forceSmooth)
        {
            StartCoroutine(EnemyFollowTarget_Chunky());		//  SET CHUNK MODE
        }

        while (true)
		{
			MoveObjectAccordingToTable(enemyTargetPos);
			MovementAdditional();
			
			if (ConquestProgress.smoothMode || forceSmooth)
			{
                StartCoroutine(EnemyFollowTarget_Smooth(transform.position, enemyTargetPos, movementDelay / Global_Vars.objectMoveModifier));
			}
			
			yield return new WaitForSeconds(movementDelay / Global_Vars.objectMoveModifier);
		}
	}
	
    /// <summary>
    /// Copies the target position every frame until the object is destroyed.
    /// </summary>
    public IEnumerator EnemyFollowTarget_Chunky()
	{
		while (true)
		{
			transform.position 		= 	enemyTargetPos.transform.position;
			
			yield return null;
		}
	}
	/// <summary>
	/// Lerps from source to the target's current position over overTime; halfway through a 0.05 s
	/// step it sits midway. It stops early if the target is destroyed.
	/// </summary>
	public IEnumerator EnemyFollowTarget_Smooth(Vector3 source, GameObject target, float overTime)
	{
		float startTime 		= 	Time.time;
	    while (target != null && Time.time < startTime + overTime )
		{
	        transform.position	=	Vector3.Lerp(source, target.transform.position, (Time.time - startTime) / overTime);
	        
			yield return null;
		}
		if (target != null)
		{
	    	transform.position	=	target.transform.position;	// make sure we end at the exact target
		}
	}
	
	public virtual void AdditionalTriggerEnemy()
	{
		
	}
	
	public virtual IEnumerator DoLoopSound()
	{
		while (true)
		{
			GetComponent<AudioSource>().PlayOneShot(audio_MoveSound);
			
			yield return new WaitForSeconds(moveSoundLoopGap);
		}
	}
	
    /// <summary>
    /// Moves moveObj by one step of the table. Example with [Right, x_4, Down]: the first call
    /// reads Right, sees x_4 and sets repeatMoveCounter to 3. The next three calls count it down to
    /// 0 and then jump past x_4 to Down, so Right is applied four times.
    /// </summary>
    public virtual void MoveObjectAccordingToTable(GameObject moveObj)
    {
        if (moveObj != null)
        {
            Vector3 newVectr = moveObj.transform.position;
            if (movePatternTable.Length > 0)
            {
                moveVector = movePatternTableVectorValues[(int)movePatternTable[movementTableIndex]];
                // A Trigger entry must be followed by an x_n entry; for example, Trigger, x_3
                // starts M_Trigger_3. Both entries are consumed, and the entry after them supplies
                // this step's move.
                if (moveVector.x == 99.0f)  // TRIGGER
                {
                    Vector3 nextVect    =   movePatternTableVectorValues[(int)movePatternTable[movementTableIndex + 1]];
                    StartCoroutine("M_Trigger_" + nextVect.x);
                    AdvanceMovementTableIndex(2);   // ignore that trigger
                    moveVector  =   movePatternTableVectorValues[(int)movePatternTable[movementTableIndex]];
                }

                if (repeatMoveCounter == 0)      // don't double process when we're still holding the movement
                {
                    int nextIndex = movementTableIndex + 1;
                    if (nextIndex < movePatternTable.Length)        // don't go out of bounds
                    {
                        Vector3 nextVect = movePatternTableVectorValues[(int)movePatternTable[nextIndex]];
                        // A following x_1 is skipped along with this direction.
                        if (movePatternTable[nextIndex] == MoveOpts.x_1)
                        {
                            // x_1 means a single step. If it weren't skipped, it would be read
                            // next as a move of its own, (1, 0, 0).
                            AdvanceMovementTableIndex(2);
                        }
                        else if ((int)nextVect.x <= 1 || (int)nextVect.x == 99)  // no repeat - move on
                        {
                            // A following direction or Trigger entry is taken on the next step.
                            AdvanceMovementTableIndex(1);
                        }
                        else                    // hold the move
                        {
                            // The current step counts as one of the n, so n - 1 steps remain to
                            // hold.
                            repeatMoveCounter       = (int)nextVect.x-1;
                        }
                    }
                    else
                    {
                        // At the last entry, advancing wraps to loopBackTo.
                        AdvanceMovementTableIndex(1);
                    }
                }
                else   // in hold mode
                {
                    repeatMoveCounter--;
                    if (repeatMoveCounter == 0)     // about to reach the end of the hold, so advance
                    {
                        // Skips both the held direction and its x_n entry.
                        AdvanceMovementTableIndex(2);
                    }
                }

                // z is forced to 0 because the table's z holds the animation frame, not depth.
                newVectr += (moveVector * movementMultiplier);
                newVectr.z = 0;
                moveObj.transform.position = newVectr;
            }
        }
    }
	
	/// <summary>
	/// Wraps to loopBackTo rather than 0, so entries before it run only on the first pass. Fire
	/// frames are re-armed for the next pass.
	/// </summary>
	void AdvanceMovementTableIndex(int adv)
	{
		movementTableIndex 		+=	adv;
		if (movementTableIndex >= movePatternTable.Length)
		{
			movementTableIndex		=	loopBackTo;
			if (fireFrameUsed.Length > 0)
			{
				for (int i = 0; i < fireFrameUsed.Length; i++)
				{
					fireFrameUsed[i]	=	false;
				}
			}
		}
	}
	
	/// <summary>
	/// Waits a gap, then fires; with randomFireFrequencyMin 0.5 and fireFrequency 1.5, each gap is
	/// a random float in that range. It stops after one shot when singleShot is set.
	/// </summary>
	IEnumerator EnemyFiring()
	{
		while (triggered)
		{
			float gap;
			if (randomFireFrequencyMin != 0)
			{
				gap				=	UnityEngine.Random.Range(randomFireFrequencyMin, fireFrequency);
			}
			else
			{
				gap				=	fireFrequency;
			}
			
			yield return new WaitForSeconds(gap);
				
			SingleFire();
			
			if (singleShot)
			{
				yield break;
			}
			
			yield return null;
		}
	}
	
	public virtual void MovementAdditional()
	{
		
	}

	
	/// <summary>
	/// Shots requested before the enemy enters the play area wait here, so each one is delayed
	/// until entry.
	/// </summary>
	public virtual IEnumerator DoSingleFire()
	{
		if (gunPos.Length == 0 || !allowFiring)
		{
			yield break;
		}
		while (stateIndex != StIndx.EnteredPlayArea)
		{
			yield return null;
		}
		
		// audio
		if (audio_Fire != null)
		{
			GetComponent<AudioSource>().PlayOneShot(audio_Fire);
		}
		
		if (!fireSequential)
		{
			
			if (firingFrame)
			{
				StartCoroutine(DoFireFrame());
			}
			
			// All guns fire together. bulletType and gunPos are paired by index, while
			// fireBlastType may be shorter.
			for (int i = 0; i < gunPos.Length; i++)
			{
				GameObject bul				=	Instantiate(bulletType[i], gunPos[i].transform.position, bulletType[i].transform.rotation) as GameObject;
				if (bul.GetComponent<BasicEnemy>())
				{
					bul.GetComponent<BasicEnemy>().spawnedFrom		=	gunPos[i];
				}
				if (makeBulletChild)
				{
					bul.transform.parent	=	transform;
				}
				
				if (singleShot && singleShot_DeathOnChildDeath)
				{
					StartCoroutine(DoChildDeathCheck(bul));
				}
				
				if (fireBlastType.Length > i && fireBlastType[i])
				{
					GameObject blast	=	Instantiate(fireBlastType[i], gunPos[i].transform.position, fireBlastType[i].transform.rotation) as GameObject;
					blast.transform.parent	=	transform;
				}
			}
		}
		else
		{
			// Fires only the gun at fireSequenceCounter; with three guns, successive shots use
			// guns 0, 1, 2, 0.
			GameObject bul				=	Instantiate(bulletType[fireSequenceCounter], gunPos[fireSequenceCounter].transform.position, bulletType[fireSequenceCounter].transform.rotation) as GameObject;
			if (bul.GetComponent<BasicEnemy>())
			{
				bul.GetComponent<BasicEnemy>().spawnedFrom		=	gunPos[fireSequenceCounter];
			}
            if (makeBulletChild)
            {
                bul.transform.parent = transform;
            }
			if (fireBlastType.Length > fireSequenceCounter && fireBlastType[fireSequenceCounter])
			{
				Instantiate(fireBlastType[fireSequenceCounter], gunPos[fireSequenceCounter].transform.position, fireBlastType[fireSequenceCounter].transform.rotation);
			}
			
			fireSequenceCounter++;
			
			if (fireSequenceCounter >= gunPos.Length)
			{
				fireSequenceCounter	=	0;
			}

            if (firingFrame)
            {
                StartCoroutine(DoFireFrame());
            }
			
			if (singleShot && singleShot_DeathOnChildDeath)
			{
				StartCoroutine(DoChildDeathCheck(bul));
			}
		}
	}
	
	/// <summary>
	/// Copies the child's renderer material every frame so hit flashes on the child show on this
	/// enemy. Once the child is destroyed, Unity's null comparison ends the loop and this enemy
	/// dies.
	/// </summary>
	IEnumerator DoChildDeathCheck(GameObject childToCheck)
	{
		while (childToCheck != null)
		{
			if (childToCheck.GetComponent<SpriteRenderer>())
			{
				gameObject.GetComponent<SpriteRenderer>().material		=	childToCheck.GetComponent<SpriteRenderer>().material;
			}
			yield return null;
		}
		DeathSequence();
	}
	
	public virtual void SingleFire()
	{
		StartCoroutine(DoSingleFire());
	}
	
	/// <summary>
	/// Shows firingFrame for animAltFrameRate seconds, or 0.1 s when that rate is zero, then
	/// restores the sprite shown before. It does nothing while the flash frame is displayed.
	/// </summary>
	IEnumerator DoFireFrame()
	{
		if (gameObject.GetComponent<SpriteRenderer>().sprite != flashFrame)
		{
			Sprite fr									=	gameObject.GetComponent<SpriteRenderer>().sprite;
			gameObject.GetComponent<SpriteRenderer>().sprite	=	firingFrame;
			
			float gap									=	0.1f;
			if (animAltFrameRate != 0)
			{
				gap 									=	animAltFrameRate;
			}
			yield return new WaitForSeconds(gap);
				
			gameObject.GetComponent<SpriteRenderer>().sprite	=	fr;
			
			yield return null;	
		}
		else
		{
			yield return null;
		}
	}
	
	/// <summary>
	/// Hits count only after the enemy has entered the play area. Player shots are removed by
	/// layer, with bullets destroyed and missiles sent to their own DiscreteDestroy. They deal
	/// PlayerBulletDamage.damageValue unless the enemy is indestructible. Before entry, the only
	/// contact handled is a WaterZone while justSpawned is true.
	/// </summary>
	public override void EnemyHit(GameObject bullet)
	{
        if (stateIndex == StIndx.EnteredPlayArea)
		{
            if (bullet.CompareTag("PlayerBullet"))
            {
                if (impact != null)
                {
                    Instantiate(impact, bullet.transform.position, impact.transform.rotation);
                }
                if (bullet.layer == LayerMask.NameToLayer("PlayerBullets"))
                {
                    Destroy(bullet);
                }
                else
                {
                    if (bullet.layer == LayerMask.NameToLayer("PlayerMissiles"))
                    {
                        bullet.GetComponent<P_Missile_Root>().DiscreteDestroy();
                    }
                }
                if (!indestructible)
                {
                    int damageAmount = bullet.GetComponent<PlayerBulletDamage>().damageValue;
                    ReduceHealth(damageAmount);
                }
                
            }
			else if (bullet.layer == LayerMask.NameToLayer("Landscape"))
			{
				if (destroyedByLandscape)
				{
					DeathSequence();
				}
			}
        }
		else if (justSpawned && bullet.layer == LayerMask.NameToLayer("WaterZone"))
		{
			justSpawned			=	false;
			SpriteRenderer[] bodySects	=	GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer section in bodySects)
			{
				// Only fully opaque sections take the water material, and its _Color is set from
				// the section's colour to keep the tint.
				if (section.color.a == 1.0f)
				{
					section.material		 	=	bullet.gameObject.GetComponent<InWaterCheck>().waterMaterial;
					section.material.SetColor("_Color", section.color);
				}
			}
		}
	}
	
	/// <summary>
	/// The Dying check prevents a second death when more hits land during deathDelay.
	/// Random.Range(0, 4) returns 0 to 3, so a chance value of 4 drops a power-up on one death in
	/// four.
	/// </summary>
	public void ReduceHealth(int damageAmount)
	{
		health -=	damageAmount;
		if (health <= 0 && stateIndex != StIndx.Dying)
		{
			if (powerUpDepositChance != 0)
			{
				int rand				=	UnityEngine.Random.Range(0, powerUpDepositChance);
				if (rand == 0)
				{
					
			        Instantiate(powerUp, transform.position, powerUp.transform.rotation);
				}
			}
				
			DeathSequence();		
		}
		else
		{
			if (!inFlashFrame)
			{
				StartCoroutine("FlashFrame");
			}
		}
	}
	
	/// <summary>
	/// Shows white with the Flash material for 0.05 s, then restores colour and material. The
	/// collider stays off for a further 0.05 s, so the enemy takes no hits for 0.1 s in total.
	/// </summary>
	IEnumerator FlashFrame()
	{
		inFlashFrame						=	true;
		
		Color storedCol						=	gameObject.GetComponent<SpriteRenderer>().color;
		Material storedMat					=	gameObject.GetComponent<SpriteRenderer>().material;
		gameObject.GetComponent<SpriteRenderer>().color	=	Color.white;
		gameObject.GetComponent<SpriteRenderer>().material	=	flashMat;
		
		GetComponent<BoxCollider2D>().enabled	=	false;
		
		yield return new WaitForSeconds(0.05f);
		
		gameObject.GetComponent<SpriteRenderer>().color	=	storedCol;
		gameObject.GetComponent<SpriteRenderer>().material	=	storedMat;
		
		yield return new WaitForSeconds(0.05f);
		GetComponent<BoxCollider2D>().enabled	=	true;
		inFlashFrame						=	false;
		
		yield return null;
	}
	
	public override void DeathSequence()
	{
		base.DeathSequence();
		
		StartCoroutine(DoDeathSequence());
	}
	
	/// <summary>
	/// Dying is set before any wait, so hits during deathDelay can't start death again.
	/// </summary>
	IEnumerator DoDeathSequence()
	{
		stateIndex					=	StIndx.Dying;
		SendMessage("DeathTriggered", SendMessageOptions.DontRequireReceiver);
		
		if (explodeChildrenOnDeath)
		{
			// GetComponentsInChildren includes this object, so the enemy's own visible sprite also
			// gets a burst here on top of the final one.
			Transform[] trs	=	GetComponentsInChildren<Transform>();
			foreach (Transform tr in trs)
			{
				if (tr.GetComponent<SpriteRenderer>() && tr.GetComponent<SpriteRenderer>().enabled)
				{
					Instantiate(explosion, tr.gameObject.transform.position, explosion.transform.rotation);
				}
			}
		}
		
		yield return new WaitForSeconds(deathDelay);
		
		Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);

		if (enemyTargetPos != null)
		{
			Destroy(enemyTargetPos);
		}
		Destroy(gameObject);
		
		yield return null;
	}
	
	/// <summary>
	/// Removes the enemy without explosion, drops or DeathSequence. The target object is destroyed
	/// too, because it isn't a child.
	/// </summary>
	public virtual void DiscreteDestroy()
	{
		if (enemyTargetPos != null)
		{
			Destroy(enemyTargetPos);
		}
        Destroy(gameObject);
	}
	
	///
	/// CHANGE THESE TO CREATE YOUR OWN ANIMATION
	///
	public virtual int DetermineDirectionFrame()
	{
		// The z of the current table vector picks the frame: 0 for Static or x_n entries and 1 to
		// 8 for Up through UpLeft, so animFrame is indexed from 0 to 8.
		return (int)moveVector.z;
	}
	
	
	/// <summary>
	/// When alternate frames exist, switches every tick between animFrame and animAltFrame for the
	/// current direction. A tick lasts one movement step when animAltFrameRate is 0. Otherwise it
	/// lasts that rate, or a random gap from randomAnimAltFrameRateMin up to it.
	/// </summary>
	public virtual IEnumerator DoAnimation()
	{
		while (true)
		{
			int directionFrame							=	DetermineDirectionFrame();
			if (animAltFrame.Length > 0)
			{
				if (altFrameCounter == 0)
				{
					UseSpriteOrStoreIt(animFrame[directionFrame]);
				}
				else
				{
					UseSpriteOrStoreIt(animAltFrame[directionFrame]);
				}
			}
			else
			{
                UseSpriteOrStoreIt(animFrame[directionFrame]);
            }
			
			altFrameCounter++;
			if (altFrameCounter == 2)
			{
				altFrameCounter							=	0;
			}
			
			if (animAltFrameRate == 0)
			{
				yield return new WaitForSeconds(movementDelay / Global_Vars.objectMoveModifier);
			}
			else
			{
				if (randomAnimAltFrameRateMin != 0)
				{
					float gap							=	UnityEngine.Random.Range(randomAnimAltFrameRateMin, animAltFrameRate);
					yield return new WaitForSeconds(gap);
				}
				else
				{
					yield return new WaitForSeconds(animAltFrameRate);
				}
			}
		}
	}

    /// <summary>
    /// Plays loopingSequence and wraps to loopBackToFrame; four frames with loopBackToFrame 1 show
    /// 0, 1, 2, 3, 1, 2, 3. It runs while triggered and uses animAltFrameRate as the frame time.
    /// </summary>
    public virtual IEnumerator DoLoopingAnimation()
    {
        if (allowRandomFrameStart)
        {
            loopAnimCounter					=	UnityEngine.Random.Range(0, loopingSequence.Length);
        }
		
		while (triggered)
		{
			UseSpriteOrStoreIt(loopingSequence[loopAnimCounter]);
			matchFrame							=	loopAnimCounter;
			loopAnimCounter++;
			if (loopAnimCounter == loopingSequence.Length)
			{
				loopAnimCounter					=	loopBackToFrame;
			}
			
			if (randomAnimAltFrameRateMin != 0)
			{
				float gap							=	UnityEngine.Random.Range(randomAnimAltFrameRateMin, animAltFrameRate);
				yield return new WaitForSeconds(gap);
			}
			else
			{
				yield return new WaitForSeconds(animAltFrameRate);
			}
		}
    }
	
	/// <summary>
	/// Leaves the flash frame on screen but still records the new frame in storedFrame.
	/// </summary>
	void UseSpriteOrStoreIt(Sprite newFrame)
	{
		if (gameObject.GetComponent<SpriteRenderer>().sprite != flashFrame)
		{
			gameObject.GetComponent<SpriteRenderer>().sprite		=	newFrame;
		}
		
		storedFrame 										= 	newFrame;	
	}
	
	/// <summary>
	/// Creates followers at random offsets from originPos. Each offset is a random int from min up
	/// to but not including max, times 8, so randX 2 adds 16 to x. Fields are set right after
	/// Instantiate, before the clone's Start runs. Clones get followers 0 so they spawn none. With
	/// a 2 s gap, three followers trigger at 2, 4 and 6 s.
	/// </summary>
	public virtual IEnumerator SpawnFollowers(Vector3 originPos)
	{
		for (int i = 0; i < followers; i++)
		{
			
			int randX							= 	UnityEngine.Random.Range(minXOffset_Chars, maxXOffset_Chars);
			int randY							=	UnityEngine.Random.Range(minYOffset_Chars, maxYOffset_Chars);
			
			Vector3 spawnPos					=	originPos;
			spawnPos.x							+=	(randX * 8);
			spawnPos.y							+=	(randY *8);
			
			GameObject fol						=	null;
			
			if (followerProto.Length == 0)
			{
				fol								=	Instantiate(gameObject, spawnPos, transform.rotation) as GameObject;
						
				fol.GetComponent<BasicEnemy>().isFollower	=	true;
			}
			else
			{
				int rand						=	UnityEngine.Random.Range(0, followerProto.Length);
				fol 							=	Instantiate(followerProto[rand], spawnPos, transform.rotation) as GameObject;
			}
			
			fol.transform.parent				=	transform.parent;
		
			fol.name							=	fol.name + " _" + i;
			fol.GetComponent<BasicEnemy>().followers	=	0;
			
			fol.GetComponent<BasicEnemy>().triggeredByDistance	=	false;
			fol.GetComponent<BasicEnemy>().triggerTime			=	followGapInSeconds * (i+1);
	
			if (!followersInheritAudio)
			{
				fol.GetComponent<BasicEnemy>().audio_MoveSound	=	null;
				fol.GetComponent<BasicEnemy>().audio_Fire		=	null;
			}
			
			if (followersCanBeStripped)
			{
				fol.GetComponent<BasicEnemy>().canBeStrippedForDifficulty		=	true;
			}
			else
			{
				fol.GetComponent<BasicEnemy>().canBeStrippedForDifficulty		=	false;
			}
			
			if (follower_AltSprite)
			{
				fol.GetComponent<SpriteRenderer>().sprite 	=	follower_AltSprite;
			}
			
			if (follower_AltFlashFrame)
			{
				fol.GetComponent<BasicEnemy>().flashFrame	=	follower_AltFlashFrame;
			}
			
			if (movementDelayVariance != 0)
			{
				// Each follower's step time varies at random by up to movementDelayVariance in
				// either direction.
				float mdv	=	UnityEngine.Random.Range(-movementDelayVariance, movementDelayVariance);
				fol.GetComponent<BasicEnemy>().movementDelay	=	movementDelay + mdv;
			}
		}
		
		yield return null;
	}
	
	/// <summary>
	/// The delay is divided by objectMoveModifier, like movement steps, so it scales with object
	/// speed.
	/// </summary>
	IEnumerator TriggeredAfterTime()
	{
		yield return new WaitForSeconds(triggerTime / Global_Vars.objectMoveModifier);
		
		TriggerEnemy();
	}
	
	IEnumerator DoMakeDestructible(float time)
	{
		yield return new WaitForSeconds(time);
		
		destroyedByLandscape		=	true;
		yield return null;
	}
	
	/// <summary>
	/// Waits until the state becomes Triggered, allows 2 seconds, then removes the enemy quietly if
	/// it hasn't entered the play area by then.
	/// </summary>
	IEnumerator DoOffScreenDeathCheck()
	{
		while (stateIndex != StIndx.Triggered)
		{
			yield return null;
		}	
		yield return new WaitForSeconds(2.0f);
			
		if (stateIndex != StIndx.EnteredPlayArea)
		{
			DiscreteDestroy();
		}
		yield return null;
	}
}
