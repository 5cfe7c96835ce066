/*
 * Builds a side-scrolling level as a row of section prefabs laid end to end along x. The sections
 * come either from random picks made through the shared ConquestProgress object or, in test mode,
 * from a fixed list. Awake reads newline-separated integers from a text asset into randNumTable
 * and sets the game phase to InGame. Start then fills the parallel arrays levSeq_Segments and
 * levSeq_Triggers, places an end-of-level object and the backdrop, and starts the music fade and
 * DoLevSegmentsSpawn. That coroutine reads both arrays, so they must be complete before it starts.
 */
using UnityEngine;
using System.Collections;

public class Level_Builder : MonoBehaviour {

	public GameObject PROGRESS_PERMANENT;
	public TextAsset randomNumberList;
	public int[] randNumTable;
	public int startSeed;
	
	public GameObject[] approach_Sections;
	public GameObject[] level_Sections;
	public GameObject finalScreen_Section;
	public GameObject idol_Section;
	public GameObject[] landmark_Sections;
	public GameObject levelEnd_NonBoss;
	public GameObject levelEnd_Boss;
	public GameObject bossBuilder;
	public int[] used_Sections;
	public int level_Length;
	private Vector3 spawnPos;
	public int levelLengthMultiplier = 1;
    // Use this for initialization
    void Awake () {
		name = "LevelBuilder";
		
		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase = ConquestProgress.GPhase.InGame;
		// The text is split on the newline character and every piece goes to int.Parse, so an
		// empty piece, such as the one after a trailing newline, throws.
		string[] numArray = randomNumberList.text.Split("\n"[0]);
		randNumTable = new int[numArray.Length];
		for (int i = 0; i < numArray.Length; i++)
		{
			randNumTable[i] = (int.Parse(numArray[i]));
		}
	}
	
	public bool test;
	public GameObject[] test_Sections;
	public 	bool testBoss;
	public bool allowRepeatedLevelSections;
	public float parallax_ColourMultiplier = 1.0f;
	public float[] scroll_Speeds;
	public GameObject[] levSeq_Segments;
	public float[] levSeq_Triggers;
	public GameObject parallaxSection;
	public int optNumIndex;
	public int testChecksum;
	public Vector3 stopPos;
    // Use this for initialization
    public virtual void Start () {
		startSeed = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().randSeed;
		if (!test)
		{
			GenerateRandLevel();
		}
		else
		{
			// Test mode uses test_Sections exactly and in order, and each trigger is the running x
			// at which that section starts.
			level_Length = test_Sections.Length;
			spawnPos = GameObject.Find("LevelSectionsSpawnPos").transform.position;
			levSeq_Segments = new GameObject[level_Length];
			levSeq_Triggers= new float[level_Length];
			int seqCounter = 0;
			for (int i = 0; i < level_Length; i++)
			{
				if (levSeq_Segments[i] == null)
				{
					levSeq_Segments[seqCounter] = test_Sections[i];
					levSeq_Triggers[seqCounter] = spawnPos.x;
					
					// The last section's width is never added, so spawnPos ends at the final
					// section's start, where the end object goes. For example, widths 512, 256 and
					// 512 from x 0 give triggers 0, 512 and 768, and spawnPos ends at 768.
					if (i < level_Length - 1)
					{
						spawnPos.x += levSeq_Segments[seqCounter].GetComponent<InitialiseLevelSection>().sectionWidth;
					}
					seqCounter++;
				}
			}
			
			if (testBoss)
			{
				GameObject ender;
				ender = Instantiate(levelEnd_Boss, spawnPos, levelEnd_Boss.transform.rotation) as GameObject;
				// Both boss objects spawn at the same x, but only the boss builder is parented to
				// this object.
				ender = Instantiate (bossBuilder, spawnPos, bossBuilder.transform.rotation) as GameObject;
				ender.transform.SetParent(this.transform);
			}
			else
			{
				Instantiate (levelEnd_NonBoss, spawnPos, levelEnd_NonBoss.transform.rotation);
			}
			
			// stopPos lies 32 units past the end object and sets how far the parallax strip below
			// runs.
			stopPos = spawnPos;
			stopPos.x += 32;
			
			if (ConquestProgress.useTouch)
			{parallax_ColourMultiplier = 1.5f;}
			
			if (ConquestProgress.smoothMode)
			{
				Vector3 pSpawnPos = GameObject.Find("LevelSectionsSpawnPos").transform.position;
				pSpawnPos.x = 0;
				pSpawnPos.y = 2008;
				// The counter steps by 512 while tiles advance by 256 from x 0. For example,
				// stopPos.x 800 gives i = 0, 512 and 1024, so three tiles are placed at 0, 256 and
				// 512.
				for (int i = 0; i < (int)stopPos.x + 256; i += 512)
				{
					Instantiate (parallaxSection, pSpawnPos, parallaxSection.transform.rotation);
					pSpawnPos.x += 256;
				}
			}
			else
			{GameObject.Find("StarField").GetComponent<StarField>().enabled = true;}
			
			StartCoroutine(FadeMusicUp());
			StartCoroutine (DoLevSegmentsSpawn());
		}
		
	}
	
	/// <summary>
	/// The random sequence is an approach section first, an optional idol section in the middle,
	/// drawn middle sections, and finalScreen_Section last. Each trigger is the sum of the widths
	/// before it.
	/// </summary>
	private void GenerateRandLevel()
	{
		int difficulty_Level = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier;
		// Above difficulty 7, middle sections may repeat.
		if (difficulty_Level > 7)
		{
			allowRepeatedLevelSections = true;
		}
		// The counter is reset before any random draw in this method.
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().ResetRandCounter();
		// With multiplier 1, difficulty 4 gives 7 sections and difficulty 9 gives 12, clamped to
		// 10. Difficulty 0 gives 3: approach, one middle section and final.
		level_Length = Mathf.Clamp(3 + (difficulty_Level * levelLengthMultiplier), 0, 10 * levelLengthMultiplier);
		spawnPos = GameObject.Find("LevelSectionsSpawnPos").transform.position;
		
		// Every slot starts at -1, so no real index counts as used; the array is passed to the
		// no-repeat draw.
		used_Sections = new int[level_Length];
		for (int i = 0; i < used_Sections.Length; i++)
		{
			used_Sections[i] = -1;
		}
		
		levSeq_Segments = new GameObject[level_Length];
		levSeq_Triggers= new float[level_Length];
		
		int segment_Num;
		segment_Num = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(1, approach_Sections.Length);
		
		levSeq_Segments[0] = approach_Sections[segment_Num];
		levSeq_Triggers[0] = spawnPos.x;
		spawnPos.x += levSeq_Segments[0].GetComponent<InitialiseLevelSection>().sectionWidth;
		
		
		if (PROGRESS_PERMANENT.GetComponent<ConquestProgress>().idolLocation != 0)
			{
				// Pre-filling the middle slot makes the loop below skip the draw there. For
				// example, a length of 7 puts the idol at index 3.
				int index = level_Length / 2;
				levSeq_Segments[index] = idol_Section;
			}
		for (int i = 1; i < level_Length - 1; i++)
		{
			
			if (levSeq_Segments[i] == null)
			{
				// The draw repeats until the pick's minDifficultyLevel is at most
				// difficultyModifier, so level_Sections needs at least one qualifying entry or
				// this loop never ends.
				do
				{
					if (allowRepeatedLevelSections)
					{
						segment_Num = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,level_Sections.Length);
					}
					else
					{
						segment_Num = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0,level_Sections.Length, used_Sections);
					}
				}
				while (level_Sections[segment_Num].GetComponent<InitialiseLevelSection>().minDifficultyLevel > PROGRESS_PERMANENT.GetComponent<ConquestProgress>().difficultyModifier);
				
				levSeq_Segments[i] = level_Sections[segment_Num];
				levSeq_Triggers[i] = spawnPos.x;
				// The pick is recorded so later no-repeat draws avoid it; idol slots keep -1.
				used_Sections[i] = segment_Num;
				
				spawnPos.x += levSeq_Segments[i].GetComponent<InitialiseLevelSection>().sectionWidth;
			}
			else
			{
				// The idol slot gets the current trigger and advances x by the idol section's
				// width.
				levSeq_Triggers[i] = spawnPos.x;
				spawnPos.x += idol_Section.GetComponent<InitialiseLevelSection>().sectionWidth;
			}
		}
		// The final section's trigger and the end object share the same x.
		levSeq_Segments[level_Length - 1] = finalScreen_Section;
		levSeq_Triggers[level_Length - 1] = spawnPos.x;
		
		int adjCheck = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolAdjacent;
		
		// A non-zero idolAdjacent forces the non-boss end. Otherwise only a draw of 0 from the 0
		// to 6 range spawns the boss end and builder.
		if (adjCheck != 0)
		{
			Instantiate (levelEnd_NonBoss, spawnPos, levelEnd_NonBoss.transform.rotation);
		}
		else
		{
			int ender = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GetValidUnusedRandomNumber(0, 6);
			if (ender == 0)
			{
				Instantiate (levelEnd_Boss, spawnPos, levelEnd_Boss.transform.rotation);
				Instantiate (bossBuilder, spawnPos, bossBuilder.transform.rotation);
			}
			else
			{
				Instantiate (levelEnd_NonBoss, spawnPos, levelEnd_NonBoss.transform.rotation);
			}
		}
		
		
		stopPos = spawnPos;
		stopPos.x += 32;
		
		if (ConquestProgress.smoothMode)
		{
			Vector3 pSpawnPos = GameObject.Find("LevelSectionsSpawnPos").transform.position;
			pSpawnPos.x = 0;
			pSpawnPos.y = 2008;
			// For example, stopPos.x 800 gives i = 0, 512 and 1024, so three tiles are placed at
			// 0, 256 and 512.
			for (int i = 0; i < (int)stopPos.x + 512; i += 512)
			{
				Instantiate (parallaxSection, pSpawnPos, parallaxSection.transform.rotation);
				pSpawnPos.x += 256;
			}
		}
		else
		{GameObject.Find("StarField").GetComponent<StarField>().enabled = true;}
		
		StartCoroutine(FadeMusicUp());
		StartCoroutine (DoLevSegmentsSpawn());
	}
	
	/// <summary>
	/// Volume rises from its current value by 0.01 about every 0.01 s until it reaches 1, so a fade
	/// from 0 takes about 100 steps.
	/// </summary>
	public IEnumerator FadeMusicUp()
     {
		float vol = GetComponent<AudioSource>().volume;
		while (vol < 1)
		{
			vol += 0.01f;
			GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
    }
	
	private IEnumerator DoLevSegmentsSpawn()
	{
		int segCounter = 0;
		// This position starts from the same marker as the trigger calculation and advances by the
		// same widths, so each section spawns at its own trigger x.
		Vector3 segSpawnPos = GameObject.Find("LevelSectionsSpawnPos").transform.position;
		while (segCounter < levSeq_Segments.Length)
		{
			
			float camPosX = GameObject.Find("CameraMoveGroup").transform.position.x;
			// The camera group is polled every 0.5 s until it is within 288 units of the next
			// trigger. For example, a trigger at 1024 spawns once the camera reaches x 736.
			while (camPosX < levSeq_Triggers[segCounter] - 288)
			{
				
				camPosX = GameObject.Find("CameraMoveGroup").transform.position.x;
				yield return new WaitForSeconds(0.5f);
			}
			
			GameObject levelSegment;
			levelSegment = Instantiate(levSeq_Segments[segCounter], segSpawnPos, levSeq_Segments[segCounter].transform.rotation) as GameObject;
			levelSegment.GetComponent<InitialiseLevelSection>().initPos = segSpawnPos.x;
			
			segSpawnPos.x += levSeq_Segments[segCounter].GetComponent<InitialiseLevelSection>().sectionWidth;
			
			segCounter++;
			
			// At most one section spawns per half second, even if the camera is already past
			// several triggers.
			yield return new WaitForSeconds(0.5f);
			
		}
	}
	
	public void FadeMusicDown()
	{
		StartCoroutine(DoFadeMusicDown());
	}
	
	/// <summary>
	/// Volume drops by 0.05 a step and the loop ends once it reaches 0 or below, about 20 steps
	/// from full.
	/// </summary>
	private IEnumerator DoFadeMusicDown()
	{
		float vol = GetComponent<AudioSource>().volume;
		while (vol > 0)
		{
			vol -= 0.05f;
			GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.01f);
		}
		yield return null;
	}

}
