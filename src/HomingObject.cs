/*
 * Enemy that steers toward the object named Ship in eight compass directions. Start builds the
 * direction tables, may remove the enemy on a random roll against difficulty, and keeps it unseen
 * and without collision until TriggerEnemy runs, either when the camera group passes triggerX or
 * at once when triggerDist is 0. Triggering starts the movement and firing coroutines, or, with
 * proximityActivation set, waits until the ship comes that close. UpdateFacingAngle turns
 * homerAngle one 45-degree step at a time toward the ship, and each movement tick steps along
 * homerDirection[homerAngle]. In smooth mode a separate rp object takes the steps and the sprite
 * glides after it.
 */
using UnityEngine;
using System.Collections;

public class HomingObject : Enemy_Base {
	/// <summary>
	/// Normal order is WaitingToTrigger, then Triggered, then EnteredPlayArea once inside the
	/// camera box; with proximityActivation set, TriggeredButNotActive comes before Triggered.
	/// </summary>
	public enum StIndx {
		WaitingToTrigger,
		Triggered,
		TriggeredButNotActive,
		EnteredPlayArea
	}

	public Sprite[] homerSprite;
	public bool canBeStrippedForDifficulty = true;
	/// <summary>
	/// Direction index 1 to 8, clockwise from up: 1 up, 3 right, 5 down, 7 left, even values
	/// diagonal; it indexes both homerSprite and homerDirection.
	/// </summary>
	public int startDirection = 2;
	public bool invisibleUntilTriggered = true;
	public bool destroyedByLandscape;
	
	/// <summary>
	/// Number of movement ticks forced to startDirection before homing starts.
	/// </summary>
	public int launchStart = 0;
	public float turnTime = 0;
	public float launchStartSpeedAffector = 1;
	public float movementDelay = 0.05F;
	
	/// <summary>
	/// Current heading index into homerDirection and the sprite arrays, starting at 1 (up) and kept
	/// in 1 to 8 by UpdateFacingAngle's wraparound.
	/// </summary>
	int homerAngle = 1;
	GameObject target;
	/// <summary>
	/// Units moved per step: 8 normally, 1 in smooth mode.
	/// </summary>
	public int movementMultiplier;
	Vector2[] homerDirection;
	GameObject rp;
	
	public bool triggeredByDistance = true;
	public float triggerDist = 0;
	public float fireFrequency = 1;
	
	public GameObject[] triggerWave;
	public float proximityActivation = 0;
	
	public bool doesAnimateAltFrame;
	public Sprite[] animAltFrame;
	int altFrameCounter = 0;
	
	public GameObject[] gunPos;
	public GameObject bulletType;
	
	public int[] fireOnMovementFrame;
	public int stutterStep = 0;
	public float stutterStepDelay = 0;
	public StIndx stateIndex;
	public GameObject explosion;
	GameObject camMover;
	float triggerX;
	
	/// <summary>
	/// Index 0 is the zero vector, so a zero rounded heading also finds a match; indices 1 to 8
	/// mirror homerDirection.
	/// </summary>
	Vector3[] dirs;
	
	[Header("Audio")]
	[Space(8)]
	public AudioClip audio_MoveSound;
	public float moveSoundLoopGap = 0;
	public AudioClip audio_Fire;
	
	void Start () {
		movementMultiplier = 8;
		// Smooth mode keeps the same speed in finer steps: 1 unit every movementDelay/8 instead of
		// 8 units every movementDelay, and launchStart times 8 covers the same launch distance;
		// for example 0.05 s becomes 0.00625 s per unit.
		if (ConquestProgress.smoothMode) {
			movementMultiplier = 1;
			movementDelay /= 8;
			launchStart *= 8;
		}
		
		dirs = new Vector3[9];
		dirs[0] = new Vector3(0,0,0);
		dirs[1] = new Vector3(0,1,0);
		dirs[2] = new Vector3(1,1,0);
		dirs[3] = new Vector3(1,0,0);
		dirs[4] = new Vector3(1,-1,0);
		dirs[5] = new Vector3(0,-1,0);
		dirs[6] = new Vector3(-1,-1,0);
		dirs[7] = new Vector3(-1,0,0);
		dirs[8] = new Vector3(-1,1,0);
		
		if (canBeStrippedForDifficulty) {
			// A roll above difficultyModifier + 2 removes this enemy; at difficulty 3, rolls up to
			// 5 keep it.
			int diff = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,10);
			
			if (diff > GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier+2) {
				Destroy(gameObject);
			}
		}
		
		camMover = GameObject.Find("CameraMoveGroup");
		
		// A child named Trigger sets the trigger position directly and takes the place of
		// triggerDist.
		if (transform.FindChild("Trigger") == null) {
			triggerX = gameObject.transform.position.x + triggerDist;
		} else {
			triggerX = transform.FindChild("Trigger").gameObject.transform.position.x;
		}
		stateIndex = StIndx.WaitingToTrigger;
		homerDirection = new Vector2[9];
		homerDirection[1] = new Vector2(0,1);
		homerDirection[2] = new Vector2(1,1);
		homerDirection[3] = new Vector2(1,0);
		homerDirection[4] = new Vector2(1,-1);
		homerDirection[5] = new Vector2(0,-1);
		homerDirection[6] = new Vector2(-1,-1);
		homerDirection[7] = new Vector2(-1,0);
		homerDirection[8] = new Vector2(-1,1);
		
		// Destroy takes effect at the end of the frame, so the rest of Start still runs when Ship
		// is missing.
		target = GameObject.Find("Ship");
		if (target == null) {
			Destroy (gameObject);
		}
		
		if (invisibleUntilTriggered) {
			gameObject.GetComponent<SpriteRenderer>().enabled = false;
		}
		// The collider stays off until TriggerEnemy, so the untriggered enemy cannot be hit.
		gameObject.GetComponent<BoxCollider2D>().enabled = false;
		if (triggeredByDistance && triggerDist == 0) {
			TriggerEnemy();
		}
	}
	
	void Update () {
		// Play area is a 256 by 192 box centred on the camera move group.
		float left = camMover.transform.position.x - 128;
		float right = camMover.transform.position.x + 128;
		float top = camMover.transform.position.y + 96;
		float bot = camMover.transform.position.y - 96;
		
		if (stateIndex == StIndx.WaitingToTrigger && triggeredByDistance) {
			// Compares truncated x values; a camera that skips over triggerX in one frame still
			// triggers this enemy, as in BasicEnemy.
			if ((int)camMover.transform.position.x >= (int)triggerX) {
				TriggerEnemy();
			}
		}
		
		Vector3 thisPos = transform.position;
		// Only Triggered moves to EnteredPlayArea; an enemy still in TriggeredButNotActive stays
		// there until the ship comes close enough.
		if (stateIndex == StIndx.Triggered && thisPos.x < right && thisPos.x > left && thisPos.y < top && thisPos.y > bot) {
			stateIndex = StIndx.EnteredPlayArea;
		}
		
		if (stateIndex == StIndx.TriggeredButNotActive) {
			float dist = Vector3.Distance(transform.position, target.transform.position);
			
			// Starts the same coroutines TriggerEnemy would have started; the state change keeps
			// this from happening again on later frames.
			if (dist < proximityActivation) {
				stateIndex = StIndx.Triggered;
				if (ConquestProgress.smoothMode) {
					StartCoroutine(SmoothEnemyMovement());
				} else {
					StartCoroutine(EnemyMovement());
				}
				if (fireFrequency != 0) {
					StartCoroutine(EnemyFiring());
				}
			}
		}
	}
	
	public override void TriggerEnemy () {
		gameObject.GetComponent<SpriteRenderer>().enabled = true;
		gameObject.GetComponent<BoxCollider2D>().enabled = true;
		if (proximityActivation == 0) {
			stateIndex = StIndx.Triggered;
			if (ConquestProgress.smoothMode) {
				StartCoroutine(SmoothEnemyMovement());
			} else {
				StartCoroutine(EnemyMovement());
			}
			if (fireFrequency != 0) {
				StartCoroutine(EnemyFiring());
			}
		} else {
			// While waiting for the ship, the enemy shows its startDirection sprite.
			gameObject.GetComponent<SpriteRenderer>().sprite = homerSprite[startDirection];
			stateIndex = StIndx.TriggeredButNotActive;
		}
		// Chains triggering to other homers; each non-null entry must carry a HomingObject, and
		// null entries are skipped.
		if (triggerWave.Length != 0) {
			for (int i = 0; i < triggerWave.Length; i++) {
				if (triggerWave[i]) {
					triggerWave[i].GetComponent<HomingObject>().TriggerEnemy();
				}
			}
		}
		
		if (audio_MoveSound != null) {
			// A gap of 0 loops the clip without pause, -1 plays it once, and any other value
			// replays it every moveSoundLoopGap seconds through DoLoopSound.
			if (moveSoundLoopGap == 0) {
				GetComponent<AudioSource>().loop = true;
				GetComponent<AudioSource>().clip = audio_MoveSound;
				GetComponent<AudioSource>().Play();
			} else if (moveSoundLoopGap == -1) {
				GetComponent<AudioSource>().PlayOneShot (audio_MoveSound);
			} else {
				StartCoroutine(DoLoopSound());
			}
		}
	}
	
	public virtual IEnumerator DoLoopSound () {

		while (true) {
			GetComponent<AudioSource>().PlayOneShot(audio_MoveSound);
			yield return new WaitForSeconds(moveSoundLoopGap);
		}
		
	}
	
	IEnumerator EnemyMovement () {
		StartCoroutine(UpdateFacingAngle(gameObject));
		// Stops stepping once target is gone, while the facing and firing coroutines keep running.
		while (target != null) {
		//repoint at ship
			ChangeAnimationFrame(gameObject);
			MoveObjectAccordingToTable(gameObject);
			yield return new WaitForSeconds(movementDelay / Global_Vars.objectMoveModifier);
		}
	}
	
	public virtual IEnumerator SmoothEnemyMovement () {
		// The rp object sits under the same parent rather than under this enemy, so moving the
		// enemy does not move it; EnemyHit destroys it along with the enemy.
		rp = new GameObject();
		rp.name = name + " RP";
		rp.transform.position = transform.position;
		rp.transform.parent = transform.parent;
		
		StartCoroutine(SmoothMoveActualObject(rp));
		while (target != null) {
		//repoint at ship
			MoveObjectAccordingToTable(rp);
			ChangeAnimationFrame(gameObject);
			yield return new WaitForSeconds(movementDelay / Global_Vars.objectMoveModifier);
		}
	}
	public virtual IEnumerator SmoothMoveActualObject (GameObject rp) {
		// Facing is worked out from rp's position, the point actually stepping along the table,
		// not from the lagging sprite.
		StartCoroutine(UpdateFacingAngle(rp));
		// Start has already divided movementDelay by 8 in smooth mode, so the sprite is pulled up
		// to 2.5 units toward rp every 1/64 of the original delay.
		float modifiedmovementDelay = movementDelay / 8;
		while (true) {
			transform.position = Vector3.MoveTowards(transform.position, rp.transform.position, 2.5F);
			yield return new WaitForSeconds(modifiedmovementDelay / Global_Vars.objectMoveModifier);
		}
	}
	
	public void ChangeAnimationFrame (GameObject obj) {
		float modMovement = movementDelay;
		int dir = homerAngle;
		// During launch the heading is forced back to startDirection on every tick, overriding any
		// turns UpdateFacingAngle made meanwhile.
		if (launchStart > 0) {
			homerAngle = startDirection;
			dir = startDirection;
			launchStart--;
			modMovement *= launchStartSpeedAffector;
		}
		// The counter alternates 0 and 1, so with alternate frames on, homerSprite and
		// animAltFrame take turns on each tick.
		if (doesAnimateAltFrame) {
			if (altFrameCounter == 0) {
				gameObject.GetComponent<SpriteRenderer>().sprite = homerSprite[dir];
			} else {
				gameObject.GetComponent<SpriteRenderer>().sprite = animAltFrame[dir];
			}
		} else {
			gameObject.GetComponent<SpriteRenderer>().sprite = homerSprite[dir];
		}
		altFrameCounter++;
		if (altFrameCounter == 2) {altFrameCounter = 0;}
	}
	
	void MoveObjectAccordingToTable (GameObject moveObj) {
		Vector3 pos = moveObj.transform.position;
		// Diagonal vectors are not normalised, so a diagonal step moves the full multiplier on
		// both axes, for example (8, 8) rather than about (5.7, 5.7).
		pos += ((Vector3)homerDirection[homerAngle] * movementMultiplier);
		moveObj.transform.position = pos;
	}
	
	IEnumerator UpdateFacingAngle(GameObject obj) {
		float md = movementDelay;
		if (ConquestProgress.smoothMode) {
			md *= 8;
		}
		
		while (true) {
			//get direction to target
			Vector3 heading = (Vector3.Normalize(target.transform.position-obj.transform.position))/10;
			// Dividing by 10 and then scaling by 10 before rounding leaves each component at -1, 0
			// or 1; a ship up and to the right along (3, 4) normalises to (0.6, 0.8), rounds to
			// (1, 1) and gives index 2.
			Vector3 roundHeading = new Vector3(Mathf.Round(heading.x*10), Mathf.Round(heading.y*10), Mathf.Round(heading.z*10));
			
			int newDirection = -1;	
			for (int i = 0; i<9; i++) {
				if (roundHeading == dirs[i]) {
					newDirection = i;
					break;
				}	
			}
			
			if (homerAngle != newDirection) {
				//only allow turns by 45 degree increments
				//360/8=45
				//- means one down, ++ means one up
				int nd = homerAngle;
				// A difference of 5 or more means going the other way round the compass is
				// shorter, so the step direction is flipped and wrapped between 8 and 1.
				int angDiff = Mathf.Abs(homerAngle-newDirection);
				int negator = 1;
				if (angDiff >= 5) {
					negator = -1;
				}
				if (nd>newDirection) {
					nd-=(1*negator);
					if (nd >= 9) { nd = 1;}
				} else {
					// Example: homerAngle 1 (up) and target 7 (left) differ by 6, so nd steps from
					// 1 down to 0 and wraps to 8, up-left; from 3 toward 5 the difference is 2 and
					// nd simply becomes 4.
					nd+=(1*negator);
					if (nd <= 0) { nd = 8;}
				}
				homerAngle = nd;
			}
			
			if (turnTime == 0) {
				// With no turnTime the wait is movementMultiplier seconds, 8 (1 in smooth mode).
				yield return new WaitForSeconds((float)movementMultiplier);
			} else {
				yield return new WaitForSeconds(turnTime);
			}
		}
	}
	
	/// <summary>
	/// Each cycle spawns one bulletType at every gun position and then waits fireFrequency seconds;
	/// callers only start this when fireFrequency is not 0, and with no gun positions it only
	/// waits.
	/// </summary>
	IEnumerator EnemyFiring () {
		while (true) {
			if (gunPos.Length != 0) {
				if (audio_Fire != null) {
					GetComponent<AudioSource>().PlayOneShot(audio_Fire);
				}
				for (int i = 0; i < gunPos.Length; i++) {
					Instantiate(bulletType, gunPos[i].transform.position, bulletType.transform.rotation);
				}
			}
			yield return new WaitForSeconds(fireFrequency);
		}
	}
	
	public override void EnemyHit (GameObject bullet) {
		// Anything tagged PlayerBullet kills the enemy with an explosion, but only objects on the
		// PlayerBullets layer are destroyed along with it.
		if (bullet.CompareTag("PlayerBullet")) {
			Instantiate(explosion, gameObject.transform.position, explosion.transform.rotation);
			if (rp != null) {
				Destroy (rp);
			}
			Destroy (gameObject);
			if (bullet.layer == LayerMask.NameToLayer("PlayerBullets")) {
				Destroy (bullet);
			}
		} else if (bullet.layer == LayerMask.NameToLayer("Landscape") && destroyedByLandscape) {
			if (rp != null) {
				Destroy (rp);
			}
			Destroy (gameObject);
		}
	}
}
