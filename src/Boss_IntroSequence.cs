/*
 * Builds the boss's display name in Start, then runs the boss intro and exit. IntroSequence
 * announces that name after one second while fading the looping "Boss" audio in. ExitSequence
 * fades the audio out, spawns a warp gate at SpawnPos_Centre, waits until the gate reports
 * safelyOutLevel, calls AddNewMedal(17) and destroys this object. Start must run before
 * IntroSequence, or the announced name is still null.
 */
using UnityEngine;
using System.Collections;

public class Boss_IntroSequence : MonoBehaviour {
	
	public TextAsset bossNameBank;
	public string[] nameVariations;
	private string[] difficultyGrades;
	private string bossName;
	public GameObject warpGate;

	// Use this for initialization
	void Start () {
		
		//choose name:
		int diffMod = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().difficultyModifier;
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
		
		int bossNumberingSeed = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().randSeed;
		int bossNumbering = bossNumberingSeed / 100;
		nameVariations = bossNameBank.text.Split('\n');
		
		bossName = nameVariations[bossNumbering]+" "+difficultyGrades[diffMod];
	
	}
	
	public void IntroSequence()
	{
		StartCoroutine(DoIntroduceBoss());
		StartCoroutine(DoFadeInLoopAudio());
	}
	
	public void ExitSequence()
	{
		StartCoroutine(DoExitSequence());
		StartCoroutine(DoFadeLoopAudio());
	}
	
	IEnumerator DoIntroduceBoss()
	{
		yield return new WaitForSeconds(1f);
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().IntroduceBoss(bossName);
		yield return null;
	}
	
	IEnumerator DoFadeInLoopAudio()
	{
		GameObject loopSource = GameObject.Find("Boss");
		loopSource.GetComponent<AudioSource>().volume = 0f;
		loopSource.GetComponent<AudioSource>().Play();
		// Raises the volume by 0.01 every 0.02 s, about two seconds in all, and stops once the
		// next step would reach 1, so the last volume set stays just under 1.
		while(true)
		{
			float vol = loopSource.GetComponent<AudioSource>().volume;
			vol+=1f*0.01f;
			if(vol >= 1f) break;
			loopSource.GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
	}
	
	IEnumerator DoFadeLoopAudio()
	{
		GameObject loopSource = GameObject.Find("Boss");
		// Drops the volume by 0.02 per step, twice the fade-in rate, so a full fade takes about
		// one second; the last value set stays above 0.
		while(true)
		{
			float vol = loopSource.GetComponent<AudioSource>().volume;
			vol-=2f*0.01f;
			if(vol <= 0f) break;
			loopSource.GetComponent<AudioSource>().volume = vol;
			yield return new WaitForSeconds(0.02f);
		}
		yield return null;
	}
	
	IEnumerator DoExitSequence()
	{
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_WarpGate();
		GameObject wg = (GameObject)Instantiate(warpGate,GameObject.Find("SpawnPos_Centre").transform.position,warpGate.transform.rotation);
		// Checked once per frame, so this coroutine, and the medal and destroy after it, wait
		// until the gate reports the ship out of the level.
		while(!wg.GetComponent<WarpGate>().safelyOutLevel)
		{
			yield return null;
		}
		GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(17);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Repeats the first two steps of the exit without waiting, awarding the medal or destroying
	/// this object.
	/// </summary>
	public void SpawnWarpGate()
	{
		GameObject.Find("Introductions").GetComponent<IntroducePlanet>().ScanFinale_WarpGate();
		Vector3 pos = GameObject.Find("SpawnPos_Centre").transform.position;
		Instantiate(warpGate,pos,warpGate.transform.rotation);
	}
}
