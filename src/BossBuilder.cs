/*
 * Runs a level's boss encounter from start to finish. Start builds the boss name from the campaign
 * progress data. A coroutine then waits for the level end and spawns the boss. It removes shell
 * parts according to a difficulty roll and waits for the shell to be broken and the boss to die.
 * After that it kills the remaining enemies, spawns a warp gate and awards medals once the gate
 * reports the player is out. Other objects are reached by name through GameObject.Find, so the
 * scene must contain those names. The fields softSpotsDestroyed and the boss's moving flag are
 * polled to move the encounter forward.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class BossBuilder : MonoBehaviour{
	public GameObject boss_Body;
	public GameObject boss_Shell;
	public GameObject boss_Shell_Explosion;
	/// <summary>
	/// Number of soft spots that must go before the shell is removed. The setup coroutine polls
	/// softSpotsDestroyed against it, and nothing in this class increments that counter.
	/// </summary>
	int softSpotsToDestroy;
	public int softSpotsDestroyed;
	public TextAsset bossNameBank;
	public string[] nameVariations;
	string[] difficultyGrades;
	string bossName;
	public GameObject warpGate;
	// Use this for initialization
	void Awake () {
		// Gives the object a fixed name so it can be found by name.
		gameObject.name = "BossBuilder";
	}
	
	void Start () {
		int diffMod = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		int planetPrgssn = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetToPlay;
		// Indexed by difficultyModifier, so that value must be in 0 to 9.
		difficultyGrades = new string[10];
		difficultyGrades[0] = "INFANT";
		difficultyGrades[1] = "DIMINUTIVE";
		difficultyGrades[2] = "BASEBORN";
		difficultyGrades[3] = "DEMOTIC";
		difficultyGrades[4] = "WILDCAT";
		difficultyGrades[5] = "VANQUISHER";
		difficultyGrades[6] = "BRUTUS";
		difficultyGrades[7] = "TITANICUS";
		difficultyGrades[8] = "REX";
		difficultyGrades[9] = "EXEMPLAR";
		int seed = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().randSeed;
		// Integer division, so a seed of 347 gives 3.
		int encNo = seed/100;
		nameVariations = bossNameBank.text.Split("\n"[0]);
		int nameIndx = ((planetPrgssn-1)*10)+encNo;
		bossName = nameVariations[nameIndx]+"_"+difficultyGrades[diffMod];
		StartCoroutine(DoDelayedBossSetup());
	}
	
	IEnumerator DoDelayedBossSetup() {
		// Waits, checking once per frame, until the camera reports the end of the level.
		while (!GameObject.Find ("CameraMoveGroup").GetComponent<CameraMover>().endLevel) {
			yield return null;
		}
		if (GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().planetToPlay==9) {
			GameObject.Find ("CameraMoveGroup").GetComponent<CameraMover>().scrollSpeed*=0.5f;
		}
		yield return new WaitForSeconds(1);
		Vector3 pos = GameObject.Find ("Boss_RP").transform.position;
		GameObject bb = Instantiate(boss_Body, pos, boss_Body.transform.localRotation) as GameObject;
		// The body is placed at Boss_RP and linked to it. It is named Boss because the rest of
		// this coroutine finds it by that name.
		bb.GetComponent<Spline_Enemy>().realPos = GameObject.Find ("Boss_RP");
		bb.name = "Boss";
		int conf = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		int modifier = GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,3);
		// After the decrement, a returned 0, 1 or 2 shifts the difficulty by -1, 0 or +1. For
		// example, difficulty 5 with a return of 2 gives conf 6.
		modifier--;
		conf+=modifier;
		softSpotsToDestroy = 0;
		GameObject bs = null;
		// Above 2 the boss gets a shell. Each higher conf removes fewer soft spots and corner
		// weapons and keeps more CA_ objects: conf 3 keeps CA_ indices below 4, and conf 8 keeps
		// those below 20.
		if (conf>2) {
			bs = Instantiate(boss_Shell, pos, boss_Shell.transform.localRotation) as GameObject;
			bs.name = "Boss_Shell";
			bs.transform.SetParent(GameObject.Find ("Boss").transform);
			if (conf==3) {
				//one soft spot, no corner weapons
				Destroy(GameObject.Find("SoftSpot_Top"));
				Destroy(GameObject.Find ("SoftSpot_Right"));
				Destroy(GameObject.Find ("SoftSpot_Bot"));
				
				Destroy(GameObject.Find ("CornerWeap_TL"));
				Destroy(GameObject.Find ("CornerWeap_TR"));
				Destroy(GameObject.Find ("CornerWeap_BR"));
				Destroy(GameObject.Find ("CornerWeap_BL"));
				softSpotsToDestroy = 1;
				for (int i=4;i<24;i++) {
					Destroy(GameObject.Find ("CA_"+i));
				}
			} else if (conf==4) {
				//two soft spots, no corner weapons
				Destroy(GameObject.Find ("SoftSpot_Right"));
				Destroy(GameObject.Find ("SoftSpot_Left"));
				Destroy(GameObject.Find ("CornerWeap_TL"));
				Destroy(GameObject.Find ("CornerWeap_TR"));
				Destroy(GameObject.Find ("CornerWeap_BR"));
				Destroy(GameObject.Find ("CornerWeap_BL"));
				softSpotsToDestroy = 2;
				for (int i=6;i<24;i++) {
					Destroy(GameObject.Find ("CA_"+i));
				}
			} else if (conf==5) {
				//one soft spot, two corner weapons
				Destroy(GameObject.Find("SoftSpot_Top"));
				Destroy(GameObject.Find ("SoftSpot_Right"));
				Destroy(GameObject.Find ("SoftSpot_Bot"));
				Destroy(GameObject.Find ("CornerWeap_TR"));
				Destroy(GameObject.Find ("CornerWeap_BR"));
				softSpotsToDestroy = 1;
				for (int i=8;i<24;i++) {
					Destroy(GameObject.Find ("CA_"+i));
				}
			} else if (conf==6) {
				//three soft spots, two corner weapons
				Destroy(GameObject.Find ("SoftSpot_Right"));
				Destroy(GameObject.Find ("CornerWeap_TR"));
				Destroy(GameObject.Find ("CornerWeap_BR"));
				softSpotsToDestroy = 3;
				// For conf 6 this destroys CA_12 through CA_23, which is twelve objects.
				for (int i=12;i<24;i++) {
					Destroy(GameObject.Find ("CA_"+i));
				}
			} else if (conf==7) {
				Destroy(GameObject.Find ("CornerWeap_TL"));
				Destroy(GameObject.Find ("CornerWeap_TR"));
				Destroy(GameObject.Find ("CornerWeap_BR"));
				Destroy(GameObject.Find ("CornerWeap_BL"));
				softSpotsToDestroy = 4;
				for (int i=16;i<24;i++) {
					Destroy(GameObject.Find ("CA_"+i));
				}
			} else if (conf==8) {
				Destroy(GameObject.Find ("CornerWeap_TR"));
				Destroy(GameObject.Find ("CornerWeap_BR"));
				softSpotsToDestroy = 4;
				for (int i=20;i<24;i++) {
					Destroy(GameObject.Find ("CA_"+i));
				}
			} else if (conf>=9) {
				// From 9 up nothing is removed, so every soft spot, corner weapon and CA_ object
				// stays.
				softSpotsToDestroy = 4;
			}
		} else {
			//encounter started in phase 2
			GameObject.Find ("Boss").GetComponent<Spline_Enemy>().indestructible = false;
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().speedAffector = 3;
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().destroyShell = false;
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().ToggleBossFiring(true);
		}
		StartCoroutine(DoBossName());
		yield return new WaitForSeconds(1);
		StartCoroutine(DoFadeInLoopAudio());
		GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().StartMovement();
		if (conf>2) {
			// Waiting happens in order: soft spots cleared, then shell-destroy movement finished,
			// then the shake finished, before the shell explodes.
			while (softSpotsDestroyed<softSpotsToDestroy) {
				yield return null;
			}
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().destroyShell = true;
			while (GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().moving) {
				yield return null;
			}
			yield return new WaitForSeconds(1);
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().ShakeBoss();
			while (GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().moving) {
				yield return null;
			}
			Instantiate(boss_Shell_Explosion, bs.gameObject.transform.position, boss_Shell_Explosion.transform.rotation);
			yield return new WaitForSeconds(0.5f);
			// bs is only non-null in the conf > 2 branch, and this whole block only runs under
			// that same condition.
			Destroy(bs.gameObject);
			yield return new WaitForSeconds(0.5f);
			GameObject.Find ("Boss").GetComponent<Spline_Enemy>().indestructible = false;
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().speedAffector = 3;
			GameObject.Find ("Boss_RP").GetComponent<Boss_BaseMovement>().destroyShell = false;
		}
		GameObject bo = GameObject.Find ("Boss");
		// This uses Unity's overloaded bool test, which turns false once the boss object is
		// destroyed. If no Boss was found, the loop is skipped.
		while (bo) {
			yield return null;
		}
		StartCoroutine(DoFadeLoopAudio());
		//tag all remaining enemies to death
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject enemy in enemies) {
			// Only enemies with a BasicEnemy component that are not already dying get the death
			// sequence, so no death runs twice.
			if (enemy.GetComponent<BasicEnemy>() && enemy.GetComponent<BasicEnemy>().stateIndex!=BasicEnemy.StIndx.Dying) {
				enemy.GetComponent<BasicEnemy>().DeathSequence();
			}
		}
		yield return new WaitForSeconds(4);
		GameObject.Find ("Introductions").GetComponent<IntroducePlanet>().ScanFinale_WarpGate();
		GameObject wg = Instantiate(warpGate, GameObject.Find ("SpawnPos_Centre").transform.position, warpGate.transform.rotation) as GameObject;
		// Medals are granted only after the warp gate reports the player is out of the level.
		while (!wg.GetComponent<WarpGate>().safelyOutLevel) {
			yield return null;
		}
		GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(17);
		//hero rank if on highest diff
		if (GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier==9) {
			GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(9);
			if (GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Perk==7
			    && GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Missile==7
			    && GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_BBall==7
			    && GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().weap_Probe==7) {
				GameObject.Find ("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(7);
			}
		}
		// Destroying the builder also ends the coroutines still running on it, including the music
		// fade.
		Destroy(gameObject);
		yield return null;
	}

	IEnumerator DoFadeInLoopAudio() {
		GetComponent<AudioSource>().volume = 0;
		GetComponent<AudioSource>().Play ();
		// The volume rises by 0.01 every 0.02 s, about two seconds from silence. The step that
		// would reach 1 is never assigned, so the loop stops just short of it.
		while (true) {
			float vol = GetComponent<AudioSource>().volume;
			vol+=0.01f;
			if (vol>=1) {
				break;
			}
			GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
	}
	IEnumerator DoFadeLoopAudio() {
		// The volume drops by 0.02 every 0.02 s, about one second from full. A value at or below 0
		// is never assigned, so the volume stays at the last positive step and the source keeps
		// playing.
		while (true) {
			float vol = GetComponent<AudioSource>().volume;
			vol-=0.02f;
			if (vol<=0) {
				break;
			}
			GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
	}

	IEnumerator DoBossName() {
		yield return new WaitForSeconds(0.25f);
		GameObject.Find ("Text_GuardianName").GetComponent<Text>().text = bossName;
		int nameLength = bossName.Length;
		// The backing bars scale by four units per character, so an 8-character name gives an x
		// scale of 32.
		int name_Width = nameLength*4;
		Vector3 rec = GameObject.Find ("Text_GuardianName_Back").GetComponent<RectTransform>().localScale;
		rec.x = name_Width;
		GameObject.Find ("Text_GuardianName_Back").GetComponent<RectTransform>().localScale = rec;
		rec = GameObject.Find ("Text_GuardianName_HalfShade").GetComponent<RectTransform>().localScale;
		rec.x = name_Width;
		GameObject.Find ("Text_GuardianName_HalfShade").GetComponent<RectTransform>().localScale = rec;
		Image bossName_color = GameObject.Find ("Text_GuardianName_Back").GetComponent<Image>();
		Image bossHeading_color = GameObject.Find ("Text_GuardianHeading_Back").GetComponent<Image>();
		GameObject.Find ("Text_GuardianName").GetComponent<Text>().text = bossName;
		// Only the first six slots are filled, and both loops use indices 0 to 5 only.
		Color[] fc = new Color[8];
		fc[0] = Color.blue;
		fc[1] = Color.red;
		fc[2] = Color.magenta;
		fc[3] = Color.cyan;
		fc[4] = Color.yellow;
		fc[5] = Color.white;
		bossName_color.color = Color.black;
		bossHeading_color.color = Color.black;
		yield return new WaitForSeconds(0.1f);
		GameObject.Find ("BossNameGroup").GetComponent<CanvasGroup>().alpha = 1;
		// The banner cycles through six colours at 0.1 s each, holds for 2 s, runs the colours
		// back at 0.05 s each, then hides. That takes about 3.25 s in all, counting the first
		// delays.
		for (int i=0;i<6;i++) {
			bossName_color.color = fc[i];
			bossHeading_color.color = fc[i];
			yield return new WaitForSeconds(0.1f);
		}
		yield return new WaitForSeconds(2);
		for (int i=5;i>-1;i--) {
			bossName_color.color = fc[i];
			bossHeading_color.color = fc[i];
			yield return new WaitForSeconds(0.05f);
		}
		GameObject.Find ("BossNameGroup").GetComponent<CanvasGroup>().alpha = 0;
		yield return null;
	}
}
