/*
 * Drives a boss that enters the arena from one side, then loops between moving to nearby waypoint
 * markers and starting a random attack coroutine. Start reads the difficulty, untags markers,
 * picks the entry side and builds the attack list. StartMovement then runs the entry and the
 * endless action loop. The `moving` flag links everything: DoStartMovement waits while it is true,
 * and each movement or attack sets it, then clears it when finished, often through an iTween
 * oncomplete callback. `destroyShell` can also hold the loop between actions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Boss_BaseMovement : MonoBehaviour 
{
	/// <summary>
	/// Read once in Start; it indexes numTurretsPerLevel and scales the attack chance and ram shake
	/// count.
	/// </summary>
	int difficulty;

	public GameObject[] wayPoints;
	public bool moving;
	GameObject nextWaypoint;
	/// <summary>
	/// Scratch list rebuilt by each SelectNeighbourWaypoint call with the candidate markers.
	/// </summary>
	public List<GameObject> wps;
	/// <summary>
	/// Divides every move time. DoStartMovement doubles it for the entry move and halves it again
	/// afterwards.
	/// </summary>
	public float speedAffector = 2;

	/// <summary>
	/// Holds coroutine names that are started by string. Each entry must match an attack method
	/// name exactly.
	/// </summary>
	public List<string> attackOptions;
	/// <summary>
	/// Set false before an iTween ram leg and set true by the ClearWaitGate callback, so
	/// DoAttack_Ram can wait for each leg.
	/// </summary>
	bool waitGate;
	public Color storedColor;

	/// <summary>
	/// Checked by the action loop after each action's one-second pause; while true, the boss starts
	/// nothing new.
	/// </summary>
	public bool destroyShell;

	/// <summary>
	/// Entry side: 0 top, 1 right, 2 bottom, 3 left. DoStartMovement uses it to choose which wall
	/// to blow open.
	/// </summary>
	int startFrom;
	public GameObject wallExplosion;
	public GameObject ramTrail, cloakVeil, appearSparkle, circleAttack_Mask, vectorBullet;
	int[] numTurretsPerLevel;
	/// <summary>
	/// Six turret slots: 0–2 use the ceiling turret and 3–5 the floor turret. A filled slot blocks
	/// another spawn there.
	/// </summary>
	public GameObject[] turrets;
	public GameObject turretSpawner;
	public GameObject dashTrail;
	bool dashing;
	public GameObject pathHint;

	void Start () 
	{
		difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;


		wayPoints = new GameObject[15];
		for(int n = 0; n < 15; n++)
		{
			wayPoints[n] = GameObject.Find("MoveMarker_"+n);
		}

		// Lower difficulty strips the "BossWaypoint" tag from more markers. At difficulty 3,
		// markers 0–5 lose it and 6–14 are untouched. SelectNeighbourWaypoint and the cloak
		// teleport then skip the stripped markers. Markers 12–14 are never untagged here.
		if(difficulty < 5)
		{
			wayPoints[0].GetComponent<Transform>().tag = "Untagged";
			wayPoints[1].GetComponent<Transform>().tag = "Untagged";
			wayPoints[2].GetComponent<Transform>().tag = "Untagged";
		}
		if(difficulty < 4)
		{
			wayPoints[3].GetComponent<Transform>().tag = "Untagged";
			wayPoints[4].GetComponent<Transform>().tag = "Untagged";
			wayPoints[5].GetComponent<Transform>().tag = "Untagged";
		}
		if(difficulty < 3)
		{
			wayPoints[6].GetComponent<Transform>().tag = "Untagged";
			wayPoints[7].GetComponent<Transform>().tag = "Untagged";
			wayPoints[8].GetComponent<Transform>().tag = "Untagged";
		}
		if(difficulty < 2)
		{
			wayPoints[9].GetComponent<Transform>().tag = "Untagged";
			wayPoints[10].GetComponent<Transform>().tag = "Untagged";
			wayPoints[11].GetComponent<Transform>().tag = "Untagged";
		}


		// Defaults to a right-side entry heading for marker 13. Below difficulty 5 this default is
		// kept.
		startFrom = 1;
		Vector3 spawnPoint = GameObject.Find("MoveMarker_Off_Right").transform.position;
		nextWaypoint = wayPoints[13];
		transform.position = spawnPoint;

		if(difficulty >= 5)
		{
			startFrom = (int)GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, 4, null);
			// Only values 0–3 are handled. Any other value leaves the right-side defaults set
			// above.
			switch(startFrom)
			{
			case 0:
				spawnPoint = GameObject.Find("MoveMarker_Off_Top").transform.position;
				nextWaypoint = wayPoints[7];
				transform.position = spawnPoint;
				break;
			case 1:
				spawnPoint = GameObject.Find("MoveMarker_Off_Right").transform.position;
				nextWaypoint = wayPoints[13];
				transform.position = spawnPoint;
				break;
			case 2:
				spawnPoint = GameObject.Find("MoveMarker_Off_Bot").transform.position;
				nextWaypoint = wayPoints[7];
				transform.position = spawnPoint;
				break;
			case 3:
				spawnPoint = GameObject.Find("MoveMarker_Off_Left").transform.position;
				nextWaypoint = wayPoints[1];
				transform.position = spawnPoint;
				break;
			}
		}


		turrets = new GameObject[6];

		// Maximum turret count per difficulty, used by DoAttack_SpawnTurrets as an inclusive upper
		// bound.
		numTurretsPerLevel = new int[10];
		numTurretsPerLevel[0] = 1;
		numTurretsPerLevel[1] = 2;
		numTurretsPerLevel[2] = 2;
		numTurretsPerLevel[3] = 3;
		numTurretsPerLevel[4] = 3;
		numTurretsPerLevel[5] = 4;
		numTurretsPerLevel[6] = 4;
		numTurretsPerLevel[7] = 5;
		numTurretsPerLevel[8] = 5;
		numTurretsPerLevel[9] = 6;

		// This count must not exceed the five attack kinds, since each draw passes storedRand to
		// keep the numbers from repeating. Difficulty values outside 0 to 9 leave the count at 0.
		int numAttackOptions = 0;
		switch(difficulty)
		{
		case 0:	numAttackOptions = 1;	break;
		case 1:	numAttackOptions = 2;	break;
		case 2:	numAttackOptions = 4;	break;

		case 3:	numAttackOptions = 1;	break;
		case 4:	numAttackOptions = 1;	break;
		case 5:	numAttackOptions = 2;	break;
		case 6:	numAttackOptions = 2;	break;
		case 7:	numAttackOptions = 3;	break;
		case 8:	numAttackOptions = 4;	break;
		case 9:	numAttackOptions = 5;	break;
		}

		int[] storedRand = new int[numAttackOptions];
		for(int n = 0; n < storedRand.Length; n++)
		{
			storedRand[n] = (int)GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(1, 6, storedRand);
			// Numbers 1–5 map to attack coroutine names. Any other value adds nothing, so the list
			// can end up shorter than numAttackOptions.
			switch(storedRand[n])
			{
			case 1:	attackOptions.Add("DoAttack_Ram");				break;
			case 2:	attackOptions.Add("DoAttack_Cloak");			break;
			case 3:	attackOptions.Add("DoAttack_CircleAttack");		break;
			case 4:	attackOptions.Add("DoAttack_SpawnTurrets");		break;
			case 5:	attackOptions.Add("DoAttack_PatternDash");	break;
			}
		}
	}

	/// <summary>
	/// Makes every sprite under Boss_CircleAttack fully transparent so the ring stays hidden until
	/// DoAttack_CircleAttack shows it, then begins the entry.
	/// </summary>
	public void StartMovement()
	{
		GameObject ca = GameObject.Find("Boss_CircleAttack");
		Transform[] ca_bits = ca.GetComponentsInChildren<Transform>();
		foreach(Transform ca_bit in ca_bits)
		{
			if(ca_bit.GetComponent<SpriteRenderer>())
			{
				Color tempAlpha = ca_bit.GetComponent<SpriteRenderer>().color;
				tempAlpha.a = 0;
				ca_bit.GetComponent<SpriteRenderer>().color = tempAlpha;
			}
		}
		StartCoroutine(DoStartMovement());
	}

	IEnumerator DoStartMovement()
	{
		// Blows open the entry wall for sides 0–2 with three explosions 0.1 s apart, then removes
		// that wall object. A left entry (3) has no wall to break.
		switch(startFrom)
		{
		case 0:
			for(int i = 0; i < 3; i++)
			{
				Vector3 explosionPos = GameObject.Find("Entry_Explosion_Top_"+i).transform.position;
				Instantiate(wallExplosion, explosionPos, wallExplosion.transform.localRotation);
				yield return new WaitForSeconds(0.1f);
			}
			Destroy(GameObject.Find("Entry_Top"));
			break;
		case 1:
			for(int i = 0; i < 3; i++)
			{
				Vector3 explosionPos = GameObject.Find("Entry_Explosion_Right_"+i).transform.position;
				Instantiate(wallExplosion, explosionPos, wallExplosion.transform.localRotation);
				yield return new WaitForSeconds(0.1f);
			}
			Destroy(GameObject.Find("Entry_Right"));
			break;
		case 2:
			for(int i = 0; i < 3; i++)
			{
				Vector3 explosionPos = GameObject.Find("Entry_Explosion_Bot_"+i).transform.position;
				Instantiate(wallExplosion, explosionPos, wallExplosion.transform.localRotation);
				yield return new WaitForSeconds(0.1f);
			}
			Destroy(GameObject.Find("Entry_Bottom"));
			break;
		case 3:
			break;
		}
	
		// Wakes every gun under Boss_Guns so they begin acting as the boss enters.
		if(GameObject.Find("Boss_Guns"))
		{
			Transform[] guns = GameObject.Find("Boss_Guns").GetComponentsInChildren<Transform>();
			foreach(Transform gun in guns)
			{
				if(gun.GetComponent<BasicEnemy>())	gun.GetComponent<BasicEnemy>().TriggerEnemy();
				if(gun.GetComponent<Spline_Enemy>())	gun.GetComponent<Spline_Enemy>().TriggerEnemy();
			}
		}

		speedAffector *= 2;
		StartCoroutine(DoiTweenMovement(nextWaypoint.transform.position));

		// DoiTweenMovement returns at once, so the end of the entry move is detected by
		// WaypointReached clearing `moving`.
		while(moving)
		{
			yield return null;
		}
		speedAffector /= 2;

		yield return new WaitForSeconds(1);

		while(true)
		{
			// Random.Range with ints excludes the top value, so an attack starts with probability
			// 1/(14 - difficulty). Difficulty 0 gives 1 in 14 and difficulty 9 gives 1 in 5.
			// Otherwise the boss moves to a neighbouring marker.
			int chance = 14 - difficulty;
			int randAction = Random.Range(0, chance);
			if(randAction == 0 && attackOptions.Count > 0)
			{
				randAction = Random.Range(0, attackOptions.Count);
				StartCoroutine(attackOptions[randAction]);
			}
			else
			{
				SelectNeighbourWaypoint();
				StartCoroutine(DoiTweenMovement(nextWaypoint.transform.position));
			}
			// Attacks that set `moving` hold the loop until they finish. DoAttack_SpawnTurrets
			// never sets it, so the loop goes straight to the one-second pause.
			while(moving)
			{
				yield return null;
			}
			yield return new WaitForSeconds(1);
			while(destroyShell)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Starts a linear iTween move and sets `moving`. WaypointReached clears the flag on arrival.
	/// Duration is distance / scrollSpeed / speedAffector; for example, 96 units at scrollSpeed 8
	/// and speedAffector 2 take 6 s, or 3 s during the doubled entry speed.
	/// </summary>
	IEnumerator DoiTweenMovement(Vector3 destination)
	{
		moving = true;

		Vector3 pointA = destination;
		Vector3 pointB = transform.position;
		float dist = Vector3.Distance(pointA, pointB);

		float scrollspeed = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed;
		float variableSpeed = dist / scrollspeed / speedAffector;

		iTween.MoveTo(gameObject, iTween.Hash("position", destination, "easeType", "linear", "time", variableSpeed, "oncomplete", "WaypointReached", "onCompleteTarget", gameObject));
		
		yield return null;
	}

	void WaypointReached()
	{
		moving = false;
	}

	/// <summary>
	/// Collects tagged markers closer than 48 units, including the marker the boss stands on, so it
	/// may pick its current spot and stay put. At least one tagged marker must be in range for the
	/// random pick to find an entry.
	/// </summary>
	void SelectNeighbourWaypoint()
	{
		wps.Clear();
		foreach(GameObject w in wayPoints)
		{
			if((transform.position - w.transform.position).magnitude < 48 && w.GetComponent<Transform>().CompareTag("BossWaypoint"))
			{ 
				wps.Add(w);
			}
		}
		int rand = Random.Range(0, wps.Count);
		nextWaypoint = wps[rand];
	}

	/// <summary>
	/// iTween oncomplete target for the ram legs; it releases the wait loops in DoAttack_Ram.
	/// </summary>
	void ClearWaitGate()
	{
		waitGate = true;
	}

	/// <summary>
	/// Shakes in place while flashing red, charges at where the ship was when the attack began,
	/// then returns. `moving` is held true throughout.
	/// </summary>
	IEnumerator DoAttack_Ram()
	{
		moving = true;
		ToggleBossFiring(false);
		ToggleBossGunsFiring(false);

		Vector3 originalPosition = transform.position;
		// Captured before the shake, so the charge aims at the ship's starting position rather
		// than following it.
		Vector3 pointA = GameObject.Find("Ship").transform.position;

		Vector3[] offsets = new Vector3[8];
		offsets[0] = new Vector3(0, 2, 0);
		offsets[1] = new Vector3(2, 2, 0);
		offsets[2] = new Vector3(2, 0, 0);
		offsets[3] = new Vector3(2, -2, 0);
		offsets[4] = new Vector3(0, -2, 0);
		offsets[5] = new Vector3(-2, -2, 0);
		offsets[6] = new Vector3(-2, 0, 0);
		offsets[7] = new Vector3(-2, 2, 0);

		// Integer division: difficulty 5 gives 12 - 2 = 10 shakes, each lasting 0.4 s divided by
		// Global_Vars.objectMoveModifier.
		int shakes = 12 - (difficulty / 2);
		StartCoroutine("EnemyFlashRed");
		StartCoroutine("DoRamTrail");
		for(int n = 0; n < shakes; n++)
		{
			int rand = Random.Range(0, 8);
			Vector3 randPos = transform.position;
			randPos += offsets[rand];
			transform.position = randPos;
			yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
			transform.position = originalPosition;
			yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
		}
		// Started and stopped by string name so StopCoroutine can find it. The boss colour saved
		// by EnemyFlashRed is then restored, since the flash may stop on red.
		StopCoroutine("EnemyFlashRed");
		GameObject.Find("Boss").GetComponent<SpriteRenderer>().color = storedColor;


		Vector3 pointB = transform.position;
		float dist = Vector3.Distance(pointA, pointB);
		float scrollSpeed = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed;
		float variableSpeed = dist / scrollSpeed / speedAffector;

		// The charge takes 0.3 of a normal move's time and the return 0.6, both measured from the
		// same start-to-ship distance.
		float tempSpeed = variableSpeed * 0.3f;
		iTween.MoveTo(gameObject, iTween.Hash("position", pointA, "easeType", "linear", "time", tempSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
		waitGate = false;
		while(waitGate == false)
		{
			yield return null;
		}

		StopCoroutine("DoRamTrail");

		// The boss's own firing resumes only once Boss_Shell no longer exists. Guns resume
		// regardless.
		if(GameObject.Find("Boss_Shell") == null)	ToggleBossFiring(true);
		ToggleBossGunsFiring(true);

		tempSpeed = variableSpeed * 0.6f;
		iTween.MoveTo(gameObject, iTween.Hash("position", originalPosition, "easeType", "linear", "time", tempSpeed, "oncomplete", "ClearWaitGate", "onCompleteTarget", gameObject));
		waitGate = false;
		while(waitGate == false)
		{
			yield return null;
		}

		moving = false;

		yield return null;
	}

	IEnumerator EnemyFlashRed()
	{
		// Saves the colour before flashing so DoAttack_Ram can restore it when it stops this
		// coroutine.
		storedColor = GameObject.Find("Boss").GetComponent<SpriteRenderer>().color;

		while(true)
		{
			GameObject.Find("Boss").GetComponent<SpriteRenderer>().color = storedColor;
			yield return new WaitForSeconds(0.02f);
			GameObject.Find("Boss").GetComponent<SpriteRenderer>().color = Color.red;

			yield return new WaitForSeconds(0.02f);
		}
	}


	public void ShakeBoss()
	{
		StartCoroutine(DoShellDestroyShake());
	}

	/// <summary>
	/// Eight random 2-unit jolts around the current spot. Holding `moving` true keeps the action
	/// loop from starting anything during the shake.
	/// </summary>
	public IEnumerator DoShellDestroyShake()
	{
		moving = true;
		Vector3 originalPosition = transform.position;
		
		Vector3[] offsets = new Vector3[8];
		offsets[0] = new Vector3(0, 2, 0);
		offsets[1] = new Vector3(2, 2, 0);
		offsets[2] = new Vector3(2, 0, 0);
		offsets[3] = new Vector3(2, -2, 0);
		offsets[4] = new Vector3(0, -2, 0);
		offsets[5] = new Vector3(-2, -2, 0);
		offsets[6] = new Vector3(-2, 0, 0);
		offsets[7] = new Vector3(-2, 2, 0);
		
		int shakes = 8;
		for(int n = 0; n < shakes; n++)
		{
			int rand = Random.Range(0, 8);
			Vector3 randPos = transform.position;
			randPos += offsets[rand];
			transform.position = randPos;
			yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
			transform.position = originalPosition;
			yield return new WaitForSeconds(0.2f / Global_Vars.objectMoveModifier);
		}
		
		moving = false;
		
		yield return null;
	}

	IEnumerator DoRamTrail()
	{
		while(true)
		{
			Instantiate(ramTrail, transform.position, ramTrail.transform.rotation);
			yield return new WaitForSeconds(0.1f);
		}
	}


	// ATTACK OPTIONS ///////////////////////////////////////////////////////
	IEnumerator DoAttack_Cloak()
	{
		// Runs only while Boss_Shell exists. Otherwise it ends at once without touching `moving`.
		if(GameObject.Find("Boss_Shell") == null)	yield break;

		moving = true;
		yield return new WaitForSeconds(1);

		ToggleBossFiring(false);
		// Disables the boss and gun colliders and moves all boss sprites to the "Boss_Cloak"
		// sorting layer while hidden. The same bossParts array is used to restore them afterwards.
		GameObject.Find("Boss").GetComponent<BoxCollider2D>().enabled = false;
		Transform[] bossParts = GameObject.Find("Boss").GetComponentsInChildren<Transform>();
		foreach(Transform bossPart in bossParts)
		{
			if(bossPart.GetComponent<SpriteRenderer>())
			{
				bossPart.GetComponent<SpriteRenderer>().sortingLayerName = "Boss_Cloak";
			}
		}

		ToggleBossGunsFiring(false);
		if(GameObject.Find("Boss_Guns"))
		{	
			Transform[] guns = GameObject.Find("Boss_Guns").GetComponentsInChildren<Transform>();
			foreach(Transform gun in guns)
			{
				if(gun != null && gun.GetComponent<BoxCollider2D>())	gun.GetComponent<BoxCollider2D>().enabled = false;
			}
		}


		GameObject cv = Instantiate(cloakVeil, GameObject.Find("SpawnPos_Centre").transform.position, cloakVeil.transform.rotation) as GameObject;
		cv.GetComponent<Boss_CloakVeil>().CloakOn(0, 9, 0.1f);
		while(cv.GetComponent<Boss_CloakVeil>().cloaking)
		{
			yield return null;
		}

		int randWP;
		// Retries random markers until one still carries the "BossWaypoint" tag, then teleports
		// there. At least one tagged marker must exist or this loop never ends.
		do
		{
			randWP = Random.Range(0, wayPoints.Length);
			nextWaypoint = wayPoints[randWP];
		}
		while(!nextWaypoint.GetComponent<Transform>().CompareTag("BossWaypoint"));

		transform.position = wayPoints[randWP].transform.position;

		yield return new WaitForSeconds(0.5f);

		// Eight sparkles within ±16 units of the new spot, spread over one second at 0.125 s each.
		int sparkles = 8;
		float duration = 1;
		for(int n = 0; n < sparkles; n++)
		{
			Vector3 newPos = wayPoints[randWP].transform.position;
			newPos.x += Random.Range(-16f, 16f);
			newPos.y += Random.Range(-16f, 16f);
			Instantiate(appearSparkle, newPos, appearSparkle.transform.rotation);
			yield return new WaitForSeconds(duration / sparkles);
		}

		cv.GetComponent<Boss_CloakVeil>().CloakOff(8, -1, 0.1f);
		while(cv.GetComponent<Boss_CloakVeil>().cloaking)
		{
			yield return null;
		}

		moving = false;

		foreach(Transform bossPart in bossParts)
		{
			// Null checks skip parts destroyed during the cloak, since destroyed Unity objects
			// compare equal to null.
			if(bossPart != null && bossPart.GetComponent<SpriteRenderer>())
			{
				bossPart.GetComponent<SpriteRenderer>().sortingLayerName = "Boss";
			}
		}
		
		if(GameObject.Find("Boss_Shell") == null)	ToggleBossFiring(true);
		GameObject.Find("Boss").GetComponent<BoxCollider2D>().enabled = true;

		ToggleBossGunsFiring(true);	
		if(GameObject.Find("Boss_Guns"))
		{
			Transform[] guns = GameObject.Find("Boss_Guns").GetComponentsInChildren<Transform>();
			foreach(Transform gun in guns)
			{
				if(gun != null && gun.GetComponent<BoxCollider2D>())	gun.GetComponent<BoxCollider2D>().enabled = true;
			}
		}

		Destroy(cv);

		yield return null;
	}

	/// <summary>
	/// Reveals the ring sprites one by one 0.1 s apart, each with its collider and a mask child. It
	/// then pauses, freezes the ring's rotation and fires a bullet outward from every ring
	/// transform before restoring the rotation.
	/// </summary>
	IEnumerator DoAttack_CircleAttack()
	{
		moving = true;
		yield return new WaitForSeconds(0.5f);

		ToggleBossFiring(false);
		ToggleBossGunsFiring(false);

		GameObject ca = GameObject.Find("Boss_CircleAttack");
		Transform[] ca_bits = ca.GetComponentsInChildren<Transform>();

		foreach(Transform ca_bit in ca_bits)
		{
			if(ca_bit.GetComponent<SpriteRenderer>())
			{
				Color tempAlpha = ca_bit.GetComponent<SpriteRenderer>().color;
				tempAlpha.a = 1;
				ca_bit.GetComponent<SpriteRenderer>().color = tempAlpha;
				// Every ring child with a SpriteRenderer must also carry a BoxCollider2D.
				ca_bit.GetComponent<BoxCollider2D>().enabled = true;

				GameObject ca_mask = Instantiate(circleAttack_Mask, ca_bit.transform.position, circleAttack_Mask.transform.rotation) as GameObject;
				ca_mask.transform.SetParent(ca_bit);
				yield return new WaitForSeconds(0.1f);
			}
		}

		yield return new WaitForSeconds(1);

		float storedRotationStep = ca.GetComponent<Simple_Rotator>().rotationStep;
		ca.GetComponent<Simple_Rotator>().rotationStep = 0;

		yield return new WaitForSeconds(0.5f);

		// GetComponentsInChildren includes the ring root itself, so a bullet is spawned for it and
		// for any sprite-less children. Only sprite children pass on their look and are hidden
		// again.
		foreach(Transform ca_bit in ca_bits)
		{
			GameObject bul = Instantiate(vectorBullet, ca_bit.transform.position, vectorBullet.transform.rotation) as GameObject;
			if(ca_bit.GetComponent<SpriteRenderer>())
			{
				bul.GetComponent<SpriteRenderer>().sprite = ca_bit.GetComponent<SpriteRenderer>().sprite;
				bul.GetComponent<SpriteRenderer>().color = ca_bit.GetComponent<SpriteRenderer>().color;
				Color tempAlpha = ca_bit.GetComponent<SpriteRenderer>().color;
				tempAlpha.a = 0;
				ca_bit.GetComponent<SpriteRenderer>().color = tempAlpha;
				ca_bit.GetComponent<BoxCollider2D>().enabled = false;
			}
			
			// The heading from the boss centre to the piece, scaled to length 2, sends each bullet
			// straight out from the ring.
			Vector3 heading = ca_bit.transform.position - transform.position;
			var distance = heading.magnitude;
			var direction = heading / distance;
			direction *= 2;

			bul.GetComponent<VectorBullet>().bulletDirection = direction;
		}

		ca.GetComponent<Simple_Rotator>().rotationStep = storedRotationStep;

		yield return new WaitForSeconds(0.5f);
		moving = false;

		if(GameObject.Find("Boss_Shell") == null)	ToggleBossFiring(true);
		ToggleBossGunsFiring(true);

		yield return null;
	}

	IEnumerator DoAttack_SpawnTurrets()
	{
		// The upper bound is exclusive, so the count runs from 0 to the table value inclusive;
		// difficulty 4 gives 0 to 3. Draws that hit an occupied slot spawn nothing, so fewer may
		// appear.
		int rand_NumTurrerts = Random.Range(0, numTurretsPerLevel[difficulty]+1);

		for(int n = 0; n < rand_NumTurrerts; n++)
		{
			int rand_turret = Random.Range(0, 6);
			GameObject turret = GameObject.Find("Boss").GetComponent<Boss_AddOns>().turret_Ceiling;
			if(rand_turret > 2)	turret = GameObject.Find("Boss").GetComponent<Boss_AddOns>().turret_Floor;
			
			if(!turrets[rand_turret])
			{
				turrets[rand_turret] = Instantiate(turret, GameObject.Find("Turret_Spawn_"+rand_turret).transform.position, turret.transform.rotation) as GameObject;

				// A sparkle travels from the boss to the spawn point and is given the new turret
				// to trigger.
				GameObject sparkle = Instantiate(turretSpawner, transform.position, turretSpawner.transform.rotation) as GameObject;
				sparkle.GetComponent<Boss_TurretSpawner>().target = GameObject.Find("Turret_Spawn_"+rand_turret).transform.position;
				sparkle.GetComponent<Boss_TurretSpawner>().turretToTrigger = turrets[rand_turret];
			}
		}
		yield return null;
	}

	IEnumerator DoAttack_PatternDash()
	{
		moving = true;
		yield return new WaitForSeconds(0.5f);

		ToggleBossFiring(false);
		ToggleBossGunsFiring(false);

		// Each path lists MoveMarker indices and returns to its starting marker. Case 2 fills case
		// 1's sequence from the end, so it is the same loop run backwards.
		int[] path = new int[0];
		int rnd = Random.Range(0, 3);

		switch(rnd)
		{
		case 0:
			path = new int[8];
			path[0] = 7;
			path[1] = 5;
			path[2] = 1;
			path[3] = 3;
			path[4] = 11;
			path[5] = 13;
			path[6] = 9;
			path[7] = 7;
			break;
		case 1:
			path = new int[13];
			path[0] = 13;
			path[1] = 14;
			path[2] = 11;
			path[3] = 8;
			path[4] = 5;
			path[5] = 2;
			path[6] = 1;
			path[7] = 0;
			path[8] = 3;
			path[9] = 6;
			path[10] = 9;
			path[11] = 12;
			path[12] = 13;
			break;
		case 2:
			path = new int[13];
			path[12] = 13;
			path[11] = 14;
			path[10] = 11;
			path[9] = 8;
			path[8] = 5;
			path[7] = 2;
			path[6] = 1;
			path[5] = 0;
			path[4] = 3;
			path[3] = 6;
			path[2] = 9;
			path[1] = 12;
			path[0] = 13;
			break;
		}

		StartCoroutine("DoDashTrail");
		// First shows a hint at every path marker 0.1 s apart, then dashes through them.
		for(int n = 0; n < path.Length; n++)
		{
			Vector3 pos2 = GameObject.Find("MoveMarker_"+path[n]).transform.position;
			Instantiate(pathHint, pos2, pathHint.transform.rotation);
			yield return new WaitForSeconds(0.1f);
		}

		for(int n = 0; n < path.Length; n++)
		{
			Vector3 pointA = GameObject.Find("MoveMarker_"+path[n]).transform.position;
			Vector3 pointB = transform.position;
			float dist = Vector3.Distance(pointA, pointB);

			float scrollSpeed = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed;
			float variableSpeed = dist / scrollSpeed / speedAffector;
			// Each dash leg takes 0.4 of a normal move's time. The DashpointReached callback
			// clears `dashing` so the next leg can start.
			float tempSpeed = variableSpeed * 0.4f;
			
			iTween.MoveTo(gameObject, iTween.Hash("position", pointA, "easeType", "linear", "time", tempSpeed, "oncomplete", "DashpointReached", "onCompleteTarget", gameObject));
			dashing = true;
			while(dashing)
			{
				yield return null;
			}
		}
		StopCoroutine("DoDashTrail");


		yield return new WaitForSeconds(0.5f);

		if(GameObject.Find("Boss_Shell") == null)	ToggleBossFiring(true);
		ToggleBossGunsFiring(true);

		moving = false;

		yield return null;
	}

	void DashpointReached()
	{
		dashing = false;
	}

	IEnumerator DoDashTrail()
	{
		while(true)
		{
			Instantiate(dashTrail, transform.position, dashTrail.transform.rotation);
			yield return new WaitForSeconds(0.1f);
		}
	}


	/// <summary>
	/// Sets allowFiring on the boss's Spline_Enemy, doing nothing if no "Boss" object exists.
	/// </summary>
	public void ToggleBossFiring(bool tog)
	{
		if(GameObject.Find("Boss"))
		{
			GameObject.Find("Boss").GetComponent<Spline_Enemy>().allowFiring = tog;
		}
	}
	/// <summary>
	/// Sets allowFiring on every BasicEnemy or Spline_Enemy found under Boss_Guns, including the
	/// root.
	/// </summary>
	public void ToggleBossGunsFiring(bool tog)
	{
		if(GameObject.Find("Boss_Guns"))
		{
			Transform[] guns = GameObject.Find("Boss_Guns").GetComponentsInChildren<Transform>();
			foreach(Transform gun in guns)
			{
				if(gun.GetComponent<BasicEnemy>())	gun.GetComponent<BasicEnemy>().allowFiring = tog;
				if(gun.GetComponent<Spline_Enemy>())	gun.GetComponent<Spline_Enemy>().allowFiring = tog;
			}
		}
	}
}
