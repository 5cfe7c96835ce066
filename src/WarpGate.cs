/*
 * Runs a level-exit gate. On creation it fades its three sprite layers in through a colour ramp.
 * When any collider enters its trigger, it marks the level as safely left, fades the music, hands
 * over to the camera's end-level sequence and fades back out. The fade-out then hides the guardian
 * heading, drops a conquest flag, plays a jingle, flashes a PLANET_CONQUERED banner and banks the
 * ship's tokens. Both fades share fadeIndex, so the fade-out starts from whatever colour the
 * fade-in had reached.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class WarpGate : MonoBehaviour {

	/// <summary>
	/// Fade ramp from dark to bright, where index 0 is the fully faded colour that both fades walk
	/// through.
	/// </summary>
	Color[] colFade;
	int fadeIndex;
	/// <summary>
	/// Set by the first trigger entry so the exit sequence runs only once.
	/// </summary>
	bool exitStarted;

	public bool safelyOutLevel;
	public GameObject zog_Lost;
	public GameObject conquestFlag;
	public AudioClip conquestJingle;
	public AudioClip warpGateAppear;

	// Use this for initialization
	public void Start () {


		colFade = new Color[4];
		colFade[0] = Color.black;
		colFade[1] = Color.blue;
		colFade[2] = Color.red;
		colFade[3] = Color.magenta;


		// Started by name so OnTriggerEnter2D can stop it with StopCoroutine("DoAppear"), since a
		// string stop only reaches coroutines that were started by string.
		StartCoroutine("DoAppear");


	}

	IEnumerator DoAppear(){


		SpriteRenderer bg = transform.FindChild("WG_BG").GetComponent<SpriteRenderer>();
		SpriteRenderer mg = transform.FindChild("WG_MG").GetComponent<SpriteRenderer>();
		SpriteRenderer fg  = transform.FindChild("WG_FG").GetComponent<SpriteRenderer>();

		// fadeIndex starts at 0 and is raised before use, so the layers show colours 1, 2 then 3,
		// one every 0.1 s.
		while(fadeIndex < 3){

			fadeIndex++;
			fg.color = colFade[fadeIndex];
			mg.color = colFade[fadeIndex];
			bg.color = colFade[fadeIndex];
			yield return new WaitForSeconds(0.1f);
		}

		yield return null;
	}


	IEnumerator DoDisappear(){

		GetComponent<AudioSource>().PlayOneShot(warpGateAppear);

		if(fadeIndex > 3){

			fadeIndex = 3;

		}

		SpriteRenderer bg = transform.FindChild("WG_BG").GetComponent<SpriteRenderer>();
		SpriteRenderer mg = transform.FindChild("WG_MG").GetComponent<SpriteRenderer>();
		SpriteRenderer fg  = transform.FindChild("WG_FG").GetComponent<SpriteRenderer>();

		// Starting from index 3, this shows magenta, red, blue and black, and leaves fadeIndex at
		// -1.
		while(fadeIndex > -1){

			fg.color = colFade[fadeIndex];
			mg.color = colFade[fadeIndex];
			bg.color = colFade[fadeIndex];

			fadeIndex--;

			yield return new WaitForSeconds(0.1f);

		}


		GameObject.Find("Text_GuardianHeading_Back").SetActive(false);
		GameObject.Find("Text_GuardianHeading").SetActive(false);

		Instantiate(conquestFlag, transform.position, conquestFlag.transform.rotation);

		GetComponent<AudioSource>().PlayOneShot(conquestJingle);

		yield return new WaitForSeconds(0.25f);

		string bossName = "PLANET_CONQUERED";
		
		GameObject.Find("Text_GuardianName").GetComponent<Text>().text = bossName;
		
		int nameLength = bossName.Length;
		// Four scale units per character, so the 16-character banner gets a backing width of 64.
		int name_Width = nameLength * 4;
		
		Vector3 rec = GameObject.Find("Text_GuardianName_Back").GetComponent<RectTransform>().localScale;
		rec.x = name_Width;
		GameObject.Find("Text_GuardianName_Back").GetComponent<RectTransform>().localScale = rec;
		
		
		rec = GameObject.Find("Text_GuardianName_HalfShade").GetComponent<RectTransform>().localScale;
		rec.x = name_Width;
		GameObject.Find("Text_GuardianName_HalfShade").GetComponent<RectTransform>().localScale = rec;

		Image bossName_color = GameObject.Find("Text_GuardianName_Back").GetComponent<Image>();

		GameObject.Find("Text_GuardianName").GetComponent<Text>().text = bossName;
		
		Color[] fc = new Color[8];
		
		fc[0] = Color.blue;
		fc[1] = Color.red;
		fc[2] = Color.magenta;
		fc[3] = Color.cyan;
		fc[4] = Color.yellow;
		fc[5] = Color.white;
		
		
		bossName_color.color = Color.black;
		
		yield return new WaitForSeconds(0.1f);
		
		
		GameObject.Find("BossNameGroup").GetComponent<CanvasGroup>().alpha = 1f;
		
		
		int i = 0;
		// Flashes the banner backing through the first six entries of fc, 0.1 s each.
		while(i < 6){
			bossName_color.color = fc[i];
			yield return new WaitForSeconds(0.1f);
			
			i++;
		}


		yield return new WaitForSeconds(2);

		// The banked total is the ship's toBank value plus the tokens collected this level.
		GameObject.Find("Ship").GetComponent<PlayerShip>().tokensBanked = GameObject.Find("Ship").GetComponent<PlayerShip>().toBank + GameObject.Find("Ship").GetComponent<PlayerShip>().tokensCollected;

		yield return null;
	}

	/// <summary>
	/// Any collider entering the trigger starts the exit, with no tag check; later entries are
	/// ignored once it has started.
	/// </summary>
	public virtual void OnTriggerEnter2D(Collider2D col){
		
		if(exitStarted){
			return;
		}
		exitStarted = true;
		
		safelyOutLevel = true;
		
		GameObject.Find("LevelBuilder").GetComponent<Level_Builder>().FadeMusicDown();
		// Stops a fade-in that is still running so the two fades don't fight over fadeIndex and
		// the sprite colours.
		StopCoroutine("DoAppear");
		StartCoroutine(DoDisappear());
		
		GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>().BeginEndLevelSequence();
		
	}
	
	
}
