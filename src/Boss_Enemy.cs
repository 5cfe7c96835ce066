/*
 * Drives a boss on top of Spline_Enemy. It builds a display name from a name variation and a
 * difficulty grade, introduces itself once the camera reports the level end, and then rolls a
 * random attack every randAttacksDelay seconds. Attacks 1 to 4 save stateIndex and movementDelay,
 * pause the waypoint system, move realPos with iTween and poll waitGate, which the ClearWaitGate
 * callback sets, before restoring state and restarting the attack loop and firing. Death stops
 * every coroutine and runs a single sequence ending with a warp gate, a medal and removal of the
 * boss.
 */
using UnityEngine;
using System.Collections;

public class Boss_Enemy : Spline_Enemy {

/// <summary>
/// Overwritten in AdditionalSetup with 10 minus the difficulty.
/// </summary>
public int randAttackChance = 10;
/// <summary>
/// Seconds between attack rolls in DoRandomAttacks; zero keeps the loop from starting.
/// </summary>
public int randAttacksDelay;
/// <summary>
/// Multiplies movementDelay while an attack runs, so 0.5 halves it; the saved value is put back
/// when the attack ends unless the boss is dying.
/// </summary>
public float attackDelayModifier = 0.5f;

private GameObject cameraMoveGroup;

public string[] nameVariations;
private string[] difficultyGrades;
private string bossName;

/// <summary>
/// True while attacks 1 to 4 run, so DoRandomAttacks does not roll another on top of one.
/// </summary>
private bool doingAttack;
/// <summary>
/// stateIndex saved at the start of an attack and put back at its end.
/// </summary>
private StIndx storedState;
/// <summary>
/// realPos position saved before the sweep and exit attacks, used as the point to return to.
/// </summary>
private Vector3 resumePos;

// lunge attack
[Header("Lunge Attack")]
[Space(8)]
public GameObject attackMoveMarker;
public bool lungeAttack_ConstrainX;
public bool lungeAttack_ConstrainY;
private float storedMovementDelay;
private Vector3 storedAttackPos;

// sweep
[Space(8)]
[Header("Sweep")]
public Transform[] sweep_Waypoints;
public bool sweep_StartFromFirst;
private int sweep_WaypointIndex;
public GameObject mineToLay;
private int counter;

// exit/enter
[Header("Exit/MiionStorm/Enter")]
[Space(8)]
public Transform centre;
public Transform[] exitEnterPoints;
public Transform[] minionSpawnPoints;
public GameObject[] minionsToSpawn;
public bool randomizedSpawnSequence = true;
public bool allowReverseSpawnSequence;


// cloaking
[Space(8)]
[Header("Cloaking")]
bool isCloaking;

[Header("FlashRed")]
[Space(8)]
public Sprite[] redFrame;


public GameObject warpGate;
/// <summary>
/// Set false by an attack coroutine before it waits, and true by ClearWaitGate when the iTween move
/// finishes.
/// </summary>
private bool waitGate;
private bool bossIntroduced;
/// <summary>
/// Makes DeathSequence start the death coroutine only once, and keeps attacks that finish later
/// from restoring state or restarting loops.
/// </summary>
private bool bossDeathInitiated;


// ADDITIONAL SETUP //
public override void AdditionalSetup() {
	
	// get difficulty
	int diff = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
	difficultyGrades = new string[10];
	difficultyGrades[0] = "Infant";
	difficultyGrades[1] = "Diminutive";
	difficultyGrades[2] = "Baseborn";
	difficultyGrades[3] = "Demotic";
	difficultyGrades[4] = "Wildcat";
	difficultyGrades[5] = "Vanquisher";
	difficultyGrades[6] = "Brutus";
	difficultyGrades[7] = "Titanicus";
	difficultyGrades[8] = "Rex";
	difficultyGrades[9] = "Exemplar";
	
	// get name variation
	int randSeed = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().randSeed;
	// Integer division takes the seed's hundreds as the index: randSeed 345 gives 3, so
	// nameVariations needs an entry for every randSeed / 100 value.
	int variation = randSeed / 100;
	
	// diff also indexes difficultyGrades, so it has to lie in 0 to 9.
	bossName = nameVariations[variation] + " " + difficultyGrades[diff];
	
	randAttackChance = 10 - diff;
	// diff 2 gives 8 seconds between attack rolls; diff 8 gives 2, clamped up to 3.
	randAttacksDelay = Mathf.Clamp( 10-diff, 3, 10 );
	
	cameraMoveGroup = GameObject.Find("CameraMoveGroup");
}


// ADDITIONAL TRIGGER ENEMY //
public override void AdditionalTriggerEnemy() {
	// start random attacks
	if (randAttacksDelay != 0) {
		// Started by name so the attacks and the death sequence can stop it with
		// StopCoroutine("DoRandomAttacks").
		StartCoroutine("DoRandomAttacks");
	}
}


// ADDITIONAL UPDATE //
public override void Update() {
	
	base.Update();
	
	// trigger Boss Introduction if past point and not yet introduced
	if ( (bossIntroduced == false) && (cameraMoveGroup.GetComponent<CameraMover>().endLevel == true) ) {
		// Setting the flag first makes the introduction and audio fade-in run only on the first
		// frame CameraMover reports endLevel.
		bossIntroduced = true;
		StartCoroutine(IntroduceBoss());
		StartCoroutine(FadeInLoopAudio());
	}
}





// DEATH SEQUENCE //
public override void DeathSequence() {
	
	if (!bossDeathInitiated) {
		bossDeathInitiated = true;
	
		// stop all except death
		StopAllCoroutines();
		StartCoroutine(BossDeathSequence());
	}
}


private IEnumerator BossDeathSequence() {
	
	// Null also ends the idle loop in DoAnimation when the boss uses body parts.
	stateIndex = StIndx.Null;
	StartCoroutine(FadeLoopAudio());
	
	// stop all coroutines
	StopCoroutine("EnemyMovement");
	StopCoroutine("DoRandomAttacks");
	StopCoroutine("EnemyFiring");
	// pause wp system so we keep here
	wayPointSystem.GetComponent<WayPointSystem>().StopPause();
	
	// explosion spawn
	Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
	// The explosion plays for 2 seconds before the sprite and collider are switched off, then 2
	// more pass before the gate appears.
	yield return new WaitForSeconds(2);
	gameObject.GetComponent<SpriteRenderer>().enabled = false;
	gameObject.GetComponent<BoxCollider2D>().enabled = false;
	
	// warp gate spawn
	yield return new WaitForSeconds(2);
	GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_WarpGate();
	GameObject wg = Instantiate(warpGate, GameObject.Find("SpawnPos_Centre").transform.position, warpGate.transform.rotation) as GameObject;
	
	// Polls every frame until the spawned gate reports safelyOutLevel; only then is the medal
	// given and the boss removed.
	while (wg.GetComponent<WarpGate>().safelyOutLevel == false) {
		yield return null;
	}
	
	// add medal
	PROGRESS_PERMANENT.GetComponent<ConquestProgress>().AddNewMedal(17);
	// The parent of realPos is destroyed along with the boss itself.
	Destroy(realPos.transform.parent.gameObject);
	Destroy(gameObject);
}





/// <summary>
/// Spawns the same gate as the death sequence, but without waiting on it or removing the boss.
/// </summary>
public void SpawnWarpGate() {
	
	GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_WarpGate();
	
	Vector3 pos = GameObject.Find("SpawnPos_Centre").transform.position;
	Instantiate(warpGate, pos, warpGate.transform.rotation);
}





// <<<<<<<<<<<<<<<<<<<  I N T R O D U C E   B O S S  >>>>>>>>>>>>>>>>>>>>>>>  //
private IEnumerator IntroduceBoss() {
	
	// delay
	yield return new WaitForSeconds(1.0f);
	
	// move
	GameObject.Find("Introductions").GetComponent<IntroducePlanet>().IntroduceBoss(bossName);
	
	yield return new WaitForSeconds(2.0f);
	// Reached 3 seconds after the level end is seen: 1 second of delay, the name shown, then 2
	// seconds more.
	TriggerEnemy();
}






// <<<<<<<<<<<<<<<<<<<  D O   A N I M A T I O N  >>>>>>>>>>>>>>>>>>>>>>>  //
public override IEnumerator DoAnimation() {
	
	// With a BodyParts child the boss only idles, polling every animAltFrameRate seconds until
	// stateIndex becomes Null, instead of running the base frame animation.
	Transform bp = transform.FindChild("BodyParts");
	if (bp != null) {
		while (stateIndex != StIndx.Null) {
			yield return new WaitForSeconds(animAltFrameRate);
		}
	}
	
	else {
		// The base animation runs as its own coroutine, and this one ends straight away.
		StartCoroutine(base.DoAnimation());
	}
	
	yield return null;
}





// <<<<<<<<<<<<<<<<  D O   R A N D O M   A T T A C K S  >>>>>>>>>>>>>>>  //
private IEnumerator DoRandomAttacks() {
	
	// This 5 second wait repeats each time the loop is started, including every restart after an
	// attack finishes.
	yield return new WaitForSeconds(5.0f);
	while (randAttacksDelay != 0) {
		
		// Cloaking does not set doingAttack, so a movement attack can still be rolled while the
		// veil is up.
		if (doingAttack == false) {
		
			// Random.Range with ints excludes the upper bound, so rand is 0 to 5: 0 does nothing,
			// 1 to 4 start the movement attacks, 5 starts cloaking unless it is already on.
			int rand = Random.Range(0, 6);
			
			switch (rand) {
				case 0:
					print("Boss attack 0");
					break;
				case 1:
					print("Boss attack 1 - Pause on path");
					BossAttack_1();
					break;
				case 2:
					print("Boss attack 2 - Move to player");
					StartCoroutine(BossAttack_2());
					break;
				case 3:
					print("Boss attack 3 - Sweep/Alternate waypoint path");
					BossAttack_3();
					break;
				case 4:
					print("Boss attack 4 - Exit screen and re-enter");
					StartCoroutine(BossAttack_4());
					break;
				case 5:
					print("Boss attack 5 - Cloaking");
					if (isCloaking == false) {
						BossAttack_5();
					}
					break;
				case 6:
					print("Boss attack 6");
					break;
				case 7:
					print("Boss attack 7");
					break;
				case 8:
					print("Boss attack 8");
					break;
				case 9:
					print("Boss attack 9");
					break;
				default:
					print("Boss attack 0");
					break;
			}		
		}
			
		// Attacks 1 to 4 stop this coroutine by name, so it does not loop on through an attack;
		// each one starts a fresh copy when it ends.
		yield return new WaitForSeconds(randAttacksDelay);
	}	
}











// <<<<<<<<<<<<<<<  S H I E L D   D O W N  /  R E D U C E D  >>>>>>>>>>>>>> //
public void ShieldDown() {
	// Only ShieldDown clears indestructible; both methods speed the boss up the same way.
	indestructible = false;
	// Cuts movementDelay by a tenth, e.g. 2.0 becomes 1.8; calls compound, 2.0 then 1.8 then 1.62.
	float reduceMovement = movementDelay / 10;
	movementDelay = movementDelay - reduceMovement;
}

public void ShieldReduced() {
	float reduceMovement = movementDelay / 10;
	movementDelay = movementDelay - reduceMovement;
}







// <<<<<<<<<<<<<<<  E N E M Y   S H A K E  >>>>>>>>>>>>>>>>>>>>>>>>>>>>>  // 
IEnumerator EnemyShake(string returnFunctionString) {
	
	// random shake directions
	Vector3 startPos = gameObject.transform.position;
	// Eight compass directions, 8 units each.
	Vector3[] offsets = new Vector3[8];
	offsets[0] = new Vector3(0, 8, 0);
	offsets[1] = new Vector3(8, 8, 0);
	offsets[2] = new Vector3(8, 0, 0);
	offsets[3] = new Vector3(8, -8, 0);
	offsets[4] = new Vector3(0, -8, 0);
	offsets[5] = new Vector3(-8, -8, 0);
	offsets[6] = new Vector3(-8, 0, 0);
	offsets[7] = new Vector3(-8, 8, 0);
	
	int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
	// Integer division: difficulty 5 gives 7 - 2 = 5 shakes, each lasting 0.4 seconds divided by
	// Global_Vars.objectMoveModifier.
	int shakes = 7 - (difficulty/2);	
	// Started by name so it can be stopped by name once the shaking ends.
	StartCoroutine("EnemyFlashRed");
	
	
	for (int i = 0; i < shakes; i++) {
		
		// select and move
		int rand = Random.Range(0, 8);
		
		// In smooth mode the offset goes on realPos, otherwise on the boss transform itself.
		if (ConquestProgress.smoothMode == true) {
			Vector3 rp = realPos.transform.position;
			rp += offsets[rand];
			realPos.transform.position = rp;	
		}
		else {
			Vector3 pos = gameObject.transform.position;
			pos += offsets[rand];
			gameObject.transform.position = pos;	
		}
		
		yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
		
		if (ConquestProgress.smoothMode == true) {
			Vector3 rp = realPos.transform.position;
			rp = startPos;
			realPos.transform.position = rp;	
		}
		else {
			gameObject.transform.position = startPos;
		}
		
		yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
	}
	
	StopCoroutine("EnemyFlashRed");
	// The flash loop may stop on red, so the colour is set back to white here.
	gameObject.GetComponent<SpriteRenderer>().color = Color.white;
	// Invoke with zero delay calls the method named by the caller on this component, letting each
	// caller pick the follow-up to the shake.
	Invoke(returnFunctionString, 0);
}



// <<<<<<<<<<<<<<<  E N E M Y   F L A S H   R E D  >>>>>>>>>>>>>>>>>>>>>>>> //
IEnumerator EnemyFlashRed() {
	
	// Loops until stopped by name, swapping white and red every 0.02 seconds.
	for (;;) {
		gameObject.GetComponent<SpriteRenderer>().color = Color.white;
		yield return new WaitForSeconds(0.02f);
		gameObject.GetComponent<SpriteRenderer>().color = Color.red;
		yield return new WaitForSeconds(0.02f);
	}
}







IEnumerator LayMines() {
	
	int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
	// Difficulty 4 lays a mine every 6 seconds; the first mine drops at once.
	float layFrequency = 10.0f - (float)difficulty;
	
	// Ends when triggered turns false, or when BossAttack3_SweepComplete stops it by name.
	while (triggered) {
		
		if (mineToLay) {
			Instantiate(mineToLay, gameObject.transform.position, mineToLay.transform.rotation);
		}
		
		yield return new WaitForSeconds(layFrequency);
	}
}






// <<<<<<<<<<<<<<<  G E T   V A L I D   R A N D O M   N U M B E R  >>>>>>>>>>>>>> //
public int GetValidUnusedRandomNumber(int min, int max, int[] checkAgainst) {
	
	bool findRandom = false;
	int bulletRand;
	
	// Redraws until the value lies in [min, max) and matches no entry of checkAgainst, with null
	// skipping the match check; max has to exceed min and at least one allowed value must remain,
	// or the loop never ends.
	do {
		bulletRand = Random.Range(min, max);
		findRandom = true;
		
		if (checkAgainst != null) {
			for (int i = 0; i < checkAgainst.Length; i++) {
				if (bulletRand == checkAgainst[i]) {
					findRandom = false;
					break;
				}
			}
		}
		
		if ( (bulletRand < min) || (bulletRand >= max) ) {
			findRandom = false;
		}
		
	} while (findRandom == false);
	
	return bulletRand;
}


// <<<<<<<<<<<<<<<  C L E A R W A I T G A T E  >>>>>>>>>>>>>> //
void ClearWaitGate() {
	// iTween calls this by name through oncomplete and onCompleteTarget, freeing whichever
	// coroutine waits on waitGate.
	waitGate = true;
}






// <<<<<<<<<<<<<<<  A T T A C K   M E T H O D S  >>>>>>>>>>>>>>>>>>>>>>>>>>>>>  // 
// ATTACK_1 //
private void BossAttack_1() {
	
	doingAttack = true;
	storedState = stateIndex;
	stateIndex = StIndx.PerformingAttack;
	// The loop is stopped so no new attack is rolled during the pause; BossAttack_1_CoRo starts it
	// again.
	StopCoroutine("DoRandomAttacks");
	
	StartCoroutine("BossAttack_1_CoRo");
}

private IEnumerator BossAttack_1_CoRo() {
	
	// modify movement delay during attack
	float storedMovementDelay = movementDelay;
	// This attack saves movementDelay in a local, apart from the field that attacks 2 to 4 use.
	movementDelay *= attackDelayModifier;
	
	// pause attack
	iTween.Pause(realPos);
	// realPos's tween stays frozen for 5 seconds divided by objectMoveModifier, e.g. 2.5 seconds
	// at a modifier of 2.
	yield return new WaitForSeconds(5.0f / Global_Vars.objectMoveModifier);
	iTween.Resume(realPos);
	
	doingAttack = false;
	
	// Once death has begun, state, delay and the attack loop are left alone.
	if (!bossDeathInitiated) {
		stateIndex = storedState;
		movementDelay = storedMovementDelay;
		StartCoroutine("DoRandomAttacks");
	}
}





// ATTACK_2 //
private IEnumerator BossAttack_2() {
	
	doingAttack = true;
	
	storedState = stateIndex;
	stateIndex = StIndx.PerformingAttack;
	StopCoroutine("DoRandomAttacks");
	// Firing stops during the lunge and restarts with the attack loop at the end.
	StopCoroutine("EnemyFiring");
	
	storedMovementDelay = movementDelay;
	movementDelay *= attackDelayModifier;
	
	
	// find location
	storedAttackPos = GameObject.Find("Ship").transform.position;
	// A constrained axis keeps the boss's own x or y, turning the lunge into a purely vertical or
	// horizontal move.
	if (lungeAttack_ConstrainX == true) {
		storedAttackPos.x = transform.position.x;
	}
	if (lungeAttack_ConstrainY == true) {
		storedAttackPos.y = transform.position.y;
	}
	
	
	// pause waypoint system while we move around
	wayPointSystem.GetComponent<WayPointSystem_Base>().PauseImmediate();
	
	
	// shake enemy
	Vector3 startPos = realPos.transform.position;
	// A smaller 2 unit wind-up shake, with the same count rule as EnemyShake.
	Vector3[] offsets = new Vector3[8];
	offsets[0] = new Vector3(0, 2, 0);
	offsets[1] = new Vector3(2, 2, 0);
	offsets[2] = new Vector3(2, 0, 0);
	offsets[3] = new Vector3(2, -2, 0);
	offsets[4] = new Vector3(0, -2, 0);
	offsets[5] = new Vector3(-2, -2, 0);
	offsets[6] = new Vector3(-2, 0, 0);
	offsets[7] = new Vector3(-2, 2, 0);
	
	int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
	int shakes = 7 - (difficulty/2);	
	StartCoroutine("EnemyFlashRed");
	
	for (int i = 0; i < shakes; i++) {
		
		// select and move
		int rand = Random.Range(0, 8);
		Vector3 rp = realPos.transform.position;
		rp += offsets[rand];
		realPos.transform.position = rp;	
		
		yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
		
		realPos.transform.position = startPos;
		
		yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
	}
	
	StopCoroutine("EnemyFlashRed");
	gameObject.GetComponent<SpriteRenderer>().color = Color.white;
	
	
	// move to attack position
	float variableSpeed = GetVariableSpeed(storedAttackPos, realPos.transform.position);
	// The 0.3 factor shortens the tween time, so the lunge is quicker than the return at 0.6.
	variableSpeed *= 0.3f;
	iTween.MoveTo(realPos, iTween.Hash("position", storedAttackPos, "easeType", "linear", "time", variableSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
	
	// Cleared after MoveTo starts; ClearWaitGate sets it again when the tween completes.
	waitGate = false;
	while (waitGate == false) {
		yield return null;
	}
	
	
	
	// then back to start
	variableSpeed = GetVariableSpeed(realPos.transform.position, startPos);
	variableSpeed *= 0.6f;
	iTween.MoveTo(realPos, iTween.Hash("position", startPos, "easeType", "linear", "time", variableSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
	
	waitGate = false;
	while (waitGate == false) {
		yield return null;
	}
	
	
	// resume waypoint system from here
	wayPointSystem.GetComponent<WayPointSystem_Base>().ResumeImmediate();
	doingAttack = false;
	
	if (!bossDeathInitiated) {
		stateIndex = storedState;
		movementDelay = storedMovementDelay;
		StartCoroutine("DoRandomAttacks");
		
		StartCoroutine("EnemyFiring");
	}
	
	yield return null;
}



/// <summary>
/// Returns a tween time in seconds: distance over the camera scrollSpeed, divided by (int)speed +
/// 1; distance 100, scrollSpeed 50 and speed 1 give 100 / 50 / 2 = 1 second.
/// </summary>
private float GetVariableSpeed(Vector3 pos1, Vector3 pos2) {
	
	float scrollSpeed = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed;
	float dist = Vector3.Distance(pos1, pos2);
	
	// base speed
	float mult = dist / scrollSpeed;
	
	// adjust based on boss move speed
	mult /= ((int)speed + 1);
	
	return mult;
}





// ATTACK_3 //
private void BossAttack_3() {
	
	doingAttack = true;
	
	storedState = stateIndex;
	stateIndex = StIndx.PerformingAttack;
	StopCoroutine("DoRandomAttacks");
	StopCoroutine("EnemyFiring");
	
	// modify random attack delay
	storedMovementDelay = movementDelay;
	movementDelay *= attackDelayModifier;
	
	counter = 0;
	
	if (sweep_StartFromFirst == false) {
		// Starts from the waypoint nearest the boss unless sweep_StartFromFirst is set.
		sweep_WaypointIndex = GetClosestGameobjectFromArray(sweep_Waypoints, gameObject);
	}
	else {
		sweep_WaypointIndex = 0;
	}
	
	// find a start point
	Vector3 pos = sweep_Waypoints[sweep_WaypointIndex].transform.position;
	
	// pause waypoint system while we move around
	wayPointSystem.GetComponent<WayPointSystem_Base>().PauseImmediate();
	
	// maintain a resume pos so we can resume after sweep
	resumePos = realPos.transform.position;
	
	// move to attack position
	float variableSpeed = GetVariableSpeed(pos, realPos.transform.position);
	// Each finished tween calls BossAttack3_WaypointReached, which chains the next move, so this
	// attack needs no coroutine until the sweep ends.
	iTween.MoveTo(realPos, iTween.Hash("position", pos, "easeType", "linear", "time", variableSpeed, "oncomplete", "BossAttack3_WaypointReached", "onCompleteTarget", gameObject));
	
	// start laying mines
	StartCoroutine("LayMines");
}




// ATTACK_3 //
private void BossAttack3_WaypointReached(){
	
	// With 3 waypoints starting at index 1: reaching 1 moves on to 2, reaching 2 wraps to 0, and
	// reaching 0 makes counter 3, which ends the sweep with each waypoint visited once.
	sweep_WaypointIndex++;
	if (sweep_WaypointIndex == sweep_Waypoints.Length) sweep_WaypointIndex = 0;
	
	counter++;
	if (counter == sweep_Waypoints.Length) {
		
		StartCoroutine(BossAttack3_SweepComplete());
	}
	else {
		Vector3 pos = sweep_Waypoints[sweep_WaypointIndex].transform.position;
		
		float variableSpeed = GetVariableSpeed(pos, realPos.transform.position);
		// Legs between waypoints use 0.75 of the computed time, so they are quicker than the first
		// approach.
		variableSpeed *= 0.75f;
		iTween.MoveTo(realPos, iTween.Hash("position", pos, "easeType", "linear", "time", variableSpeed, "oncomplete", "BossAttack3_WaypointReached", "onCompleteTarget", gameObject));
	}
}



/// <summary>
/// Stops mine laying, tweens realPos back to resumePos at full computed time, then resumes the
/// waypoint system and, unless dying, restores state and restarts the attack loop and firing.
/// </summary>
private IEnumerator BossAttack3_SweepComplete() {
	
	StopCoroutine("LayMines");
	
	// then back to last mapped point
	Vector3 destination = resumePos;
	float variableSpeed = GetVariableSpeed(destination, realPos.transform.position);
	
	iTween.MoveTo(realPos, iTween.Hash("position", destination, "easeType", "linear", "time", variableSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
	
	waitGate = false;
	while (waitGate == false) {
		yield return null;
	}
	
	
	// resume waypoint system from here
	wayPointSystem.GetComponent<WayPointSystem_Base>().ResumeImmediate();
	doingAttack = false;
	
	if (!bossDeathInitiated) {
		stateIndex = storedState;
		movementDelay = storedMovementDelay;
		StartCoroutine("DoRandomAttacks");
		
		// restart enemy firing
		StartCoroutine("EnemyFiring");
	}
	
	yield return null;
}






private int GetClosestGameobjectFromArray(Transform[] array, GameObject origin){
	
	// Squared distances are compared, so no square root is needed; an empty array, or one whose
	// points all lie beyond a squared distance of 999999, gives index 0.
	float closestDist = 999999;
	int index = 0;
	for (int i = 0; i < array.Length; i++) {
		float dist = (origin.transform.position - array[i].transform.position).sqrMagnitude;
		if (dist < closestDist) {
			closestDist = dist;
			index = i;
		}
		
	}
	
	return index;
}






// ATTACK_4 //
// exit/miion storm/enter
private IEnumerator BossAttack_4() {
	
	doingAttack = true;
	
	storedState = stateIndex;
	stateIndex = StIndx.PerformingAttack;
	StopCoroutine("DoRandomAttacks");
	StopCoroutine("EnemyFiring");
	
	storedMovementDelay = movementDelay;
	movementDelay *= attackDelayModifier;
	
	
	// get closest exit
	int closeExit = GetClosestGameobjectFromArray(exitEnterPoints, gameObject);
	// The boss leaves through the exit point nearest to it.
	Vector3 destination = exitEnterPoints[closeExit].transform.position;
	
	
	// move to attack position
	float variableSpeed = GetVariableSpeed(destination, realPos.transform.position);
	variableSpeed *= 0.5f;
	
	// pause waypoint system while we move around
	wayPointSystem.GetComponent<WayPointSystem_Base>().PauseImmediate();
	
	// maintain a resume pos so we can resume after re-entering
	resumePos = realPos.transform.position;
	
	iTween.MoveTo(realPos, iTween.Hash("position", destination, "easeType", "linear", "time", variableSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
	
	waitGate = false;
	while (waitGate == false) {
		yield return null;
	}
	
	
	// spawn minions
	yield return new WaitForSeconds(2);
	int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
	
	// spawn random spawn sequence
	if (randomizedSpawnSequence == true) {
		// One slot per difficulty level, so difficulty minions spawn; draws start at 1, and
		// difficulty must stay below minionSpawnPoints.Length or no unused slot remains.
		int[] usedSlots = new int[difficulty];
		for (int i = 0; i < usedSlots.Length; i++) {
			
			// check slot unused
			int rand = GetValidUnusedRandomNumber(1, minionSpawnPoints.Length, usedSlots);
			
			// minionsToSpawn is paired with minionSpawnPoints by index, so each point always
			// spawns the same minion type.
			Instantiate(minionsToSpawn[rand], minionSpawnPoints[rand].transform.position, new Quaternion(0, 0, 0, 0));
			usedSlots[i] = rand;
			
			yield return new WaitForSeconds(0.5f / Global_Vars.objectMoveModifier);
		}
	}
	// spawn sequential spawn sequence
	else {
		
		// The run starts at a point from 1 to Length - 1 and steps by +1, or by -1 when reversing
		// is allowed and the coin flip says so.
		int seqStart = Random.Range(1, minionSpawnPoints.Length);
		int seqStep;
		
		if (allowReverseSpawnSequence == true) {
			int rand = Random.Range(0, 2);
			if (rand == 0) seqStep = 1;
			else seqStep = -1;
		}
		else {
			seqStep = 1;
		}
		
		for (int i=0; i<difficulty; i++) {
			
			Instantiate(minionsToSpawn[seqStart], minionSpawnPoints[seqStart].transform.position, new Quaternion(0, 0, 0, 0));
			yield return new WaitForSeconds(0.5f / Global_Vars.objectMoveModifier);
			
			seqStart += seqStep;
			// Wraps the index into 0 to 9, e.g. a start of 9 stepping +1 goes 9, 0, 1.
			if (seqStart == 10) seqStart = 0;
			if (seqStart == -1) seqStart = 9;
		}
		
	}
	
	
	// get random exit/enter
	int enterExitPoint = Random.Range(0, exitEnterPoints.Length);
	// realPos jumps to a random exit point, which may differ from the one used to leave, then
	// tweens back to resumePos at 0.4 of the computed time.
	realPos.transform.position = exitEnterPoints[enterExitPoint].transform.position;
	
	destination = resumePos;
	
	variableSpeed = GetVariableSpeed(destination, realPos.transform.position);
	variableSpeed *= 0.4f;
	
	iTween.MoveTo(realPos, iTween.Hash("position", destination, "easeType", "linear", "time", variableSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
	
	waitGate = false;
	while (waitGate == false) {
		yield return null;
	}
	
	
	// resume waypoint system from here
	wayPointSystem.GetComponent<WayPointSystem_Base>().ResumeImmediate();
	doingAttack = false;
	
	if (!bossDeathInitiated) {
		stateIndex = storedState;
		movementDelay = storedMovementDelay;
		StartCoroutine("DoRandomAttacks");
		
		StartCoroutine("EnemyFiring");
	}
	
	yield return null;
}

// ATTACK_5 //
private void BossAttack_5() {
	
	// isCloaking blocks a second cloak roll; stateIndex, doingAttack and the attack loop stay as
	// they are.
	isCloaking = true;
	StartCoroutine(BossAttack5_DoCloaking());
}



private IEnumerator BossAttack5_DoCloaking() {
	
	int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
	GameObject cloakVeil = GameObject.Find("CloakVeil");
	// Veil stages 0 to 7 fade in, hold for difficulty + 2 seconds (5 at difficulty 3), then fade
	// from 7 back to 0.
	cloakVeil.GetComponent<Boss_CloakVeil>().CloakOn(0, 8, 0.1f);
	
	yield return new WaitForSeconds(difficulty + 2);
	
	cloakVeil.GetComponent<Boss_CloakVeil>().CloakOff(7, -1, 0.1f);
	
	yield return null;
	// isCloaking is cleared one frame after the fade-out starts, while the veil is still stepping
	// down.
	isCloaking = false;
}






// AUDIO //
private IEnumerator FadeInLoopAudio() {
	
	GameObject loopSource = GameObject.Find("BossGroup");
	// Starting from zero and adding 0.01 every 0.02 seconds takes about 100 steps, roughly 2
	// seconds.
	loopSource.GetComponent<AudioSource>().volume = 0;
	loopSource.GetComponent<AudioSource>().Play();
	
	for (;;) {
		float vol = loopSource.GetComponent<AudioSource>().volume;
		vol += 0.01f;
		if (vol >= 1.0f) {
			break;
		}
		loopSource.GetComponent<AudioSource>().volume = vol;
		yield return new WaitForSeconds(0.02f);
	}
	
	yield return null;
}


private IEnumerator FadeLoopAudio() {
	
	GameObject loopSource = GameObject.Find("BossGroup");
	
	for (;;) {
		float vol = loopSource.GetComponent<AudioSource>().volume;
		// Taking 0.02 every 0.02 seconds fades from full in about 1 second; the loop exits once
		// the next step would reach zero, without writing it.
		vol -= 0.02f;
		if (vol <= 0.0f) {
			break;
		}
		loopSource.GetComponent<AudioSource>().volume = vol;
		yield return new WaitForSeconds(0.02f);
	}
	
	yield return null;
}









}
