/*
 * Runs the front-end menu as a state machine keyed by gameState. FireButtonReleased and
 * DirectionInput turn gameState into a coroutine name through screenString, adding "_Fire" for
 * confirm, and start that coroutine by name. Each screen coroutine moves a highlight, recolours UI
 * it finds by name, and on confirm toggles CanvasGroups and sets the next gameState. Steps that
 * need an answer from another screen (overwrite confirm, name entry, credits pages) wait in a loop
 * on a shared flag (yesNo_Selected, gotName or waitBreak) that another coroutine or UI callback
 * sets. Start must run first, and StartGameSequence saves the settings, waits for the transition
 * and hands control to ConquestProgress.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;


public class FrontEnd_1 : MonoBehaviour
{	
	/// <summary>
	/// Cached in Start. Several methods still look the same object up again by name with
	/// GameObject.Find.
	/// </summary>
	private GameObject PROGRESS_PERMANENT;
	/// <summary>
	/// Start picks an index with Random.Range(0, 10), and the integer overload excludes the
	/// maximum. The array therefore needs at least ten entries, indices 0 to 9.
	/// </summary>
	public GameObject[] backgrounds;
	public GameObject buttons_MainMenu;
	public GameObject buttons_SaveSlots;
	public GameObject buttons_Settings;
	public GameObject buttons_YesNo;
	public GameObject buttons_Credits;
	/// <summary>
	/// Input routing indexes screenString with (int)gameState. Only the first nine enum values have
	/// entries in that table.
	/// </summary>
	public GState gameState;
	/// <summary>
	/// Each entry must exactly match the name of a state coroutine, because StartCoroutine(string)
	/// finds the method by name. If a coroutine is renamed without updating this table, its input
	/// no longer reaches it.
	/// </summary>
	private string[] screenString;
	public InpDir inputDirection;
	/// <summary>
	/// DoCursorPause sets this to true for 0.2 seconds. While it is true, both input entry points
	/// drop every direction and fire event.
	/// </summary>
	private bool cursorMoving;
	private Text start_txt;
	/// <summary>
	/// One row count shared by whichever list screen is active. It is 5 or 6 on the main menu and 4
	/// on the save slot screens. LoadSave_UpdateCursor wraps the slot highlight with this value, so
	/// each screen must reset it before that wrap runs.
	/// </summary>
	private int numOptions = 6;
	/// <summary>
	/// Main menu rows count upward from the bottom: 0 Quit, 1 Credits, 2 Redefine Keys, 3 Settings,
	/// 4 New Campaign, 5 Resume. The starting value of 5 highlights the top row.
	/// </summary>
	private int mainMenu_OnRow = 5;
	/// <summary>
	/// Rows 3, 2 and 1 are save slots 0, 1 and 2, since slot = 3 - row. Row 0 is Cancel.
	/// </summary>
	private int loadSave_OnRow = 3;
	/// <summary>
	/// 0 highlights Yes and 1 highlights No.
	/// </summary>
	private int yesNo_OnOption = 0;
	/// <summary>
	/// -1 means no answer yet. The campaign coroutines reset it to -1 and then poll it every frame
	/// until OnYesNo_Fire sets it.
	/// </summary>
	private int yesNo_Selected = -1;
	/// <summary>
	/// OnNameEntered sets both fields. The campaign coroutines wait for gotName and clear it again
	/// after reading name_Entered.
	/// </summary>
	private string name_Entered;
	private bool gotName = false;
	public AudioClip audio_CursorMove;
	public AudioClip audio_OptionChange;
	public GameObject gleam;
	/// <summary>
	/// DoHiScoreTable adds one to this each second and compares it with inactionBreak.
	/// </summary>
	public float inactionTimer;
	public int playerScore;
	private int numSavedGames;
	/// <summary>
	/// Holds the number of options on each settings row. setting_current holds the chosen option
	/// index per row: 0 movement, 1 TV border, 2 CRT, 3 load lines, 4 dragger, 5 UI transparency,
	/// as Start and OnSettings_Fire read them.
	/// </summary>
	public int[] settings;
	public int[] setting_current;
	/// <summary>
	/// The highlighted settings row. OnSettings wraps it into 0 to settings.Length - 1.
	/// </summary>
	public int set_OnRow;
	/// <summary>
	/// The credits sequence clears this and waits until OnCredits_Fire sets it, which advances one
	/// page.
	/// </summary>
	public bool waitBreak;
	/// <summary>
	/// Used twice in DoHiScoreTable: as the count of idle seconds before the hi-score panel
	/// appears, and as the number of seconds it stays up.
	/// </summary>
	public float inactionBreak = 8;
	/// <summary>
	/// The chosen key layout, 0 or 1. It is saved as setting_KeysConfig and restored in Start.
	/// </summary>
	public int onKeysRow = 0;
	/// <summary>
	/// OnResumeCampaign_Fire clears this after loading a save. StartGameSequence reads it to decide
	/// whether to generate a map.
	/// </summary>
	public bool newGame = true;
	
	/// <summary>
	/// Casting to int indexes screenString, so the first nine members must keep the same order as
	/// that table.
	/// </summary>
	public enum GState
	{
		Null,
		OnMainMenu,
		OnNewCampaign,
		OnResumeCampaign,
		OnSettings,
		OnRedefineKeys,
		OnCredits,
		OnYesNo,
		OnNameInput,
		OnLeaderboard,
		LevelSelection,
		DisplayHiScore,
		ReadyToLoadMainGame,
	}
	
	public enum InpDir
	{
		Null,
		Up,
		Down,
		Left,
		Right,
	}
	
	
	
	
	// INIT
	void Start()
	{
		// The int overload of Random.Range returns 0 to 9 here.
		int backGroundChoice = Random.Range(0, 10);
		Instantiate(backgrounds[backGroundChoice], new Vector3(128, 96, 0), backgrounds[backGroundChoice].transform.rotation);
		PROGRESS_PERMANENT = GameObject.Find("PROGRESS_PERMANENT");
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().game_Phase = ConquestProgress.GPhase.FrontEnd;
		// Replaces the shared AudioSource clip with the menu track and restarts playback.
		PROGRESS_PERMANENT.GetComponent<AudioSource>().clip = PROGRESS_PERMANENT.GetComponent<ConquestProgress>().music_MainMenu;
		PROGRESS_PERMANENT.GetComponent<AudioSource>().Play();
		// Index i must hold the name of GState value i, because routing casts gameState to int to
		// look up the handler name.
		screenString = new string[9];
		screenString[0] = "Null";
		screenString[1] = "OnMainMenu";
		screenString[2] = "OnNewCampaign";
		screenString[3] = "OnResumeCampaign";
		screenString[4] = "OnSettings";
		screenString[5] = "OnRedefineKeys";
		screenString[6] = "OnCredits";
		screenString[7] = "OnYesNo";
		screenString[8] = "OnNameInput";
		// ADD LOGO GLEAM
		StartCoroutine(LogoGleam());
		// FILL OUT SAVE SLOTS WITH DATA WHERE AVAILABLE
		FillOutLoadSaveSlots();
		// ADD RESUME CAMPAIGN OPTION... DISABLE IF NO SAVED GAMES
		if(numSavedGames == 0)
		{
			// Hiding the button also removes it from mouse selection, and OnMainMenu then counts
			// only 5 rows.
			GameObject.Find("Button_ResumeCampaign").SetActive(false);
			// Without Resume the cursor starts on New Campaign, the top row shown, so the wrap at numOptions holds.
			mainMenu_OnRow = 4;
		}
		// Each saved setting is applied only if its key exists, so a first run keeps the scene and
		// inspector defaults. The settings screen's options (setting_current) start from the saved values.
		if(PlayerPrefs.HasKey("setting_MoveOption"))
		{
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().movementOption = PlayerPrefs.GetInt("setting_MoveOption");
			// Smooth mode is on for every stored value except 1. This matches OnSettings_Fire,
			// where option 0 is smooth.
			ConquestProgress.smoothMode = (PlayerPrefs.GetInt("setting_MoveOption") != 1);
			setting_current[0] = PlayerPrefs.GetInt("setting_MoveOption");
		}
		if(PlayerPrefs.HasKey("setting_TVBorder"))
		{
			GameObject.Find("TVBorder").GetComponent<Image>().color = PlayerPrefsX.GetColor("setting_TVBorder");
			// The colour is compared exactly: black maps to option 1, and any other colour maps to
			// option 0, the white border.
			setting_current[1] = PlayerPrefsX.GetColor("setting_TVBorder").Equals(Color.black) ? 1 : 0;
		}
		if(PlayerPrefs.HasKey("setting_CRT"))
		{
			ConquestProgress.useCRT = PlayerPrefsX.GetBool("setting_CRT");
			GameObject.Find("Main Camera").GetComponent<PostEffect>().enabled = PlayerPrefsX.GetBool("setting_CRT");
			// Stored bools map inversely to option indices: true becomes option 0 (on) and false
			// becomes option 1 (off). The two rows below use the same mapping.
			setting_current[2] = PlayerPrefsX.GetBool("setting_CRT") ? 0 : 1;
		}
		if(PlayerPrefs.HasKey("setting_LLines"))
		{
			ConquestProgress.useLoadLines = PlayerPrefsX.GetBool("setting_LLines");
			setting_current[3] = PlayerPrefsX.GetBool("setting_LLines") ? 0 : 1;
		}
		if(PlayerPrefs.HasKey("setting_Dragger"))
		{
			ConquestProgress.useDragger = PlayerPrefsX.GetBool("setting_Dragger");
			setting_current[4] = PlayerPrefsX.GetBool("setting_Dragger") ? 0 : 1;
		}
		if(PlayerPrefs.HasKey("setting_uiTrans"))
		{
			ConquestProgress.uiTrans = PlayerPrefs.GetFloat("setting_uiTrans");
			// Maps the stored float back to an option: 1 gives 0, 0.5 gives 1, and anything else
			// gives 2, for example 0.1. Exact comparison works because only these literals are
			// ever saved.
			setting_current[5] = ConquestProgress.uiTrans == 1f ? 0 : (ConquestProgress.uiTrans == 0.5f ? 1 : 2);
		}
		if(PlayerPrefs.HasKey("setting_KeysConfig"))
		{
			// Only stored here. UpdateKeysRow applies the matching highlight when the Redefine
			// Keys screen opens.
			onKeysRow = PlayerPrefs.GetInt("setting_KeysConfig");
		}
		// Input is routed only after this point. Until then gameState is Null, whose handlers do
		// nothing.
		gameState = GState.OnMainMenu;
	}
	
	/*
	// ======================================================================= 
	//INPUT
	// INPUT =======`
	*/
	
	public void FireButtonReleased()
	{
		if(cursorMoving != true)
		{
			// For example, gameState OnSettings looks up "OnSettings" and starts
			// "OnSettings_Fire".
			string sT = screenString[(int)gameState];
			sT = sT + "_Fire";
			// Do Input Related States
			StartCoroutine(sT);
			// Starting the pause alongside the handler drops any further press for 0.2 seconds.
			StartCoroutine(DoCursorPause());
		}
	}
	
	public void DirectionInput(Vector2 direction)
	{
		if(cursorMoving != true)
		{
			// Reset first, so a stick inside the dead zone produces no move.
			inputDirection = InpDir.Null;
			string sT = screenString[(int)gameState];
			// The horizontal axis wins. Vertical is tested only when x is between -0.5 and 0.5.
			// For example, (0.6, 0.9) becomes Right and (0.2, -0.7) becomes Down.
			if(direction.x >= 0.5f)
			{
				inputDirection = InpDir.Right;
			}
			if(direction.x <= -0.5f)
			{
				inputDirection = InpDir.Left;
			}
			if(direction.x < 0.5f && direction.x > -0.5f)
			{
				if(direction.y >= 0.5f)
				{
					inputDirection = InpDir.Up;
				}
				else if(direction.y <= -0.5f)
				{
					inputDirection = InpDir.Down;
				}
			}
			// Only a real direction starts a handler and the pause, so a centred stick never locks
			// input.
			if(inputDirection != InpDir.Null)
			{
				// The direction is passed as the single argument, so every state coroutine reached
				// this way must take exactly one InpDir parameter.
				StartCoroutine(sT, inputDirection);
				StartCoroutine(DoCursorPause());
			}
			
		}
	}	
	
	
	
	
	/*
	// ======================================================================= 
	//STATES
	// STATES =======`
	*/
	
	IEnumerator Null(InpDir dir)
	{
		// The handler used while a flow is mid-step with gameState set to Null, so input in that
		// state does nothing.
		yield return null;
	}
	
	IEnumerator Null_Fire()
	{
		yield return null;
	}
	
	/// <summary>
	/// Typing is handled by the InputField itself, so directions and fire do nothing on this
	/// screen.
	/// </summary>
	IEnumerator OnNameInput(InpDir dir)
	{
		
		yield return null;
	}
	
	IEnumerator OnNameInput_Fire()
	{
		yield return null;
	}
	
	public void OnNameEntered(string name)
	{
		// Reads the text straight from NI_InputField rather than from the name argument. An empty
		// entry becomes the fixed default "Z80". Setting gotName releases whichever campaign
		// coroutine is waiting.
		name_Entered = GameObject.Find("NI_InputField").GetComponent<InputField>().text;
		if(name_Entered == string.Empty){name_Entered = "Z80";}
		gotName = true;
	}
	
	IEnumerator OnMainMenu(InpDir dir)
	{
		// Check slots update num options
		if(numSavedGames == 0){numOptions = 5;}
		else{numOptions = 6;}
		// Up increases the row because rows are numbered from the bottom.
		if(dir == InpDir.Up)
		{
			mainMenu_OnRow ++;
		}
		if(dir == InpDir.Down)
		{
			mainMenu_OnRow --;
		}
		// Wraps both ends. With 5 options, Up from 4 gives 5, which wraps to 0 (Quit), and Down
		// from 0 gives -1, which wraps to 4.
		if(mainMenu_OnRow == -1)
		{
			mainMenu_OnRow = numOptions - 1;
		}
		else if(mainMenu_OnRow == numOptions)
		{
			mainMenu_OnRow = 0;
		}
		Vector3 pos_BotOpt = GameObject.Find("Pos_BotOption").transform.position;
		Vector3 pos = GameObject.Find("Cursor").transform.position;
		// The cursor sits 16 units above the bottom option for each row. For example, row 3 places
		// it 48 units above Pos_BotOption.
		pos.y = pos_BotOpt.y + (mainMenu_OnRow * 16);
		GameObject.Find("Cursor").transform.position = pos;
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		Text mm_rc_t = GameObject.Find("MM_Text_ResumeCampaign").GetComponent<Text>();
		Text mm_nc_t = GameObject.Find("MM_Text_NewCampaign").GetComponent<Text>();
		Text mm_s_t = GameObject.Find("MM_Text_Settings").GetComponent<Text>();
		Text mm_rk_t = GameObject.Find("MM_Text_RedefineKeys").GetComponent<Text>();
		Text mm_c_t = GameObject.Find("MM_Text_Credits").GetComponent<Text>();
		Text mm_q_t = GameObject.Find("MM_Text_Quit").GetComponent<Text>();
		// Only the selected row's text turns white and all the others turn blue.
		switch(mainMenu_OnRow)
		{
		case 5:
			mm_rc_t.color = Color.white;
			mm_nc_t.color = Color.blue;
			mm_s_t.color = Color.blue;
			mm_rk_t.color = Color.blue;
			mm_c_t.color = Color.blue;
			mm_q_t.color = Color.blue;
			break;
		case 4:
			mm_rc_t.color = Color.blue;
			mm_nc_t.color = Color.white;
			mm_s_t.color = Color.blue;
			mm_rk_t.color = Color.blue;
			mm_c_t.color = Color.blue;
			mm_q_t.color = Color.blue;
			break;
		case 3:
			mm_rc_t.color = Color.blue;
			mm_nc_t.color = Color.blue;
			mm_s_t.color = Color.white;
			mm_rk_t.color = Color.blue;
			mm_c_t.color = Color.blue;
			mm_q_t.color = Color.blue;
			break;
		case 2:
			mm_rc_t.color = Color.blue;
			mm_nc_t.color = Color.blue;
			mm_s_t.color = Color.blue;
			mm_rk_t.color = Color.white;
			mm_c_t.color = Color.blue;
			mm_q_t.color = Color.blue;
			break;
		case 1:
			mm_rc_t.color = Color.blue;
			mm_nc_t.color = Color.blue;
			mm_s_t.color = Color.blue;
			mm_rk_t.color = Color.blue;
			mm_c_t.color = Color.white;
			mm_q_t.color = Color.blue;
			break;
		case 0:
			mm_rc_t.color = Color.blue;
			mm_nc_t.color = Color.blue;
			mm_s_t.color = Color.blue;
			mm_rk_t.color = Color.blue;
			mm_c_t.color = Color.blue;
			mm_q_t.color = Color.white;
			break;
		}		
		yield return null;
	}
	
	IEnumerator OnMainMenu_Fire()
	{
		GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
		// The half-second wait lets the confirm sound play before the screen changes.
		yield return new WaitForSeconds(0.5f);
		switch(mainMenu_OnRow)
		{
		case 5:
			Debug.Log("Main Menu - option selected = Continue Campaign");
			// The logo is hidden on every sub-screen, and each return path to the main menu
			// restores it.
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 0f;
			Toggle_MainMenu(false);
			GameObject.Find("LoadSave_Heading").GetComponent<Text>().text = "Select a campaign to resume...";
			Toggle_LoadSlots(true);
			// Resume and New Campaign share the save slot screen. Only the heading and gameState
			// differ, and gameState decides which _Fire coroutine handles confirm there.
			gameState = GState.OnResumeCampaign;
			break;
		case 4:
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 0f;
			Toggle_MainMenu(false);
			GameObject.Find("LoadSave_Heading").GetComponent<Text>().text = "Choose a save slot...";
			Toggle_LoadSlots(true);
			gameState = GState.OnNewCampaign;
			break;
		case 3:
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 0f;
			Toggle_MainMenu(false);
			Toggle_Settings(true);
			gameState = GState.OnSettings;
			break;
		case 2:
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 0f;
			Toggle_MainMenu(false);
			// Applied before the screen is shown, so the highlight matches the saved layout.
			UpdateKeysRow(onKeysRow);
			GameObject.Find("RedefineKeysScreen").GetComponent<CanvasGroup>().alpha = 1f;
			gameState = GState.OnRedefineKeys;
			break;
		case 1:
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 0f;
			Toggle_MainMenu(false);
			Toggle_Credits(true);
			// The credits pages are driven from here. OnCredits_Fire only sets waitBreak.
			gameState = GState.OnCredits;
			// DO CREDITS
			yield return new WaitForSeconds(1f);
			// BLOCK USER BREAK
			waitBreak = false;
			while(waitBreak == false)
			{
				yield return null;
			}
			GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
			// The pages advance from Credits_Text_1 to 2 to 3. After the third break the menu
			// returns.
			GameObject.Find("Credits_Text_1").GetComponent<Text>().enabled = false;
			GameObject.Find("Credits_Text_2").GetComponent<Text>().enabled = true;
			yield return new WaitForSeconds(1f);
			// BLOCK USER BREAK
			waitBreak = false;
			while(waitBreak == false)
			{
				yield return null;
			}
			GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
			GameObject.Find("Credits_Text_2").GetComponent<Text>().enabled = false;
			GameObject.Find("Credits_Text_3").GetComponent<Text>().enabled = true;
			yield return new WaitForSeconds(1f);
			// BLOCK USER BREAK
			waitBreak = false;
			while(waitBreak == false)
			{
				yield return null;
			}
			GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
			Toggle_Credits(false);
			Toggle_MainMenu(true);
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 1f;
			// Resets page visibility so the next visit starts again at page 1.
			GameObject.Find("Credits_Text_3").GetComponent<Text>().enabled = false;
			GameObject.Find("Credits_Text_1").GetComponent<Text>().enabled = true;
			// When finished set to main menu again
			gameState = GState.OnMainMenu;
			break;
		case 0:
			// QUIT GAME
			Application.Quit();
			break;
		}
		yield return null;
	}
	
	IEnumerator OnCredits(InpDir dir)
	{
		yield return null;
	}
	
	// Update for non-interactive screens
	IEnumerator OnCredits_Fire()
	{
		// Only raises the flag that the credits loop in OnMainMenu_Fire is polling.
		waitBreak = true;
		yield break;
	}
	
	IEnumerator DoFlashKey(GameObject key)
	{
		// Blinks the text every 0.1 seconds, with one extra frame per cycle, for as long as the
		// coroutine runs. The caller has to stop it.
		while(true)
		{
			key.GetComponent<Text>().enabled = false;
			yield return new WaitForSeconds(0.1f);
			key.GetComponent<Text>().enabled = true;
			yield return new WaitForSeconds(0.1f);
			yield return null;
		}
	}
	
	private bool CheckKeyValid(string key)
	{
		bool isValid = false;
		// ASCII is between 32 and 127
		if(key[0] >= 32 && key[0] <= 127)
		{
			isValid = true;
		}
		return isValid;
	}
	
	IEnumerator OnRedefineKeys(InpDir dir)
	{
		// The two layout rows are clamped rather than wrapped. Up from 0 stays at 0 and Down from
		// 1 stays at 1.
		if(dir == InpDir.Up)
		{
			onKeysRow = (onKeysRow - 1); 
			if(onKeysRow == -1)
			{
				onKeysRow = 0;
			}
			UpdateKeysRow(onKeysRow);
		}
		if(dir == InpDir.Down)
		{
			onKeysRow = (onKeysRow + 1);
			if(onKeysRow == 2)
			{
				onKeysRow = 1;
			}
			UpdateKeysRow(onKeysRow);
		}
		// The move sound plays for every direction, including Left and Right, which change nothing
		// here.
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		yield return null;
	}
	
	private void UpdateKeysRow(int row)
	{
		// Row 0 shows border A and whitens the first key column. Any other value is treated as row
		// 1.
		if(row == 0)
		{
			GameObject.Find("RedKeys_BorderA").GetComponent<Image>().enabled = true;
			GameObject.Find("RedKeys_BorderB").GetComponent<Image>().enabled = false;
			GameObject.Find("Key_0").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_1").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_2").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_3").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_0 (1)").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_1 (1)").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_2 (1)").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_3 (1)").GetComponent<Text>().color = Color.cyan;
		}
		else
		{
			GameObject.Find("RedKeys_BorderA").GetComponent<Image>().enabled = false;
			GameObject.Find("RedKeys_BorderB").GetComponent<Image>().enabled = true;
			GameObject.Find("Key_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_1").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_2").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_3").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("Key_0 (1)").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_1 (1)").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_2 (1)").GetComponent<Text>().color = Color.white;
			GameObject.Find("Key_3 (1)").GetComponent<Text>().color = Color.white;
		}
	}
	
	
	IEnumerator OnRedefineKeys_Fire()
	{
		// Writes the chosen layout, then calls Input_Manager.LoadKeysConfig before leaving the
		// screen.
		PlayerPrefs.SetInt("setting_KeysConfig", onKeysRow);
		GetComponent<Input_Manager>().LoadKeysConfig();
		GameObject.Find("RedefineKeysScreen").GetComponent<CanvasGroup>().alpha = 0f;
		Toggle_MainMenu(true);
		GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 1f;
		gameState = GState.OnMainMenu;
		GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
		yield return null;
	}
	
	IEnumerator OnNewCampaign(InpDir dir)
	{
		// Set on every move because the main menu leaves 5 or 6 here, and the slot wrap needs 4.
		numOptions = 4;
		if(dir == InpDir.Up)
		{
			loadSave_OnRow ++;
		}
		if(dir == InpDir.Down)
		{
			loadSave_OnRow --;
		}
		if(dir == InpDir.Left)
		{
		}
		if(dir == InpDir.Right)
		{
		}
		LoadSave_UpdateCursor();
		yield return null;
	}
	
	IEnumerator OnNewCampaign_Fire()
	{
		// Switching to Null stops directions and fire from re-entering while this flow runs.
		gameState = GState.Null;
		GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
		yield return new WaitForSeconds(0.5f);
		if(loadSave_OnRow != 0)
		{
			// Row 3 is slot 0 and row 1 is slot 2.
			int slot = 3 - loadSave_OnRow;
			// NEW GAME == CHECK SAVE SLOT HAS ALREADY BEEN USED? CONFIRM OVERWRITE DIALOGUE...
			if(PlayerPrefs.HasKey("playerName_" + slot))
			{
				GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
				Toggle_LoadSlots(false);
				GameObject.Find("YN_QuestionText").GetComponent<Text>().text = "Overwrite existing save game?";
				Toggle_YesNo(true);
				gameState = GState.OnYesNo;
				// Reset before waiting so an earlier answer cannot pass straight through.
				yesNo_Selected = -1;
				while(yesNo_Selected == -1)
				{
					yield return null;
				}
				gameState = GState.Null;
				if(yesNo_Selected == 0) // YES OVERWRITE
				{
					Toggle_YesNo(false);
					Toggle_NameInput(true);
					// Activating and selecting the field gives it keyboard focus, so typing starts
					// without a click.
					GameObject.Find("NI_InputField").GetComponent<InputField>().ActivateInputField();
					GameObject.Find("NI_InputField").GetComponent<InputField>().Select();
					gameState = GState.OnNameInput;
					gotName = false;
					// Waits until OnNameEntered sets gotName.
					while(gotName == false)
					{
						yield return null;
					}
					gotName = false;
					gameState = GState.Null;
					// Name and slot are handed to ConquestProgress before StartGameSequence.
					// newGame is still true, so that sequence generates and saves a new map.
					GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName = name_Entered;
					GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().saveGameSlot = slot;
					yield return new WaitForSeconds(0.5f);
					StartCoroutine(StartGameSequence());
				}
				else // NO NOT OVERWRITE
				{
					Toggle_YesNo(false);
					Toggle_LoadSlots(true);
					// Choosing No returns to the slot list with the same row still highlighted.
					gameState = GState.OnNewCampaign;
				}
			}
			else
			{
				// SELECTED AN EMPTY SLOT
				Toggle_LoadSlots(false);
				// An empty slot skips the overwrite question and goes straight to name entry.
				Toggle_YesNo(false);
				Toggle_NameInput(true);
				GameObject.Find("NI_InputField").GetComponent<InputField>().ActivateInputField();
				GameObject.Find("NI_InputField").GetComponent<InputField>().Select();
				gameState = GState.OnNameInput;
				gotName = false;
				while(gotName == false)
				{
					yield return null;
				}
				gotName = false;
				gameState = GState.Null;
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName = name_Entered;
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().saveGameSlot = slot;
				yield return new WaitForSeconds(0.5f);
				StartCoroutine(StartGameSequence());
			}
		}
		else // GO TO CANCEL
		{
			// Cancel, row 0, returns to the main menu.
			Toggle_LoadSlots(false);
			Toggle_MainMenu(true);
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 1f;
			gameState = GState.OnMainMenu;
		}
		yield return null;
	}
	
	private void LoadSave_UpdateCursor()
	{
		// Loopback the highlight option
		if(loadSave_OnRow == -1)
		{
			// With numOptions 4, Down from 0 wraps to 3 (slot 0) and Up from 3 wraps to 0
			// (Cancel).
			loadSave_OnRow = numOptions - 1;
		}
		else if(loadSave_OnRow == numOptions)
		{
			loadSave_OnRow = 0;
		}
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		Image ls0_border = GameObject.Find("LS_0_Border").GetComponent<Image>();
		Image ls1_border = GameObject.Find("LS_1_Border").GetComponent<Image>();
		Image ls2_border = GameObject.Find("LS_2_Border").GetComponent<Image>();
		Image lsC_border = GameObject.Find("LS_Cancel_Border").GetComponent<Image>();
		// Exactly one border is enabled, the one for the highlighted row.
		switch(loadSave_OnRow)
		{
		case 3:
			ls0_border.enabled = true;
			ls1_border.enabled = false;
			ls2_border.enabled = false;
			lsC_border.enabled = false;
			break;
		case 2:
			ls0_border.enabled = false;
			ls1_border.enabled = true;
			ls2_border.enabled = false;
			lsC_border.enabled = false;
			break;
		case 1:
			ls0_border.enabled = false;
			ls1_border.enabled = false;
			ls2_border.enabled = true;
			lsC_border.enabled = false;
			break;
		case 0:
			ls0_border.enabled = false;
			ls1_border.enabled = false;
			ls2_border.enabled = false;
			lsC_border.enabled = true;
			break;
		}		
	}
	
	
	
	IEnumerator OnResumeCampaign(InpDir dir)
	{
		// Same navigation as OnNewCampaign. Only the confirm behaviour differs.
		numOptions = 4;
		if(dir == InpDir.Up)
		{
			loadSave_OnRow ++;
		}
		if(dir == InpDir.Down)
		{
			loadSave_OnRow --;
		}
		if(dir == InpDir.Left)
		{
		}
		if(dir == InpDir.Right)
		{
		}
		LoadSave_UpdateCursor();
		yield return null;
	}
	
	IEnumerator OnResumeCampaign_Fire()
	{
		gameState = GState.Null;
		GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
		yield return new WaitForSeconds(0.5f);
		if(loadSave_OnRow != 0)
		{
			// Uses the same row-to-slot mapping as OnNewCampaign_Fire.
			int slot = 3 - loadSave_OnRow;
			// SELECTED OCCUPIED SAVE SLOT - START CHECKS
			if(PlayerPrefs.HasKey("playerName_" + slot))
			{
				// PLAY GAME
				GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
				// The slot is set before LoadGame is called. Clearing newGame below makes
				// StartGameSequence load scene 0 instead of generating a map.
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().saveGameSlot = slot;
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().LoadGame();
				GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().AddNewMedal(16); // UNLOCK CONTINUING MEDAL
				yield return new WaitForSeconds(0.5f);
				newGame = false;
				StartCoroutine(StartGameSequence());
			}
			else
			{
				// SELECTED AN EMPTY SLOT GIVE OPPORTUNITY TO ENTER NAME
				GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
				Toggle_LoadSlots(false);
				// In resume mode, an empty slot offers to start a new campaign there.
				GameObject.Find("YN_QuestionText").GetComponent<Text>().text = "Start a new campaign?";
				Toggle_YesNo(true);
				gameState = GState.OnYesNo;
				yesNo_Selected = -1;
				while(yesNo_Selected == -1)
				{
					yield return null;
				}
				gameState = GState.Null;
				if(yesNo_Selected == 0) // YES START NEW GAME
				{
					Toggle_YesNo(false);
					Toggle_NameInput(true);
					GameObject.Find("NI_InputField").GetComponent<InputField>().ActivateInputField();
					GameObject.Find("NI_InputField").GetComponent<InputField>().Select();
					gameState = GState.OnNameInput;
					gotName = false;
					while(gotName == false)
					{
						yield return null;
					}
					gotName = false;
					gameState = GState.Null;
					GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
					GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().playerName = name_Entered;
					GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().saveGameSlot = slot;
					// Unlike the New Campaign path, there is no half-second wait before the
					// sequence starts.
					StartCoroutine(StartGameSequence());
				}
				else // NO NOT START NEW GAME
				{
					Toggle_YesNo(false);
					Toggle_LoadSlots(true);
					// Choosing No returns to the resume slot list.
					gameState = GState.OnResumeCampaign;
				}
			}
		}
		else // GO TO CANCEL
		{
			Toggle_LoadSlots(false);
			Toggle_MainMenu(true);
			GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 1f;
			gameState = GState.OnMainMenu;
		}
		yield return null;
	}
	
	IEnumerator OnSettings(InpDir dir)
	{
		// Settings rows count from the top, so Up decreases the row, the opposite of the main
		// menu.
		if(dir == InpDir.Up)
		{
			set_OnRow -= 1;
		}
		if(dir == InpDir.Down)
		{
			set_OnRow += 1;
		}
		if(dir == InpDir.Left)
		{
			// Left and Right change the current row's option and are clamped to 0 through
			// settings[row] - 1 without wrapping. Up and Down never change an option, so set_OnRow
			// is always in range when it indexes the arrays here.
			if(setting_current[set_OnRow] > 0)
			{
				setting_current[set_OnRow] -= 1;
			}
		}
		if(dir == InpDir.Right)
		{
			if(setting_current[set_OnRow] < (settings[set_OnRow] - 1))
			{
				setting_current[set_OnRow] += 1;
			}
		}
		// Wraps both ends. With 7 rows, Up from 0 gives -1, which wraps to 6.
		if(set_OnRow == -1)
		{
			set_OnRow = settings.Length - 1;
		}
		else if(set_OnRow == settings.Length)
		{
			set_OnRow = 0;
		}
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		// Every input redraws every row: the selected row gets a white title and its highlight
		// image, and each row's current option turns cyan.
		for(int i = 0; i< settings.Length; i++)
		{
			// Check Highlighted setting for whole row
			Text title = GameObject.Find("SET_Setting_Title_" + i).GetComponent<Text>();
			Image highlight = GameObject.Find("SET_Highlight_" + i).GetComponent<Image>();
			if(set_OnRow == i)
			{
				title.color = Color.white;
				highlight.enabled = true;
			}
			else
			{
				title.color = Color.blue;
				highlight.enabled = false;
			}
			// Check which options are highlighted for this setting_adjust
			if(settings[i] > 0)
			{
				for(int s = 0; s < settings[i]; s++)
				{
					// A label named SET_Setting_Opt_<row>_<option> must exist for each option, for
					// example SET_Setting_Opt_2_1.
					Text opt = GameObject.Find("SET_Setting_Opt_" + i + "_" + s).GetComponent<Text>();
					if(setting_current[i] == s)
					{	opt.color = Color.cyan;}
					else
					{	opt.color = Color.blue;}
				}
			}
		}
		yield return null;
	}
	
	IEnumerator OnSettings_Fire()
	{
		GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
		yield return new WaitForSeconds(0.5f);
		// Applies rows 0 to 5 in order. An option value without a matching case leaves that
		// setting unchanged.
		switch(setting_current[0])
		{
		case 0:
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().movementOption = 0;	
			ConquestProgress.smoothMode = true;
			break;
		case 1:
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().movementOption = 1;	
			ConquestProgress.smoothMode = false;
			break;
		}
		switch(setting_current[1])
		{
		case 0:
			GameObject.Find("TVBorder").GetComponent<Image>().color = Color.white;
			break;
		case 1:
			GameObject.Find("TVBorder").GetComponent<Image>().color = Color.black;
			break;
		}
		switch(setting_current[2])
		{
		case 0:
			GameObject.Find("Main Camera").GetComponent<PostEffect>().enabled = true;
			ConquestProgress.useCRT = true;
			break;
		case 1:
			GameObject.Find("Main Camera").GetComponent<PostEffect>().enabled = false;
			ConquestProgress.useCRT = false;
			break;
		}
		switch(setting_current[3])
		{
		case 0:
			ConquestProgress.useLoadLines = true;
			break;
		case 1:
			ConquestProgress.useLoadLines = false;
			break;
		}
		switch(setting_current[4])
		{
		case 0:
			ConquestProgress.useDragger = true;
			break;
		case 1:
			ConquestProgress.useDragger = false;
			break;
		}
		switch(setting_current[5])
		{
		case 0:
			ConquestProgress.uiTrans = 1f;
			break;
		case 1:
			ConquestProgress.uiTrans = 0.5f;
			break;
		case 2:
			ConquestProgress.uiTrans = 0.1f;
			break;
		}
		// The values saved are read back from the live objects and statics rather than from
		// setting_current, so what is stored matches what was applied. Start reads these same
		// keys.
		PlayerPrefs.SetInt("setting_MoveOption", GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().movementOption);
		PlayerPrefsX.SetColor("setting_TVBorder", GameObject.Find("TVBorder").GetComponent<Image>().color);
		PlayerPrefsX.SetBool("setting_CRT", GameObject.Find("Main Camera").GetComponent<PostEffect>().enabled);
		PlayerPrefsX.SetBool("setting_LLines", ConquestProgress.useLoadLines);
		PlayerPrefsX.SetBool("setting_Dragger", ConquestProgress.useDragger);
		PlayerPrefs.SetFloat("setting_uiTrans", ConquestProgress.uiTrans);
		// EXIT SETTINGS MENU
		Toggle_Settings(false);
		Toggle_MainMenu(true);
		GameObject.Find("Logo").GetComponent<CanvasGroup>().alpha = 1f;
		gameState = GState.OnMainMenu;
		yield return null;
	}
	
	IEnumerator OnYesNo(InpDir dir)
	{
		if(dir == InpDir.Up)
		{
		}
		if(dir == InpDir.Down)
		{
		}
		// Left and Right both add one, and the wrap at 2 turns that into a toggle between 0 and 1.
		// Up and Down have no effect.
		if(dir == InpDir.Left)
		{
			yesNo_OnOption += 1;
		}
		if(dir == InpDir.Right)
		{
			yesNo_OnOption += 1;
		}
		if(yesNo_OnOption == -1)
		{
			yesNo_OnOption = 1;
		}
		else if(yesNo_OnOption == 2)
		{
			yesNo_OnOption = 0;
		}
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		Image ynyBorder = GameObject.Find("YN_Yes_Border").GetComponent<Image>();
		Image ynnBorder = GameObject.Find("YN_No_Border").GetComponent<Image>();
		// The border shows on whichever of Yes or No is highlighted.
		switch(yesNo_OnOption)
		{
		case 1:
			ynyBorder.enabled = false;
			ynnBorder.enabled = true;
			break;
		case 0:
			ynyBorder.enabled = true;
			ynnBorder.enabled = false;
			break;
		}
		yield return null;
	}
	
	IEnumerator OnYesNo_Fire()
	{
		// Copying the option into yesNo_Selected releases the waiting campaign coroutine. That
		// coroutine, not this one, changes gameState afterwards.
		switch(yesNo_OnOption)
		{
		case 1:
			yesNo_Selected = 1;
			break;
		case 0:
			yesNo_Selected = 0;
			break;
		}
		GetComponent<AudioSource>().PlayOneShot(audio_OptionChange);
		yield return null;
	}
	
	
	//SPECIAL IO
	
	public IEnumerator DoCursorPause()
	{
		// Both input entry points refuse input while this is true, so the lock lasts 0.2 seconds.
		cursorMoving = true;
		yield return new WaitForSeconds(0.2f);
		cursorMoving = false;
		yield return null;
	}
	
	//SPECIAL ROUTINES
	
	IEnumerator LogoGleam()
	{
		while(true)
		{
			// Each gleam starts from the right edge moving with dir -1, or from the left edge with
			// dir 1, and is parented under Logo_Image.
			int dir = Random.Range(0, 2);
			if(dir == 0)
			{
				GameObject gl = Instantiate(gleam, GameObject.Find("Pos_GleamRight").transform.position, gleam.transform.rotation) as GameObject;
				gl.transform.SetParent(GameObject.Find("Logo_Image").transform);
				gl.GetComponent<Logo_Gleam>().dir = -1;
			}
			else
			{
				GameObject gl = Instantiate(gleam, GameObject.Find("Pos_GleamLeft").transform.position, gleam.transform.rotation) as GameObject;
				gl.transform.SetParent(GameObject.Find("Logo_Image").transform);
				gl.GetComponent<Logo_Gleam>().dir = 1;
			}
			// The float overload of Random.Range gives a pause of 1 to 8 seconds between gleams.
			// The loop runs for the life of this object.
			float rand = Random.Range(1f, 8f);
			yield return new WaitForSeconds(rand);
		}
	}
	
	IEnumerator DoHiScoreTable()
	{
		while(true)
		{
			// Counts whole seconds. When the count reaches inactionBreak, the hi-score panel
			// replaces the menu for inactionBreak seconds, then the menu returns and the count
			// restarts from 0.
			inactionTimer ++;
			if(inactionTimer == inactionBreak)
			{
				gameState = GState.DisplayHiScore;
				Toggle_MainMenu(false);
				GameObject.Find("HiScores").GetComponent<CanvasGroup>().alpha = 1f;
				yield return new WaitForSeconds(inactionBreak);
				gameState = GState.LevelSelection;
				Toggle_MainMenu(true);
				GameObject.Find("HiScores").GetComponent<CanvasGroup>().alpha = 0f;
				inactionTimer = 0;
			}
			yield return new WaitForSeconds(1f);
		}
	}
	
	private void FillOutLoadSaveSlots()
	{
		// Starts at 3 and loses one for each empty slot. For example, if only slot 1 is filled,
		// the result is 1.
		numSavedGames = 3;
		for(int i = 0; i < 3; i++)
		{
			// Set Game Name
			string targetName = "LS_" + i + "_Name";
			string targetScore = "LS_" + i + "_Score";
			string targetPercent = "LS_" + i + "_Percent";
			string targetGameTime = "LS_" + i + "_GameTime";
			string targetEmptySlot = "LS_" + i + "_EmptySlot";
			string targetProgScreen = "LS_" + i + "_ProgMap";
			// Each slot i reads its keys with suffix i: playerName_, playerScore_,
			// percentComplete_, gameTime_ and conquestProgress_.
			if(PlayerPrefs.HasKey("playerName_" + i))
			{
				GameObject.Find(targetName).GetComponent<Text>().text = PlayerPrefs.GetString("playerName_" + i);
				// Set Score
				GameObject.Find(targetScore).GetComponent<Text>().text = "Score: " + PlayerPrefs.GetInt("playerScore_" + i).ToString();
				// Set Percent
				GameObject.Find(targetPercent).GetComponent<Text>().text = "Conquest Completion: " + PlayerPrefs.GetFloat("percentComplete_" + i).ToString("F1") + "%";
				// Set Game Time
				GameObject.Find(targetGameTime).GetComponent<Text>().text = "Game Time: " + SecondsToString(PlayerPrefs.GetInt("gameTime_" + i));
				// Hide Empty Slot
				GameObject.Find(targetEmptySlot).GetComponent<Text>().enabled = false;
				// BUILD PROGRESS MAP
				Texture2D progTex = new Texture2D(31,31);
				// Point filtering keeps each map cell a sharp square when the 31×31 texture is
				// scaled up.
				progTex.filterMode = FilterMode.Point;
				// The stored array must hold at least 961 values, read row by row with index y *
				// 31 + x. A value of 2 draws green and any other value is transparent.
				int[] conqProg = PlayerPrefsX.GetIntArray("conquestProgress_" + i);
				int count = 0;
				for(int y = 0; y < 31; y++)
				{
					for(int x = 0; x < 31; x++)
					{
						if(conqProg[count] == 2)
						{
							progTex.SetPixel(x, y, Color.green);
						}
						if(conqProg[count] != 2)
						{
							progTex.SetPixel(x, y, Color.clear);
						}
						count ++;
					}	
				}
				// Apply uploads the SetPixel changes to the texture so they can be drawn.
				progTex.Apply();
				// Make sprite from Texture2D
				Rect lsp = new Rect();
				// Setting the centre on a zero-sized Rect puts it at the origin, and the width and
				// height below then make it (0, 0, 31, 31), the whole texture.
				lsp.center = new Vector2(0f, 0f);
				lsp.height = progTex.height;
				lsp.width = progTex.width;
				// The pivot is at the centre and pixelsPerUnit is 1.
				Sprite prog = Sprite.Create(progTex, lsp, new Vector2(0.5f, 0.5f), 1);
				GameObject.Find(targetProgScreen).GetComponent<Image>().sprite = prog;
			}
			else
			{
				// Fill out Empty Slot
				GameObject.Find(targetName).GetComponent<Text>().text = "Slot " + (i+1).ToString();
				GameObject.Find("LS_" + i + "_TextGroup").GetComponent<CanvasGroup>().alpha = 0f;
				GameObject.Find(targetEmptySlot).GetComponent<Text>().enabled = true;
				numSavedGames --;
			}
		}
	}

	public static string SecondsToString(int sec)
	{
		// For example, 3725 seconds gives 1 hour, 125 % 60 = 5 seconds and 125 / 60 = 2 minutes,
		// formatted as "01:02:05". Hours above 99 print more than two digits.
		int hours = sec / 3600;
		int minutes = (sec % 3600) / 60;
		int seconds = (sec % 3600) % 60;
		return string.Format("{0:00}:{1:00}:{2:00}", hours, minutes, seconds);
	}

	IEnumerator StartGameSequence()
	{
		// Saves the same settings keys as OnSettings_Fire, so the current state persists even if
		// the settings screen was never confirmed.
		PlayerPrefs.SetInt("setting_MoveOption", GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().movementOption);
		PlayerPrefsX.SetColor("setting_TVBorder", GameObject.Find("TVBorder").GetComponent<Image>().color);
		PlayerPrefsX.SetBool("setting_CRT", GameObject.Find("Main Camera").GetComponent<PostEffect>().enabled);
		// Reloads useCRT from the bool just stored, so the static matches the camera's PostEffect
		// state.
		ConquestProgress.useCRT = PlayerPrefsX.GetBool("setting_CRT");
		PlayerPrefsX.SetBool("setting_LLines", ConquestProgress.useLoadLines);
		PlayerPrefsX.SetBool("setting_Dragger", ConquestProgress.useDragger);
		PlayerPrefs.SetFloat("setting_uiTrans", ConquestProgress.uiTrans);
		GameObject.Find("Transitioner").GetComponent<Transition>().CloseTransition();
		// Waits each frame until the closing transition reports it is finished before starting the
		// timer and changing scene.
		while(GameObject.Find("Transitioner").GetComponent<Transition>().transitioning)
		{
			yield return null;
		}
		PROGRESS_PERMANENT.GetComponent<ConquestProgress>().StartGameTimer();
		// Only OnResumeCampaign_Fire clears newGame. Every other path generates the map and saves
		// first so the slot exists, then loads a different scene.
		if(newGame == false)
		{
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(0);
		}
		else
		{
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().GenerateMap();
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().SaveGame();
			PROGRESS_PERMANENT.GetComponent<ConquestProgress>().FadeMusic();
			GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().SpawnNewScene(6);
		}
		yield return null;
	}
	
	public void ButtonPressed (string buttonID)
	{
		// Only logs the ID.
		Debug.Log ("Button Pressed = " + buttonID);
	}
	
	
	//BUTTONS
	
	public void Button_ResumeCampaign()
	{
		// The mouse buttons reuse the keyboard path: each handler sets mainMenu_OnRow to its row
		// and starts OnMainMenu_Fire. Row 2, Redefine Keys, has no handler here.
		mainMenu_OnRow = 5;
		StartCoroutine(OnMainMenu_Fire());
	}
	public void Button_NewCampaign()
	{
		mainMenu_OnRow = 4;
		StartCoroutine(OnMainMenu_Fire());
	}
	public void Button_Settings()
	{
		mainMenu_OnRow = 3;
		StartCoroutine(OnMainMenu_Fire());
	}
	public void Button_Credits()
	{
		mainMenu_OnRow = 1;
		StartCoroutine(OnMainMenu_Fire());
	}
	public void Button_Quit()
	{
		mainMenu_OnRow = 0;
		StartCoroutine(OnMainMenu_Fire());
	}
	
	public void Button_SlotChosen(int slot)
	{
		// The argument is used as a row value, not a slot number: 3, 2 and 1 select slots 0, 1 and
		// 2, and 0 cancels. The click only acts while one of the two campaign states is active.
		loadSave_OnRow = slot;
		if(gameState == GState.OnNewCampaign)
		{
			StartCoroutine(OnNewCampaign_Fire());
		}
		else if(gameState == GState.OnResumeCampaign)
		{
			StartCoroutine(OnResumeCampaign_Fire());
		}
	}
	
	public void Button_YesNoChosen(int choice)
	{
		// Sets the highlighted option and confirms it in one step, which releases any coroutine
		// waiting on yesNo_Selected.
		yesNo_OnOption = choice;
		Debug.Log("yes no = " + choice);
		StartCoroutine(OnYesNo_Fire());
	}
	
	
	// SETTINGS SCREEN BUTTONS
	
	public void Button_Sett_Movement(int choice)
	{
		// Each settings button recolours only its own row's labels and stores the choice. Nothing
		// is applied until OnSettings_Fire runs through Button_Sett_Exit. Any choice other than 0
		// selects option 1.
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_0_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_0_1").GetComponent<Text>().color = Color.blue;
			setting_current[0] = 0;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_0_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_0_1").GetComponent<Text>().color = Color.cyan;
			setting_current[0] = 1;
		}
	}
	public void Button_Sett_Frame(int choice)
	{
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_1_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_1_1").GetComponent<Text>().color = Color.blue;
			setting_current[1] = 0;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_1_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_1_1").GetComponent<Text>().color = Color.cyan;
			setting_current[1] = 1;
		}
	}
	public void Button_Sett_CRT(int choice)
	{
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_2_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_2_1").GetComponent<Text>().color = Color.blue;
			setting_current[2] = 0;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_2_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_2_1").GetComponent<Text>().color = Color.cyan;
			setting_current[2] = 1;
		}
	}
	public void Button_Sett_LLines(int choice)
	{
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_3_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_3_1").GetComponent<Text>().color = Color.blue;
			setting_current[3] = 0;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_3_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_3_1").GetComponent<Text>().color = Color.cyan;
			setting_current[3] = 1;
		}
	}
	public void Button_Sett_Control(int choice)
	{
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_4_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_4_1").GetComponent<Text>().color = Color.blue;
			setting_current[4] = 0;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_4_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_4_1").GetComponent<Text>().color = Color.cyan;
			setting_current[4] = 1;
		}
	}
	public void Button_Sett_UI(int choice)
	{
		// This row has three options. Any choice other than 0 or 1 selects option 2.
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_5_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_5_1").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_5_2").GetComponent<Text>().color = Color.blue;
			setting_current[5] = 0;
		}
		else if(choice == 1)
		{
			GameObject.Find("SET_Setting_Opt_5_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_5_1").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_5_2").GetComponent<Text>().color = Color.blue;
			setting_current[5] = 1;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_5_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_5_1").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_5_2").GetComponent<Text>().color = Color.cyan;
			setting_current[5] = 2;
		}
	}
	public void Button_Sett_Diff(int choice)
	{
		// Writes index 6, so setting_current needs at least seven entries for this button.
		GetComponent<AudioSource>().PlayOneShot(audio_CursorMove);
		if(choice == 0)
		{
			GameObject.Find("SET_Setting_Opt_6_0").GetComponent<Text>().color = Color.cyan;
			GameObject.Find("SET_Setting_Opt_6_1").GetComponent<Text>().color = Color.blue;
			setting_current[6] = 0;
		}
		else
		{
			GameObject.Find("SET_Setting_Opt_6_0").GetComponent<Text>().color = Color.blue;
			GameObject.Find("SET_Setting_Opt_6_1").GetComponent<Text>().color = Color.cyan;
			setting_current[6] = 1;
		}
	}
	public void Button_Sett_Exit()
	{
		// Leaving the settings screen applies and saves through the same path as a keyboard
		// confirm.
		StartCoroutine(OnSettings_Fire());
	}
	
	public void Button_CreditsFire()
	{
		// Clicking advances the credits the same way as the fire key.
		StartCoroutine(OnCredits_Fire());
	}
	
	
	
	
	
	
	//INTERFACE CONTROL
	
	public void Toggle_MainMenu(bool makeVisible)
	{
		// Each Toggle_ method pairs a screen panel with its button group. Turning off interactable
		// and blocksRaycasts as well as alpha stops hidden buttons from taking clicks.
		if(makeVisible)
		{
			GameObject.Find("MenuScreen").GetComponent<CanvasGroup>().alpha = 1f;
			buttons_MainMenu.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_MainMenu.GetComponent<CanvasGroup>().interactable = true;
			buttons_MainMenu.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			GameObject.Find("MenuScreen").GetComponent<CanvasGroup>().alpha = 0f;
			buttons_MainMenu.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_MainMenu.GetComponent<CanvasGroup>().interactable = false;
			buttons_MainMenu.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Toggle_LoadSlots(bool makeVisible)
	{
		if(makeVisible)
		{
			GameObject.Find("LoadSlots").GetComponent<CanvasGroup>().alpha = 1f;
			buttons_SaveSlots.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_SaveSlots.GetComponent<CanvasGroup>().interactable = true;
			buttons_SaveSlots.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			GameObject.Find("LoadSlots").GetComponent<CanvasGroup>().alpha = 0f;
			buttons_SaveSlots.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_SaveSlots.GetComponent<CanvasGroup>().interactable = false;
			buttons_SaveSlots.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Toggle_YesNo(bool makeVisible)
	{
		if(makeVisible)
		{
			GameObject.Find("YesNo").GetComponent<CanvasGroup>().alpha = 1f;
			buttons_YesNo.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_YesNo.GetComponent<CanvasGroup>().interactable = true;
			buttons_YesNo.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			GameObject.Find("YesNo").GetComponent<CanvasGroup>().alpha = 0f;
			buttons_YesNo.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_YesNo.GetComponent<CanvasGroup>().interactable = false;
			buttons_YesNo.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Toggle_Settings(bool makeVisible)
	{
		if(makeVisible)
		{
			GameObject.Find("SettingsScreen").GetComponent<CanvasGroup>().alpha = 1f;
			buttons_Settings.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_Settings.GetComponent<CanvasGroup>().interactable = true;
			buttons_Settings.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			GameObject.Find("SettingsScreen").GetComponent<CanvasGroup>().alpha = 0f;
			buttons_Settings.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_Settings.GetComponent<CanvasGroup>().interactable = false;
			buttons_Settings.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Toggle_NameInput(bool makeVisible)
	{
		if(makeVisible)
		{
			// The name entry panel uses a single CanvasGroup for its display and its input, with
			// no separate button object.
			GameObject.Find("NameInput").GetComponent<CanvasGroup>().alpha = 1f;
			GameObject.Find("NameInput").GetComponent<CanvasGroup>().interactable = true;
			GameObject.Find("NameInput").GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			GameObject.Find("NameInput").GetComponent<CanvasGroup>().alpha = 0f;
			GameObject.Find("NameInput").GetComponent<CanvasGroup>().interactable = false;
			GameObject.Find("NameInput").GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	public void Toggle_Credits(bool makeVisible)
	{
		if(makeVisible)
		{
			GameObject.Find("CreditsScreen").GetComponent<CanvasGroup>().alpha = 1f;
			buttons_Credits.GetComponent<CanvasGroup>().alpha = 1f;
			buttons_Credits.GetComponent<CanvasGroup>().interactable = true;
			buttons_Credits.GetComponent<CanvasGroup>().blocksRaycasts = true;
		}
		else
		{
			GameObject.Find("CreditsScreen").GetComponent<CanvasGroup>().alpha = 0f;
			buttons_Credits.GetComponent<CanvasGroup>().alpha = 0f;
			buttons_Credits.GetComponent<CanvasGroup>().interactable = false;
			buttons_Credits.GetComponent<CanvasGroup>().blocksRaycasts = false;
		}
	}
	
	
}
