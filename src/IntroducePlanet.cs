/*
 * Shows short messages from the onboard computer: a text bar and a computer portrait slide in, one
 * or two lines type out letter by letter, and both slide away again. Each public Introduce/Scan
 * method clears and shows the shared text object, sets the pause after the first line, and starts
 * the DisplayIntro coroutine with its lines, sprites and sounds. The zip_Onscreen flag makes a
 * sequence started while another is showing wait until the bar is free. Start must run before
 * IntroduceLevel, because it loads the intro lines and finds the scene objects.
 */
using UnityEngine;
using System.Collections;

public class IntroducePlanet : MonoBehaviour {

	private GameObject textBar;
	private GameObject text_Approaching;
	private GameObject PROGRESS_PERMANENT;

	public GameObject comp;	//comp image
	public Sprite comp_Default; //sprite of comp images
	public Sprite comp_BossIntro; //sprite of comp images
	public Sprite comp_Scanning; //sprite of comp images
	public Sprite comp_FoundWeaknesses; //sprite of comp images
	public Sprite comp_LookUpRight; //sprite of comp images
	public bool tutorial;
	public AudioClip audio_ZipAppear;
	public AudioClip audio_ZipScan;
	public AudioClip audio_ZipAlert;

	/// <summary>
	/// True from the moment a DisplayIntro sequence takes the bar until it clears it. Any other
	/// sequence waits on this flag before it appears.
	/// </summary>
	public bool zip_Onscreen;

	/// <summary>
	/// Seconds counted by DoInactionTimer. The coroutine only ever increases it.
	/// </summary>
	public int inactionTimer;
	public int inactionBreak = 10;
	
	public TextAsset txtFile_LevelIntros;
	/// <summary>
	/// Candidate level intros, one per line of the text asset, with the player's name already
	/// filled in.
	/// </summary>
	private string[] txt_LevelIntros;

	/// <summary>
	/// Pause after the first line. A running DisplayIntro reads this shared field only when it
	/// reaches that pause, so a later call that changes it also changes the pause of a sequence
	/// that is still waiting or typing.
	/// </summary>
	float betweenGap = 0.5f;
	
	// Use this for initialization
	void Start () {

		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");

		textBar = GameObject.Find("TextBar");
		text_Approaching = GameObject.Find("Text_Approaching");

		comp = GameObject.Find ("Computer");

		// Splits on the newline character. A trailing newline in the asset leaves an empty last
		// entry, which stays among the random picks.
		txt_LevelIntros = txtFile_LevelIntros.text.Split("\n"[0]);
		for(int index = 0; index < txt_LevelIntros.Length; index++)
		{		
			// Each "@" becomes the player's name. This happens once at Start, so a name set later
			// is not shown in these lines.
			txt_LevelIntros[index] = txt_LevelIntros[index].Replace("@", GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName);
	    }

		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().FadeMusic();
	}

	public void IntroduceLevel() {

		// The tutorial shows a fixed two-line message. Other levels show one random intro line and
		// hold it for 2 s.
		if(tutorial){
			StartCoroutine(DisplayIntro("Simulation initiated: Z-Exemplar 101", "Just follow the instructions, pilot...", comp_LookUpRight, comp_Default, null, null));
		}
		else {
			betweenGap = 2f;
			// The integer Random.Range excludes its maximum, so pick is always a valid index from
			// 0 to Length - 1.
			int pick = UnityEngine.Random.Range(0, txt_LevelIntros.Length);
			StartCoroutine(DisplayIntro(txt_LevelIntros[pick], null, comp_LookUpRight, comp_Default, null, null));
		}
		
		
	}



	 
	public void IntroduceBoss(string bossName) {

		// The text is cleared and activated before the coroutine starts typing into it.
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);

		// Sets no betweenGap, so the pause is the last value any method stored, or 0.5 s if none
		// has.
		StartCoroutine(DisplayIntro("Guardian sighted... ", null, comp_LookUpRight, comp_BossIntro, audio_ZipAlert, null));
	}

	public void ScanBoss_WeakPoints(int weakPointNum) {

		betweenGap = 3f;

		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		// Only a positive count says weaknesses were found. Zero or a negative count reports the
		// enemy as vulnerable instead.
		if(weakPointNum > 0)
			StartCoroutine(DisplayIntro("Scanning defences . . . . .", "Weaknesses identified", comp_Scanning, comp_FoundWeaknesses, audio_ZipScan, audio_ZipAlert));
		else
			StartCoroutine(DisplayIntro("Scanning defences . . . . .", "Enemy vulnerable", comp_Scanning, comp_FoundWeaknesses, audio_ZipScan, audio_ZipAlert));

	}

	public void ScanBoss_NodeShield(int nodeNum) {

		betweenGap = 3f;

		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		// Same choice as for weak points: a positive node count means a shield.
		if(nodeNum > 0)
			StartCoroutine(DisplayIntro("Scanning defences . . . . .", "Shield detected", comp_Scanning, comp_FoundWeaknesses, audio_ZipScan, null));
		else
			StartCoroutine(DisplayIntro("Scanning defences . . . . .", "Enemy vulnerable", comp_Scanning, comp_FoundWeaknesses, audio_ZipScan, null));

	}
	
	public void ScanFinale_Nothing() {

		betweenGap = 1f;

		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);

		StartCoroutine(DisplayIntro("Scanning planet core . . .", "Nothing found", comp_Scanning, comp_Default, audio_ZipScan, null));
	}

	public void ScanFinale_HiddenLoot() {
		
		betweenGap = 2f;

		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);

		StartCoroutine(DisplayIntro("Scanning planet core . . .", "Cloaked zogs detected", comp_Scanning, comp_Default, audio_ZipScan, null));
	}

	public void ScanFinale_HiddenCrates() {
		
		betweenGap = 2f;

		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);

		StartCoroutine(DisplayIntro("Scanning planet core . . .", "Cloaked crates detected", comp_Scanning, comp_Default, audio_ZipScan, null));
	}

	public void ScanFinale_Ambush() {
		
		betweenGap = 2f;
		
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		StartCoroutine(DisplayIntro("Scanning planet core . . .", "It's a trap!", comp_Scanning, comp_BossIntro, audio_ZipScan, audio_ZipAlert));
	}

	public void ScanFinale_AncientOne(int level) {
		
		betweenGap = 2f;
		
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);

		// Levels 0 to 2 each have their own line. Any other level, including negative ones, shows
		// only ". . .".
		switch(level)
		{
		case 0:
			StartCoroutine(DisplayIntro("Scanning planet core . . .", "Sensing . . . a presence . . . ?", comp_Scanning, comp_BossIntro, audio_ZipScan, null));
			break;
		case 1:
			StartCoroutine(DisplayIntro("Scanning planet core . . .", "Cannot . . . identify . . .", comp_Scanning, comp_BossIntro, audio_ZipScan, null));
			break;
		case 2:
			StartCoroutine(DisplayIntro("Scanning planet core . . .", "Sensors . . . malfunctioning . . .", comp_Scanning, comp_BossIntro, audio_ZipScan, null));
			break;
		default:
			StartCoroutine(DisplayIntro("Scanning planet core . . .", ". . .", comp_Scanning, comp_BossIntro, audio_ZipScan, null));
			break;
		}

	}
	
	public void ScanFinale_WarpGate() {
		
		betweenGap = 2f;
		
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		StartCoroutine(DisplayIntro("Warp gate initiated . . . ", null, comp_LookUpRight, comp_Default, null, null));
	}

	public void ScanFinale_IdolIntro() {

		int idolsDestroyed = 0;
		// Counts the idols marked destroyed. With none destroyed the first-time wording below is
		// used, otherwise the default lines.
		bool[] idols = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().idolsDestroyed;
		for(int idolCount = 0; idolCount < idols.Length; idolCount++) {
			if(idols[idolCount])
				idolsDestroyed++;
		}
		string line1 = "Idol detected . . .";
		string line2 = "Straight ahead.";
		switch(idolsDestroyed) {
		case 0:
			line1 = "Sensing a mysterious energy . . .";
			line2 = "Coming from the structure ahead.";
			break;
		default:
			break;
		}

		betweenGap = 2f;
		
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		StartCoroutine(DisplayIntro(line1, line2, comp_LookUpRight, comp_Default, null, null));

	}
	
	public void ScanFinale_IdolDestroyed() {
		
		betweenGap = 2f;
		
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		StartCoroutine(DisplayIntro("Whatever it was, it's rubble now.", null, comp_LookUpRight, comp_Default, null, null));
	}

	public void ScanFinale_IdolMap() {
		
		betweenGap = 3f;
		
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		text_Approaching.SetActive(true);
		
		StartCoroutine(DisplayIntro("Holographic echo detected . . .", "What can it mean? ", comp_LookUpRight, comp_Default, null, null));
	}
		

	
	/// <summary>
	/// Each line is typed at 0.03 s per character. For example, "Guardian sighted... " has 20
	/// characters and takes 0.6 s, then betweenGap elapses. A second line, if given, is typed the
	/// same way and held for a fixed 2 s. c1 and actionAudio_1 go with the first line, c2 and
	/// actionAudio_2 with the second.
	/// </summary>
	IEnumerator DisplayIntro(string line1, string line2, Sprite c1, Sprite c2, AudioClip actionAudio_1, AudioClip actionAudio_2) {

		// Checked every frame. The first waiting sequence to resume after the flag clears sets it
		// again, so the others keep waiting.
		while(zip_Onscreen) {
			yield return null;
		}
		zip_Onscreen = true;
		GetComponent<AudioSource>().PlayOneShot(audio_ZipAppear);
		textBar.GetComponent<Animator>().SetTrigger("Appear");
		comp.GetComponent<Animator>().SetTrigger("Appear");
		// Half a second passes for the appear animations before any text is typed.
		yield return new WaitForSeconds(0.5f);


		if(actionAudio_1 != null)
			GetComponent<AudioSource>().PlayOneShot(actionAudio_1);
		comp.GetComponent<SpriteRenderer>().sprite = c1;

		string s = "";
		int counter = 0;
		// The colour is read from ConquestProgress again before each line, so a change made during
		// the sequence applies to the next line.
		text_Approaching.GetComponent<UnityEngine.UI.Text>().color = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().textColor;
		while(counter < line1.Length)
		{
			s = s + line1[counter];
			counter ++;
			text_Approaching.GetComponent<UnityEngine.UI.Text>().text = s;
			yield return new WaitForSeconds(0.03f);
		}
		yield return new WaitForSeconds(betweenGap);

		// With no second line, the bar hides right after the pause and the flag is released.
		if(line2 == null) {
			textBar.GetComponent<Animator>().SetTrigger("Disappear");
			comp.GetComponent<Animator>().SetTrigger("Disappear");
			text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
			zip_Onscreen = false;
			yield break;
		}

		if(actionAudio_2 != null)
			GetComponent<AudioSource>().PlayOneShot(actionAudio_2);
		comp.GetComponent<SpriteRenderer>().sprite = c2;
		s = "";
		counter = 0;
		text_Approaching.GetComponent<UnityEngine.UI.Text>().color = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().textColor;
		while(counter < line2.Length)
		{
			s = s + line2[counter];
			counter ++;
			text_Approaching.GetComponent<UnityEngine.UI.Text>().text = s;
			yield return new WaitForSeconds(0.03f);
		}
		yield return new WaitForSeconds(2f);
		textBar.GetComponent<Animator>().SetTrigger("Disappear");
		comp.GetComponent<Animator>().SetTrigger("Disappear");
		text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
		zip_Onscreen = false;
		
	}

	public void TextBarOn () {
	
	}

	/// <summary>
	/// Adds one each second. The message shows only when the counter equals inactionBreak exactly.
	/// Starting from 0 with inactionBreak 10, it appears about 9 s in: 1 is counted before the
	/// first wait, and 10 is reached after nine waits. Once past that value it never repeats unless
	/// inactionTimer is lowered.
	/// </summary>
	IEnumerator DoInactionTimer() {

		while(true) {

			inactionTimer++;

			if(inactionTimer == inactionBreak)
			{
				betweenGap = 3f;
				text_Approaching.GetComponent<UnityEngine.UI.Text>().text = "";
				text_Approaching.SetActive(true);
				StartCoroutine(DisplayIntro("Seems quiet . . .", ". . . almost too quiet.", comp_LookUpRight, comp_Default, null, null));
			}
			yield return new WaitForSeconds(1f);
		}
		
	}


}
