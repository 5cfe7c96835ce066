/*
 * Drives the front-end menu by building its scene from code, pressing keys through the test Input
 * and reading menu texts, PlayerPrefs and ConquestProgress statics. NewRun resets the engine and
 * the game's static settings but keeps PlayerPrefs. Building the front end again after it
 * therefore behaves like a restart that reads back saved slots, settings and key layout.
 * BuildFrontEnd makes every object the menu looks up by name before its one frame runs. Press and
 * Fire then hold a key for a frame and wait, so each step lands before the next check.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The front-end menu, the campaign save slots and the web-site lock.</summary>
public class FrontEndTests : EngineTest
{
    /// <summary>
    /// Every fact starts from a fresh engine and default statics.
    /// </summary>
    public FrontEndTests() { NewRun(); }

    /// <summary>A new run of the program: a fresh engine and the game's statics as declared; PlayerPrefs stay.</summary>
    static void NewRun()
    {
        Engine.Reset();
        // Statics go back to their declared values, so a setting can only show in a later run by
        // being loaded from PlayerPrefs.
        ConquestProgress.useCRT = ConquestProgress.useLoadLines = ConquestProgress.useDragger = ConquestProgress.smoothMode = true;
        ConquestProgress.uiTrans = 1f;
    }

    /// <summary>
    /// For example, Names("LS_{0}_Name", 3) gives LS_0_Name, LS_1_Name and LS_2_Name.
    /// </summary>
    static string[] Names(string pattern, int count) { return Enumerable.Range(0, count).Select(i => string.Format(pattern, i)).ToArray(); }

    static void MakeAll(System.Type type, params string[][] names) { foreach (string n in names.SelectMany(a => a)) Make(n, type); }

    /// <summary>The "FrontEnd" scene: PROGRESS_PERMANENT (groups 0 and 6), Transitioner, the menu objects, the
    /// input object KeyboardInput_FrontEnd with FrontEnd_1 and Input_Manager, and DomainLock.</summary>
    static ConquestProgress BuildFrontEnd(GameObject[] groups = null)
    {
        ConquestProgress cp = MakeProgress(c =>
        {
            // Group 0 is the tactical map and group 6 the intro; the rest are null. A caller can
            // pass its own array, as the second-campaign test does.
            c.game_Group = groups ?? new[] { Engine.Prefab("Group_TacticalMap"), null, null, null, null, null, Engine.Prefab("Group_Intro") };
            c.w_Perks = new int[7]; c.w_Missiles = new int[7]; c.w_BBalls = new int[7]; c.w_Probes = new int[7];
        });
        Make("Text_LoadSave", cp.transform, typeof(Text));
        GameObject.Find("Main Camera").AddComponent<PostEffect>();
        MakeTransitioner();
        Keep(cp.gameObject);

        MakeAll(typeof(CanvasGroup), new[] { "Logo", "MenuScreen", "LoadSlots", "YesNo", "SettingsScreen", "NameInput", "CreditsScreen", "RedefineKeysScreen" },
            Names("LS_{0}_TextGroup", 3));
        MakeAll(typeof(Text), new[] { "MM_Text_ResumeCampaign", "MM_Text_NewCampaign", "MM_Text_Settings", "MM_Text_RedefineKeys", "MM_Text_Credits", "MM_Text_Quit",
            "Credits_Text_1", "Credits_Text_2", "Credits_Text_3", "LoadSave_Heading", "YN_QuestionText" },
            Names("LS_{0}_Name", 3), Names("LS_{0}_Score", 3), Names("LS_{0}_Percent", 3), Names("LS_{0}_GameTime", 3), Names("LS_{0}_EmptySlot", 3),
            Names("Key_{0}", 4), Names("Key_{0} (1)", 4), Names("SET_Setting_Title_{0}", 7), Names("SET_Setting_Opt_{0}_0", 7),
            Names("SET_Setting_Opt_{0}_1", 7), new[] { "SET_Setting_Opt_5_2" });
        MakeAll(typeof(Image), new[] { "TVBorder", "LS_Cancel_Border", "YN_Yes_Border", "YN_No_Border", "RedKeys_BorderA", "RedKeys_BorderB" },
            Names("LS_{0}_ProgMap", 3), Names("LS_{0}_Border", 3), Names("SET_Highlight_{0}", 7));
        foreach (string n in new[] { "Button_ResumeCampaign", "Logo_Image", "Pos_GleamLeft", "Pos_GleamRight", "Pos_BotOption", "Cursor" }) Make(n);
        Make("NI_InputField", typeof(InputField));

        Make<FrontEnd_1>("KeyboardInput_FrontEnd", f =>
        {
            f.gameObject.AddComponent<AudioSource>();
            f.gameObject.AddComponent<Input_Manager>().allowControl = true;
            f.backgrounds = Enumerable.Repeat(Engine.Prefab("Background"), 10).ToArray();
            f.buttons_MainMenu = Make("Buttons_MainMenu", typeof(CanvasGroup));
            f.buttons_SaveSlots = Make("Buttons_SaveSlots", typeof(CanvasGroup));
            f.buttons_Settings = Make("Buttons_Settings", typeof(CanvasGroup));
            f.buttons_YesNo = Make("Buttons_YesNo", typeof(CanvasGroup));
            f.buttons_Credits = Make("Buttons_Credits", typeof(CanvasGroup));
            f.gleam = Engine.Prefab("Gleam", typeof(Logo_Gleam));
            // Option counts per settings row: two each, except row 5 with three, which matches the
            // extra SET_Setting_Opt_5_2 text.
            f.settings = new[] { 2, 2, 2, 2, 2, 3, 2 };
            f.setting_current = new int[7];
        });
        Make("DomainLock", typeof(DomainLock));
        // One frame runs before the caller presses anything.
        Engine.Frame();
        return cp;
    }

    /// <summary>A key held for one frame and let go, then the time the menu takes to answer.</summary>
    static void Press(KeyCode key, float wait = 0.3f)
    {
        // The key is down for exactly one frame, then released before the wait.
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
        Engine.RunFor(wait);
    }

    /// <summary>
    /// Fire uses Space and waits a full second, long enough for screen changes.
    /// </summary>
    static void Fire() { Press(KeyCode.Space, 1f); }

    /// <summary>
    /// Rows counted in 16-unit steps above Pos_BotOption. For example, a cursor 64 units above it
    /// is row 4.
    /// </summary>
    static float CursorRow() { return (GameObject.Find("Cursor").transform.position.y - GameObject.Find("Pos_BotOption").transform.position.y) / 16f; }

    static Text Text(string name) { return GameObject.Find(name).GetComponent<Text>(); }

    [Fact]
    public void MenuStartsANewCampaignThenResumesItAtTheNextRun()
    {
        BuildFrontEnd();
        Assert.Null(GameObject.Find("Button_ResumeCampaign"));
        // No saves: rows 4 (New Campaign) down to 0 (Quit); the cursor wraps both ways.
        Press(KeyCode.UpArrow);
        Assert.Equal(0f, CursorRow());
        Press(KeyCode.DownArrow);
        Assert.Equal(4f, CursorRow());
        Fire();
        Assert.Equal("Choose a save slot...", Text("LoadSave_Heading").text);
        Fire(); // slot 0 is free: the name is asked for
        Assert.Equal(1f, GameObject.Find("NameInput").GetComponent<CanvasGroup>().alpha);
        // An empty entry is submitted through the end-edit handler, since setting the field's text
        // alone does not fire it.
        GameObject.Find("NI_InputField").GetComponent<InputField>().text = "";
        GameObject.Find("KeyboardInput_FrontEnd").GetComponent<FrontEnd_1>().OnNameEntered(""); // the field's end-edit event
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_Intro(Clone)") != null, 600));
        ConquestProgress cp = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>();
        // Even with an empty entry, the campaign gets a name, and that name is also saved to slot
        // 0.
        Assert.Equal("Z80", cp.playerName);
        Assert.True(cp.mapGenerated);
        Assert.Null(GameObject.Find("KeyboardInput_FrontEnd"));
        Assert.Equal("Z80", PlayerPrefs.GetString("playerName_0"));
        // The 31×31 map is saved flattened. Index 15·31 + 15 = 480 is cell [15, 15], the centre,
        // which must hold 1.
        Assert.Equal(1, PlayerPrefsX.GetIntArray("conquestProgress_0")[15 * 31 + 15]);
        Engine.RunFor(2f);
        Assert.Empty(Engine.Errors);

        NewRun(); // the slot lists the campaign; the cursor starts on Resume
        BuildFrontEnd();
        Assert.NotNull(GameObject.Find("Button_ResumeCampaign"));
        Assert.Equal("Z80", Text("LS_0_Name").text);
        Assert.Equal("Score: 0", Text("LS_0_Score").text);
        Assert.False(Text("LS_0_EmptySlot").enabled);
        // Slot 0's progress map texture is 31 pixels wide, one per map column.
        Assert.Equal(31, GameObject.Find("LS_0_ProgMap").GetComponent<Image>().sprite.texture.width);
        // An unused slot shows its 1-based number.
        Assert.Equal("Slot 2", Text("LS_1_Name").text);
        Fire();
        Assert.Equal("Select a campaign to resume...", Text("LoadSave_Heading").text);
        Fire();
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_TacticalMap(Clone)") != null, 600));
        cp = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>();
        Assert.Equal("Z80", cp.playerName);
        Assert.True(cp.mapGenerated);
        // Resuming a campaign adds medal 16.
        Assert.Contains(16, cp.new_Medals);
        Engine.RunFor(2f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void SettingsAndKeysAreSavedAppliedAtTheNextRunAndKeptThroughTheScreen()
    {
        BuildFrontEnd();
        Press(KeyCode.DownArrow);
        Fire(); // Settings: movement jerky, CRT off, then up past the top row to UI transparency 0.1
        // From the settings' top row, Right changes movement. Two Downs then Right turn CRT off.
        // Four Ups wrap past the top to the transparency row, and two Rights set it to 0.1.
        Press(KeyCode.RightArrow);
        Press(KeyCode.DownArrow); Press(KeyCode.DownArrow); Press(KeyCode.RightArrow);
        for (int i = 0; i < 4; i++) Press(KeyCode.UpArrow);
        Press(KeyCode.RightArrow); Press(KeyCode.RightArrow);
        Fire();
        Assert.Equal(1, PlayerPrefs.GetInt("setting_MoveOption"));
        Assert.False(PlayerPrefsX.GetBool("setting_CRT"));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("setting_uiTrans"));
        // The load-lines setting was never touched and stays true.
        Assert.True(PlayerPrefsX.GetBool("setting_LLines"));
        Press(KeyCode.DownArrow);
        Fire(); // Redefine Keys: the second row, W A S D
        Press(KeyCode.DownArrow);
        Fire();
        Assert.Equal(1, PlayerPrefs.GetInt("setting_KeysConfig"));
        Press(KeyCode.DownArrow); // applied at once: the arrows no longer move the cursor, S does
        Assert.Equal(2f, CursorRow());
        Press(KeyCode.S);
        Assert.Equal(1f, CursorRow());

        NewRun();
        BuildFrontEnd();
        // The restarted front end loads the saved settings into the statics and turns the camera's
        // PostEffect off.
        Assert.False(ConquestProgress.smoothMode);
        Assert.False(ConquestProgress.useCRT);
        Assert.False(GameObject.Find("Main Camera").GetComponent<PostEffect>().enabled);
        Assert.Equal(0.1f, ConquestProgress.uiTrans);
        // S moves the cursor because key layout 1 was saved.
        Press(KeyCode.S);
        Fire(); // into Settings and straight out again: the saved values stay
        Fire();
        Assert.Equal(1, PlayerPrefs.GetInt("setting_MoveOption"));
        Assert.False(PlayerPrefsX.GetBool("setting_CRT"));
        Assert.Equal(0.1f, PlayerPrefs.GetFloat("setting_uiTrans"));
        // Three more rows down reach Quit.
        for (int i = 0; i < 3; i++) Press(KeyCode.S);
        Fire(); // Quit
        Assert.True(Engine.QuitRequested);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASecondCampaignInTheSameRunStartsCleanAndTheGameTimeCountsOnce()
    {
        // The scene's group prefabs are assets: the front end built again after a load refers to the same ones.
        GameObject[] groups = { TacticalMapTests.MapGroup(), null, null, null, null, null, Engine.Prefab("Group_Intro") };
        ConquestProgress a = BuildFrontEnd(groups);
        Fire();
        Fire(); // slot 0
        GameObject.Find("NI_InputField").GetComponent<InputField>().text = "A";
        GameObject.Find("KeyboardInput_FrontEnd").GetComponent<FrontEnd_1>().OnNameEntered("A");
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_Intro(Clone)") != null, 600));
        a.tutorialStatus = ConquestProgress.TutState.Done; // campaign A played: planets, score, zogs
        a.numPlanetsCompleted = 9; a.playerScore = 5000; a.zogs = 300;
        // Group 0 is the map group. From there the presses reach the base menu's quit option.
        a.SpawnNewScene(0);
        Engine.RunFor(1f);
        Press(KeyCode.Space, 0.3f);
        Press(KeyCode.DownArrow, 0.3f);
        Press(KeyCode.Space); // base menu: quit
        // Waits for the FrontEnd scene to be loaded again.
        Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.Contains("FrontEnd"), 600));
        Engine.Frame();

        BuildFrontEnd(groups);
        Press(KeyCode.DownArrow);
        Fire();
        Press(KeyCode.DownArrow);
        Fire(); // slot 1
        GameObject.Find("NI_InputField").GetComponent<InputField>().text = "B";
        GameObject.Find("KeyboardInput_FrontEnd").GetComponent<FrontEnd_1>().OnNameEntered("B");
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_Intro(Clone)") != null, 600));
        Assert.Equal("B", PlayerPrefs.GetString("playerName_1"));
        // Slot 1 starts at zero even though campaign A's values were set in memory during the same
        // run.
        Assert.Equal(new[] { 0, 0, 0 }, new[] { "numPlanetsCompleted_1", "playerScore_1", "zogs_1" }.Select(k => PlayerPrefs.GetInt(k)));
        Assert.InRange(PlayerPrefs.GetInt("gameTime_1"), 0, 1);
        ConquestProgress b = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>();
        int time = b.gameTime;
        Engine.RunFor(10f); // a tick waits a second of real time and then the frame's end
        // Nine or ten ticks in ten seconds, so game time advances once per second and is not
        // counted twice.
        Assert.InRange(b.gameTime - time, 9, 10);
        b.SpawnNewScene(0);
        Engine.Frame();
        Assert.NotNull(GameObject.Find("TacticalMap"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Names of ConquestProgress public fields compared by reflection. A name that is not such a
    /// field makes GetField return null, and the test throws.
    /// </summary>
    static readonly string[] SavedFields = { "tutorialStatus", "firstPlayThrough", "mapGenerated", "conquestProgress", "mapCentre", "mapCursorPos",
        "mapPlanetInFocus", "w_Perks", "w_Missiles", "w_BBalls", "w_Probes", "w_Extras", "weap_Perk", "weap_Missile", "weap_BBall", "weap_Probe",
        "onShopColumn", "playerName", "playerScore", "percentComplete", "numPlanetsCompleted", "overallTokensBanked", "gameTime", "zogs",
        "medalsEarned", "idolsDestroyed", "planetGroupConquered", "planetTypeDiscovered", "med2_cornerPlanetCount", "med5_deathCounter",
        "med10_basePlanetCount", "med14_oneOfEveryType", "med12_killXTotalFoes", "tutBoxesDisplayed", "mailEvent", "zMailStatus" };

    [Fact]
    public void SaveGameBringsEverySavedFieldBackInAFreshProgressAndSlotMinusOneSavesNothing()
    {
        ConquestProgress saved = MakeProgress();
        Make("Text_LoadSave", typeof(Text));
        saved.tutorialStatus = ConquestProgress.TutState.Skipped; saved.firstPlayThrough = false; saved.mapGenerated = true;
        // (x + 2y) % 3 fills the map with 0, 1 and 2, so a transposed or partial load would not
        // match.
        for (int x = 0; x < 31; x++) for (int y = 0; y < 31; y++) saved.conquestProgress[x, y] = (x + 2 * y) % 3;
        saved.mapCentre = new Vector3(96f, 80.5f, 0f); saved.mapCursorPos = new Vector3(216f, 48f, -2f); saved.mapPlanetInFocus = new Vector2(3f, 4f);
        saved.w_Perks = new[] { 1, 2, 3, 0, 1, 2, 3 }; saved.w_Missiles = new[] { 3, 0, 0, 1, 0, 0, 2 };
        saved.w_BBalls = new[] { 0, 0, 2, 0, 0, 0, 1 }; saved.w_Probes = new[] { 0, 1, 0, 0, 3, 0, 0 }; saved.w_Extras = new[] { 1, 0, 1 };
        saved.weap_Perk = 1; saved.weap_Missile = 2; saved.weap_BBall = 7; saved.weap_Probe = 3; saved.onShopColumn = 14;
        saved.playerName = "Pilot 1"; saved.playerScore = 12345; saved.percentComplete = 12.7f; saved.numPlanetsCompleted = 9;
        saved.overallTokensBanked = 321; saved.gameTime = 3725; saved.zogs = 4000; saved.planetGroupConquered = 2;
        saved.medalsEarned[3] = true; saved.idolsDestroyed = new bool[30]; saved.idolsDestroyed[7] = true;
        saved.planetTypeDiscovered = new[] { false, true, false, true, false, false, false, true, false, false, true };
        saved.med2_cornerPlanetCount = 1; saved.med5_deathCounter = 2; saved.med10_basePlanetCount = 3; saved.med12_killXTotalFoes = 55;
        saved.med14_oneOfEveryType = new bool[10]; saved.med14_oneOfEveryType[4] = true; saved.tutBoxesDisplayed[1] = true;
        saved.mailEvent = 3; saved.zMailStatus = ConquestProgress.MailState.Executed_Read;

        // The first save runs with the slot MakeProgress leaves, and no PlayerPrefs.txt may appear
        // in dataPath.
        saved.SaveGame();
        Assert.False(File.Exists(Path.Combine(dataPath, "PlayerPrefs.txt")));
        saved.saveGameSlot = 2;
        saved.SaveGame();

        NewRun();
        ConquestProgress loaded = MakeProgress();
        Make("Text_LoadSave", typeof(Text));
        loaded.saveGameSlot = 2;
        loaded.LoadGame();
        foreach (string name in SavedFields)
            Assert.Equal(typeof(ConquestProgress).GetField(name).GetValue(saved), typeof(ConquestProgress).GetField(name).GetValue(loaded));
        Engine.RunFor(3f);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DomainLockKeepsTheMenuStandaloneAndRemovesItOnAPageOfAnotherSite()
    {
        BuildFrontEnd();
        Assert.NotNull(GameObject.Find("KeyboardInput_FrontEnd"));

        NewRun();
        // Running as a web player on a page of another site.
        Engine.IsWebPlayer = true;
        Engine.AbsoluteURL = "https://games.example.org/zex/index.html";
        BuildFrontEnd();
        // The input object is removed, so Space does nothing and the menu screen stays at alpha 1.
        Assert.Null(GameObject.Find("KeyboardInput_FrontEnd"));
        Fire(); // nothing answers: the menu stays
        Assert.Equal(1f, GameObject.Find("MenuScreen").GetComponent<CanvasGroup>().alpha);
        Assert.Empty(Engine.Errors);
    }
}
