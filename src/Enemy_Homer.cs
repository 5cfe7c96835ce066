/*
 * A homing enemy: after flying launchStart steps straight along startDirection, it turns at most
 * one of eight directions per step toward the object named Ship and moves movementMultiplier units
 * that way. Movement steps a separate target object, which a chunky or smooth follower coroutine
 * tracks.
 */
using UnityEngine;
using System.Collections;

public class Enemy_Homer : BasicEnemy {
	[Header("Homer Specific")]
	[Space(8)]
	GameObject target;
	Vector3 [] dirs;
	public int homerAngle = 1;
	public int launchStart;
	public int startDirection;
	public float stutter;

	public override void Start() {
		target = GameObject.Find ("Ship");
		// Destroy takes effect at frame end, so the rest of Start still runs.
		if (target == null) {
			Destroy(gameObject);
		}
		// Index 0 is no movement; 1 to 8 go clockwise from up.
		dirs = new Vector3[9];
		dirs [0] = new Vector3 (0, 0, 0);
		dirs[1] = new Vector3(0, 1, 0);
		dirs[2] = new Vector3(1, 1, 0);
		dirs[3] = new Vector3(1, 0, 0);
		dirs[4] = new Vector3(1, -1, 0);
		dirs[5] = new Vector3(0, -1, 0);
		dirs[6] = new Vector3(-1, -1, 0);
		dirs[7] = new Vector3(-1, 0, 0);
		dirs[8] = new Vector3(-1, 1, 0);
		if (startDirection == -1) {
			// Integer Range gives 0 to 8, and 0 means standing still.
			startDirection = Random.Range (0, 9);
		}
		homerAngle = startDirection;
		base.Start ();
	}
	
	public override IEnumerator DoTargetPositionMovement(){
		enemyTargetPos = new GameObject ();
		enemyTargetPos.name = name + "_TargetPosition";
		enemyTargetPos.transform.position = transform.position;
		enemyTargetPos.transform.parent = transform.parent;
		if (!ConquestProgress.smoothMode && !forceSmooth) { //chunky movement
			StartCoroutine (EnemyFollowTarget_Chunky ());
		}
		while (launchStart > 0) {
			Vector3 pos = enemyTargetPos.transform.position;
			pos += dirs [startDirection] * movementMultiplier;
			enemyTargetPos.transform.position = pos;
			if (ConquestProgress.smoothMode || forceSmooth) {
				StartCoroutine (EnemyFollowTarget_Smooth (transform.position, enemyTargetPos, movementDelay / Global_Vars.objectMoveModifier));
			}
			launchStart--;
			yield return new WaitForSeconds (stutter / Global_Vars.objectMoveModifier);
			yield return new WaitForSeconds (movementDelay / Global_Vars.objectMoveModifier);
		}
		while (true) {
			HomeIn(enemyTargetPos);
			if (ConquestProgress.smoothMode || forceSmooth) {
				StartCoroutine (EnemyFollowTarget_Smooth (transform.position, enemyTargetPos, movementDelay / Global_Vars.objectMoveModifier));
			}
			yield return new WaitForSeconds (stutter / Global_Vars.objectMoveModifier);
			yield return new WaitForSeconds (movementDelay/Global_Vars.objectMoveModifier);
		}
	}

	void HomeIn(GameObject moveObj){
		//bearing = Normalize(target - position)
		Vector3 normPos = Vector3.Normalize (target.transform.position - moveObj.transform.position);
		normPos /= 10;
		// Each component rounds to -1, 0 or 1: a target at (3, 4) relative gives (0.6, 0.8),
		// rounded to (1, 1), direction 2.
		Vector3 roundPos = new Vector3 (Mathf.Round (normPos.x * 10), Mathf.Round (normPos.y * 10), Mathf.Round (normPos.z * 10));
		int direction = -1;
		for (int i = 0; i < dirs.Length; i++) {
			if(roundPos==dirs[i]){ direction = i; break; }
		}
		int hAng = homerAngle;
		if (hAng != direction) {
			int dist = Mathf.Abs (hAng - direction);
			int modder = 1;
			// A gap of 5 or more is shorter the other way round: heading 8 toward 1 steps to 9,
			// wrapping to 1; heading 1 toward 8 steps to 0, wrapping to 8.
			if (dist >= 5) {
				modder = -1;
			}

			if (hAng > direction) {
				hAng-=(1*modder);
				if (hAng >= 9) {
					hAng = 1;
				}
			} else {
				hAng+=(1*modder);
				if (hAng <= 0) {
					hAng = 8;
				}
			}
		}
		homerAngle = hAng;
		Vector3 moverPos = moveObj.transform.position;
		moverPos += dirs [homerAngle] * movementMultiplier;
		moveObj.transform.position = moverPos;
		
	}

	public override int DetermineDirectionFrame() {
		// Faces startDirection until the launch steps run out.
		if (launchStart == 0) {
			return homerAngle;
		}
		return startDirection;
	}
}
