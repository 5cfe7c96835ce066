/*
 * Runs the tutorial, the new-game intro and the game-complete scene end to end in the test engine.
 * Each scene's objects are built by hand, then the test checks what the game leaves behind. The
 * builders put together the kept objects (progress, load lines, Transitioner, controls) and the
 * group prefabs that ConquestProgress spawns by their index in game_Group, which is why null
 * entries pad the array out to index 4 or 6. Each test then drives keys frame by frame and polls
 * with Engine.RunUntil under frame limits written as seconds times 60. The static ConquestProgress
 * flags are shared by every test, so they are set in the constructor before anything is built.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The tutorial (group 4), the new-game intro (group 6) and game complete (scene "GameComplete").</summary>
public class TutorialIntroEndingTests : EngineTest
{
    /// <summary>
    /// Sets the static front-end flags before any test builds objects, so scene code that reads
    /// them at start-up sees these values.
    /// </summary>
    public TutorialIntroEndingTests()
    {
        // The front end's settings: touch with the static stick (dragger off), smooth movement, load lines.
        ConquestProgress.useDragger = false;
        // The chained assignment sets all three flags to true.
        ConquestProgress.useTouch = ConquestProgress.smoothMode = ConquestProgress.useLoadLines = true;
    }

    public override void Dispose()
    {
        // useDragger goes back to true before the base teardown runs.
        ConquestProgress.useDragger = true;
        base.Dispose();
    }

    /// <summary>
    /// Returns n separate blank sprites, sized to match arrays the game indexes, such as the nine
    /// power-bar colours or the five crash frames.
    /// </summary>
    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }

    static GameObject Find(string name) { return GameObject.Find(name); }

    /// <summary>
    /// Unity names an instantiated copy after its prefab plus "(Clone)", so "Group_TacticalMap" is
    /// found as "Group_TacticalMap(Clone)".
    /// </summary>
    static bool Spawned(string group) { return Find(group + "(Clone)") != null; }

    /// <summary>
    /// Space is held for exactly one frame and released on the next, so code watching for a fresh
    /// press sees a single fire press and no held key.
    /// </summary>
    static void PressFire()
    {
        Input.SetKey(KeyCode.Space, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Space, false);
        Engine.Frame();
    }

    /// <summary>PROGRESS_PERMANENT with the groups, its load lines, the kept Transitioner and controls.</summary>
    static ConquestProgress MakeCampaign(params GameObject[] groups)
    {
        // The callback fills in the campaign fields: the groups, four extra slots, the pilot name
        // the intro speaks, and the load-lines object.
        ConquestProgress cp = MakeProgress(c =>
        {
            c.game_Group = groups;
            c.w_Extras = new int[4];
            c.playerName = "Ace Pilot";
            // Keep makes the load lines one of the kept objects, like the Transitioner and the
            // controls.
            LevelLoadLines lines = Keep(Make("LoadBorders", typeof(AudioSource), typeof(LevelLoadLines))).GetComponent<LevelLoadLines>();
            // All four load-line sub-groups point at the same object, so toggling any of them
            // needs no extra children.
            lines.searchingGroup = lines.headerGroup = lines.bodyGroup = lines.blackGroup = lines.gameObject;
            c.loadBorders = lines.gameObject;
        });
        MakeTransitioner();
        MakeControls();
        return cp;
    }

    /// <summary>The kept in-game controls: fire button, lollipop and static stick.</summary>
    static void MakeControls()
    {
        GameObject controls = Make("Controls", typeof(Canvas));
        // The button is built inactive and switched on only after its rim, overlay and sprites are
        // set. Unity delays Awake on an inactive object until activation, so FireButtonManager
        // starts up with its fields already filled.
        GameObject button = new GameObject("Fire Button", typeof(RectTransform), typeof(Image), typeof(ETCButton));
        button.SetActive(false);
        button.transform.SetParent(controls.transform, false);
        button.transform.position = new Vector3(900f, 100f, 0f);
        FireButtonManager fire = button.AddComponent<FireButtonManager>();
        fire.fireButton_Rim = Make("Rim", button.transform, typeof(Image));
        fire.fireButton_Overlay = Make("Overlay", button.transform, typeof(Image));
        // The rim gets one sprite and the overlay two.
        fire.rimSprites = Sprites(1); fire.overlaySprites = Sprites(2);
        button.SetActive(true);
        Make("Lollipop", controls.transform, typeof(Image), typeof(Lollipop_Controls));
        GameObject stick = Make("Static Joystick", controls.transform, typeof(Image));
        Make("Thumb", stick.transform, typeof(Image));
        stick.AddComponent<Joystick_Toggler>().frames = Sprites(1);
        // The controls are kept only after all their children exist, so the whole tree is kept
        // together.
        Keep(controls);
    }

    /// <summary>A help box on the object that runs the manager's step, its frame a prefab.</summary>
    static T Box<T>(GameObject go, string step) where T : Tutorial_TutBox
    {
        T box = go.AddComponent<T>();
        // trigger_Manager_Coroutine names the Tutorial_Manager step this box runs, and the same
        // name becomes the help text. For "DoSimExit" the text is "Help: DoSimExit", which the
        // exit test reads back from the Q4 box.
        box.trigger_Manager_Coroutine = step;
        box.tut_Text = "Help: " + step;
        box.beamCol = new[] { Color.green, Color.white };
        // The frame is a prefab with a Frame child that has a SpriteRenderer and an Animator.
        box.greenScreen = Engine.Prefab("TutBox_Frame");
        Make("Frame", box.greenScreen.transform, typeof(SpriteRenderer), typeof(Animator));
        return box;
    }

    /// <summary>Group 4: the manager, the level builder with one section, CameraMoveGroup with the screen markers
    /// and the tutorial ship (power bar, perk, default buddy ball and probe), the help-box texts.</summary>
    static GameObject TutorialGroup(GameObject section)
    {
        GameObject g = Engine.Prefab("Group_Tutorial");
        Make("Tutorial_Manager", g.transform, typeof(Tutorial_Manager));
        Tutorial_LevelBuilder builder = Make("Tutorial_LevelBuilder", g.transform, typeof(AudioSource), typeof(Tutorial_LevelBuilder)).GetComponent<Tutorial_LevelBuilder>();
        builder.randomNumberList = Data("RandomNumberTable.txt");
        // In test mode the builder is given exactly one section through test_Sections_Alt, so the
        // level is the section the caller built.
        builder.test = true;
        builder.test_Sections_Alt = new[] { section };
        builder.levelEnd_NonBoss = Engine.Prefab("LevelEnd_NonBoss");
        builder.parallaxSection = Engine.Prefab("Parallax");
        Make("LevelSectionsSpawnPos", g.transform);
        // Each of the two quadrants, Q2 and Q4, gets a text box and a green-screen position.
        foreach (string q in new[] { "Q2", "Q4" }) { Make("Text_TutorialBox_" + q, g.transform, typeof(Text)); Make("Tut_GS_Pos_" + q, g.transform); }

        Transform cam = Make("CameraMoveGroup", g.transform).transform;
        Make("Screen_BL", cam);
        // With Screen_BL at the local origin and Screen_TR at (256, 192), the screen spans 256 by
        // 192 inside CameraMoveGroup.
        Make("Screen_TR", cam).transform.localPosition = new Vector3(256f, 192f, 0f);
        Make("ShipStartPos", cam).transform.localPosition = new Vector3(64f, 96f, 0f);
        Make("TheForce_OffScreen", cam).transform.localPosition = new Vector3(-32f, 96f, 0f);
        GameObject ship = Make("Ship", cam, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Input_Manager), typeof(PlayerShip_Tutorial));
        // The ship starts on ShipStartPos at (64, 96), the middle height of the 192-high screen.
        // TheForce_OffScreen sits 32 units left of the screen edge.
        ship.transform.localPosition = new Vector3(64f, 96f, 0f);
        ship.GetComponent<BoxCollider2D>().size = new Vector2(16f, 16f);
        // A kinematic body moves only as the ship's code sets it, not under physics forces.
        ship.GetComponent<Rigidbody2D>().isKinematic = true;
        Make("ForwardMissileSpawnPoint", ship.transform); Make("ShipCentre", ship.transform); Make("ShipJet", ship.transform, typeof(SpriteRenderer));

        PlayerShip_Tutorial ps = ship.GetComponent<PlayerShip_Tutorial>();
        ps.movementDelay = 0.05f;
        ps.powerBarProto = Engine.Prefab("PowerBar_Proto");
        // The power bar children follow a naming pattern: flash sprites SP, MI, BU and PR, and a
        // name slot for each power-up plus the question mark. The power-bar test later looks these
        // up by name.
        foreach (string n in new[] { "SP", "MI", "BU", "PR" }) Make("PowBarFlash_" + n, ps.powerBarProto.transform, typeof(SpriteRenderer));
        foreach (string n in new[] { "Speed", "Missile", "Buddy", "Probe", "QuestionMark" }) Make("PowerBar_" + n, ps.powerBarProto.transform, typeof(SpriteRenderer));
        Make("PowBarStart", ps.powerBarProto.transform, typeof(AudioSource));
        ps.powBarSegmentProto = Engine.Prefab("PowBarSegment", typeof(SpriteRenderer));
        ps.powBarColorSprites = Sprites(9);
        ps.powUp_Perks = Sprites(4);
        ps.powUpName_Blank = new Sprite(); ps.powUpName_QuestionMark = new Sprite();
        // perkProtos has seven slots indexed by PlayerShip.Perk, and only the Red slot is filled.
        ps.perkProtos = new GameObject[7];
        ps.perkProtos[(int)PlayerShip.Perk.Red] = Engine.Prefab("Perk_Red", typeof(Perk_Base));
        ps.buddyBallProto_Default = Engine.Prefab("BuddyBall_Default");
        ps.probeProto_Default = Engine.Prefab("Probe_Default", typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(Sattelite_movement_V2), typeof(Probe_Base));
        ps.probeProto_Default.GetComponent<Probe_Base>().probe_Frames = Sprites(1);
        return g;
    }

    /// <summary>The map asks for the tutorial (group 4); it runs until the ship has flown in.</summary>
    static (ConquestProgress, PlayerShip_Tutorial, Tutorial_Manager) StartTutorial(GameObject section)
    {
        // Index 0 is the tactical map, 1 to 3 are empty and 4 is the tutorial, so SpawnNewScene(4)
        // opens the tutorial and the map is the group that later returns.
        ConquestProgress cp = MakeCampaign(Engine.Prefab("Group_TacticalMap"), null, null, null, TutorialGroup(section));
        cp.SpawnNewScene(4);
        // The ship has flown in once it exists and its Input_Manager allows control. The wait is
        // capped at 600 frames.
        Assert.True(Engine.RunUntil(() => Find("Ship") && Find("Ship").GetComponent<Input_Manager>().allowControl, 600));
        return (cp, Find("Ship").GetComponent<PlayerShip_Tutorial>(), Find("Tutorial_Manager").GetComponent<Tutorial_Manager>());
    }

    [Fact]
    public void ABoxReachedFreezesTheGameAndClosingTheExitBoxBanksZogsGivesMedal0AndSpawnsTheMap()
    {
        GameObject section = Engine.Prefab("Section_Tutorial", typeof(InitialiseLevelSection));
        // The beam sits at local x 128, is 8 wide and is 192 tall, the full screen height. A ship
        // flying right from x 64 at height 96 cannot pass it without touching it.
        GameObject beam = Make("TutBeam_Exit", section.transform, typeof(BoxCollider2D));
        beam.transform.localPosition = new Vector3(128f, 96f, 0f);
        beam.GetComponent<BoxCollider2D>().size = new Vector2(8f, 192f);
        Make("Strand_1", beam.transform); Make("Strand_2", beam.transform);
        Box<Tutorial_TutBeam>(beam, "DoSimExit");
        var (cp, ship, manager) = StartTutorial(section);
        Transition transition = Find("Transitioner").GetComponent<Transition>();
        // Thirty banked tokens become the 30 zogs checked after the exit.
        ship.tokensBanked = 30; // as the level end's warp gate banks them

        // The ship flies right into the exit beam; its box freezes the game.
        Input.SetKey(KeyCode.RightArrow, true);
        Assert.True(Engine.RunUntil(() => manager.tutBoxOnScreen, 600));
        Input.SetKey(KeyCode.RightArrow, false);
        Assert.True(ship.freezeShip);
        // The freeze is a timeScale of 0.00001, not zero.
        Assert.Equal(0.00001f, Time.timeScale);
        Assert.Equal("Help: DoSimExit", Find("Text_TutorialBox_Q4").GetComponent<Text>().text);
        // Thirty seconds spent with the box open do not move the exit on: no map appears and the
        // tutorial is still NotDone.
        Engine.RunFor(30f);
        Assert.False(Spawned("Group_TacticalMap"));
        Assert.Equal(ConquestProgress.TutState.NotDone, cp.tutorialStatus);

        // Fire closes it: the game resumes and the exit runs to the map.
        PressFire();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(ship.freezeShip);
        Assert.Equal("", Find("Text_TutorialBox_Q4").GetComponent<Text>().text);
        Assert.True(Engine.RunUntil(() => Spawned("Group_TacticalMap"), 60 * 10));
        Assert.Equal(30, cp.zogs);
        // Finishing the tutorial gives medal 0 and sets the status to JustCompleted.
        Assert.Equal(new List<int> { 0 }, cp.new_Medals);
        Assert.Equal(ConquestProgress.TutState.JustCompleted, cp.tutorialStatus);
        // The transitions ran at a timeScale of 1: opened at the start, closed at the exit.
        Assert.False(transition.transitioning);
        Assert.Equal(48f, transition.topSlide.transform.localPosition.y);
        // Two more frames let the tutorial group be removed after the map spawns.
        Engine.Run(2);
        Assert.Null(Find("Tutorial_Manager"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PowerBarStepsRevealTheBarAllowTokensAndBuildUpAndLeaveOnlyTheBankSlot()
    {
        var (cp, ship, manager) = StartTutorial(Engine.Prefab("Section_Tutorial", typeof(InitialiseLevelSection)));
        GameObject bar = Find("PowerBar");
        // The bar starts at y 8 and is expected at 0 once revealed.
        Assert.Equal(8f, bar.transform.position.y);
        Assert.Equal(0, ship.tokenBoostMultiplier);

        // The five steps run in this order, each as its own box. Later steps build on the bar the
        // earlier ones revealed.
        foreach (string step in new[] { "Do_RevealPowerBar", "Do_AllowTokenCollection", "Do_AccessPowerBar", "Do_RemovePowerBarOptions", "Do_MakeBankAccessible" })
        {
            // The box is added to a TutBox prefab, and a live copy is instantiated to trigger its
            // step.
            Object.Instantiate(Box<Tutorial_TutBox>(Engine.Prefab("TutBox"), step).gameObject);
            Assert.True(Engine.RunUntil(() => manager.tutBoxOnScreen, 600));
            PressFire();
            // Each box must be gone, with no object named ActiveTutBox left, before the next one
            // is spawned.
            Assert.True(Engine.RunUntil(() => Find("ActiveTutBox") == null, 600));
        }
        Assert.Equal(0f, bar.transform.position.y);
        Assert.Equal(1, ship.tokenBoostMultiplier);
        Assert.True(ship.allowPowerBarBuildUp);
        // Only the fifth slot keeps a function, "Bank", and it is still Unavailable_NotGot. The
        // first four are "NULL" but marked Got.
        Assert.Equal(new[] { "NULL", "NULL", "NULL", "NULL", "Bank" }, ship.powerUpFunctions);
        Assert.Equal(new[] { PlayerShip.PowState.Got, PlayerShip.PowState.Got, PlayerShip.PowState.Got, PlayerShip.PowState.Got, PlayerShip.PowState.Unavailable_NotGot }, ship.powerUpStatus);
        Assert.True(ship.allowBanking);
        Assert.All(new[] { "Speed", "Missile", "Buddy", "Probe" }, n => Assert.Same(ship.powUpName_Blank, Find("PowerBar_" + n).GetComponent<SpriteRenderer>().sprite));
        Assert.Same(ship.powUpName_QuestionMark, Find("PowerBar_QuestionMark").GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(1f, Time.timeScale);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Group 6 with the cast, the dialogue texts, the cloak veil, the crate and the ship.</summary>
    static GameObject IntroGroup()
    {
        GameObject g = Engine.Prefab("Group_Intro");
        Transform t = g.transform;
        Make("Intro_Pilot", t, typeof(SpriteRenderer), typeof(AudioSource), typeof(Animator)).transform.localPosition = new Vector3(-64f, 0f, 0f);
        Make("General", t, typeof(Animator)); Make("Civilian", t, typeof(Animator));
        foreach (string n in new[] { "Text_Dialogue", "Text_Title", "Text_PerkActivated_lower" }) Make(n, t, typeof(Text));
        foreach (string n in new[] { "Bubble_Civ", "Bubble_Gen", "FeetMask" }) Make(n, t, typeof(SpriteRenderer));
        Make("Jet", t, typeof(SpriteRenderer), typeof(AudioSource));
        Boss_CloakVeil veil = Make("CloakVeil", t, typeof(Boss_CloakVeil)).GetComponent<Boss_CloakVeil>();
        veil.veilStages = Sprites(9);
        Make("Veil", veil.transform, typeof(SpriteRenderer));
        string[] marks = { "Pos_Salute", "Pos_GreenScreen", "Pos_Steam_1", "Pos_Steam_2", "Pos_Crate", "Pos_BehindShip", "Pos_Hat", "Pos_HatOff", "Pos_CivSlide" };
        // The nine marker points are spread out, each 16 right and 8 up from the last, so no two
        // share a position.
        for (int i = 0; i < marks.Length; i++) Make(marks[i], t).transform.localPosition = new Vector3(16f * i, 8f * i, 0f);
        GameObject crate = Make("CrateGroup", t, typeof(AudioSource));
        // The crate starts 160 above the group, and the ending checks it returns to that spot.
        crate.transform.localPosition = new Vector3(0f, 160f, 0f);
        Make("Crate_Centre", crate.transform, typeof(AudioSource));
        Make("Ambience", t, typeof(AudioSource), typeof(Intro_AmbAudioPlayer)).GetComponent<Intro_AmbAudioPlayer>().maxTime = 2f;
        Make("Star", t, typeof(SpriteRenderer), typeof(IntroStar)).GetComponent<IntroStar>().starCol = new[] { Color.white, Color.cyan };

        Intro_Scene intro = Make("Intro", t, typeof(Input_Manager), typeof(Intro_Scene)).GetComponent<Intro_Scene>();
        intro.GetComponent<Input_Manager>().allowControl = true;
        intro.ship = Make("Intro_Ship", t);
        // The intro ship starts inactive, and the full run expects it to be active once the pilot
        // boards.
        intro.ship.SetActive(false);
        intro.greenScreen = Engine.Prefab("GreenScreen", typeof(AudioSource));
        Make("Screen", intro.greenScreen.transform, typeof(Animator));
        intro.planetCards = new[] { Engine.Prefab("PlanetCard_A"), Engine.Prefab("PlanetCard_B") };
        intro.steamParticle = Engine.Prefab("SteamParticle");
        intro.hat = Engine.Prefab("Hat");
        intro.jets = Sprites(3);
        return g;
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void TheIntroPlaysToItsEndOrFireSkipsItThenTheMapSpawns(bool skip)
    {
        // Index 6 is the intro, with 1 to 5 left empty and the map at 0.
        ConquestProgress cp = MakeCampaign(Engine.Prefab("Group_TacticalMap"), null, null, null, null, null, IntroGroup());
        cp.SpawnNewScene(6);
        // One frame lets the spawned group's objects exist before they are looked up.
        Engine.Frame();
        Text txt = Find("Text_Dialogue").GetComponent<Text>();
        // The ship is reached through Transform.Find on the clone because it is inactive, and
        // GameObject.Find returns only active objects.
        Transform pilot = Find("Intro_Pilot").transform, crate = Find("CrateGroup").transform, ship = Find("Group_Intro(Clone)").transform.Find("Intro_Ship");
        Vector3 crateStart = crate.position;
        var said = new List<string>();
        // Records each new non-empty dialogue line in the order it first appears. It returns true
        // once the line ending in the pilot's name, "...Ace Pilot!", has been shown.
        bool Said() { if (txt.text != "" && !said.Contains(txt.text)) said.Add(txt.text); return said.Contains("...Ace Pilot!"); }
        if (skip)
        {
            // Fire is pressed five seconds in. Within four more seconds the map must spawn with no
            // dialogue line ever shown.
            Engine.RunFor(5f);
            PressFire();
            Assert.True(Engine.RunUntil(() => Said() || Spawned("Group_TacticalMap"), 60 * 4));
            Assert.Empty(said);
        }
        else
        {
            // The full intro gets up to 200 seconds to reach the closing line.
            Assert.True(Engine.RunUntil(Said, 60 * 200));
            // The pilot walked to the salute point, then behind the ship and boarded; the crate came back.
            Assert.Equal(Find("Pos_BehindShip").transform.position, pilot.position);
            Assert.False(pilot.GetComponent<SpriteRenderer>().enabled);
            Assert.Equal(crateStart, crate.position);
            Assert.True(ship.gameObject.activeSelf);
            Assert.Equal(new[] { "Which one is this now?", "Ace Pilot, sir.", "Jolly good.", "Pilot Ace Pilot..." }, said.Take(4));
            Assert.Contains("Splendid!", said);
            // The ship shudders away, 24 steps of 8.
            Assert.True(Engine.RunUntil(() => ship.localPosition.x == 192f, 60 * 10));
            Assert.True(Engine.RunUntil(() => Spawned("Group_TacticalMap"), 60 * 10));
        }
        Engine.Run(2);
        // The intro object is gone after the scene change.
        Assert.Null(Find("Intro"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GameCompleteShowsTheCrashAndTheEndMessagesInOrderThenLoadsTheFrontEnd()
    {
        ConquestProgress cp = MakeCampaign();
        // The campaign music is started so the test can check that the ending stops it.
        AudioSource music = cp.GetComponent<AudioSource>();
        music.clip = new AudioClip();
        music.Play();
        Text[] messages = null;
        Image[] crash = null;
        // Builds the GameComplete scene's objects when that scene loads and ignores any other
        // scene, such as FrontEnd. The overlay starts at alpha 0 and every end message starts
        // disabled.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name != "GameComplete") return;
            Make("Border_Background", typeof(SpriteRenderer));
            Make("OV_GameComplete", typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0f;
            Transform group = Make("FakeCrashGroup").transform;
            crash = new[] { Make("Crash_0", group, typeof(Image)), Make("Crash_1", group, typeof(Image)) }.Select(c => c.GetComponent<Image>()).ToArray();
            messages = Enumerable.Range(0, 9).Select(i => Make("Text_EndMessage_" + i, typeof(Text)).GetComponent<Text>()).ToArray();
            foreach (Text m in messages) m.enabled = false;
            Make<GameComplete>("GameComplete", c => c.crashSeq = Sprites(5));
        };
        // One frame runs before the load, so the kept objects have started.
        Engine.Frame();
        SceneManager.LoadScene("GameComplete");
        var shown = new List<int>();
        Assert.True(Engine.RunUntil(() =>
        {
            // The messages array is null until the scene-load handler has run. Each message index
            // is recorded the first time it is enabled.
            for (int i = 0; messages != null && i < 9; i++) if (messages[i].enabled && !shown.Contains(i)) shown.Add(i);
            return Engine.LoadedScenes.Contains("FrontEnd");
        }, 60 * 70));
        // All nine messages appeared, in order 0 to 8.
        Assert.Equal(Enumerable.Range(0, 9), shown);
        Assert.Equal(new[] { "GameComplete", "FrontEnd" }, Engine.LoadedScenes);
        // The whole ending, from load to FrontEnd, takes between 63.8 and 64.0 seconds of game
        // time.
        Assert.InRange(Time.time, 63.8f, 64.0f);
        Assert.False(music.isPlaying);
        // Neither the Transitioner nor the border is left once the front end loads, and the
        // overlay is fully shown.
        Assert.False(Find("Transitioner"));
        Assert.False(Find("Border_Background"));
        Assert.Equal(1f, Find("OV_GameComplete").GetComponent<CanvasGroup>().alpha);
        Assert.All(crash, c => Assert.False(c.enabled));
        // Only the last message, index 8, is still enabled at the end.
        Assert.Equal(Enumerable.Range(0, 9).Select(i => i == 8), messages.Select(m => m.enabled));
        Assert.Empty(Engine.Errors);
    }
}
