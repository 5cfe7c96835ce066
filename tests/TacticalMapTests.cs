/*
 * Tests the tactical map and the z-mail screen by building group 0 by hand and spawning it through
 * ConquestProgress.SpawnNewScene(0). The constructor prepares a ConquestProgress with a generated
 * map, every planet type discovered and groups 0 to 6, so each test only sets the campaign state
 * it needs. Tests then drive the map with single-frame key presses and advance the engine by
 * frames or seconds. They check what the map shows, what it writes back into ConquestProgress, and
 * which group or scene it opens next. Every test ends by asserting that the engine logged no
 * errors.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The tactical map and z-mail: group 0 spawned by ConquestProgress.SpawnNewScene(0).</summary>
public class TacticalMapTests : EngineTest
{
    /// <summary>
    /// Shared by every test; xUnit builds a new instance per test, so the constructor runs again
    /// and each test starts from fresh progress.
    /// </summary>
    ConquestProgress cp;

    /// <summary>PROGRESS_PERMANENT after GenerateMap with every planet type known, the persistent objects
    /// (Transitioner, load lines) and game groups 0 (the map) to 6 (bare).</summary>
    public TacticalMapTests()
    {
        cp = MakeProgress(c =>
        {
            // Seven slots each, one per game group, matching the seven entries built for
            // game_Group below.
            c.w_Perks = new int[7]; c.w_Missiles = new int[7]; c.w_BBalls = new int[7]; c.w_Probes = new int[7];
            // Index 0 is the fully built map group; indices 1 to 6 are bare prefabs, so a test can
            // detect a hand-over only by looking for "Group_n(Clone)".
            c.game_Group = Enumerable.Range(0, 7).Select(i => i == 0 ? MapGroup() : Engine.Prefab("Group_" + i)).ToArray();
            c.loadBorders = Keep(Make<LevelLoadLines>("LoadBorders", l =>
            {
                l.gameObject.AddComponent<AudioSource>();
                // All four group references point at the load lines' own object, so whichever one
                // the code toggles, it finds an existing object.
                l.searchingGroup = l.headerGroup = l.bodyGroup = l.blackGroup = l.gameObject;
            }).gameObject);
        });
        cp.GenerateMap();
        // Types 0 to 10 are marked known; Planet gives type 10 to both indices 10 and 11, so no
        // type is left unknown.
        for (int i = 0; i < 11; i++) cp.planetTypeDiscovered[i] = true;
        cp.playerName = "Ace";
        MakeTransitioner();
    }

    static GameObject Planet(int index)
    {
        GameObject p = Engine.Prefab("Planet_" + index, typeof(SpriteRenderer), typeof(Planet_Data));
        p.GetComponent<SpriteRenderer>().sprite = new Sprite();
        Planet_Data d = p.GetComponent<Planet_Data>();
        // Index 11 is capped to type 10; for example index 7 gives type 7 and name "Type 7", while
        // index 11 gives type 10 and name "Station".
        d.planetType = Math.Min(index, 10);   // 11 is the station
        d.planetName_Type = index == 11 ? "Station" : "Type " + index;
        d.textCol = Color.yellow;
        d.conqueredSprite = new Sprite();
        return p;
    }

    /// <summary>Group 0: the map's objects as TacticalMap, ZMail_Manager, SpaceParallax and the fire button find
    /// them. The station lies under the cross-hair when FloatMap is at GenerateMap's (96, 96).</summary>
    internal static GameObject MapGroup()
    {
        Transform r = Engine.Prefab("Group_0").transform;
        foreach (string n in "PlanetGridGroup PlanetLineGroup FlashMapMarker".Split(' ')) Make(n, r);
        // FloatMap, MapCentre and CrossHair all start at (96, 96), so the cross-hair begins over
        // the station, as the summary says.
        Make("FloatMap", r).transform.position = new Vector3(96, 96, 0);
        Transform centre = Make("MapCentre", r).transform;
        centre.position = new Vector3(96, 96, 0);
        Make("IdolPlanets", centre);
        Make("Map_Origin", r).transform.position = new Vector3(186, 18, 0);
        Transform cross = Make("CrossHair", r).transform;
        cross.position = new Vector3(96, 96, 0);
        Make("On", cross); Make("Off", cross);
        // ConquestPanel, GeneratedMap and Panel_HostilityRating get SpriteRenderers because the
        // tests later read GeneratedMap's texture and the hostility panel's enabled flag.
        foreach (string n in "ConquestPanel GeneratedMap Panel_HostilityRating".Split(' ')) Make(n, r, typeof(SpriteRenderer));
        foreach (string n in ("Text_Percent Text_PlanetType Text_PlanetName_Line1 Text_PlanetName_Line2 Text_Score Text_Zogs "
            + "Text_InfoBox_BaseOption_2 Text_PlanetCoords Text_InfoBox_NewPlanetType_Description Text_InfoBox_NewPlanetType_Name "
            + "Text_NewZMail Text_BaseAccess Text_ZM_From_Body Text_ZM_Subject_Body Text_ZM_Mail_Body").Split(' ')) Make(n, r, typeof(Text));
        foreach (string n in "OptionHighlight_Yes OptionHighlight_No NPT_PlanetImage Icon_NewZMail ZMail_Portrait".Split(' ')) Make(n, r, typeof(Image));
        // Six base-option highlights, indices 0 to 5, for the menu that the base-option tests move
        // through with the arrow keys.
        for (int i = 0; i < 6; i++) Make("OptionHighlight_BaseOption_" + i, r, typeof(Image));
        Make("TouchHelp", r, typeof(CanvasGroup));
        Make("DragObject", r, typeof(BoxCollider2D));
        GameObject fire = Make("Fire Button", r, typeof(Image), typeof(ETCButton));
        FireButtonManager fb = fire.AddComponent<FireButtonManager>();
        fb.fireButton_Rim = Make("Rim", fire.transform, typeof(Image));
        fb.fireButton_Overlay = Make("Overlay", fire.transform, typeof(Image));
        fb.rimSprites = new[] { new Sprite() };
        Make("Backdrop", r, typeof(SpaceParallax));
        Make("FlickerLine", r, typeof(Image), typeof(ZMail_FlickerLine));
        Make("ZIP", r, typeof(Image)).AddComponent<ZIP_Expressions>().zip_Expressions = new[] { new Sprite(), new Sprite() };

        ZMail_Manager zm = Make("ZMail", r).AddComponent<ZMail_Manager>();
        zm.txtFile_ZMails = Data("ZMails.txt");
        zm.txtFile_ZMails_Random = Data("ZMails_Random.txt");
        // Enum.GetValues returns the values in declaration order, so element n is the mail for n
        // completed planets, which the mail test relies on with 3 planets.
        zm.zMails = (ZMail_Manager.ZM[])Enum.GetValues(typeof(ZMail_Manager.ZM));   // mail n after n planets
        // Five senders with one blank portrait each, so the two arrays always have the same
        // length.
        zm.zMail_Senders = new[] { "Engineer", "General", "Handyman", "Intelligence", "Junk" };
        zm.zMail_Portrait = zm.zMail_Senders.Select(s => new Sprite()).ToArray();

        TacticalMap tm = Make("TacticalMap", r, typeof(AudioSource), typeof(Input_Manager)).AddComponent<TacticalMap>();
        tm.GetComponent<Input_Manager>().allowControl = true;
        tm.randomNumberList = Data("RandomNumberTable.txt");
        tm.planetNameBank = Data("PlanetNames.txt");
        tm.txtFile_NewPlanetType = Data("NewPlanetTypes.txt");
        // Twelve prefabs: indices 0 to 10 are planet types and 11 is the station; planetPrefab
        // reuses type 1.
        tm.planetPrefabs = Enumerable.Range(0, 12).Select(Planet).ToArray();
        tm.planetPrefab = tm.planetPrefabs[1];
        tm.hostilityRatings = Enumerable.Range(0, 11).Select(i => new Sprite()).ToArray();
        tm.mapLineGroup = Engine.Prefab("MapLines");
        // The single line is tagged "MapLine" so that anything searching by that tag finds it.
        Make("Line", tm.mapLineGroup.transform, typeof(SpriteRenderer)).tag = "MapLine";
        tm.appearingPlanets = Engine.Prefab("AppearingPlanet", typeof(SpriteRenderer));
        MaplLine_Appear appear = Engine.Prefab("AppearingLines").AddComponent<MaplLine_Appear>();
        appear.maskBits = new[] { Make("Mask", appear.transform, typeof(SpriteRenderer)) };
        // With one mask bit and this rate, the reveal finishes within the seconds the tests wait;
        // the campaign test then checks that the mask's renderer is off.
        appear.revealRate = 0.1f;
        tm.appearingMapLines = appear.gameObject;
        // Every public GameObject field of TacticalMap still null is filled by reflection with a
        // child named after the field and carrying a CanvasGroup, so overlays such as
        // Overlay_BaseInfo and Overlay_ZMail exist without being listed.
        foreach (FieldInfo f in typeof(TacticalMap).GetFields())
            if (f.FieldType == typeof(GameObject) && f.GetValue(tm) == null) f.SetValue(tm, Make(f.Name, r, typeof(CanvasGroup)));
        // All CanvasGroups, inactive ones included, start fully transparent, so an alpha of 1 in a
        // test can only come from the map fading that overlay in.
        foreach (CanvasGroup g in r.GetComponentsInChildren<CanvasGroup>(true)) g.alpha = 0f;
        return r.gameObject;
    }

    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    static void Press(KeyCode key)
    {
        // The key is held for exactly one frame and then released, so each Press counts as one tap
        // and not as a held key.
        Input.SetKey(key, true);
        Engine.Frame();
        Input.SetKey(key, false);
    }

    [Fact]
    public void MapIsBuiltFromTheGridAndSeedCrossHairMovesAndFireLaunchesTheLoadout()
    {
        cp.tutorialStatus = ConquestProgress.TutState.Done;
        // Only the base at (15, 15) and its neighbours get non-zero progress, so the loop below
        // expects just those planets' sprites to be on.
        cp.LogConqueredAndUnlockNeighbours(15, 15);
        cp.SpawnNewScene(0);
        Engine.Run(30);
        TacticalMap map = Find<TacticalMap>("TacticalMap");
        string[] bank = Data("PlanetNames.txt").text.Split('\n');
        for (int p = 0; p < 31; p++)
            for (int e = 0; e < 31; e++)
            {
                Planet_Data d = map.planetObjects[e, p].GetComponent<Planet_Data>();
                Assert.Equal(cp.conquestProgress[e, p] != 0, map.planetObjects[e, p].GetComponent<SpriteRenderer>().enabled);
                // The base is skipped because it always has the fixed name checked after the loop,
                // not one drawn from the bank.
                if (e == 15 && p == 15) continue;
                int block = (d.planetType - 1) * 30;
                Assert.InRange(Array.IndexOf(bank, d.planetName_1), block, block + 18);
                Assert.InRange(Array.IndexOf(bank, d.planetName_2), block + 20, block + 29);
            }
        Assert.Equal("Velvero Nebula", map.planetObjects[15, 15].GetComponent<Planet_Data>().planetName_1);
        Planet_Data[] idols = GameObject.Find("IdolPlanets").GetComponentsInChildren<Planet_Data>();
        for (int type = 1; type <= 10; type++)
            Assert.Equal(new[] { 1, 2, 3 }, idols.Where(d => d.planetType == type).Select(d => d.idolLocation).OrderBy(i => i));
        // For every idol not in the last column, the planet one column to its right must have bit
        // 32 set in idolAdjacent.
        Assert.All(idols.Where(d => d.galaxyMapCoords_X < 30), d =>
            Assert.NotEqual(0, map.planetObjects[d.galaxyMapCoords_X + 1, d.galaxyMapCoords_Y].GetComponent<Planet_Data>().idolAdjacent & 32));
        Texture2D mini = Find<SpriteRenderer>("GeneratedMap").sprite.texture;
        // Pixel (30, 30) of the generated minimap must be green and (32, 30) clear.
        Assert.Equal(Color.green, mini.GetPixel(30, 30));
        Assert.Equal(Color.clear, mini.GetPixel(32, 30));

        Press(KeyCode.RightArrow);
        // After one right tap and half a second, FloatMap must sit at x 32 and the backdrop at x
        // 16, and the focus must be planet (16, 15).
        Engine.RunFor(0.5f);
        Assert.Equal(32f, GameObject.Find("FloatMap").transform.position.x);
        Assert.Equal(16f, GameObject.Find("Backdrop").transform.position.x);
        Planet_Data focus = map.planetObjects[16, 15].GetComponent<Planet_Data>();
        Assert.Equal("16:15", Find<Text>("Text_PlanetCoords").text);
        Assert.Equal(focus.planetName_Type, Find<Text>("Text_PlanetType").text);
        Assert.Equal(focus.planetName_1, Find<Text>("Text_PlanetName_Line1").text);
        Assert.True(Find<SpriteRenderer>("Panel_HostilityRating").enabled);

        Press(KeyCode.Space);
        // Fire must spawn group 1 within 300 steps; the extra frame gives the map time to be
        // removed before the next check.
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_1(Clone)") != null, 300));
        Engine.Frame();
        Assert.Null(GameObject.Find("TacticalMap"));
        // The focused planet's type, seed and idol bits, and its grid position, must be copied
        // into progress before group 1 takes over.
        Assert.Equal(focus.planetType, cp.planetToPlay);
        Assert.Equal(focus.randSeed, cp.randSeed);
        Assert.Equal(focus.idolAdjacent, cp.idolAdjacent);
        Assert.Equal(new Vector2(16, 15), cp.mapPlanetInFocus);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void NewCampaignFocusesTheBaseAndSkippingTheTutorialConquersItAndRevealsItsNeighbours()
    {
        // The tutorial status is left at its default, so the base menu here offers the tutorial
        // choice.
        cp.SpawnNewScene(0);
        Engine.RunFor(1f);
        Assert.Equal("15:15", Find<Text>("Text_PlanetCoords").text);
        Assert.Equal("Velvero Nebula", Find<Text>("Text_PlanetName_Line1").text);
        TacticalMap map = Find<TacticalMap>("TacticalMap");

        Press(KeyCode.Space);
        Engine.RunFor(0.6f);
        Assert.Equal(TacticalMap.GState.TutorialOptionActive, map.gameState);
        // From the tutorial option, right then space picks the skip, which leads through the base
        // info overlay and then the start-mission overlay.
        Press(KeyCode.RightArrow);
        Press(KeyCode.Space);
        Engine.RunFor(1.5f);
        Assert.Equal(1f, map.Overlay_BaseInfo.GetComponent<CanvasGroup>().alpha);
        Press(KeyCode.Space);
        Engine.RunFor(6f);
        Assert.Equal(1f, map.Overlay_StartMission.GetComponent<CanvasGroup>().alpha);
        Press(KeyCode.Space);
        Engine.RunFor(0.5f);

        Assert.Equal(TacticalMap.GState.LevelSelection, map.gameState);
        Assert.Equal(ConquestProgress.TutState.Done, cp.tutorialStatus);
        // Skipping conquers the base (value 2) and sets each of the six listed neighbours to 1,
        // which must also turn their sprites on.
        Assert.Equal(2, cp.conquestProgress[15, 15]);
        foreach (var (x, y) in new[] { (15, 16), (16, 16), (16, 15), (16, 14), (15, 14), (14, 15) })
        {
            Assert.Equal(1, cp.conquestProgress[x, y]);
            Assert.True(map.planetObjects[x, y].GetComponent<SpriteRenderer>().enabled);
        }
        Assert.False(GameObject.Find("Mask").GetComponent<SpriteRenderer>().enabled);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(2, "Group_4")]    // tutorial
    [InlineData(3, "Group_5")]    // leaderboard
    [InlineData(-1, "Group_3")]   // shop
    [InlineData(1, "FrontEnd")]   // quit
    public void BaseMenuOptionsReachTheirScreensAndTheMapPostsTheScore(int steps, string screen)
    {
        // The previous value is saved so that the finally block can restore it even when an
        // assertion fails.
        string hosts = Environment.GetEnvironmentVariable("UNITY_WWW_HOSTS");
        Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "highscores.example=127.0.0.1:9");
        try
        {
            HSController hs = Keep(Make("HSController", typeof(HSController))).GetComponent<HSController>();
            Engine.Frame();
            cp.playerName = "Bea";
            cp.tutorialStatus = ConquestProgress.TutState.Done;
            cp.SpawnNewScene(0);
            Engine.RunFor(1f);
            // A second after the map spawns, the controller must hold the player name set just
            // before.
            Assert.Equal("Bea", hs.name3);

            Press(KeyCode.Space);
            Engine.RunFor(0.3f);
            for (int i = 0; i < Math.Abs(steps); i++)
            {
                Press(steps > 0 ? KeyCode.DownArrow : KeyCode.UpArrow);
                Engine.RunFor(0.3f);
            }
            Press(KeyCode.Space);
            // The target is either a cloned group or a loaded scene, since quitting loads the
            // FrontEnd scene and does not spawn a group.
            Assert.True(Engine.RunUntil(() => GameObject.Find(screen + "(Clone)") != null || Engine.LoadedScenes.Contains(screen), 600));
            // Only the shop route sets accessDebriefFromBase; the tutorial, leaderboard and quit
            // routes must leave it false.
            Assert.Equal(screen == "Group_3", cp.accessDebriefFromBase);
            Assert.Empty(Engine.Errors);
        }
        finally { Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", hosts); }
    }

    [Fact]
    public void NewPlanetTypeIsAnnouncedOnce()
    {
        cp.tutorialStatus = ConquestProgress.TutState.Done;
        // Type 4 is queued for announcement, so the map opens in the notification state with type
        // 4's description and name.
        cp.newPlanetTypeNotification = 4;
        cp.SpawnNewScene(0);
        Engine.RunFor(1.5f);
        TacticalMap map = Find<TacticalMap>("TacticalMap");
        Assert.Equal(TacticalMap.GState.NewPlanetTypeNotificationActive, map.gameState);
        Assert.Equal("Planet type 4 description", Find<Text>("Text_InfoBox_NewPlanetType_Description").text);
        Assert.Equal("Type 4", Find<Text>("Text_InfoBox_NewPlanetType_Name").text);
        Press(KeyCode.Space);
        Engine.RunFor(0.5f);
        Assert.Equal(TacticalMap.GState.LevelSelection, map.gameState);
        Assert.Equal(0f, map.Overlay_NewPlanetType.GetComponent<CanvasGroup>().alpha);

        // Destroying the group and spawning it again stands for the next visit; the notification
        // must not appear a second time.
        UnityEngine.Object.DestroyImmediate(GameObject.Find("Group_0(Clone)"));   // the next visit
        cp.SpawnNewScene(0);
        Engine.RunFor(1.5f);
        Assert.Equal(TacticalMap.GState.LevelSelection, Find<TacticalMap>("TacticalMap").gameState);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AllPlanetsConqueredLoadsGameComplete()
    {
        cp.tutorialStatus = ConquestProgress.TutState.Done;
        for (int x = 0; x < 31; x++)
            for (int y = 0; y < 31; y++) cp.conquestProgress[x, y] = 2;
        cp.SpawnNewScene(0);
        Engine.RunFor(1f);
        Assert.Equal("100.0%", Find<Text>("Text_Percent").text);
        Engine.RunFor(2.5f);
        Assert.Equal(new[] { "GameComplete" }, Engine.LoadedScenes);
        Assert.Empty(Engine.Errors);
    }

    [Theory]
    [InlineData(3, "Engineer", "Z-mail 3 subject", "Dear Ace,\nz-mail 3 body.")]              // prescribed mail 3: event 4
    [InlineData(35, "General", "Random z-mail 1 subject", "Dear Ace,\nrandom z-mail 1 body.")] // forced random mail 1: event 2
    public void MailForThePlanetsCompletedIsShownAndItsEventApplied(int planets, string from, string subject, string body)
    {
        cp.tutorialStatus = ConquestProgress.TutState.Done;
        cp.numPlanetsCompleted = planets;
        cp.zogs = 100;
        cp.SpawnNewScene(0);
        Engine.RunFor(1f);
        Assert.Equal(from, Find<Text>("Text_ZM_From_Body").text);
        Assert.Equal(subject, Find<Text>("Text_ZM_Subject_Body").text);
        Assert.Equal(body, Find<Text>("Text_ZM_Mail_Body").text);
        Assert.Equal(ConquestProgress.MailState.Executed_Unread, cp.zMailStatus);
        Assert.Equal("Z-Mail (1 new message)", Find<Text>("Text_InfoBox_BaseOption_2").text);
        if (planets == 3) Assert.Equal(7, cp.weap_Missile);
        else Assert.Equal("600", Find<Text>("Text_Zogs").text);

        TacticalMap map = Find<TacticalMap>("TacticalMap");
        Press(KeyCode.Space);
        Engine.RunFor(0.3f);
        // From the base menu, two up-arrow taps reach the Z-mail option.
        for (int i = 0; i < 2; i++)
        {
            Press(KeyCode.UpArrow);
            Engine.RunFor(0.3f);
        }
        Press(KeyCode.Space);
        Engine.RunFor(0.6f);
        Assert.Equal(1f, map.Overlay_ZMail.GetComponent<CanvasGroup>().alpha);
        // Closing the mail must mark it read, reset the unread count in the option text and leave
        // the map on the base options.
        Press(KeyCode.Space);
        Engine.RunFor(0.6f);
        Assert.Equal(ConquestProgress.MailState.Executed_Read, cp.zMailStatus);
        Assert.Equal("Z-Mail (0 new messages)", Find<Text>("Text_InfoBox_BaseOption_2").text);
        Assert.Equal(TacticalMap.GState.BaseOptionsActive, map.gameState);
        Assert.Empty(Engine.Errors);
    }
}
