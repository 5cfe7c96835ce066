/*
 * Tests that build boss scenes object by object, run the engine frame by frame until a condition
 * holds, and assert on what the bosses show, do and leave behind. Level builds the progress data,
 * the level-intro and banner UI and a Level_Builder in test mode; Scene first builds the newer
 * boss's prefab graph and arena, then calls Level with its BossBuilder. FightToTheWarpGate relies
 * on the fields cp and gun, so Scene must run before it. Shoot keeps at most one live bullet per
 * target in the shots dictionary, and the loops that call it stop once it returns false because
 * the target is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Bosses: the boss BossBuilder builds at the level's end (placed by Level_Builder, which the camera
/// reaches), and the older Spline_Enemy boss, Boss_Enemy.</summary>
public class BossTests : EngineTest
{
    /// <summary>
    /// Assigned by Level and read for new_Medals; it stays null until Level has run.
    /// </summary>
    ConquestProgress cp;
    /// <summary>
    /// The Boss_Gun prefab from Scene, cloned by FightToTheWarpGate as a straggling enemy.
    /// </summary>
    GameObject gun;

    /// <summary>
    /// The name must resolve to an object; there is no null check before GetComponent.
    /// </summary>
    static T Find<T>(string name) { return GameObject.Find(name).GetComponent<T>(); }

    static GameObject Fx(string name) { return Engine.Prefab(name, typeof(SpriteRenderer)); }

    /// <summary>
    /// Sets localPosition, so coordinates are relative to the parent; z is always 0, and the object
    /// is returned so calls can be chained.
    /// </summary>
    static GameObject Put(GameObject go, float x, float y) { go.transform.localPosition = new Vector3(x, y, 0f); return go; }

    /// <summary>
    /// n separate sprites, used wherever a frame or stage list is needed.
    /// </summary>
    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite()).ToArray(); }

    /// <summary>
    /// Counts every Transform with exactly this name, so callers pass instantiated names such as
    /// "RamTrail(Clone)".
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    /// <summary>
    /// Maps each target to the last bullet made for it, so Shoot keeps only one bullet per target.
    /// </summary>
    readonly Dictionary<Component, GameObject> shots = new Dictionary<Component, GameObject>();

    /// <summary>A player bullet on the target for a few frames (the ship's shot), one at a time; false once the
    /// target is gone.</summary>
    bool Shoot(Component target)
    {
        // A destroyed target converts to false, which ends the RunUntil loops that call Shoot.
        if (!target) return false;
        // While the previous bullet still exists, no new one is made, and true keeps the caller's
        // loop running; once the timed Destroy removes it, the next call spawns another.
        if (shots.TryGetValue(target, out GameObject last) && last) return true;
        GameObject b = shots[target] = Make("Bullet", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PlayerBulletDamage));
        b.tag = "PlayerBullet";
        b.layer = LayerMask.NameToLayer("PlayerBullets");
        // Zero gravity keeps the bullet on the target's position until it is destroyed.
        b.GetComponent<Rigidbody2D>().gravityScale = 0f;
        b.transform.position = target.transform.position;
        Object.Destroy(b, 0.05f);
        return true;
    }

    /// <summary>
    /// Adds the renderer and collider before T, then clears the flags that would strip the enemy
    /// for difficulty or make it wait for distance.
    /// </summary>
    static T Enemy<T>(GameObject go) where T : BasicEnemy
    {
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        T e = go.AddComponent<T>();
        e.canBeStrippedForDifficulty = e.triggeredByDistance = false;
        e.childSoNoMovement = e.noAnimation = true;
        e.explosion = Fx("Explosion");
        return e;
    }

    /// <summary>A boss gun that fires drill bullets held to it by a chain of links.</summary>
    static GameObject Gun(GameObject go)
    {
        // The drill overrides two of Enemy's settings so it moves by itself, following the pattern
        // Down, Trigger, x_1.
        Boss_BRock_DrillBullet drill = Enemy<Boss_BRock_DrillBullet>(Engine.Prefab("DrillBullet"));
        drill.triggeredByDistance = true; drill.childSoNoMovement = false;
        drill.movePatternTable = new[] { BasicEnemy.MoveOpts.Down, BasicEnemy.MoveOpts.Trigger, BasicEnemy.MoveOpts.x_1 };
        // The chain object is a child of the drill, with LinkPiece as the piece it uses.
        Link link = Make("Link", drill.transform, typeof(SpriteRenderer)).AddComponent<Link>();
        link.linkProto = Fx("LinkPiece");
        Boss_DiagGuns g = Enemy<Boss_DiagGuns>(go);
        g.bulletRange = new[] { drill.gameObject };
        g.bulletType = new GameObject[1];
        // The muzzle sits 4 units below the gun's origin, in the gun's local space.
        g.gunPos = new[] { Put(Make("Muzzle", go.transform), 0f, -4f) };
        g.makeBulletChild = true; g.damage = new Sprite();
        return go;
    }

    static GameObject Gate()
    {
        GameObject gate = Engine.Prefab("WarpGate", typeof(AudioSource), typeof(BoxCollider2D), typeof(WarpGate));
        // Three child layers named for the gate's back, middle and front sprites.
        foreach (string n in "WG_BG WG_MG WG_FG".Split(' ')) Make(n, gate.transform, typeof(SpriteRenderer));
        return gate;
    }

    /// <summary>PROGRESS_PERMANENT after GenerateMap, the computer's messages, the boss name banner, and the level:
    /// Level_Builder in test mode, whose end the camera group (with the ship) has already reached.</summary>
    void Level(int difficulty, int planet, int seed, int weapons, GameObject bossBuilder)
    {
        cp = MakeProgress(c =>
        {
            // Each medal array has seven slots, and every weapon level below is set to the same
            // value.
            c.w_Perks = new int[7]; c.w_Missiles = new int[7]; c.w_BBalls = new int[7]; c.w_Probes = new int[7];
            c.difficultyModifier = difficulty; c.planetToPlay = planet; c.randSeed = seed;
            c.weap_Perk = c.weap_Missile = c.weap_BBall = c.weap_Probe = weapons;
        });
        // GenerateMap runs on the finished progress data before any level object exists.
        cp.GenerateMap();
        Make<IntroducePlanet>("Introductions", ip => ip.gameObject.AddComponent<AudioSource>()).txtFile_LevelIntros = new TextAsset("Level intro");
        Make("TextBar", typeof(Animator));
        Make("Text_Approaching", typeof(Text));
        Make("Computer", typeof(Animator), typeof(SpriteRenderer));
        // The name banner starts hidden; tests wait for its alpha to reach 1 and later check that
        // it is 0 again.
        Make("BossNameGroup", typeof(CanvasGroup)).GetComponent<CanvasGroup>().alpha = 0f;
        foreach (string n in "Text_GuardianName Text_GuardianHeading".Split(' ')) Make(n, typeof(RectTransform), typeof(Text));
        foreach (string n in "Text_GuardianName_Back Text_GuardianName_HalfShade Text_GuardianHeading_Back".Split(' '))
            Make(n, typeof(RectTransform), typeof(Image));
        // The centre spawn point at (128, 96) is where FightToTheWarpGate expects the warp gate.
        Make("SpawnPos_Centre").transform.position = new Vector3(128f, 96f, 0f);
        Make("LevelSectionsSpawnPos").transform.position = new Vector3(96f, 0f, 0f);
        Make<Level_Builder>("LevelBuilder", lb =>
        {
            lb.gameObject.AddComponent<AudioSource>();
            lb.randomNumberList = Data("RandomNumberTable.txt");
            // testBoss is true only when a boss builder is passed; the older-boss tests pass null.
            lb.test = true; lb.testBoss = bossBuilder != null; lb.bossBuilder = bossBuilder;
            lb.levelEnd_Boss = Engine.Prefab("LevelEnd_Boss"); lb.levelEnd_NonBoss = Engine.Prefab("LevelEnd");
            // Ten scroll speeds of 14; the layout test expects a camera scroll speed of 14, or 7
            // on planet 9.
            lb.scroll_Speeds = Enumerable.Repeat(14f, 10).ToArray();
            lb.parallaxSection = Engine.Prefab("Parallax");
        });
        // The ship is placed at local x -88 before the group moves, so with the group at (128, 96)
        // the ship ends up at (40, 96).
        CameraMover cam = Make<CameraMover>("CameraMoveGroup", c => Put(Make("Ship", c.transform), -88f, 0f));
        cam.transform.position = new Vector3(128f, 96f, 0f);
    }

    /// <summary>The boss scene: the level ending in the BossBuilder prefab, and the arena Boss_BaseMovement finds
    /// (Boss_RP, MoveMarker_0..14 in five columns of three, the entries, the turret slots).</summary>
    void Scene(int difficulty, int planet = 2, int seed = 345, int weapons = 0)
    {
        // Also stored in the field, because FightToTheWarpGate clones it.
        gun = Gun(Engine.Prefab("Boss_Gun"));
        GameObject bullet = Engine.Prefab("VBullet", typeof(SpriteRenderer), typeof(BoxCollider2D));
        bullet.AddComponent<VectorBullet>().targetShip = false;
        BasicEnemy turret = Enemy<BasicEnemy>(Engine.Prefab("Turret"));
        turret.tag = "Enemy";

        // The body starts indestructible and not firing; the tests expect that to change once the
        // shell is gone.
        Spline_Enemy body = Engine.Prefab("Boss_Body", typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<Spline_Enemy>();
        body.canBeStrippedForDifficulty = body.allowFiring = body.doesAnimate = body.destroyRealPosOnDeath = false;
        body.indestructible = true; body.health = 10; body.explosion = Fx("BossExplosion");
        Boss_AddOns addOns = body.gameObject.AddComponent<Boss_AddOns>();
        addOns.turret_Ceiling = addOns.turret_Floor = turret.gameObject;
        // The first test checks that the boss's colour is one of these two.
        body.gameObject.AddComponent<Boss_TintBody>().colorRange = new[] { Color.green, Color.cyan };
        Transform ring = Make("Boss_CircleAttack", body.transform, typeof(Simple_Rotator)).transform;
        // 24 pieces on a circle of radius 24; 0.2618 rad is about 15 degrees, so 24 steps make a
        // full turn.
        for (int i = 0; i < 24; i++)
            Put(Make("CA_" + i, ring, typeof(SpriteRenderer), typeof(BoxCollider2D)), 24f * (float)Math.Cos(i * 0.2618), 24f * (float)Math.Sin(i * 0.2618));
        Boss_FlareBit flare = Engine.Prefab("Flare", typeof(SpriteRenderer)).AddComponent<Boss_FlareBit>();
        flare.animFrames = Sprites(3); flare.colorRange = new[] { Color.red, Color.yellow };
        // One option is null; the first test expects no FlareSpot to remain.
        Make("FlareSpot", body.transform).AddComponent<Boss_FlareChoice>().options = new[] { flare.gameObject, null };

        GameObject shell = Engine.Prefab("Boss_Shell", typeof(SpriteRenderer));
        Transform guns = Make("Boss_Guns", shell.transform).transform;
        // Four corner guns at (±16, ±16); the layout test reads the suffix after the 11 characters
        // of "CornerWeap_".
        foreach (var c in new[] { ("TL", -16, 16), ("TR", 16, 16), ("BR", 16, -16), ("BL", -16, -16) })
            Put(Gun(Make("CornerWeap_" + c.Item1, guns)), c.Item2, c.Item3);
        // Soft spots 12 units out on each axis; the layout test reads the name after the 9
        // characters of "SoftSpot_".
        foreach (var s in new[] { ("Top", 0, 12), ("Right", 12, 0), ("Bot", 0, -12), ("Left", -12, 0) })
        {
            Boss_SoftSpot spot = Enemy<Boss_SoftSpot>(Put(Make("SoftSpot_" + s.Item1, shell.transform), s.Item2, s.Item3));
            spot.indestructible = true; spot.health = 3; spot.damage = new Sprite();
            Boss_SpawnWeapon mount = Make("Mount", spot.transform).AddComponent<Boss_SpawnWeapon>();
            mount.weapon_Range = new[] { gun }; mount.explosion = Fx("MountExplosion");
            // Integer halves of the spot offset, for example Top (0, 12) gives Weap_Pos (0, 6).
            Put(Make("Weap_Pos", mount.transform), s.Item2 / 2, s.Item3 / 2);
        }

        BossBuilder builder = Engine.Prefab("BossBuilder", typeof(AudioSource)).AddComponent<BossBuilder>();
        builder.boss_Body = body.gameObject; builder.boss_Shell = shell; builder.boss_Shell_Explosion = Fx("ShellExplosion");
        builder.bossNameBank = Data("BossNames.txt"); builder.warpGate = Gate();

        // Level comes after the boss parts so that the finished BossBuilder can be handed to
        // Level_Builder.
        Level(difficulty, planet, seed, weapons, builder.gameObject);
        Make<Boss_BaseMovement>("Boss_RP", m =>
        {
            m.wallExplosion = Fx("WallExplosion"); m.ramTrail = Fx("RamTrail"); m.appearSparkle = Fx("Sparkle");
            m.circleAttack_Mask = Fx("CA_Mask"); m.dashTrail = Fx("DashTrail"); m.pathHint = Fx("PathHint");
            m.vectorBullet = bullet;
            Boss_CloakVeil veil = Engine.Prefab("CloakVeil").AddComponent<Boss_CloakVeil>();
            veil.veilStages = Sprites(9);
            Make("Veil", veil.transform, typeof(SpriteRenderer));
            m.cloakVeil = veil.gameObject;
            Boss_TurretSpawner ts = Engine.Prefab("TurretSpawner").AddComponent<Boss_TurretSpawner>();
            ts.sparkleCloud = Fx("SparkleCloud"); ts.appearCloud = Fx("AppearCloud");
            m.turretSpawner = ts.gameObject;
        });
        // Five columns (i / 3) of three rows (i % 3): x runs from 64 to 224 and y takes 136, 96 or
        // 56; for example, i = 7 gives (144, 96). The tag is what the layout test counts.
        for (int i = 0; i < 15; i++) Put(Make("MoveMarker_" + i), 64 + 40 * (i / 3), 136 - 40 * (i % 3)).tag = "BossWaypoint";
        // Each tuple holds the off-screen marker suffix, the entry name, the off-screen position,
        // the entry position and the step between explosion points.
        foreach (var e in new[] { ("Right", "Right", 300, 96, 256, 80, 0, 16), ("Top", "Top", 144, 240, 128, 192, 16, 0),
                                  ("Bot", "Bottom", 144, -48, 128, 0, 16, 0) })
        {
            Put(Make("MoveMarker_Off_" + e.Item1), e.Item3, e.Item4);
            Put(Make("Entry_" + e.Item2), e.Item5, e.Item6);
            // Three explosion points start at the entry and advance by the step; for Right: (256,
            // 80), (256, 96), (256, 112).
            for (int i = 0; i < 3; i++) Put(Make("Entry_Explosion_" + e.Item1 + "_" + i), e.Item5 + i * e.Item7, e.Item6 + i * e.Item8);
        }
        // The left side has only an off-screen marker and no entry.
        Put(Make("MoveMarker_Off_Left"), -40, 96);
        // Turret slots at x 104, 144 and 184, in a top row at y 184 for i < 3 and a bottom row at
        // y 8.
        for (int i = 0; i < 6; i++) Put(Make("Turret_Spawn_" + i), 104 + 40 * (i % 3), i < 3 ? 184 : 8);
    }

    /// <summary>The ship shoots the soft spots' weapons and the opened soft spots until the shell breaks, then the
    /// boss until it dies; a straggling enemy is finished off, the warp gate opens and the ship leaves through it
    /// (WarpGate's own part of the level end). Returns the medals given.</summary>
    List<int> FightToTheWarpGate()
    {
        // An extra enemy clone placed away from the boss; after the boss dies it must disappear
        // within ten frames.
        GameObject straggler = (GameObject)Object.Instantiate(gun, new Vector3(200f, 20f, 0f), Quaternion.identity);
        straggler.tag = "Enemy";
        Assert.True(Engine.RunUntil(() => GameObject.Find("Boss"), 60 * 5));
        // One more frame after the boss appears, before its parts are looked up.
        Engine.Frame();
        BossBuilder builder = Find<BossBuilder>("BossBuilder");
        Boss_BaseMovement bm = Find<Boss_BaseMovement>("Boss_RP");
        Spline_Enemy boss = Find<Spline_Enemy>("Boss");
        GameObject shell = GameObject.Find("Boss_Shell");
        // The soft spot count is taken before any shooting, so it can be compared with
        // builder.softSpotsDestroyed.
        int spots = shell.GetComponentsInChildren<Boss_SoftSpot>().Length;
        bool drilled = false;
        // Each frame notes whether a drill bullet exists, checks that the boss stays
        // indestructible while the shell remains, and shoots every soft spot and every gun except
        // the corner ones; the loop ends when the shell is destroyed.
        Assert.True(Engine.RunUntil(() =>
        {
            drilled |= Object.FindObjectOfType<Boss_BRock_DrillBullet>() != null;
            if (!shell) return true;
            Assert.True(boss.indestructible);
            foreach (Boss_SoftSpot s in shell.GetComponentsInChildren<Boss_SoftSpot>()) Shoot(s);
            foreach (Boss_DiagGuns g in shell.GetComponentsInChildren<Boss_DiagGuns>()) if (!g.name.StartsWith("Corner")) Shoot(g);
            return false;
        }, 60 * 120));
        Assert.True(drilled);
        Assert.Equal(spots, builder.softSpotsDestroyed);
        // Breaking the shell makes exactly one shell explosion.
        Assert.Equal(1, Count("ShellExplosion(Clone)"));
        Assert.True(Engine.RunUntil(() => !boss.indestructible, 60));
        Assert.Equal(3f, bm.speedAffector);
        // Shoot returns false only once the boss object is destroyed.
        Assert.True(Engine.RunUntil(() => !Shoot(boss), 60 * 60));
        Assert.True(Engine.RunUntil(() => !straggler, 10));
        Assert.True(Engine.RunUntil(() => GameObject.Find("WarpGate(Clone)"), 60 * 5));
        WarpGate gate = Find<WarpGate>("WarpGate(Clone)");
        Assert.Equal(new Vector3(128f, 96f, 0f), gate.transform.position);
        Assert.True(Engine.RunUntil(() => Find<Text>("Text_Approaching").text == "Warp gate initiated . . . ", 60 * 10));
        // Two seconds pass with the gate open but no medal; medals arrive only after
        // safelyOutLevel is set and one frame runs.
        Engine.RunFor(2f);
        Assert.Empty(cp.new_Medals);
        gate.safelyOutLevel = true;
        Engine.Frame();
        Assert.False(builder);
        Assert.Empty(Engine.Errors);
        return cp.new_Medals;
    }

    [Fact]
    public void BossIsNamedBuiltMovesLosesItsShellDiesAndOpensTheWarpGate()
    {
        Scene(6);
        Engine.Frame();
        // The BossBuilder must sit under LevelBuilder by the end of the first frame.
        Assert.NotNull(GameObject.Find("LevelBuilder/BossBuilder"));
        Assert.True(Engine.RunUntil(() => Find<CanvasGroup>("BossNameGroup").alpha == 1f, 60 * 5));
        Assert.Equal("Boss name 14_BRUTUS", Find<Text>("Text_GuardianName").text);
        Assert.Equal(19 * 4f, GameObject.Find("Text_GuardianName_Back").transform.localScale.x);

        GameObject boss = GameObject.Find("Boss");
        // The shell ends up parented to the boss.
        Assert.Same(boss, GameObject.Find("Boss_Shell").transform.parent.gameObject);
        Assert.Contains(boss.GetComponent<SpriteRenderer>().color, new[] { Color.green, Color.cyan });
        Assert.Null(GameObject.Find("FlareSpot"));
        Transform rp = GameObject.Find("Boss_RP").transform;
        var markers = Enumerable.Range(0, 15).Select(i => GameObject.Find("MoveMarker_" + i).transform.position).ToList();
        var visited = new HashSet<int>();
        // Every frame the boss must stand exactly on Boss_RP; the loop collects the distinct
        // markers Boss_RP stands on and ends after three.
        Assert.True(Engine.RunUntil(() =>
        {
            Assert.Equal(rp.position, boss.transform.position);
            if (markers.Contains(rp.position)) visited.Add(markers.IndexOf(rp.position));
            return visited.Count >= 3;
        }, 60 * 60));
        // The name banner is hidden again once the boss has moved through three markers.
        Assert.Equal(0f, Find<CanvasGroup>("BossNameGroup").alpha);

        Assert.Equal(new[] { 17 }, FightToTheWarpGate());
    }

    [Theory]
    [InlineData(6, new[] { 17, 9 })]
    [InlineData(7, new[] { 17, 9, 7 })]
    public void HighestDifficultyGivesTheHeroMedalAndWithAllWeaponsAtSevenTheLast(int weapons, int[] medals)
    {
        // Difficulty 9, which differs from the first test only in the weapon levels.
        Scene(9, weapons: weapons);
        Assert.Equal(medals, FightToTheWarpGate());
    }

    /// <summary>
    /// Expected "soft spots|corner guns|ring pieces" for a difficulty clamped to 2..9; for example,
    /// -1 and 0 both map to 2 ("no shell|24"), and 10 maps to the last case.
    /// </summary>
    static string Layout(int conf)
    {
        switch (Math.Max(2, Math.Min(9, conf)))
        {
            case 2: return "no shell|24";
            case 3: return "Left||4";
            case 4: return "Top,Bot||6";
            case 5: return "Left|TL,BL|8";
            case 6: return "Top,Bot,Left|TL,BL|12";
            case 7: return "Top,Right,Bot,Left||16";
            case 8: return "Top,Right,Bot,Left|TL,BL|20";
            default: return "Top,Right,Bot,Left|TL,TR,BR,BL|24";
        }
    }

    /// <summary>For each difficulty (and planet, for the name): the name's line and grade, the shell layout of
    /// difficulty -1, 0 or +1 (none at 2 or below: the boss starts open and firing), the waypoints the boss may use
    /// and its distinct attacks.</summary>
    [Fact]
    public void NameShellLayoutWaypointsAndAttacksFollowPlanetAndDifficulty()
    {
        string[] grades = "INFANT DIMINUTIVE BASEBORN DEMOTIC WILDCAT VANQUISHER BRUTUS TITANICUS REX EXEMPLAR".Split(' ');
        int[] attacks = { 1, 2, 4, 1, 1, 2, 2, 3, 4, 5 };
        for (int d = 0; d < 10; d++)
        {
            Engine.Reset();
            // Planet d + 1 goes with difficulty d, so each run has a different planet as well.
            Scene(d, planet: d + 1, seed: d == 3 || d == 8 ? 703 : 701);   // seeds under which every layout occurs
            Assert.True(Engine.RunUntil(() => Find<Text>("Text_GuardianName").text != "", 60 * 5));
            // The expected name is built from d; for example, d = 6 gives "Boss name 68_BRUTUS".
            Assert.Equal("Boss name " + (d * 10 + 8) + "_" + grades[d], Find<Text>("Text_GuardianName").text);
            Assert.Equal(d + 1 == 9 ? 7f : 14f, Find<CameraMover>("CameraMoveGroup").scrollSpeed);
            Spline_Enemy boss = Find<Spline_Enemy>("Boss");
            Boss_BaseMovement bm = Find<Boss_BaseMovement>("Boss_RP");
            GameObject shell = GameObject.Find("Boss_Shell");
            // Counts the ring pieces still present, which makes the last field of the layout
            // string.
            int ca = Enumerable.Range(0, 24).Count(i => GameObject.Find("CA_" + i));
            string layout = "no shell|" + ca;
            // Builds the same format as Layout from the remaining children's name suffixes;
            // without a shell, the boss must already be vulnerable, firing and at speed 3.
            if (shell)
                layout = string.Join(",", shell.GetComponentsInChildren<Boss_SoftSpot>().Select(s => s.name.Substring(9))) + "|"
                    + string.Join(",", shell.GetComponentsInChildren<Boss_DiagGuns>().Where(g => g.name.StartsWith("Corner")).Select(g => g.name.Substring(11)))
                    + "|" + ca;
            else
                Assert.True(!boss.indestructible && boss.allowFiring && bm.speedAffector == 3f && !bm.destroyShell);
            Assert.Contains(layout, new[] { Layout(d - 1), Layout(d), Layout(d + 1) });
            // 3 + 3 × clamp(d - 1, 0, 4): 3 waypoints for d = 0 or 1, 9 for d = 3, and 15 from d =
            // 5 upward.
            Assert.Equal(3 + 3 * Math.Max(0, Math.Min(4, d - 1)), GameObject.FindGameObjectsWithTag("BossWaypoint").Length);
            Assert.Equal(attacks[d], bm.attackOptions.Distinct().Count());
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void BossAttacksByRamCloakCircleTurretsAndPatternDash()
    {
        Scene(9);
        Assert.True(Engine.RunUntil(() => GameObject.Find("Boss"), 60 * 5));
        Boss_BaseMovement bm = Find<Boss_BaseMovement>("Boss_RP");
        Transform rp = bm.transform;
        GameObject boss = GameObject.Find("Boss");
        var markers = bm.wayPoints.Select(w => w.transform.position).ToList();
        // Restricts the boss to a single attack, then runs until that attack's sign appears or 60
        // × 120 frames pass.
        Func<string, Func<bool>, bool> attack = (name, seen) =>
        {
            bm.attackOptions = new List<string> { name };
            return Engine.RunUntil(seen, 60 * 120);
        };

        // The ram attack is seen once Boss_RP reaches the ship's exact position; the boss must
        // then return to one of its waypoints.
        Assert.True(attack("DoAttack_Ram", () => rp.position == GameObject.Find("Ship").transform.position));
        Assert.True(Count("RamTrail(Clone)") > 0);
        Assert.True(Engine.RunUntil(() => !bm.moving, 60 * 10));
        Assert.Contains(rp.position, markers);

        Assert.True(attack("DoAttack_Cloak", () => GameObject.Find("CloakVeil(Clone)")));
        // While the veil exists, the body's collider and a corner gun's collider are disabled;
        // both are enabled again once the veil is gone.
        Assert.False(boss.GetComponent<BoxCollider2D>().enabled);
        Assert.False(GameObject.Find("CornerWeap_TL").GetComponent<BoxCollider2D>().enabled);
        Assert.True(Engine.RunUntil(() => !GameObject.Find("CloakVeil(Clone)"), 60 * 10));
        Assert.True(boss.GetComponent<BoxCollider2D>().enabled && GameObject.Find("CornerWeap_TL").GetComponent<BoxCollider2D>().enabled);
        Assert.Contains(rp.position, markers);

        // GetComponentsInChildren includes Boss_CircleAttack's own Transform, so ring - 1 is the
        // number of pieces.
        int ring = GameObject.Find("Boss_CircleAttack").GetComponentsInChildren<Transform>().Length;
        Assert.True(attack("DoAttack_CircleAttack", () => Count("VBullet(Clone)") > 0));
        Assert.Equal(ring - 1, Count("CA_Mask(Clone)"));
        // Each piece must produce one bullet with a direction of length 2.
        Assert.Equal(ring - 1, Object.FindObjectsOfType<VectorBullet>().Count(b => Math.Abs(b.bulletDirection.magnitude - 2f) < 0.001f));
        Assert.Equal(1f, Find<Simple_Rotator>("Boss_CircleAttack").rotationStep);

        Assert.True(attack("DoAttack_SpawnTurrets", () => Count("TurretSpawner(Clone)") > 0));
        // Clearing the options keeps a new attack from starting while the spawners finish.
        bm.attackOptions.Clear();
        Assert.True(Engine.RunUntil(() => Count("TurretSpawner(Clone)") == 0, 60 * 20));
        var slots = Enumerable.Range(0, 6).Select(i => GameObject.Find("Turret_Spawn_" + i).transform.position).ToList();
        // Every spawned turret must be triggered and stand on one of the six slots.
        Assert.All(Object.FindObjectsOfType<BasicEnemy>().Where(e => e.name == "Turret(Clone)"), t =>
        {
            Assert.True(t.triggered);
            Assert.Contains(t.transform.position, slots);
        });

        Assert.True(attack("DoAttack_PatternDash", () => Count("PathHint(Clone)") > 0));
        Assert.True(Engine.RunUntil(() => !bm.moving, 60 * 30));
        int hints = Count("PathHint(Clone)");
        // The dash's end point depends on the hint count: 8 hints end at waypoint 7, 13 hints at
        // waypoint 13 of the boss's list.
        Assert.Equal(hints == 8 ? markers[7] : markers[13], rp.position);
        Assert.True(hints == 8 || hints == 13);
        Assert.True(Count("DashTrail(Clone)") > 0);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>The boss's WeakPointManager with its weak points, hidden until they appear.</summary>
    static void WeakPoints(Transform boss, params (int, int)[] at)
    {
        WeakPointManager weak = Make("WeakPoints", boss).AddComponent<WeakPointManager>();
        // The start and scan delays are both 1.
        weak.startDelay = weak.scanDelay = 1f;
        weak.weakPoint = at.Select(p =>
        {
            GameObject w = Put(Make("WeakPoint", weak.transform, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator)), p.Item1, p.Item2);
            // Each weak point starts with its collider disabled and gets a Blackout child; one
            // prefab serves as both hit effect and explosion.
            w.GetComponent<BoxCollider2D>().enabled = false;
            Make("Blackout", w.transform, typeof(SpriteRenderer));
            BossWeakPoint bw = w.AddComponent<BossWeakPoint>();
            bw.hit_Impact = bw.explosion = Fx("WeakPointFx");
            return w;
        }).ToArray();
    }

    /// <summary>The older boss, a Boss_Enemy placed in the level: named and introduced when the camera reaches the
    /// end, it animates, follows its waypoint path and attacks at random (pause, lunge, sweep laying mines, exit and
    /// minion storm, cloak); its weak points drop its guard and its orbiting nodes its shield; it dies, the warp gate
    /// opens and medal 17 is given.</summary>
    [Fact]
    public void OlderBossIntroducesItselfAttacksLosesWeakPointsAndShieldAndDies()
    {
        Level(2, 2, 345, 0, null);
        AudioSource music = Make("BossGroup", typeof(AudioSource)).GetComponent<AudioSource>();
        Make<Boss_CloakVeil>("CloakVeil", v => { v.veilStages = Sprites(8); Make("Veil", v.transform, typeof(SpriteRenderer)); });
        GameObject bullet = Engine.Prefab("EnemyBullet", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(VectorBullet));
        Transform[] points = Enumerable.Range(0, 9).Select(i => Make("Point_" + i).transform).ToArray();
        // Nine points: the first three are sweep waypoints, the next two (296, 96) and (200, 236)
        // are exit and entry points, and the last four are minion spawn points.
        for (int i = 0; i < 9; i++) Put(points[i].gameObject, new[] { 80, 160, 160, 296, 200, 100, 140, 180, 220 }[i], new[] { 150, 150, 40, 96, 236, 170, 170, 170, 170 }[i]);
        Sprite[] frames = Sprites(9);
        Boss_Enemy boss = Make<Boss_Enemy>("Boss", b =>
        {
            b.transform.position = new Vector3(200f, 96f, 0f);
            b.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
            b.gameObject.AddComponent<BoxCollider2D>();
            b.canBeStrippedForDifficulty = false; b.triggeredByDistance = false; b.indestructible = true; b.health = 10;
            b.nameVariations = Enumerable.Range(1, 10).Select(i => "Boss name " + i).ToArray();
            b.animFrame = frames;
            b.explosion = Fx("BossExplosion");
            b.warpGate = Gate();
            b.gunPos = new[] { Put(Make("Gun", b.transform), -16f, 0f) };
            b.bulletType = new[] { bullet };
            b.sweep_Waypoints = points.Take(3).ToArray();
            b.exitEnterPoints = points.Skip(3).Take(2).ToArray();
            b.minionSpawnPoints = points.Skip(5).ToArray();
            // One Minion per spawn point, all with the same name so Count can find them.
            b.minionsToSpawn = b.minionSpawnPoints.Select(p => Fx("Minion")).ToArray();
            b.mineToLay = Fx("Mine");
            WayPointSystem path = Make("WayPointSystem", b.transform).AddComponent<WayPointSystem>();
            // Four path points in a diamond around the boss, with z scale 0; path and boss share
            // the same RealPos object.
            path.waypoints = new[] { (0, 40), (20, 0), (0, -40), (-20, 0) }.Select(w => Put(Make("WP", path.transform), w.Item1, w.Item2).transform).ToArray();
            foreach (Transform w in path.waypoints) w.localScale = new Vector3(1f, 1f, 0f);
            path.realPos = b.realPos = Make("RealPos", path.transform);

            BossShield shield = Make("BossShield_Visual", b.transform).AddComponent<BossShield>();
            shield.shieldSections = new[] { Make("Section", shield.transform, typeof(SpriteRenderer)) };
            shield.shieldColorCycle = new[] { Color.red, Color.green, Color.blue };
            OrbitingObject orbiter = Make("Orbiter", b.transform).AddComponent<OrbitingObject>();
            // Eight anchors 45 degrees apart on a circle of radius 32.
            orbiter.orbiter_RealPos = Enumerable.Range(0, 8).Select(i => Put(Make("Anchor", orbiter.transform),
                32f * (float)Math.Cos(i * Math.PI / 4), 32f * (float)Math.Sin(i * Math.PI / 4))).ToArray();
            Orbiter_ShieldNode node = Engine.Prefab("ShieldNode", typeof(SpriteRenderer), typeof(BoxCollider2D)).AddComponent<Orbiter_ShieldNode>();
            node.directionalSprites = Sprites(9); node.flashFrame = new Sprite(); node.explosion = Fx("NodeExplosion");
            orbiter.orbiter_prefab = node.gameObject; orbiter.startDelay = 1f;
            WeakPoints(b.transform, (-14, 14), (14, 14), (0, -20));
        });

        Assert.True(Engine.RunUntil(() => boss.triggered, 60 * 5));
        Engine.Frame();
        Assert.Contains(boss.GetComponent<SpriteRenderer>().sprite, frames);
        Transform[] path = Find<WayPointSystem>("WayPointSystem").waypoints;
        Assert.True(Engine.RunUntil(() => boss.transform.position == path[1].position, 60 * 3));
        Assert.True(music.volume > 0.9f);
        Assert.True(Engine.RunUntil(() => Find<Text>("Text_Approaching").text == "Guardian sighted... ", 60 * 5));

        // Runs until the log has lines beginning "Boss attack 1 -" through "Boss attack 5 -".
        Assert.True(Engine.RunUntil(() => Enumerable.Range(1, 5).All(i => Engine.Log.Any(l => l.StartsWith("Boss attack " + i + " -"))), 60 * 600));
        Assert.True(Count("Minion(Clone)") >= 2 && Count("Mine(Clone)") > 0);
        Assert.True(boss.indestructible);

        BossWeakPoint[] weakPoints = boss.GetComponentsInChildren<BossWeakPoint>();
        Assert.Equal(2, weakPoints.Length);
        Assert.All(weakPoints, w => Assert.Contains("Appear", w.GetComponent<Animator>().triggers));
        // The delay before the weak points fall; once the guard drops it must be 0.81 times this,
        // for example 1.0 becomes 0.81.
        float delay = boss.movementDelay;
        foreach (BossWeakPoint w in weakPoints)
        {
            Assert.True(boss.indestructible);
            // The boss must still be indestructible before each weak point; the loop stops when
            // the point's collider is disabled or it is destroyed.
            w.TargetIntroAnimComplete();   // the appear animation's event
            Assert.True(Engine.RunUntil(() => !w.GetComponent<BoxCollider2D>().enabled || !Shoot(w), 60 * 10));
        }
        Assert.False(boss.indestructible);
        Assert.Equal(delay * 0.81f, boss.movementDelay, 5);

        Assert.Equal(2, Object.FindObjectsOfType<Orbiter_ShieldNode>().Length);
        // Shoots every shield node each frame until none are left, after which the shield visual
        // must go within ten frames.
        Assert.True(Engine.RunUntil(() => Object.FindObjectsOfType<Orbiter_ShieldNode>().Count(n => Shoot(n)) == 0, 60 * 30));
        Assert.True(Engine.RunUntil(() => !GameObject.Find("BossShield_Visual"), 10));

        // Shooting stops once the boss reaches the Null state or is destroyed.
        Assert.True(Engine.RunUntil(() => boss.stateIndex == Spline_Enemy.StIndx.Null || !Shoot(boss), 60 * 30));
        Assert.True(Engine.RunUntil(() => GameObject.Find("WarpGate(Clone)"), 60 * 5));
        // The music has faded by the time the warp gate appears.
        Assert.True(music.volume < 0.03f);
        Engine.RunFor(2f);
        Assert.Empty(cp.new_Medals);
        Find<WarpGate>("WarpGate(Clone)").safelyOutLevel = true;
        Engine.Frame();
        Assert.Equal(new[] { 17 }, cp.new_Medals);
        Assert.False(boss);
        Assert.Null(GameObject.Find("WayPointSystem"));
        Assert.Empty(Engine.Errors);
    }

    /// <summary>Weak points start one at a time. The first, shot down by two bullets in one physics step before the
    /// second has started, counts once; the second still starts, and the guard drops only with it.</summary>
    [Fact]
    public void AWeakPointShotDownBeforeTheNextStartsCountsOnceAndTheNextStillStarts()
    {
        Level(2, 2, 345, 0, null);
        Boss_Enemy boss = Make<Boss_Enemy>("Boss", b =>
        {
            // The Boss_Enemy component is disabled, so the weak points run without the boss's own
            // behaviour; triggered is set by hand below.
            b.enabled = false;
            b.gameObject.AddComponent<SpriteRenderer>();
            b.canBeStrippedForDifficulty = false; b.indestructible = true;
            WeakPoints(b.transform, (-14, 14), (14, 14));
        });
        BossWeakPoint[] weakPoints = boss.GetComponentsInChildren<BossWeakPoint>();
        boss.triggered = true;

        Assert.True(Engine.RunUntil(() => weakPoints[0].GetComponent<Animator>().triggers.Contains("Appear"), 60 * 5));
        weakPoints[0].TargetIntroAnimComplete();
        // Two bullets with damage 10 each, on the same weak point in the same frame.
        for (int i = 0; i < 2; i++)
        {
            GameObject b = Make("Bullet", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(PlayerBulletDamage));
            b.tag = "PlayerBullet";
            b.layer = LayerMask.NameToLayer("PlayerBullets");
            b.GetComponent<PlayerBulletDamage>().damageValue = 10;
            b.transform.position = weakPoints[0].transform.position;
        }
        Engine.Frame();
        // The first weak point is down, but the guard stays up until the second one falls.
        Assert.False(weakPoints[0].GetComponent<BoxCollider2D>().enabled);
        Assert.True(boss.indestructible);

        Assert.True(Engine.RunUntil(() => weakPoints[1].GetComponent<Animator>().triggers.Contains("Appear"), 60 * 3));
        weakPoints[1].TargetIntroAnimComplete();
        Assert.True(Engine.RunUntil(() => !weakPoints[1].GetComponent<BoxCollider2D>().enabled || !Shoot(weakPoints[1]), 60 * 10));
        Assert.False(boss.indestructible);
    }
}
