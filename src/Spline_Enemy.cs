using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// A Spline_Path_Node controls what movements/actions are triggered once the turret has entered 
// the screen space.
//
// Turret Enemies have a selection of attack and move behaviours that are triggered at set points 
// along their journey. At each point, the Spline_Path_Node triggers something!

public class Spline_Enemy : Enemy_Base {
	
	/// <summary>
	/// Looked up once in Awake; the difficulty code below still calls GameObject.Find itself rather
	/// than using this field.
	/// </summary>
	public GameObject PROGRESS_PERMANENT;	// found in Awake
	
	// 
	//
	
	Vector3 offSet; // this is to ensure smooth movement that is locked to the movement
									// maybe off by 1 pixel if in smooth mode
	
	public bool destroyedByLandscape;
	
	/// <summary>
	/// When true, Start hides this sprite and every child sprite until TriggerEnemy shows them
	/// again.
	/// </summary>
	[Space(8)]
	[Header("Triggers")]
	public bool invisibleUntilTriggered = true;
	
	/// <summary>
	/// When set, player bullets are still consumed on hit but health is never reduced.
	/// </summary>
	public bool indestructible;
	
	[Space(8)]
	[Header("Basic Setup")]
	public bool canBeStrippedForDifficulty = true;
	
	// 
	// HEALTH
	
	[Space(8)]
	[Header("Health")]
	
	public int health = 1;
	
	/// <summary>
	/// When set, death and discrete destruction also destroy the parent of realPos, not just this
	/// object.
	/// </summary>
	public bool destroyRealPosOnDeath = true;
	
	
	
	// 
	// MOVEMENT SCRIPT
	
	[Header("Movement")]
	[Space(8)]
	public GameObject realPos;
	
	/// <summary>
	/// Assigned in TriggerEnemy from a child named "WayPointSystem", if one exists.
	/// </summary>
	public GameObject wayPointSystem;
	
	// This appears on the turret enemy AND spline path as movementspeed is controlled 
	// at two levels
	public enum Spd { Slow, Medium, Fast, VeryFast };
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public Spd speed = Spd.Medium;
	
	// The states this enemy passes through
	public enum StIndx { WaitingToTrigger, Triggered, EnteredPlayArea, PerformingAttack, Dying, Null };
	
	// 
	//
	
	//
	// ANIMATION
	
	[Header("Animation")]
	[Space(8)]
	
	// for "True" to be used and animFrame to assigned...
	public bool doesAnimate = true;
	
	// this is how quickly the 8-sprite sequence takes
	public float movementDelay = 0.05f;
	
	/// <summary>
	/// Indexed by directionFrame, so it must have more than directionFrame entries when doesAnimate
	/// is on.
	/// </summary>
	public Sprite[] animFrame;
	/// <summary>
	/// If non-empty, DoAnimation alternates between animFrame and this set each tick; it is also
	/// indexed by directionFrame.
	/// </summary>
	public Sprite[] secondFrameSet;

	/// <summary>
	/// A non-empty sequence replaces DoAnimation with DoLoopingAnimation.
	/// </summary>
	public Sprite[] loopingSequence;

	/// <summary>
	/// Zero is replaced with movementDelay in Start, so the animation loops always get a non-zero
	/// wait.
	/// </summary>
	public float animAltFrameRate;
	/// <summary>
	/// When non-zero, each animation wait is a random value between this and animAltFrameRate.
	/// </summary>
	public float randomAnimAltFrameRateMin;

	// current direction frame - applies to multiple frame animators like spinning ship enemies and neutral sprites
	public int directionFrame;
	
	// loopinganimcounter
	int loopAnimCounter;

	// this tracks what sprite set to be on for alt frames
	int altFrameCounter;
	
	// some enemies have a decoration that flashes...
	public Sprite flashFrame;
	
	// to use for the random flash frame
	public Sprite storedFrame;

	// firing frame is used for a brief moment when firing... (usefull for fixed guns)
	public Sprite firingFrame;

	// is this ENEMY in a state of Flashing?
	bool inFlashFrame;
	
	// IF this ENEMY is set to flash it will need to flash according to the landscape material
	public Material flashMat;
	
	
	// 
	//
	
	//
	// KILL BORDERS
	
	[Space(8)]
	[Header("Kill borders")]
	
	public float offScreenKillLeft = -64;

	/// <summary>
	/// Kill borders are passed straight to CameraMover.IsOffScreen once the enemy has entered the
	/// play area.
	/// </summary>
	public float offScreenKillRight = 64;

	public float offScreenKillTop = 64;

	public float offScreenKillBottom = -64;
	
	/// <summary>
	/// Movement grid size in units; zero becomes 8 in Awake. Positions snap to it when not in
	/// smooth mode, and follower offsets are scaled by it.
	/// </summary>
	[Space(8)]
	[Header("Movement speed")]
	
	public int movementMultiplier;
	
	// How long to wait once triggered for this to happen
	public float triggerTime;
	
	// Trigger distance, so that different numbers of this can appear on screen without all being triggered
	// to run on the same path at the same time...
	public float triggerDist;
	
	// has this ENEMY been triggered to start its movement?
	public bool triggered;
	
	// Triggers another big turret to spawn - used to set up the ship that breaks the pipe
	public GameObject[] triggerWave;

	// AI can tell this thing to kill its movement...
	public bool stopMovement;
	
	 
	// 
	// GUN & FIRING CONTROLLER
	
	public bool triggeredByDistance = true;
	
	/// <summary>
	/// Zero fireFrequency means the EnemyFiring loop is never started.
	/// </summary>
	[Space(8)]
	[Header("Explosion & guns")]
	
	// time till death explosion 
	public float deathDelay;
	
	public GameObject explosion;
	
	public bool allowFiring = true;
	
	/// <summary>
	/// gunPos, bulletType and fireBlastType are matched by index; bulletType needs at least as many
	/// entries as gunPos.
	/// </summary>
	public GameObject[] gunPos;
	
	public GameObject[] bulletType;
	
	public GameObject[] fireBlastType;

	/// <summary>
	/// Seconds between shots; difficulty scaling in Awake lowers it for higher difficulty when the
	/// modifier is below 1.
	/// </summary>
	public float fireFrequency = 1f;
	
	// this is the alt min event that can be used for different enemies
	public float randomFireFrequencyMin;
	
	// for stick and move enemies this will be specfifically set to make them fire on a set frame in their sequence
	// must remember that the initial spots are taken up by the animation (4 frames and the talk frame)
	// so this will ALSO be used on the movementFrame counter - which is 0,1,2,3 - frame 5 = firing, 6 = talking...
	public int[] fireOnMovementFrame;
	/// <summary>
	/// When true, each SingleFire call uses only the next gun in turn instead of all guns.
	/// </summary>
	public bool fireSequential;
	int fireSequenceCounter;
	
	// Used on landmines...
	// parents the bullets to the thing that's firing them so they're consumed by helpers etc...
	// used on destroyable bombs
	public bool makeBulletChild;
	
	// 
	//
	
	// 
	// POWERUP TOKEN

	[Space(8)]
	[Header("Tokens")]
	
	public GameObject powerUp;
	
	/// <summary>
	/// Zero disables drops; N gives a 1 in N chance on death, since Random.Range(0, N) on ints
	/// returns 0 to N-1.
	/// </summary>
	public int powerUpDepositChance;
	
	// 
	//
	
	// 
	// AUDIO
	
	[Space(8)]
	[Header("Audio")]
	
	// Got to make sure setup is interruptable - moving onto new piece of audio if old one still playing
	public AudioClip audio_MoveSound;
	
	/// <summary>
	/// Zero loops the clip on the AudioSource, -1 plays it once, and any other value replays it
	/// every moveSoundLoopGap seconds.
	/// </summary>
	public float moveSoundLoopGap;	// if this is zero just loop, if -1 don't loop, just play once
	
	public AudioClip audio_Fire;
	
	// 
	//
		
	// 
	// Followers
	
	[Header("Followers")]
	[Space(8)]
	public int followers;
	
	/// <summary>
	/// Follower offsets are counted in grid cells and multiplied by movementMultiplier; the max
	/// bounds are exclusive because Random.Range is used on ints.
	/// </summary>
	public int minYOffset_Chars;

	public int maxYOffset_Chars;
	
	public int minXOffset_Chars;

	public int maxXOffset_Chars;
	
	/// <summary>
	/// Empty means followers are clones of this enemy; otherwise each follower is a random pick
	/// from this array.
	/// </summary>
	public GameObject[] followerProto;  // can set up a bunch of ships to use as followers
	
	// This was added to make sure jets played in the correct key, and have to in the "canBeStrippedforDifficulty"
	public bool followersInheritAudio = true;
	
	// And this will affect the PROTO it's copying off if set to true - so more jets appear - good for countering the undestructability!!!
	// Standard behaviour for followers is that they're strippable...
	public bool followersCanBeStripped;
	
	// Followers are not modified for difficulty
	public bool isFollower;
	
	/// <summary>
	/// Follower x is triggered after followGapInSeconds * (x + 1), so with 2 seconds the followers
	/// appear at 2, 4, 6 seconds.
	/// </summary>
	public float followGapInSeconds = 2f;
	
	// 
	//
	
	public StIndx stateIndex;
	
	// camera mover group
	GameObject camMover;
	
	// x position the camera has to reach to trigger this enemy
	float triggerX;
	
	/// <summary>
	/// Setup has to run in Awake so difficulty stripping and scaling happen before Start;
	/// subclasses overriding this must call the base.
	/// </summary>
	public virtual void Awake () {
		// Default speed - will be overridden by any external controlling/initialising script
		if (movementMultiplier == 0) movementMultiplier = 8;
		
		// this should animate on any enemies with a flashframe
		flashMat = Resources.Load("Flash", typeof(Material)) as Material;
		
		// This is the way to do it rightaway mate.... so we don't need to do the GameObject.Find later, it's already got a 
		// reference from this point.
		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
		
		// Random.Range(0, 10) gives 0 to 9, so with difficultyModifier d the enemy survives when
		// the roll is at most d + 2. With d = 0, 3 of 10 survive.
		if (canBeStrippedForDifficulty) {
			// Destroy is deferred, so the rest of Awake still runs on a stripped enemy.
			int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, 10, null);
			if (rand > GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier + 2) { 
				Destroy(gameObject);
			}
		}
		
		// Followers skip this because isFollower is set on the copy.
		ModifyForDifficulty();
		
		// Update and the trigger check both read this, so a scene without "CameraMoveGroup" breaks
		// them.
		camMover = GameObject.Find ("CameraMoveGroup");
		
		// so that we can define more than one enemy to be trigger at varying distances
		triggerX = gameObject.transform.position.x + triggerDist;
		
		// Initialize the xy position offset to ensure syncing with 8,8 movement 
		offSet = new Vector3 (0f, 0f, 0f);
		
		// bounds.max.x-bounds.min.x ARE front and back along the x axis...
		float xWidth = GetComponent<SpriteRenderer>().bounds.max.x - GetComponent<SpriteRenderer>().bounds.min.x;
		// for y do its top - bottom...
		float yDepth = GetComponent<SpriteRenderer>().bounds.max.y - GetComponent<SpriteRenderer>().bounds.min.y;

		// Calculates the x offset: takes the width value and divides it by 8 (tile space width) to get the number of tiles wide it is.
		// Divide that by two - if the result is whole, it's already centred on a tile...
		
		// If it is, no xOffset, if it isn't we add 4 to the xOffset - since that moves us to the next tile space
		// e.g. 32/8 = 4, 4/2 = 2 (Easy, its already centrally placed we assume), but 24/8 = 3 - you go to x + 4: so you're on a tile's barrier - not in the middle, so we
		// need to make up this shortfall
		if( (int)(xWidth / 8 / 2) == xWidth / 8 / 2) {
			// Do nothing - it's already on a multiple of 4, ready to be added smoothly
		} else {	
			// x coordinate is half a tile away 
			offSet.x += 4; 
		}
		// Same as above for y
		if ((int)(yDepth / 8 / 2) == yDepth / 8 / 2) {
			// Do nothing - it's already on a multiple of 4, ready to be added smoothly
		} else {	
			// y coordinate is half a tile away 
			offSet.y += 4; 
		}
	}
	
	// This shouldn't affect multicharacter parent objects, done in them...
	void ModifyForDifficulty() {
		// don't apply this to minions
		if (!isFollower) {
			// difficulty is always 0 at first, so we change it here for the 
			// initial percentages modifications...
			int difficultyValue = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
			// The fire rate scales with difficulty + 1, so even difficulty 0 applies one step of
			// the modifier.
			difficultyValue++;

			// Each difficulty step moves the frequency a tenth of the way toward the modifier.
			// With a modifier of 0.5 and difficultyValue 3, ffMod = 1 - 0.05 * 3 = 0.85.
			float fireFreqMod = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().fireFrequency_Modifier;
			float percToChange = (1 - fireFreqMod) / 10;	// how much to change fireFreq
			
			// First subtract the fireFrequency modifier from one to get the amount to change this by
			float ffMod = 1 - (percToChange * difficultyValue);
			
			// This is that neat little switch so that you can make enemies fire at different rates depending on difficulty
			// by messing with these values
			fireFrequency *= ffMod;
			
			// randomFireFrequencyMin is used for the big tanks (beginning and end)
			randomFireFrequencyMin *= ffMod;


			// This shouldn't get changed if health is 1
			if (health > 1) {
				
				// Health scales with the raw difficulty, so difficulty 0 leaves health unchanged.
				difficultyValue--;

				// With a modifier of 2 and difficulty 3, health 10 becomes (int)(10 * 1.3) = 13.
				// Truncation can shrink small gains to nothing.
				float healthMod = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().health_Modifier;
				percToChange = (healthMod - 1) / 10;	// how much to change health
				
				ffMod = 1 + (percToChange * difficultyValue);
				
				
				health = (int)(health * ffMod);	// recast as int...
			}
		}
	}
	
	// Use this for initialization
	public virtual void Start () {
		// If we're going to make it invisible until triggered...
		// ... switches off the sprite renderers of all its children too (the ghost smoke uses it)
		if (invisibleUntilTriggered) {
			// The collider is switched off below as well, so a hidden enemy can't be hit or fire
			// before it is triggered.
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
			Transform[] components = GetComponentsInChildren<Transform>(); 
      			foreach(Transform  t in components) {
      	 			if(t.GetComponent<SpriteRenderer>()) {
      	 				t.GetComponent<SpriteRenderer>().enabled = false;
      	 			}
      			}
		}

		// doing it this way so that gun/damage doesn't trigger until we're rendered anyway
		// col is just off till triggering...
		gameObject.GetComponent<BoxCollider2D>().enabled = false; 
		
        // The state must be WaitingToTrigger before AdditionalSetup and any immediate TriggerEnemy
        // call, which moves it on to Triggered.
        stateIndex = StIndx.WaitingToTrigger;
        
        // used to cache frame being shown to restore it from brief image changes looking like idleframe switches
        storedFrame = gameObject.GetComponent<SpriteRenderer>().sprite;

        
        // If you didn't set this the alt frame rate falls back to the movement delay
        if (animAltFrameRate == 0) animAltFrameRate = movementDelay;
        
        // Hook for subclasses to do their own setup
        AdditionalSetup();
        
        // If distance triggered with no distance set, trigger straight away
        if (triggeredByDistance && triggerDist == 0) TriggerEnemy();
        
        // Time triggered instead of distance triggered
        if (!triggeredByDistance && triggerTime > 0) StartCoroutine(TriggeredAfterTime());
	}
	
	/// <summary>
	/// Runs in Start after the base setup and before any trigger happens.
	/// </summary>
	public virtual void AdditionalSetup() {
		
	}

    /// <summary>
    /// A 256 by 192 window centred on the camera defines the play area. Subclasses overriding
    /// Update must call the base, or triggering and off-screen removal stop.
    /// </summary>
    public virtual void Update() {
    	// Creates an easily useable vector to our camera mover position
		// and then works out whether we're onscreen, by adding 128 and taking 128 of the camera
		// coordinates
    	float camLeft = camMover.transform.position.x - 128;
    	// Only enemies already in Triggered can enter the play area. Without that step the
    	// off-screen kill never applies, so enemies that start off-screen are not removed before
    	// they have been seen.
    	float camRight = camMover.transform.position.x + 128;
    	
    	// Checks if the turret isn't triggered and it's triggered by distance
    	if ( (triggered == false) && (triggeredByDistance == true) ) {
    		// If the camera has reached the trigger point, trigger it!
    		if ((int)camMover.transform.position.x >= (int)triggerX) {
    				// Both sides are truncated to int before comparing, so a fractional camera
    				// position matches the trigger x on the same whole unit.
    				TriggerEnemy ();
    		}
    	}
    	
    	// The stored trigger x is fixed in Awake from the spawn x plus triggerDist, so moving the
    	// enemy later doesn't move its trigger point.
    	var pos = transform.position;
		
		// 
		// SETSTATE ENTERED PLAYAREA
    	if ( (stateIndex == StIndx.Triggered) && (pos.x < camRight) && (pos.x > camLeft) && (pos.y < (camMover).transform.position.y + 96) && (pos.y > (camMover).transform.position.y - 96)  ) {
    		stateIndex = StIndx.EnteredPlayArea;
    	}
		
		// 
		// KILL TURRET
		
    	// If this turret has entered the play area and has subsequently moved off screen - destroy it!
    	if ( stateIndex == StIndx.EnteredPlayArea && (camMover.GetComponent<CameraMover>().IsOffScreen(gameObject, offScreenKillLeft, offScreenKillRight,offScreenKillTop, offScreenKillBottom) == true) ) {
    		// Removes the enemy without an explosion or drop.
    		DiscreteDestroy();
    	}
    }
	
	// Triggers this turret
	public override void TriggerEnemy() {		
		
		// spawn any followers
		if (followers > 0) {
			// The followers are positioned from where this enemy is when it triggers.
			StartCoroutine( SpawnFollowers(transform.position) );
		}
		
		// Mirrors the hiding in Start; children tagged WayPointSystem stay hidden.
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		
		// retrieves the transforms of the object and its children...
		Transform[] components = gameObject.GetComponentsInChildren<Transform>(); 
      			foreach(Transform  t in components) {
      			 	if(t.GetComponent<SpriteRenderer>() && !t.CompareTag("WayPointSystem")) {
      			 		t.GetComponent<SpriteRenderer>().enabled = true;
      			 	}
      			}
      			
      	// 
		// EN SHIP COL

		// Enable the collider
    	GetComponent<BoxCollider2D>().enabled = true;
    	
		// set our state to triggered...
		stateIndex = StIndx.Triggered;

		// EnemyFiring loops while this is true, so it has to be set before that coroutine starts.
		triggered = true;
		
		// also triggers fixed turrets if there are any...
		if (triggerWave.Length > 0) {
			for (int i = 0; i < triggerWave.Length; i++) {
				// Each triggerWave entry must carry BasicEnemy; null entries are skipped.
				if (triggerWave[i]) triggerWave[i].GetComponent<BasicEnemy>().TriggerEnemy();
			}
		}
		
		// Triggers the waypoint system if there is one
		if (transform.FindChild("WayPointSystem")) {
			// The path has to start before EnemyMovement begins reading realPos.
			wayPointSystem = transform.FindChild("WayPointSystem").gameObject;
			wayPointSystem.GetComponent<WayPointSystem_Base>().TriggerPath();
		}
		
    	// Started by name, so StopCoroutine("EnemyMovement") can stop it.
    	StartCoroutine("EnemyMovement");
    	
    	// 
    	// ANIMATE/ALTERNATE FRAMES
    	
    	if (doesAnimate == true) {
    		// as enemies with looping sequences
    		if (loopingSequence.Length == 0) {
    			// The looping sequence takes priority over animFrame whenever it is non-empty.
    			StartCoroutine(DoAnimation());
    		} else {
    			StartCoroutine(DoLoopingAnimation());
    		}
		}
		
		// enemy continuous firing routine to compliment movement
		if (fireFrequency != 0) {
			// Started by name, so StopCoroutine("EnemyFiring") can stop it.
			StartCoroutine("EnemyFiring");
		}
    	 
		// 
		// AUDIO ON/OFF
    	
    	// if this isn't set to no audio...
    	if (audio_MoveSound != null) {
    		    		
			// If we don't want a gap it's a loop
			if (moveSoundLoopGap == 0) {
				// Requires an AudioSource on this object whenever audio_MoveSound is set.
				GetComponent<AudioSource>().loop = true;
	    		GetComponent<AudioSource>().clip = audio_MoveSound;
	        	GetComponent<AudioSource>().Play ();
			} 
			
			// if there's no loop, we just play it once
			else if (moveSoundLoopGap == -1) {
				// no looping or gaps...
				GetComponent<AudioSource>().PlayOneShot(audio_MoveSound);
			} 
			// otherwise loop with a gap
			else {
				// Any other gap, including negatives other than -1, loops with a wait of that many
				// seconds.
				StartCoroutine(DoLoopSound());
			}
    	}
    	
    	// Do add-ons...
    	SendMessage("DoAddOns", SendMessageOptions.DontRequireReceiver);
    	
    	// Anything peculiar to an enemy
    	AdditionalTriggerEnemy();
    }
    
    /// <summary>
    /// Runs last in TriggerEnemy, after movement, animation, firing and audio have started.
    /// </summary>
    public virtual void AdditionalTriggerEnemy() {
    	
    }
    
    /// <summary>
    /// Runs until the object is destroyed.
    /// </summary>
    public virtual IEnumerator DoLoopSound() {
    	while (true) {
    		GetComponent<AudioSource>().PlayOneShot(audio_MoveSound);
    		yield return new WaitForSeconds(moveSoundLoopGap);
    	}
    }
	
    // Refreshes the enemy's position from its realPos
    public virtual IEnumerator EnemyMovement() {
    	
    	// Continues movement till it dies
    	while (stateIndex != StIndx.Null) {

    		// With no realPos the loop keeps running but never moves the enemy.
    		if (realPos != null) {
    			var rp = realPos.transform.position;

				// uses integer division to lock the position to the movement grid,
				// emulating pixel exact movement when not in smooth mode
				if (!ConquestProgress.smoothMode) {
					// The int cast truncates toward zero. With a multiplier of 8, x = 21.7 becomes
					// 16 and x = -5 becomes 0, so negative positions snap toward zero.
					rp.x = (int)rp.x / movementMultiplier * movementMultiplier;
					rp.y = (int)rp.y / movementMultiplier * movementMultiplier;
				
					// Adds the half-cell offset from Awake so odd-sized sprites stay centred on
					// the grid.
					rp += offSet;
				}

				// Bung all that into our enemy's transform
				transform.position = rp;
				
				MovementAdditional();

			} 

			// wait a tiny amount scaled by the frame time
			yield return new WaitForSeconds (0.05f * Time.deltaTime);
			
		}
    }
    
    /// <summary>
    /// Called from path nodes with a delay; ignored once the state is Null.
    /// </summary>
    public void SplineNodeFireWeapon(float delay) {
    	// if we're still in action
    	if (stateIndex != StIndx.Null) StartCoroutine( WaitThenFire(delay) );
    }
    
    /// <summary>
    /// The delay is divided by Global_Vars.objectMoveModifier, so a larger modifier fires sooner.
    /// </summary>
    IEnumerator WaitThenFire(float delay) {
    	yield return new WaitForSeconds(delay / Global_Vars.objectMoveModifier);
    	
    	// play the sound if one's been set...
    	if (audio_Fire != null) GetComponent<AudioSource>().PlayOneShot(audio_Fire);
    	
		// Spawns bullet prefab at fireObject's position & rotation
		Instantiate (bulletType[0], gunPos[0].transform.position, bulletType[0].transform.rotation);
		
    	// Always fires gun 0 with bullet 0, whatever fireSequential is set to.
    	yield return null;
    }
    
    /// <summary>
    /// Fires once as soon as it starts, then waits.
    /// </summary>
    IEnumerator EnemyFiring () {
		// Enemy firing call
		while (triggered) {				
			// The first shot happens immediately after triggering.
			SingleFire();
			
			// Random.Range on floats includes both ends, so the gap lies between
			// randomFireFrequencyMin and fireFrequency.
			float gap;
			
			if (randomFireFrequencyMin != 0) {
				// random gap between min and fire frequency
				gap = UnityEngine.Random.Range(randomFireFrequencyMin, fireFrequency);
			} else {
				// fixed gap
				gap = fireFrequency;
			}

			// turret waiting...
			yield return new WaitForSeconds(gap);
		}
    }
    
	// Used on landmine...
	public virtual void SingleFire() {
		// fires 
		// which gun do they fire with...
		if (gunPos.Length > 0 && allowFiring) {
			
			// Play firing sound if there is one on this...
			if (audio_Fire != null) GetComponent<AudioSource>().PlayOneShot(audio_Fire);

			// ordinary firing...
			if (!fireSequential) {
				// bulletType[x] is read for every gun, so a shorter bulletType array throws here.
				for (int x = 0; x < gunPos.Length; x++) {
					// Spawns bullet prefab at fireObject's position & rotation
					GameObject ebParent = Instantiate (bulletType[x], gunPos[x].transform.position, bulletType[x].transform.rotation) as GameObject;

					// optional child-making for...
					if (makeBulletChild) ebParent.transform.parent = transform;
					
					// if there's a separate (optional) firing mechanism flash...
					if (fireBlastType.Length > x && fireBlastType [x]) {
						// The blast is parented to the enemy so it moves with the gun.
						GameObject blastParent = Instantiate (fireBlastType[x], gunPos[x].transform.position, fireBlastType[x].transform.rotation) as GameObject;
						// Assigns it to be a child of this enemy
						blastParent.transform.parent = gameObject.transform;
					}
				}
				// if there's a firingFrame assigned...
				if (firingFrame) StartCoroutine( DoFireFrame() );
			// sequential firing...
			} else {
				// one gun at a time, in order
				GameObject ebParent = Instantiate (bulletType[fireSequenceCounter], gunPos[fireSequenceCounter].transform.position, bulletType[fireSequenceCounter].transform.rotation) as GameObject;
				// In sequential mode the blast is not parented to the enemy.
				if (makeBulletChild) ebParent.transform.parent = transform;
				
				if (fireBlastType.Length > fireSequenceCounter && fireBlastType [fireSequenceCounter]) {
					// Spawns the blast at the gun's position
					Instantiate (fireBlastType[fireSequenceCounter], gunPos[fireSequenceCounter].transform.position, fireBlastType[fireSequenceCounter].transform.rotation);
				}

				
				// increment sequence counter...
				fireSequenceCounter++;
				// Wraps the counter, so the guns cycle 0, 1, ..., n-1, 0.
				if (fireSequenceCounter >= gunPos.Length) fireSequenceCounter = 0;
				
				// if there's a firingFrame assigned...
				if (firingFrame) StartCoroutine( DoFireFrame() );
			}
		}
	}
	
	/// <summary>
	/// Skipped while the flash frame is showing. The sprite saved here is put back after 0.1
	/// seconds, which can undo an animation change made during the wait.
	/// </summary>
	private IEnumerator DoFireFrame() {
		if (gameObject.GetComponent<SpriteRenderer>().sprite != flashFrame) {
			Sprite fr = gameObject.GetComponent<SpriteRenderer>().sprite;
			gameObject.GetComponent<SpriteRenderer>().sprite = firingFrame;
			yield return new WaitForSeconds (0.1F);
			gameObject.GetComponent<SpriteRenderer>().sprite = fr;
			yield return null;
		} else yield return null;
	}

		/// <summary>
		/// Runs after every position update in EnemyMovement.
		/// </summary>
		public virtual void MovementAdditional() {
			
		}
		
		// When the turret is hit by a bullet, this function is called!
		public override void EnemyHit(GameObject bullet) {
			
			// Let's say we're dealing with a player's bullet
			if (bullet.CompareTag("PlayerBullet")) {
				// Have we been shot by a bullet?
				
				if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
					// destroy that bullet	
					Destroy (bullet);
					
				}
				// Does this enemy's attributes say it can't be destroyed?
				if (indestructible == false) {
				
					// Grab the "damageValue" from the bullet's damage script
					int damageAmount = bullet.GetComponent<PlayerBulletDamage>().damageValue;
					
					// Pass it to the reduce health function...
					ReduceHealth (damageAmount);
				}
				
			} else if (bullet.layer == LayerMask.NameToLayer ("Landscape") && destroyedByLandscape) {
				
				// hit by the landscape - destroy this ship!!!!
				Destroy(gameObject);
			}
		}
		
		// Used for all enemies for consistent movement
		public void ReduceHealth(int damageAmount) {				
			
			// delete damage
			health = health - damageAmount;
			
			// if turret is dead...
			if (health <= 0 && stateIndex != StIndx.Dying) {
				
				
				// powerup props
				if (powerUpDepositChance != 0) {
				
					// Random.Range(0, N) returns 0 to N-1, so a drop has a 1 in N chance.
					int randomChance = UnityEngine.Random.Range (0, powerUpDepositChance);
					
					// If the random powerup behaviour is 0 (i.e. 1/powerUpChance), instantiate the powerup
					if (randomChance == 0) Instantiate (powerUp, transform.position, powerUp.transform.rotation);
					
				}
				
				// Start the enemy destruction...
				DeathSequence ();
			
			// turret is still alive
			} else if (!inFlashFrame) { 
				// Started by name, and only when no flash is already running, so overlapping hits
				// can't save the white state as the original.
				StartCoroutine("FlashFrame");
			}
		}
		
		// flashes the enemy white briefly when hit
		IEnumerator FlashFrame () {
			// The collider stays off for the whole 0.1 seconds, so no further hits register during
			// the flash.
			inFlashFrame = true;
				// Store the current color of the turret as "storedCol"
  				Color storedCol = gameObject.GetComponent<SpriteRenderer>().color;
  				
  				// Store the current material of the turret as "storedMat"
  				Material storedMat = gameObject.GetComponent<SpriteRenderer>().material;
  				
  				// The colour and material are saved first so they can be restored after the flash.
  				gameObject.GetComponent<SpriteRenderer>().color = Color.white;
  				
  				// Swap to the flash material
  				gameObject.GetComponent<SpriteRenderer>().material = flashMat;
				
				// OFF - so we don't collide with the flashed versions!
				gameObject.GetComponent<BoxCollider2D>().enabled = false;
				
				// 50 miliseconds
				yield return new WaitForSeconds (0.05F);
				
				// restore the original colour and material
				gameObject.GetComponent<SpriteRenderer>().color = storedCol;
				
				// The collider comes back 50 ms after the look is restored.
				gameObject.GetComponent<SpriteRenderer>().material = storedMat;
				
				// wait 50ms
				yield return new WaitForSeconds (0.05F);
				
				// Back on...
				gameObject.GetComponent<BoxCollider2D>().enabled = true;
			
			// Clears the guard so the next hit can flash again.
			inFlashFrame = false;
			yield return null;
		}	
		
		/// <summary>
		/// Dying blocks a repeat death in ReduceHealth; the explosion comes deathDelay seconds
		/// later.
		/// </summary>
		public override void DeathSequence() {
			// sets the death stuff out for the parent class
			base.DeathSequence();
			
			// Stop updating in the main script
			stateIndex = StIndx.Dying;
			
			// Triggers in deathtrigger script for enemies that have it
			SendMessage("DeathTriggered", SendMessageOptions.DontRequireReceiver);
			
			
			// starting the coroutine stuff
			StartCoroutine( DoDeath() );
		}
		
		
		/// <summary>
		/// The enemy can still move and fire during deathDelay.
		/// </summary>
		IEnumerator DoDeath () {
		// Wait till after delay to explode...
		yield return new WaitForSeconds(deathDelay);
		
  		
			// Instantiate the explosion prefab onto the game 
			Instantiate (explosion, gameObject.transform.position, explosion.transform.rotation);
			
			// ALSO destroy the realPos parent set up by the Spline Path Node Movement script
			if (realPos != null && destroyRealPosOnDeath && realPos.transform.parent.gameObject) Destroy(realPos.transform.parent.gameObject);

			// Delete the turret enemy object
			Destroy (gameObject);
			// realPos must have a parent here, because .parent is read before the null check.
			yield return null;
		}
		
		/// <summary>
		/// Skips the explosion and any power-up.
		/// </summary>
		public virtual void DiscreteDestroy () {
			// ALSO destroy the realPos parent set up by the Spline Path Node Movement script
			if (realPos != null && destroyRealPosOnDeath && realPos.transform.parent.gameObject ) Destroy(realPos.transform.parent.gameObject);
			
			// Like DoDeath, this reads the realPos parent without a null check.
			Destroy (gameObject);
		}
		
		
		
		
		
		
		//
		//
		//
		//
		// ANIMATION
		
    	public virtual IEnumerator DoAnimation() {
    		// Runs until the object is destroyed and toggles altFrameCounter between 0 and 1 each
    		// tick.
    		while (true) {
    			
    			// if there's a secondary frame set on this alternate between the two
    			if (secondFrameSet.Length > 0) {
	    			// On counter 0 the frame comes from animFrame; otherwise it comes from
	    			// secondFrameSet.
	    			if (altFrameCounter == 0) {
	    				UseSpriteOrStoreIt(animFrame[directionFrame]);
	    			} else {
	    				UseSpriteOrStoreIt(secondFrameSet[directionFrame]);
	    			}
	    		// just use one frame set
	    		} else {
	    			UseSpriteOrStoreIt(animFrame[directionFrame]);
	    		}
    			
    			// count 0-1
    			altFrameCounter++;
    			if(altFrameCounter == 2) altFrameCounter = 0;
    			
    			// Start replaces a zero rate, so this branch only runs if the rate is reset to
    			// zero afterwards.
    			if (animAltFrameRate == 0) {
    				// the following is ONLY used if you didn't specify an alt frame rate duration...
    				yield return new WaitForSeconds(movementDelay / Global_Vars.objectMoveModifier);
    				
    			} else if (randomAnimAltFrameRateMin != 0) {
    				// Random.Range on floats includes both ends.
    				float gap = UnityEngine.Random.Range(randomAnimAltFrameRateMin, animAltFrameRate);
    				yield return new WaitForSeconds(gap);
    				
    			} else {
    				// this is how it alternates between frames
    				yield return new WaitForSeconds(animAltFrameRate);
    			}
    		}
    	}
    	
    	/// <summary>
    	/// Steps through loopingSequence in order and wraps back to the start.
    	/// </summary>
    	public virtual IEnumerator DoLoopingAnimation() {
    		while (true) {
    			
    			UseSpriteOrStoreIt(loopingSequence[loopAnimCounter]);
    				
    			// count through the sequence
    			loopAnimCounter++;
    			// Wraps to 0 once the end of loopingSequence is reached.
    			if(loopAnimCounter == loopingSequence.Length) loopAnimCounter = 0;
    			
    			if (randomAnimAltFrameRateMin != 0) {
    				float gap = UnityEngine.Random.Range(randomAnimAltFrameRateMin, animAltFrameRate);
    				yield return new WaitForSeconds(gap);
    				
    			} else {
    				// this is how it alternates between frames
    				yield return new WaitForSeconds(animAltFrameRate);
    			}
    		}
    	}
    	
    	// Temporary flash frame changes call in here
    	public void UseSpriteOrStoreIt(Sprite newFrame) {
    		// don't apply if there's a flash frame on...
    		if (gameObject.GetComponent<SpriteRenderer>().sprite != flashFrame) gameObject.GetComponent<SpriteRenderer>().sprite = newFrame;
    		// Stored even while the flash frame shows, so the latest animation frame can be
    		// restored afterwards.
    		storedFrame = newFrame;
    	}

		//
		//
    
    
		//
		//
		//
		// FOLLOWERS

		IEnumerator SpawnFollowers (Vector3 originPos) {
			// Each follower gets its own random grid offset from the origin.
			for (int x = 0; x < followers; x++) {
				Vector3 newPos;
				
				// Random.Range on ints excludes the max, so equal min and max always give the min.
				int xRand = UnityEngine.Random.Range ( minXOffset_Chars, maxXOffset_Chars );
				int yRand = UnityEngine.Random.Range ( minYOffset_Chars, maxYOffset_Chars );
				
				newPos = originPos;
				
				newPos.x = newPos.x + (xRand * movementMultiplier);
				newPos.y = newPos.y + (yRand * movementMultiplier);
				
				GameObject followIt;
				
				if (followerProto.Length == 0) {
					// copy of this object itself; isFollower is set while it is copied, so the clone's
					// Awake already skips scaling the values it copies, which are scaled already.
					isFollower = true;
					followIt = Instantiate (gameObject, newPos, transform.rotation) as GameObject;
					isFollower = false;
				} else {
					// random selection from the proto ships
					int rand = UnityEngine.Random.Range(0, followerProto.Length);
					
					// Proto followers get the same follower settings below, but isFollower is not
					// set on them.
					followIt = Instantiate (followerProto[rand], newPos, transform.rotation) as GameObject;
				}

				// Followers share this enemy's parent rather than becoming its children, so they
				// survive its death.
				followIt.transform.parent = transform.parent;
				
				// so we want it to have no followers - or it will cascade down...
				followIt.GetComponent<Spline_Enemy>().followers = 0;
				// Followers are time-triggered by TriggeredAfterTime instead of by distance.
				followIt.GetComponent<Spline_Enemy>().triggeredByDistance = false;
				// The clone's Start has not run yet, so the trigger settings set here take effect.
				followIt.GetComponent<Spline_Enemy>().triggerTime = followGapInSeconds * (x+1);
				// When false, followers are silenced by clearing their move and fire clips.
				if (!followersInheritAudio) {
					followIt.GetComponent<Spline_Enemy>().audio_MoveSound = null;
					followIt.GetComponent<Spline_Enemy>().audio_Fire = null;
				}
				
				if (followersCanBeStripped) {
					followIt.GetComponent<Spline_Enemy>().canBeStrippedForDifficulty = true;
				}
			}
			yield return null;
		}
		
		//
		//
    	
    
		// 
		// Timed Triggers
		IEnumerator TriggeredAfterTime () {
			// The wait is divided by Global_Vars.objectMoveModifier, like the fire delay.
			yield return new WaitForSeconds(triggerTime  / Global_Vars.objectMoveModifier); 
			TriggerEnemy();
		}
	}
