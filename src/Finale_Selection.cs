/*
 * Picks one end-of-level event when the level starts and plays it once the camera reports the
 * level's end. Start loads the dialogue files as line arrays and builds planet-count bands. It
 * then stores the chosen coroutine's name, drawing a random number from ConquestProgress, which
 * any idol adjacency overrides. Update starts that coroutine by name exactly once. Most finales
 * announce themselves through IntroducePlanet, stage their event and finish by spawning the warp
 * gate. Helpers pick distinct spawn slots, type dialogue out letter by letter and fade the looping
 * audio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Finale_Selection : MonoBehaviour {

	GameObject cameraMoveGroup;
	bool finaleIntroduced;
	/// <summary>
	/// Passed to StartCoroutine as a string, so it must match a coroutine method name exactly.
	/// </summary>
	string finaleCoroutineString = string.Empty;
	public GameObject appearSparkleCloud;
	public GameObject warpGate;
	public Transform[] spawnPositions_Primary;
	public Transform[] spawnPositions_Secondary;
	public GameObject tokenAppear_Prefab;
	public GameObject chestAppear_Prefab;
	public GameObject ambush_Prefab;
	public GameObject ambush_Enemy;
	public List<GameObject> ambush_enemies;
	public GameObject cloakVeil;
	public GameObject[] ancientOneImages;
	public TextAsset[] txtFile_AncientDialogue;
	public GameObject ancientTextBar;
	/// <summary>
	/// Each array holds one dialogue file split on '\n'. Finale_4 reads them as pairs of lines.
	/// </summary>
	string[] txt_Ancient_0_Alien;
	string[] txt_Ancient_1_Warning;
	string[] txt_Ancient_2_Intro;
	string[] txt_Ancient_3_Commend;
	string[] txt_Ancient_4_Furious;
	string[] txt_Ancient_5_Persuasion;
	string[] txt_Ancient_6_Deal;
	string[] txt_Ancient_7_Begging;
	string[] txt_Ancient_8_Defeat;
	string[] txt_Used;
	public AudioClip audio_AncientThrob;
	public AudioClip audio_Alert;
	int[] rangeMin;
	int[] rangeMax;
	public GameObject idolMap;
	public GameObject idolMapShader;
	public Sprite idolAdj_Sprite;
	/// <summary>
	/// Bit mask of up to six idol map panels, bits 0 to 5. Any nonzero value forces the idol
	/// finale.
	/// </summary>
	int idolAdjacency;

	void Start () 
	{
		cameraMoveGroup = GameObject.Find("CameraMoveGroup");
		txt_Ancient_0_Alien = new string[10];
		txt_Ancient_0_Alien = txtFile_AncientDialogue[0].text.Split('\n');
		txt_Ancient_1_Warning = txtFile_AncientDialogue[1].text.Split('\n');
		txt_Ancient_2_Intro = txtFile_AncientDialogue[2].text.Split('\n');
		txt_Ancient_3_Commend = txtFile_AncientDialogue[3].text.Split('\n');
		txt_Ancient_4_Furious = txtFile_AncientDialogue[4].text.Split('\n');
		txt_Ancient_5_Persuasion = txtFile_AncientDialogue[5].text.Split('\n');
		txt_Ancient_6_Deal = txtFile_AncientDialogue[6].text.Split('\n');
		txt_Ancient_7_Begging = txtFile_AncientDialogue[7].text.Split('\n');
		txt_Ancient_8_Defeat = txtFile_AncientDialogue[8].text.Split('\n');

		// Completed-planet counts mapped to discovery levels.
		rangeMin = new int[10];
		rangeMax = new int[10];
		// The bands run without gaps from 0 to 959. A count above 959 matches none, so Finale_4
		// leaves it at discovery level 0.
		rangeMin[0] = 0; rangeMax[0] = 9;
		rangeMin[1] = 10; rangeMax[1] = 29;
		rangeMin[2] = 30; rangeMax[2] = 49;
		rangeMin[3] = 50; rangeMax[3] = 89;
		rangeMin[4] = 90; rangeMax[4] = 269;
		rangeMin[5] = 270; rangeMax[5] = 469;
		rangeMin[6] = 470; rangeMax[6] = 669;
		rangeMin[7] = 670; rangeMax[7] = 859;
		rangeMin[8] = 860; rangeMax[8] = 909;
		rangeMin[9] = 910; rangeMax[9] = 959;

		// Only 1, 2, 3 and the override value 9 have their own cases; every other draw falls to
		// Finale_0. Note that case 3 runs Finale_4.
		int rand = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,6);
		idolAdjacency = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolAdjacent;
		if(idolAdjacency != 0){rand = 9;}

		switch(rand)
		{
		case 1:
			print ("Finale type 1 - Zogs");
			finaleCoroutineString = "Finale_1";
			break;
		case 2:
			print ("Finale type 2 - Zog crates");
			finaleCoroutineString = "Finale_2";
			break;
		case 3:
			print ("Finale type 4 - The Ancient One");
			finaleCoroutineString = "Finale_4";
			// The Ancient One finale prepares its cloak veil here, before the level ends.
			cloakVeil.GetComponent<Boss_CloakVeil>().OnAtStart(8);
			break;
		case 9:
			print ("Finale type 9 - Idol Adjacent");
			finaleCoroutineString = "Finale_9";
			break;
		default:
			print ("Finale type 0 - Nothing here");
			finaleCoroutineString = "Finale_0";
			break;
		}
	}

	void Update () 
	{
		// The flag makes the coroutine start only on the first frame endLevel is true.
		if(!finaleIntroduced)
		{
			if(cameraMoveGroup.GetComponent<CameraMover>().endLevel)
			{
				finaleIntroduced = true;
				StartCoroutine(finaleCoroutineString);
			}
		}
	}

	IEnumerator Finale_0()
	{
		yield return new WaitForSeconds(1f);
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_Nothing();
		yield return new WaitForSeconds(6f);
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_1()
	{
		yield return new WaitForSeconds(1f);
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_HiddenLoot();
		yield return new WaitForSeconds(3f);

		int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		// Spawns two tokens per difficulty step plus two; difficulty 1 gives 4. Picks start at 1,
		// so index 0 is never used and spawnPositions_Secondary needs more entries than the token
		// count. Otherwise the picker loop never ends.
		int[] usedSlots = new int[(difficulty+1)*2];

		for(int i = 0; i<usedSlots.Length; i++)
		{
			// Slots not yet filled hold 0, which is below the minimum and so never blocks a real
			// pick.
			int rand = GetValidUnusedRandomNumber(1, spawnPositions_Secondary.Length, usedSlots);
			Instantiate(tokenAppear_Prefab, spawnPositions_Secondary[rand].transform.position, new Quaternion(0,0,0,0));
			usedSlots[i] = rand;
			yield return new WaitForSeconds(0.5f/Global_Vars.objectMoveModifier);
		}
		yield return new WaitForSeconds(5f);
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_2()
	{
		yield return new WaitForSeconds(1f);
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_HiddenCrates();
		yield return new WaitForSeconds(3f);

		int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		// One chest per difficulty step plus one, drawn from the primary positions starting at
		// index 1.
		int[] usedSlots = new int[(difficulty+1)];
		
		for(int i = 0; i<usedSlots.Length; i++)
		{
			int rand = GetValidUnusedRandomNumber(1, spawnPositions_Primary.Length, usedSlots);
			Instantiate(chestAppear_Prefab, spawnPositions_Primary[rand].transform.position, new Quaternion(0,0,0,0));
			usedSlots[i] = rand;
			yield return new WaitForSeconds(0.5f/Global_Vars.objectMoveModifier);
		}
		yield return new WaitForSeconds(5f);
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_3()
	{
		yield return new WaitForSeconds(1f);
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_Ambush();
		yield return new WaitForSeconds(3f);
		int difficulty = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
		int[] usedSlots = new int[(difficulty+1)];
		GameObject AmbushGroup = new GameObject();
		AmbushGroup.name = "Finale_AmbushGroup";


		for(int i = 0; i<usedSlots.Length; i++)
		{
			int rand = GetValidUnusedRandomNumber(1, spawnPositions_Secondary.Length, usedSlots);
			GameObject amb = Instantiate(ambush_Prefab, spawnPositions_Secondary[rand].transform.position, new Quaternion(0,0,0,0)) as GameObject;
			amb.GetComponent<ItemAppear>().itemToAppear = ambush_Enemy;
			// Each ambush item is placed under AmbushGroup, whose child count is polled below.
			amb.GetComponent<ItemAppear>().asChildOf = AmbushGroup;
			usedSlots[i] = rand;
			yield return new WaitForSeconds(0.5f/Global_Vars.objectMoveModifier);
		}
		yield return new WaitForSeconds(1f);

		// Waits, checking once a second, until the group has no children. If it has none after the
		// one-second pause, the loop is skipped.
		int enemiesRemaining = AmbushGroup.transform.childCount;
		while(enemiesRemaining>0)
		{
			enemiesRemaining =  AmbushGroup.transform.childCount;
			yield return new WaitForSeconds(1f);
		}

		yield return new WaitForSeconds(1f);
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_4()
	{
		int prog = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().numPlanetsCompleted;
		int discoveryLevel = 0;

		cloakVeil.SetActive(true);
		// Takes the first band containing the count. For example, 120 completed planets falls in
		// 90–269, giving level 4.
		for(int i = 0; i<10; i++)
		{
			if(prog >= rangeMin[i] && prog <= rangeMax[i])
			{
				discoveryLevel = i;
				break;
			}
		}

		int decloakLevel = -1;
		Color ancientTextCol = Color.white;

		switch(discoveryLevel)
		{
		case 1:
			txt_Used = txt_Ancient_0_Alien;
			decloakLevel = 5;
			ancientTextCol = Color.cyan;
			break;
		case 2:
			txt_Used = txt_Ancient_1_Warning; 
			decloakLevel = 4;
			ancientTextCol = Color.white;
			break;
		case 3:
			txt_Used = txt_Ancient_2_Intro;
			decloakLevel = -1;
			ancientTextCol = Color.magenta;
			break;
		case 4:
			txt_Used = txt_Ancient_3_Commend;
			decloakLevel = -1;
			ancientTextCol = Color.green;
			break;
		case 5:
			txt_Used = txt_Ancient_4_Furious;
			decloakLevel = -1;
			ancientTextCol = Color.red;
			break;
		case 6:
			txt_Used = txt_Ancient_5_Persuasion;
			decloakLevel = -1;
			ancientTextCol = Color.yellow;
			break;
		case 7:
			txt_Used = txt_Ancient_6_Deal;
			decloakLevel = -1;
			ancientTextCol = Color.magenta;
			break;
		case 8:
			txt_Used = txt_Ancient_7_Begging;
			decloakLevel = -1;
			ancientTextCol = Color.green;
			break;
		case 9:
			txt_Used = txt_Ancient_8_Defeat;
			decloakLevel = -1;
			ancientTextCol = Color.black;
			break;
		// Level 0 leaves txt_Used unset; the discoveryLevel > 0 check below then skips the
		// dialogue.
		default:
			decloakLevel = 6;
			break;
		}

		int rand = Random.Range(0, ancientOneImages.Length);
		ancientOneImages[rand].SetActive(true);

		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_AncientOne(discoveryLevel);
		yield return new WaitForSeconds(5f);

		GetComponent<AudioSource>().clip = audio_AncientThrob;
		GetComponent<AudioSource>().loop = true;
		GetComponent<AudioSource>().Play();
		transform.FindChild("CloakVeil").GetComponent<Boss_CloakVeil>().CloakOff(8, decloakLevel);
		yield return new WaitForSeconds(1f);

		if(discoveryLevel > 0)
		{
			// Picks an even index so that lines rand and rand+1 form a pair. With 7 lines, maxRand
			// is 3, rand is 0, 2 or 4, and the pair always exists. A last odd line is never shown.
			int maxRand = (txt_Used.Length/2);
			rand = UnityEngine.Random.Range(0, maxRand);
			rand *= 2;
			StartCoroutine(DisplayAncientText(txt_Used[rand], txt_Used[rand+1], discoveryLevel, ancientTextCol));
			yield return new WaitForSeconds(5f);
		}

		StartCoroutine(FadeAudio());
		// The fade runs alongside this call rather than before it.
		transform.FindChild("CloakVeil").GetComponent<Boss_CloakVeil>().CloakOn(decloakLevel+1, 9);

		yield return new WaitForSeconds(2f);
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_5()
	{
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_6()
	{
		cameraMoveGroup.GetComponent<CameraMover>().BeginEndLevelSequence();
		yield return null;
	}

	IEnumerator Finale_7()
	{
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_8()
	{
		SpawnWarpGate();		
		yield return null;
	}

	IEnumerator Finale_9()
	{
		idolMapShader.SetActive(true);
		idolMap.SetActive(true);

		// Reads the mask from the highest bit down. For example, 37 = 32 + 4 + 1 swaps the sprites
		// of panels P5, P2 and P0.
		if(idolAdjacency >= 32)
		{
			GameObject.Find("IdolMap_P5").GetComponent<SpriteRenderer>().sprite = idolAdj_Sprite;
			idolAdjacency -= 32;
		}
		if(idolAdjacency >= 16)
		{
			GameObject.Find("IdolMap_P4").GetComponent<SpriteRenderer>().sprite = idolAdj_Sprite;
			idolAdjacency -= 16;
		}
		if(idolAdjacency >= 8)
		{
			GameObject.Find("IdolMap_P3").GetComponent<SpriteRenderer>().sprite = idolAdj_Sprite;
			idolAdjacency -= 8;
		}
		if(idolAdjacency >= 4)
		{
			GameObject.Find("IdolMap_P2").GetComponent<SpriteRenderer>().sprite = idolAdj_Sprite;
			idolAdjacency -= 4;
		}
		if(idolAdjacency >= 2)
		{
			GameObject.Find("IdolMap_P1").GetComponent<SpriteRenderer>().sprite = idolAdj_Sprite;
			idolAdjacency -= 2;
		}
		if(idolAdjacency >= 1)
		{
			GameObject.Find("IdolMap_P0").GetComponent<SpriteRenderer>().sprite = idolAdj_Sprite;
			idolAdjacency -= 1;
		}

		yield return new WaitForSeconds(1f);
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_IdolMap();
		idolMapShader.GetComponent<IdolMap_Shader>().FadeIdolMapUp();
		yield return new WaitForSeconds(6f);
		idolMapShader.GetComponent<IdolMap_Shader>().FadeIdolMapDown();
		yield return new WaitForSeconds(3f);
		SpawnWarpGate();		
		yield return null;
	}

	/// <summary>
	/// Draws from [min, max) with the integer Random.Range and redraws while the value appears in
	/// checkAgainst. A null checkAgainst skips that test. If no value in the range is free, the
	/// loop never ends.
	/// </summary>
	public int GetValidUnusedRandomNumber(int min, int max, int[] checkAgainst)
	{
		bool isValid = false;
		int randNum;
		
		do{
			randNum = UnityEngine.Random.Range(min, max);
			isValid = true;
			if(checkAgainst!=null)
			{
				for(int i=0; i<checkAgainst.Length; i++)
				{
					if(randNum == checkAgainst[i])
					{
						isValid = false;
						break;
					}
				}
			}
			if(randNum < min || randNum >= max)
			{
				isValid = false;
			}
		}while(isValid == false);
		
		return randNum;
	}

	public void SpawnWarpGate()
	{
		// Announces the gate and then spawns it at the SpawnPos_Centre object.
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_WarpGate();
		Vector3 gatePos = GameObject.Find("SpawnPos_Centre").transform.position;
		Instantiate(warpGate, gatePos, warpGate.transform.rotation);
	}
	
	/// <summary>
	/// Shows up to two lines in the Ancient One text bar. Level 1 uses the alien text object
	/// instead of the normal one.
	/// </summary>
	IEnumerator DisplayAncientText(string line1, string line2, int discoveryLevel, Color txtCol)
	{
		GameObject ancientTBar = GameObject.Find("Ancient_TextBack");
		ancientTBar.GetComponent<CanvasGroup>().alpha = 1;
		ancientTBar.GetComponent<Animator>().SetTrigger("Enter");
		Text tx = GameObject.Find("Text_AncientOne_NormalText").GetComponent<Text>();
		if(discoveryLevel == 1)
		{
			tx = GameObject.Find("Text_AncientOne_AlienText").GetComponent<Text>();
		}
		tx.color = txtCol;

		yield return new WaitForSeconds(0.5f);

		string str = string.Empty;
		int cCounter = 0;
		
		// Types one character every 0.04 s, so a 50-character line takes 2 s, followed by a 2 s
		// pause.
		while(cCounter<line1.Length)
		{
			str += line1[cCounter];
			cCounter++;
			tx.text = str;
			yield return new WaitForSeconds(0.04f);
		}
		yield return new WaitForSeconds(2f);
		
		// An empty second line is skipped along with its pause.
		if(line2.Length!=0)
		{
			str = string.Empty;
			cCounter = 0;
			
			while(cCounter<line2.Length)
			{
				str += line2[cCounter];
				cCounter++;
				tx.text = str;
				yield return new WaitForSeconds(0.04f);
			}
			yield return new WaitForSeconds(2f);	
		}
		
		ancientTBar.GetComponent<Animator>().SetTrigger("Exit");
		tx.enabled = false;
	}
	
	/// <summary>
	/// Lowers the volume by 0.02 every 0.02 s, so a full volume fades in about one second. It stops
	/// before writing a value at or below zero, which leaves a small positive volume, and it does
	/// not stop the clip.
	/// </summary>
	IEnumerator FadeAudio()
	{
		while(true)
		{
			float vol = GetComponent<AudioSource>().volume;
			vol -= 0.02f;
			if(vol <= 0f){break;}
			GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
	}
}
