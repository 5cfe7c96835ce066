/*
 * Tests a level from launch to its end. StartLevel builds a warp gate and a Level_Builder with
 * approach, middle, final and optional idol sections. It also builds Group_Level with a camera
 * group, a star field, an inert ship, a spawner and UI, then runs GenerateMap and SpawnNewScene(2)
 * on a fresh progress. Each test runs frames until a named object, a radio text or a state
 * appears. It then checks the built sequence, camera positions, enemy triggering, idol, death and
 * finale bookkeeping, and the scene that follows. Dispose puts back statics a level changes, so
 * one test's speed or movement settings do not carry into the next.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A level started from group 2, built and scrolled, and its end.</summary>
public class LevelTests : EngineTest
{
    /// <summary>
    /// One empty sprite is reused wherever a sprite array must not be empty. No test checks how it
    /// looks.
    /// </summary>
    static readonly Sprite Dot = new Sprite();
    /// <summary>
    /// StartLevel sets this field, so tests can read and change the progress after launch.
    /// </summary>
    ConquestProgress progress;

    /// <summary>Gives back the game's statics a level sets (GenerateMap's movement option, CameraMover's speed).</summary>
    public override void Dispose()
    {
        ConquestProgress.smoothMode = true;
        Global_Vars.objectMoveModifier = 1f;
        CameraMover.objectMoveModifier = 0f;
        base.Dispose();
    }

    /// <summary>A section template, 256 wide (InitialiseLevelSection's default).</summary>
    static GameObject Section(string name) { return Engine.Prefab(name, typeof(InitialiseLevelSection)); }

    /// <summary>A still enemy of the Enemies layer at (x, y) in a section, triggered when the camera is triggerDist past it.</summary>
    static BasicEnemy Enemy(string name, Transform section, float x, float y, float triggerDist)
    {
        GameObject go = Make(name, section, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BasicEnemy));
        go.transform.localPosition = new Vector3(x, y, 0f);
        go.layer = LayerMask.NameToLayer("Enemies");
        go.GetComponent<BoxCollider2D>().size = new Vector2(16f, 16f);
        BasicEnemy e = go.GetComponent<BasicEnemy>();
        // No stripping, no animation, no firing and a Static move pattern mean that only the
        // camera's position decides when the enemy triggers.
        e.canBeStrippedForDifficulty = false;
        e.noAnimation = true;
        e.fireFrequency = 0f;
        // Worked: Lead sits at world x 448 with triggerDist -128, so it triggers when the camera
        // reaches x 320, as the first test asserts.
        e.triggerDist = triggerDist;
        e.movePatternTable = new[] { BasicEnemy.MoveOpts.Static };
        e.explosion = Engine.Prefab("Explosion");
        return e;
    }

    /// <summary>A UI object under a prefab's canvas.</summary>
    static GameObject Ui(string name, Transform parent, params Type[] types)
    {
        // The RectTransform is given at construction. SetParent with worldPositionStays false
        // keeps the object at local zero under the canvas.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        foreach (Type t in types) go.AddComponent(t);
        return go;
    }

    static GameObject WarpGate()
    {
        GameObject gate = Engine.Prefab("WarpGate", typeof(AudioSource), typeof(BoxCollider2D), typeof(WarpGate));
        gate.GetComponent<BoxCollider2D>().size = new Vector2(32f, 32f);
        foreach (string n in new[] { "WG_BG", "WG_MG", "WG_FG" }) Make(n, gate.transform, typeof(SpriteRenderer));
        // The gate carries this flag group. The idol test later expects ConquestFlagGroup(Clone)
        // to appear after the conquest.
        GameObject flag = Engine.Prefab("ConquestFlagGroup", typeof(ConquestFlag_Movement));
        ConquestFlag f = Make("ConquestFlag", flag.transform, typeof(SpriteRenderer), typeof(ConquestFlag)).GetComponent<ConquestFlag>();
        // Two frames at a rate of 0.1 give the flag an animation to step through.
        f.frames = new[] { Dot, Dot };
        f.rate = 0.1f;
        gate.GetComponent<WarpGate>().conquestFlag = flag;
        return gate;
    }

    /// <summary>The non-boss level end with its finale choice and the ancient one's cloak.</summary>
    static GameObject LevelEnd(GameObject gate)
    {
        GameObject end = Engine.Prefab("LevelEnd", typeof(AudioSource), typeof(Finale_Selection));
        Finale_Selection f = end.GetComponent<Finale_Selection>();
        f.warpGate = gate;
        // The nine dialogue files are loaded in the order of their number prefixes. veilStages
        // below also has nine entries.
        f.txtFile_AncientDialogue = new[] { "0_Alien", "1_Warning", "2_Intro", "3_Commend", "4_Furious", "5_Persuasion", "6_Deal", "7_Begging", "8_Defeat" }
            .Select(n => Data("Ancient_" + n + ".txt")).ToArray();
        f.cloakVeil = Make("CloakVeil", end.transform, typeof(Boss_CloakVeil));
        f.cloakVeil.GetComponent<Boss_CloakVeil>().veilStages = Enumerable.Repeat(Dot, 9).ToArray();
        // The cloak veil and the ancient one's image both start inactive.
        f.cloakVeil.SetActive(false);
        Make("Veil", f.cloakVeil.transform, typeof(SpriteRenderer));
        f.ancientOneImages = new[] { Make("AncientOne", end.transform, typeof(SpriteRenderer)) };
        f.ancientOneImages[0].SetActive(false);
        return end;
    }

    /// <summary>PROGRESS_PERMANENT after GenerateMap with the planet chosen, groups 0, 2 (the level, with the builder of
    /// the planet played) and 3, then the launch: SpawnNewScene(2).</summary>
    void StartLevel(Action<ConquestProgress> planet, GameObject[] middles, GameObject idol = null)
    {
        // One gate is shared by the level end and, when an idol is given, by the idol strip, so
        // both endings lead to the same gate.
        GameObject gate = WarpGate();
        GameObject builder = Engine.Prefab("Level_Builder", typeof(AudioSource), typeof(Level_Builder));
        Level_Builder lb = builder.GetComponent<Level_Builder>();
        // Together with the randSeed each test sets, this table fixes the section choice. Planet 3
        // with seed 10 gives Approach_1, Middle_0, Middle_1 and Final in the first test.
        lb.randomNumberList = Data("RandomNumberTable.txt");
        lb.approach_Sections = new[] { Section("Approach_0"), Section("Approach_1") };
        lb.level_Sections = middles;
        lb.idol_Section = idol;
        lb.finalScreen_Section = Section("Final");
        lb.levelEnd_NonBoss = LevelEnd(gate);
        if (idol) idol.GetComponent<Strip_Idol>().warpGate = gate;
        lb.scroll_Speeds = new[] { 32f, 32f, 32f };
        lb.parallaxSection = Engine.Prefab("Parallax", typeof(SpriteRenderer), typeof(Para_Cam), typeof(Parallax_ColorBoost));
        lb.parallaxSection.tag = "ParallaxTile";

        GameObject level = Engine.Prefab("Group_Level");
        GameObject cam = Make("CameraMoveGroup", level.transform, typeof(CameraMover));
        // The camera group starts at (128, 96), and its screen corners sit at plus and minus (128,
        // 96) local. The view therefore spans 0 to 256 by 0 to 192, one section wide.
        cam.transform.localPosition = new Vector3(128f, 96f, 0f);
        // The fade stages fall to 0. The second test swaps the last one for 32 after launch.
        cam.GetComponent<CameraMover>().parallaxFade_Stages = new[] { 192f, 128f, 64f, 0f };
        Make("Main Camera", cam.transform, typeof(Camera)).transform.localPosition = new Vector3(0f, 0f, -10f);
        Make("Screen_BL", cam.transform).transform.localPosition = new Vector3(-128f, -96f, 0f);
        Make("Screen_TR", cam.transform).transform.localPosition = new Vector3(128f, 96f, 0f);
        Make("SpawnPos_Centre", cam.transform);
        StarField stars = Make("StarField", cam.transform, typeof(StarField)).GetComponent<StarField>();
        stars.transform.localPosition = new Vector3(-128f, -96f, 0f);
        // The star field starts disabled, yet by the end of the scroll the first test expects one
        // active star per child.
        stars.enabled = false;
        stars.stars = new[] { Dot };
        stars.starProto = Engine.Prefab("STARPROTO", typeof(SpriteRenderer), typeof(StarProto), typeof(StarTwinkle));
        stars.starProto.GetComponent<StarTwinkle>().seq_1 = new[] { Color.white, Color.blue };

        // The ship's own start (power bar, weapons, controls) is the ship job's: here it is off and only takes contacts.
        GameObject ship = Make("Ship", cam.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PlayerShip));
        ship.transform.localPosition = new Vector3(-96f, 0f, 0f);
        ship.GetComponent<BoxCollider2D>().size = new Vector2(16f, 8f);
        // Kinematic, so physics never moves the ship, and it only reports contacts.
        ship.GetComponent<Rigidbody2D>().isKinematic = true;
        Make("Ship_BlastBuild", ship.transform, typeof(SpriteRenderer));
        PlayerShip ps = ship.GetComponent<PlayerShip>();
        ps.enabled = false;
        ps.explosion = Engine.Prefab("ShipExplosion");
        ps.zog_Lost = Engine.Prefab("Zog_Lost", typeof(Zog_LostInWarp));

        SpawnLevelBuilder spawner = Make("SpawnLevelBuilder", level.transform, typeof(SpawnLevelBuilder)).GetComponent<SpawnLevelBuilder>();
        // There are eleven slots. After GenerateMap the builder goes into the slot at
        // progress.planetToPlay, so the chosen planet must be 0 to 10.
        spawner.levelBuilders = new GameObject[11];
        // Sections spawn where the camera group starts, at (128, 96).
        Make("LevelSectionsSpawnPos", level.transform).transform.localPosition = new Vector3(128f, 96f, 0f);
        Make("Introductions", level.transform, typeof(AudioSource), typeof(IntroducePlanet)).GetComponent<IntroducePlanet>().txtFile_LevelIntros = Data("LevelIntros.txt");
        Make("TextBar", level.transform, typeof(Animator));
        Make("Computer", level.transform, typeof(Animator), typeof(SpriteRenderer));
        Make("Transitioner", level.transform, typeof(AudioSource), typeof(Transition));
        GameObject canvas = Make("Canvas", level.transform, typeof(Canvas));
        Ui("Text_Approaching", canvas.transform, typeof(Text));
        FireButtonManager fire = Ui("Fire Button", canvas.transform, typeof(Image), typeof(ETCButton), typeof(FireButtonManager)).GetComponent<FireButtonManager>();
        fire.fireButton_Rim = Ui("Rim", fire.transform, typeof(Image));
        fire.fireButton_Overlay = Ui("Overlay", fire.transform, typeof(Image));
        ps.lollipop = Ui("Lollipop", canvas.transform, typeof(Image), typeof(Lollipop_Controls));
        foreach (string n in new[] { "Text_GuardianHeading", "Text_GuardianHeading_Back", "Text_GuardianName", "Text_AncientOne_NormalText", "Text_AncientOne_AlienText" })
            Ui(n, canvas.transform, typeof(Text));
        foreach (string n in new[] { "Text_GuardianName_Back", "Text_GuardianName_HalfShade" }) Ui(n, canvas.transform, typeof(Image));
        Ui("BossNameGroup", canvas.transform, typeof(CanvasGroup));
        Ui("Ancient_TextBack", canvas.transform, typeof(CanvasGroup), typeof(Animator));

        GameObject borders = Make("LoadBorders", typeof(AudioSource), typeof(LevelLoadLines));
        borders.layer = LayerMask.NameToLayer("DONOTDELETE");
        LevelLoadLines lines = borders.GetComponent<LevelLoadLines>();
        // A single object serves as all four groups of the load lines.
        lines.searchingGroup = lines.headerGroup = lines.bodyGroup = lines.blackGroup = borders;

        progress = MakeProgress(cp =>
        {
            // Index 0 is the map, 2 is the level and 3 is the debrief. SpawnNewScene(2) launches
            // the level. The death test expects Group_Map afterwards, and the idol test expects
            // Group_Debrief.
            cp.game_Group = new[] { Engine.Prefab("Group_Map"), null, level, Engine.Prefab("Group_Debrief") };
            cp.loadBorders = borders;
            cp.w_Perks = new int[7]; cp.w_Missiles = new int[7]; cp.w_BBalls = new int[7]; cp.w_Probes = new int[7];
            cp.movementOption = 1;
            cp.playerName = "ACE";
            // The planet callback runs last, so it can override the defaults above; the finale
            // test sets movementOption to 0.
            planet(cp);
        });
        // GenerateMap has to run before the builder is placed at planetToPlay, and both have to
        // come before the launch.
        progress.GenerateMap();
        spawner.levelBuilders[progress.planetToPlay] = builder;
        progress.SpawnNewScene(2);
    }

    /// <summary>What the radio bar shows.</summary>
    static string Radio { get { GameObject t = GameObject.Find("Text_Approaching"); return t ? t.GetComponent<Text>().text : null; } }

    /// <summary>A middle section with a lead enemy above the ship's path whose wave is a wing enemy.</summary>
    static GameObject WaveSection()
    {
        GameObject middle = Section("Middle_0");
        // The lead has a distance of -128. The wing does not trigger by distance, so only the
        // lead's triggerWave can set it off.
        BasicEnemy lead = Enemy("Lead", middle.transform, 64f, 64f, -128f);
        BasicEnemy wing = Enemy("Wing", middle.transform, 96f, 64f, 0f);
        wing.triggeredByDistance = false;
        lead.triggerWave = new[] { wing.gameObject };
        return middle;
    }

    [Fact]
    public void LevelIsBuiltAndScrolledToItsEndTriggeringEnemiesAndTypingItsMessages()
    {
        StartLevel(cp => { cp.planetToPlay = 3; cp.randSeed = 10; cp.difficultyModifier = 1; },
            new[] { WaveSection(), Section("Middle_1"), Section("Middle_2") });

        Assert.True(Engine.RunUntil(() => Radio == "Approaching planet, ACE. Stay sharp.", 600));
        Level_Builder builder = GameObject.Find("LevelBuilder").GetComponent<Level_Builder>();
        // The random table and seed 10 fix this sequence. The two unused sections, Approach_0 and
        // Middle_2, are never built.
        Assert.Equal(new[] { "Approach_1", "Middle_0", "Middle_1", "Final" }, builder.levSeq_Segments.Select(s => s.name));
        Assert.Equal(928f, builder.stopPos.x);
        Transform cam = GameObject.Find("CameraMoveGroup").transform;
        GameObject first = GameObject.Find("Approach_1(Clone)");
        BasicEnemy lead = GameObject.Find("Lead").GetComponent<BasicEnemy>(), wing = GameObject.Find("Wing").GetComponent<BasicEnemy>();
        // Worked: sections are 256 wide from x 128, so Middle_0 starts at 384. (64, 64) local then
        // gives (448, 160), with the section raised to y 96.
        Assert.Equal(new Vector3(448f, 160f, 0f), lead.transform.position);

        Assert.True(Engine.RunUntil(() => cam.position.x >= 319f, 60 * 20));
        // Just before x 320 nothing has triggered yet. Within five frames the lead triggers at
        // exactly 320, and the wing follows through the wave.
        Assert.False(lead.triggered || wing.triggered);
        Assert.True(Engine.RunUntil(() => lead.triggered, 5));
        Assert.Equal(320f, cam.position.x);
        Assert.True(Engine.RunUntil(() => wing.triggered, 5));
        // The first section is destroyed once it has scrolled behind the camera. By then the next
        // middle section has been built.
        Assert.True(Engine.RunUntil(() => !first, 60 * 5));
        Assert.True(cam.position.x >= 416f);
        Assert.NotNull(GameObject.Find("Middle_1(Clone)"));

        Assert.True(Engine.RunUntil(() => cam.GetComponent<CameraMover>().endLevel, 60 * 30));
        // The camera stops exactly at the builder's stopPos read at the start.
        Assert.Equal(928f, cam.position.x);
        Assert.NotNull(GameObject.Find("Final(Clone)"));
        StarField stars = GameObject.Find("StarField").GetComponent<StarField>();
        Assert.Equal(stars.transform.childCount, stars.activeStars);
        Assert.True(stars.activeStars > 0);
        Assert.True(Engine.RunUntil(() => Radio == "Nothing found", 60 * 5));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The fade stages can all be passed before the stop; the scroll still ends the level.</summary>
    [Fact]
    public void LevelWhoseLastFadeStageLiesBeforeTheStopStillEnds()
    {
        StartLevel(cp => { cp.planetToPlay = 3; cp.randSeed = 10; cp.difficultyModifier = 1; },
            new[] { Section("Middle_0"), Section("Middle_1"), Section("Middle_2") });
        Assert.True(Engine.RunUntil(() => GameObject.Find("CameraMoveGroup"), 600));
        CameraMover cam = GameObject.Find("CameraMoveGroup").GetComponent<CameraMover>();
        // Replacing the stages after launch puts the last stage at 32, before the stop. The level
        // must still end, and every parallax tile must be faded to alpha 0.
        cam.parallaxFade_Stages = new[] { 192f, 128f, 64f, 32f };

        Assert.True(Engine.RunUntil(() => cam.endLevel, 60 * 60));
        Assert.All(GameObject.FindGameObjectsWithTag("ParallaxTile"), t => Assert.Equal(0f, t.GetComponent<SpriteRenderer>().color.a));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DestroyedIdolIsRecordedAndTheWarpGateEndsTheLevelIntoTheDebrief()
    {
        GameObject section = Section("Idol");
        Strip_Idol strip = section.AddComponent<Strip_Idol>();
        // The idol is a still enemy at (64, 48) in its section. The intro trigger strip 96 before
        // it starts the idol's radio message.
        strip.idol = Enemy("Idol", section.transform, 64f, 48f, -128f).gameObject;
        GameObject intro = Make("IdolIntro", section.transform, typeof(BoxCollider2D), typeof(Idol_IntroTrigger));
        intro.transform.localPosition = new Vector3(-96f, 0f, 0f);
        intro.GetComponent<BoxCollider2D>().size = new Vector2(8f, 192f);
        GameObject bullet = Engine.Prefab("PlayerBullet", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PlayerBulletDamage), typeof(BulletTest));
        bullet.tag = "PlayerBullet";
        bullet.layer = LayerMask.NameToLayer("PlayerBullets");
        bullet.GetComponent<Rigidbody2D>().isKinematic = true;
        bullet.GetComponent<BulletTest>().movementDirection = new Vector2(1f, 0f);
        StartLevel(cp =>
        {
            // idolLocation 2 places the idol section in the sequence. The planet coordinates are
            // the cell the debrief records in conquestProgress.
            cp.planetToPlay = 5; cp.randSeed = 6; cp.difficultyModifier = 1; cp.idolLocation = 2;
            cp.planetCoords_X = 14; cp.planetCoords_Y = 15;
        }, new[] { Section("Middle_0") }, section);
        // With idols 12 and 14 already marked, destroying idol 13 is expected to conquer planet
        // group 4 and award medals 4 and 11.
        progress.idolsDestroyed[12] = progress.idolsDestroyed[14] = true;

        Assert.True(Engine.RunUntil(() => GameObject.Find("Ship"), 600));
        PlayerShip ship = GameObject.Find("Ship").GetComponent<PlayerShip>();
        // Worked: 3 to bank plus 4 collected gives the tokensBanked of 7 checked after the
        // debrief.
        ship.toBank = 3;
        ship.tokensCollected = 4;
        Assert.True(Engine.RunUntil(() => Radio == "Idol detected . . .", 60 * 30));
        Assert.True(Engine.RunUntil(() => GameObject.Find("Idol") && GameObject.Find("Idol").GetComponent<BasicEnemy>().stateIndex == BasicEnemy.StIndx.EnteredPlayArea, 60 * 10));
        GameObject idol = GameObject.Find("Idol");
        // The bullet starts 16 ahead of the ship at the idol's height and moves along +x, so it
        // flies straight into the idol.
        UnityEngine.Object.Instantiate(bullet, new Vector3(ship.transform.position.x + 16f, idol.transform.position.y, 0f), Quaternion.identity);
        Assert.True(Engine.RunUntil(() => progress.idolsDestroyed[13], 60 * 3));
        Assert.Equal(4, progress.planetGroupConquered);
        Assert.Equal(new[] { 4, 11 }, progress.new_Medals);

        Assert.True(Engine.RunUntil(() => GameObject.Find("WarpGate(Clone)"), 60 * 5));
        Assert.Equal(GameObject.Find("SpawnPos_Centre").transform.position, GameObject.Find("WarpGate(Clone)").transform.position);
        Assert.True(Engine.RunUntil(() => Radio == "Whatever it was, it's rubble now.", 60 * 5));
        Assert.True(Engine.RunUntil(() => GameObject.Find("Text_GuardianName").GetComponent<Text>().text == "PLANET_CONQUERED", 60 * 10));
        Assert.NotNull(GameObject.Find("ConquestFlagGroup(Clone)"));
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_Debrief(Clone)"), 60 * 10));
        Assert.Equal(1, progress.numPlanetsCompleted);
        // The planet's cell at (14, 15) is set to 2, and medal 6 is added after the earlier two.
        Assert.Equal(2, progress.conquestProgress[14, 15]);
        Assert.Equal(7, progress.tokensBanked);
        Assert.Equal(1, progress.med5_deathCounter);
        Assert.Equal(new[] { 4, 11, 6 }, progress.new_Medals);
        Assert.Null(GameObject.Find("CameraMoveGroup"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShipFlyingIntoAnEnemyDiesAndTheMapIsSpawned()
    {
        GameObject middle = Section("Middle_0");
        // The rock sits at local y 0 in a section raised to 96. The ship is also at y 96, so the
        // scroll flies the ship into it.
        Enemy("Rock", middle.transform, 64f, 0f, -128f);
        StartLevel(cp => { cp.planetToPlay = 3; cp.randSeed = 10; cp.difficultyModifier = 1; cp.med5_deathCounter = 4; },
            new[] { middle, Section("Middle_1"), Section("Middle_2") });

        Assert.True(Engine.RunUntil(() => GameObject.Find("Ship"), 600));
        // Two collected tokens give the two Zog_LostInWarp objects expected after the explosion.
        GameObject.Find("Ship").GetComponent<PlayerShip>().tokensCollected = 2;
        Assert.True(Engine.RunUntil(() => GameObject.Find("ShipExplosion(Clone)"), 60 * 20));
        Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<Zog_LostInWarp>().Length);
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_Map(Clone)"), 60 * 5));
        // Dying resets the death counter from 4 to 0, clears firstPlayThrough and leaves completed
        // planets at 0.
        Assert.Equal(0, progress.med5_deathCounter);
        Assert.False(progress.firstPlayThrough);
        Assert.Equal(0, progress.numPlanetsCompleted);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AncientOneFinaleReachesTheLastDiscoveryRange()
    {
        // With 930 planets completed, seed 0 and movementOption 0, this run reaches the ancient
        // one's finale instead of an ordinary end.
        StartLevel(cp => { cp.planetToPlay = 3; cp.randSeed = 0; cp.difficultyModifier = 1; cp.numPlanetsCompleted = 930; cp.movementOption = 0; },
            new[] { Section("Middle_0"), Section("Middle_1"), Section("Middle_2") });

        Assert.True(Engine.RunUntil(() => Radio == ". . .", 60 * 40));
        Assert.True(Engine.RunUntil(() => GameObject.Find("Text_AncientOne_NormalText").GetComponent<Text>().text.StartsWith("Ancient defeat line"), 60 * 10));
        // The defeat line is shown in black, and the parallax tile has faded out before the warp
        // gate appears.
        Assert.Equal(Color.black, GameObject.Find("Text_AncientOne_NormalText").GetComponent<Text>().color);
        Assert.Equal(0f, GameObject.Find("Parallax(Clone)").GetComponent<SpriteRenderer>().color.a);
        Assert.True(Engine.RunUntil(() => GameObject.Find("WarpGate(Clone)"), 60 * 20));
        Assert.Empty(Engine.Errors);
    }
}
