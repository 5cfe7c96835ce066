/*
 * Sets up a minimal level around PlayerShip and tests its movement, shots, token bar, perks and
 * added weapons with simulated keys. MakeShip builds the progress object with a loadout, the fire
 * button, a camera group that stays still, a power-bar prefab and an inactive ship with its anchor
 * children. It fills in prefabs and activates the ship only at the end, then waits until the ship
 * has control. Part, Shot, Orb and Missile build prefabs by filling their public fields through
 * reflection. The class constructor sets static play flags, and Dispose puts back the values
 * recorded before.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The player ship in a minimal level and the weapons it adds (missiles, buddy balls, probes).</summary>
public class ShipTests : EngineTest
{
    /// <summary>
    /// Field initializers run before the constructor body, so these hold the flags as they were
    /// before the constructor changes them.
    /// </summary>
    readonly bool dragger = ConquestProgress.useDragger, smooth = ConquestProgress.smoothMode;

    // The keyboard plays (the dragger setting off), in smooth mode unless a test says otherwise.
    public ShipTests() { ConquestProgress.useDragger = false; ConquestProgress.smoothMode = true; }

    /// <summary>
    /// The flags are static, so they are set back before the next test runs.
    /// </summary>
    public override void Dispose()
    {
        ConquestProgress.useDragger = dragger;
        ConquestProgress.smoothMode = smooth;
        base.Dispose();
    }

    // ---- the ship as a level holds it, and its prefabs ----

    static GameObject Asset(string name, string layer, params Type[] components)
    {
        GameObject p = Engine.Prefab(name, components);
        // A null layer leaves the object on its default layer.
        if (layer != null) p.layer = LayerMask.NameToLayer(layer);
        return p;
    }

    /// <summary>What a hit by this object does to an enemy.</summary>
    static GameObject Damage(GameObject shot, int value)
    {
        // Reuses an existing damage component, as orbs and missiles may already carry one from an
        // earlier call.
        shot.tag = "PlayerBullet";
        (shot.GetComponent<PlayerBulletDamage>() ?? shot.AddComponent<PlayerBulletDamage>()).damageValue = value;
        return shot;
    }

    /// <summary>A weapon part with its shot, sprite and colour fields filled as its prefab holds them.</summary>
    static GameObject Part(string name, string layer, Type type, GameObject shot, params Type[] more)
    {
        // Every prefab part gets a sprite, a box collider and an audio source, plus any extra
        // types.
        GameObject p = Asset(name, layer, new[] { type, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(AudioSource) }.Concat(more).ToArray());
        Component c = p.GetComponent(type);
        // Each GameObject[] field except shipTrail gets four references to shot, and each
        // GameObject field with "bullet" in its name gets shot. Sprite[] fields get 16 empty
        // entries and Color[] fields get 3 default colours. A GameObject[] field named with
        // "bullet" takes the array branch. shipTrail is left for the cyan manager to fill.
        foreach (var f in type.GetFields())
            if (f.FieldType == typeof(GameObject[]) && f.Name != "shipTrail") f.SetValue(c, new[] { shot, shot, shot, shot });
            else if (f.FieldType == typeof(GameObject) && f.Name.ToLower().Contains("bullet")) f.SetValue(c, shot);
            else if (f.FieldType == typeof(Sprite[])) f.SetValue(c, new Sprite[16]);
            else if (f.FieldType == typeof(Color[])) f.SetValue(c, new Color[3]);
        return p;
    }

    /// <summary>A player shot moving right on the 8-unit grid.</summary>
    static GameObject Shot(string name, int damage, Type type = null)
    {
        // The type given must be BulletTest or derive from it, because the direction is set
        // through GetComponent<BulletTest>.
        GameObject b = Part(name, "PlayerBullets", type ?? typeof(BulletTest), null);
        b.GetComponent<BulletTest>().movementDirection = new Vector2(1, 0);
        return Damage(b, damage);
    }

    /// <summary>
    /// Orbs sit on the player's layer and move with Sattelite_movement_V2.
    /// </summary>
    static GameObject Orb(string name, Type type, GameObject shot) { return Part(name, "PlayerGroup", type, shot, typeof(Sattelite_movement_V2)); }

    static GameObject Missile(Type type, int damage)
    {
        // The type must derive from P_Missile_Base. The missile moves only right, eight units a
        // step.
        GameObject m = Damage(Part("Missile", "PlayerMissiles", type, null), damage);
        Make("Jet", m.transform, typeof(SpriteRenderer));
        m.GetComponent<P_Missile_Base>().movePatternTable = new[] { P_Missile_Base.MoveOpts.Right };
        m.GetComponent<P_Missile_Base>().movementMultiplier = 8;
        return m;
    }

    /// <summary>A still enemy of the level, hit by what touches it or crosses it.</summary>
    static BasicEnemy Enemy(float x, float y, float height = 80)
    {
        // A target that never moves, animates, fires or dies: its health of one billion absorbs
        // every test's hits. The collider is 16 wide and height tall, centred on (x, y).
        return Make<BasicEnemy>("Enemy", e =>
        {
            e.tag = "Enemy";
            e.gameObject.layer = LayerMask.NameToLayer("Enemies");
            e.transform.position = new Vector3(x, y, 0);
            e.gameObject.AddComponent<SpriteRenderer>();
            e.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(16, height);
            e.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
            e.canBeStrippedForDifficulty = false;
            e.childSoNoMovement = e.noAnimation = true;
            e.fireFrequency = 0;
            e.health = 1000000000;
        });
    }

    /// <summary>An object on one of the layers that hurt the ship, put on it.</summary>
    static void Hazard(Vector3 at, string layer)
    {
        GameObject h = Make("Hazard", typeof(BoxCollider2D));
        h.layer = LayerMask.NameToLayer(layer);
        h.transform.position = at;
        // The hazard stays for three frames so the ship can touch it. Destroy takes effect at the
        // end of a frame, so one more frame passes before returning.
        Engine.Run(3);
        UnityEngine.Object.Destroy(h);
        Engine.Run(1);
    }

    /// <summary>The level objects the ship finds, PROGRESS_PERMANENT with the loadout (weapon index per kind,
    /// 7 for none, and its level) and "Ship" under CameraMoveGroup with its children and prefabs; runs until the
    /// ship has flown in and has control.</summary>
    PlayerShip MakeShip(int[] weap, int[] level, Action<PlayerShip> prefabs, int extras = 0)
    {
        // A kind whose index is 7 gets no owned level. Weap {7, 0, 7, 7} with level {0, 1, 0, 0}
        // owns only missile 0, at level 1.
        MakeProgress(cp =>
        {
            cp.game_Phase = ConquestProgress.GPhase.InGame;
            cp.weap_Perk = weap[0]; cp.weap_Missile = weap[1]; cp.weap_BBall = weap[2]; cp.weap_Probe = weap[3];
            cp.w_Perks = new int[7]; cp.w_Missiles = new int[7]; cp.w_BBalls = new int[7]; cp.w_Probes = new int[7];
            cp.w_Extras = new[] { extras, 0, 0, 0 };
            int[][] owned = { cp.w_Perks, cp.w_Missiles, cp.w_BBalls, cp.w_Probes };
            for (int k = 0; k < 4; k++) if (weap[k] < 7) owned[k][weap[k]] = level[k];
        });
        Make<FireButtonManager>("Fire Button", f =>
        {
            f.gameObject.AddComponent<Image>();
            f.gameObject.AddComponent<ETCButton>();
            f.fireButton_Rim = Make("Rim", typeof(Image));
            f.fireButton_Overlay = Make("Overlay", typeof(Image));
            f.rimSprites = new Sprite[9];
        });
        Make("MiniBar", typeof(SpriteRenderer));
        Make("ScreenOverlay", typeof(SpriteRenderer));
        Make("LevelBuilder", typeof(AudioSource));
        // The ship flies in towards this point. The first ship test checks it arrives at (64, 96).
        Make("ShipStartPos").transform.position = new Vector3(64, 96, 0);
        // The camera group stands still: its scroll is the level's part.
        GameObject group = Make<CameraMover>("CameraMoveGroup", c => c.enabled = false).gameObject;
        // The off-screen markers sit at local −160, which is world x −32.
        group.transform.position = new Vector3(128, 96, 0);
        foreach (string n in new[] { "TheForce_OffScreen", "BuddyBallPosition_OffScreen" })
            Make(n, group.transform).transform.localPosition = new Vector3(-160, 0, 0);

        // The power bar is a prefab with one flash and one bar renderer for each of the four
        // kinds.
        GameObject bar = Asset("PowerBar", null);
        foreach (string n in new[] { "PowBarFlash_SP", "PowBarFlash_MI", "PowBarFlash_BU", "PowBarFlash_PR", "PowerBar_Speed", "PowerBar_Missile", "PowerBar_Buddy", "PowerBar_Probe" })
            Make(n, bar.transform, typeof(SpriteRenderer));
        Make("PowBarStart", bar.transform, typeof(AudioSource));

        var ship = new GameObject("Ship");
        // The ship is built while inactive, so its components' Awake is held back until the
        // children and fields below are set.
        ship.SetActive(false);
        ship.tag = "Player";
        ship.transform.SetParent(group.transform, false);
        // The ship starts at world (16, 96), left of its start position.
        ship.transform.localPosition = new Vector3(-112, 0, 0);
        ship.AddComponent<SpriteRenderer>();
        ship.AddComponent<AudioSource>();
        ship.AddComponent<BoxCollider2D>().size = new Vector2(16, 8);
        ship.AddComponent<Rigidbody2D>().isKinematic = true;
        ship.AddComponent<Input_Manager>();
        // Anchor points are given as local offsets from the ship's centre. Each carries an
        // AudioSource.
        foreach (var (n, x, y) in new[] { ("ForwardMissileSpawnPoint", 16, 0), ("MissileUpperSpawn", 0, 8), ("MissileLowerSpawn", 0, -8), ("ShipCentre", 0, 0),
            ("ForceAttack_Forward", 48, 0), ("ForceAttack_Rear", -48, 0), ("ForceDock_Forward", 16, 0), ("ForceDock_Rear", -16, 0),
            ("FlankPos_A", 0, 24), ("FlankPos_B", 0, -24), ("FlankPos_A1", 0, 24), ("FlankPos_A2", 0, -24), ("FlankPos_B1", 8, 32), ("FlankPos_B2", 8, -32), ("FlankPos_B3", -16, 0),
            ("BB_Pos_A1", 16, 24), ("BB_Pos_A2", 16, -24), ("BB_Pos_B1", 16, 32), ("BB_Pos_B2", 16, 0), ("BB_Pos_B3", 16, -32),
            ("BB_Pos_C1", 32, 36), ("BB_Pos_C2", 32, 12), ("BB_Pos_C3", 32, -12), ("BB_Pos_C4", 32, -36) })
            Make(n, ship.transform, typeof(AudioSource)).transform.localPosition = new Vector3(x, y, 0);
        Make("Ship_BlastBuild", ship.transform, typeof(SpriteRenderer));
        Make("ShipJet", ship.transform, typeof(SpriteRenderer), typeof(ShipJet)).GetComponent<ShipJet>().jetFrames = new Sprite[2];

        // Added after the anchors and the Input_Manager, while the object is still inactive.
        PlayerShip ps = ship.AddComponent<PlayerShip>();
        ps.movementDelay = 0.05f;
        ps.powerBarProto = bar;
        ps.powBarSegmentProto = Asset("Segment", null, typeof(SpriteRenderer));
        ps.powBarColorSprites = new Sprite[9];
        ps.miniBar_Sprite = new Sprite[5];
        ps.powUp_Perks = new Sprite[4];
        ps.jetFrame_Boost = ps.jetFrame_Default = new Sprite[2];
        ps.shipUpgrade_A = ps.shipUpgrade_B = ps.shipUpgrade_C = new Sprite[3];
        ps.basicBullet = Shot("Bullet", 0);
        ps.blastBullet = Shot("BlastBullet", 0, typeof(BlastBullet));
        ps.explosion = Asset("Explosion", null);
        ps.zog_Lost = Asset("ZogLost", null);
        ps.perkProtos = new GameObject[7];
        // The upper and lower slots are one array, so a missile set at an index by a test fires
        // from both spawns.
        ps.missileUpper_Proto = ps.missileLower_Proto = new GameObject[7];
        ps.buddyBallProtos = new GameObject[7];
        ps.probeProtos_L1 = new GameObject[7];
        ps.buddyBallProto_Default = Asset("BuddyBalls", null, typeof(BuddyBallManager_Default));
        ps.buddyBallProto_Default.GetComponent<BuddyBallManager_Default>().buddyBallProto = Orb("Orb", typeof(BuddyBall_Default), null);
        ps.missileProto_Default = Missile(typeof(P_Missile_Default), 0);
        ps.probeProto_Default = Part("Probe", "PlayerGroup", typeof(Probe_Base), null, typeof(Sattelite_movement_V2));
        // The test's prefabs are filled in before activation, so the ship's set-up sees them.
        prefabs(ps);
        ship.SetActive(true);
        // Fails the test if the ship never gets control within the frame limit.
        Assert.True(Engine.RunUntil(() => ship.GetComponent<Input_Manager>().allowControl, 600));
        return ps;
    }

    /// <summary>Holds fire until the bar's pointer has passed the given segment, then lets go.</summary>
    static void SelectOnBar(PlayerShip ship, int segment)
    {
        Input.SetKey(KeyCode.Space, true);
        // A segment counts as passed once it shows one of these colours.
        var lit = new[] { PlayerShip.PBarCol.Purple, PlayerShip.PBarCol.Yellow, PlayerShip.PBarCol.Cyan_Highlighted };
        // Fire is held until the segment lights up, then released. The frames after the release
        // let the purchase take effect.
        Assert.True(Engine.RunUntil(() => lit.Contains(ship.powBarColor[segment]), 300));
        Input.SetKey(KeyCode.Space, false);
        Engine.Run(2);
    }

    static void Collect(PlayerShip ship, int tokens)
    {
        for (int i = 0; i < tokens; i++)
        {
            // Each token appears on the ship and gets three frames to be picked up.
            Make("Token", typeof(PowerUp), typeof(BoxCollider2D)).transform.position = ship.transform.position;
            Engine.Run(3);
        }
    }

    static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

    // ---- Player ship and perks ----

    [Fact]
    public void ShipMovesFiresCollectsTokensBuysFromTheBarAndDiesWhenHit()
    {
        // Grid mode: the ship steps in fixed units instead of gliding.
        ConquestProgress.smoothMode = false;
        // Missile 0 at level 1 is loaded into slot 0 of the shared missile array.
        PlayerShip ship = MakeShip(new[] { 7, 0, 7, 7 }, new[] { 0, 1, 0, 0 }, ps => ps.missileLower_Proto[0] = Missile(typeof(P_Missile_White), 1));
        Assert.Equal(new Vector3(64, 96, 0), ship.transform.position);

        Hold(KeyCode.RightArrow, 0.5f);
        Engine.RunFor(0.5f);
        Vector3 moved = ship.transform.position;
        Engine.RunFor(0.5f);
        Assert.Equal(moved, ship.transform.position);
        // After the key is released the ship stops on an 8-unit grid line, and vertical movement
        // does not leak in.
        Assert.True(moved.x > 100 && moved.x % 8 == 0 && moved.y == 96);
        Hold(KeyCode.UpArrow, 3f);
        // Holding up for 3 s stops at y 184, the highest point the ship reaches.
        Assert.Equal(184, ship.transform.position.y);

        Hold(KeyCode.Space, 0.02f);
        Vector3 shot = GameObject.Find("Bullet(Clone)").transform.position;
        Engine.RunFor(0.2f);
        Assert.True(GameObject.Find("Bullet(Clone)").transform.position.x > shot.x);
        Assert.True(ship.firedShot);

        // Two tokens make the missile slot available. Buying it spends all the tokens.
        Collect(ship, 2);
        Assert.Equal(2, ship.tokensCollected);
        Assert.Equal(PlayerShip.PowState.Available_NotGot, ship.powerUpStatus[1]);
        SelectOnBar(ship, 17);
        Assert.True(ship.gotMissile_Lower);
        Assert.Equal(0, ship.tokensCollected);
        Assert.Equal(PlayerShip.PowState.Got, ship.powerUpStatus[1]);
        Engine.RunFor(0.2f);
        Hold(KeyCode.Space, 0.02f);
        Assert.NotNull(GameObject.Find("Missile(Clone)"));

        Hazard(ship.transform.position, "Enemies");
        // After the death, the level's music is silent and the ship's collider is off.
        Assert.Equal(0f, GameObject.Find("LevelBuilder").GetComponent<AudioSource>().volume);
        Assert.False(ship.GetComponent<BoxCollider2D>().enabled);
        Assert.NotNull(GameObject.Find("Explosion(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PowerBarHeadstartKeepsItsSlotsAndHoldingPastTheEndBuysTheLastSlotWithAllTokens()
    {
        // Perk 0 at level 3 is the power-bar headstart.
        PlayerShip ship = MakeShip(new[] { 0, 7, 7, 7 }, new[] { 3, 0, 0, 0 }, ps => ps.perkProtos[0] = Asset("Headstart", null, typeof(Perk_PowerBar)));
        Engine.RunFor(1.5f);
        // The headstart gives the first slot and makes the next three available, without any token
        // collected.
        Assert.Equal(new[] { PlayerShip.PowState.Got, PlayerShip.PowState.Available_NotGot, PlayerShip.PowState.Available_NotGot, PlayerShip.PowState.Available_NotGot }, ship.powerUpStatus.Take(4));
        Assert.Equal(PlayerShip.PBarCol.Green, ship.powBarColor[29]);

        // Fire is held for 3 s, past the end of the bar. That buys the last slot, turns slot 1
        // unavailable and clears every green segment.
        Input.SetKey(KeyCode.Space, true);
        Engine.RunFor(3f);
        Input.SetKey(KeyCode.Space, false);
        Engine.Run(2);
        Assert.True(ship.gotForce);
        Assert.Equal(PlayerShip.PowState.Unavailable_NotGot, ship.powerUpStatus[1]);
        Assert.DoesNotContain(PlayerShip.PBarCol.Green, ship.powBarColor);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShieldBoughtOnTheBarTakesOneHitThenTheShipDies()
    {
        // Perk 2 at level 1 is the shield. Its prefab carries a "Layer" child sprite.
        PlayerShip ship = MakeShip(new[] { 2, 7, 7, 7 }, new[] { 1, 0, 0, 0 }, ps =>
        {
            ps.perkProtos[2] = Part("Shield", null, typeof(Perk_Shield), null);
            Make("Layer", ps.perkProtos[2].transform, typeof(SpriteRenderer));
        });
        // In smooth mode the ship glides to its target on the grid.
        Hold(KeyCode.UpArrow, 0.3f);
        // The ship creates Ship_TargetPosition. Its y lies on the 8-unit grid, and the ship ends
        // up within 2 units of it.
        Engine.RunFor(1f);
        Vector3 target = GameObject.Find("Ship_TargetPosition").transform.position;
        Assert.True(target.y > 96 && target.y % 8 == 0);
        Assert.True(Vector3.Distance(target, ship.transform.position) <= 2);
        Collect(ship, 1);
        SelectOnBar(ship, 12);
        Assert.True(ship.shielded);
        // Buying the shield empties the first power-up function, which now reads "NULL".
        Assert.Equal("NULL", ship.powerUpFunctions[0]);

        // The first hit only removes the shield and leaves the ship briefly invulnerable. A second
        // hit right away leaves the collider on. After half a second a third hit kills the ship.
        Hazard(ship.transform.position, "EnemyBullet");
        Assert.False(ship.shielded);
        Assert.True(ship.invulnerable);
        Hazard(ship.transform.position, "EnemyBullet");
        Assert.True(ship.GetComponent<BoxCollider2D>().enabled);
        Engine.RunFor(0.5f);
        Hazard(ship.transform.position, "EnemyBullet");
        Assert.False(ship.GetComponent<BoxCollider2D>().enabled);
        Assert.Equal(0f, GameObject.Find("LevelBuilder").GetComponent<AudioSource>().volume);
        Assert.Empty(Engine.Errors);
    }

    // ---- Missiles, buddy balls, probes ----

    [Fact]
    public void MissileBuddyBallAtPlusAndProbeReachAnEnemyThroughTheShip()
    {
        // Each weapon hits with its own order of magnitude, so the health lost shows which reached the enemy.
        PlayerShip ship = MakeShip(new[] { 7, 0, 6, 0 }, new[] { 0, 1, 3, 1 }, ps =>
        {
            // Each weapon's damage sits in its own group of three digits: 1000000 for the missile,
            // 1000 for the orb shot and 1 for the probe shot. A loss of 2003004 means 2 missile
            // hits, 3 orb hits and 4 probe hits. The groups stay apart while each count stays
            // under 1000.
            ps.missileLower_Proto[0] = Missile(typeof(P_Missile_White), 1000000);
            ps.buddyBallProtos[6] = Asset("BlueBalls", null, typeof(BuddyBallManager_Blue));
            ps.buddyBallProtos[6].GetComponent<BuddyBallManager_Blue>().buddyBallProto = Orb("BlueOrb", typeof(BuddyBall_Blue), Shot("OrbShot", 1000));
            ps.probeProtos_L1[0] = Part("WhiteProbe", "PlayerGroup", typeof(Probe_Base), Shot("ProbeShot", 1), typeof(Sattelite_movement_V2));
        }, extras: 3);
        // The enemy at x 216 lies in the ship's line of fire.
        BasicEnemy enemy = Enemy(216, 96);
        Probe_Base probe = GameObject.Find("Probe").GetComponent<Probe_Base>();
        // The probe first leaves to fly free, more than 32 units ahead of the ship.
        Assert.True(Engine.RunUntil(() => probe.stateIndex == Probe_Base.StIndx.Free, 300));
        Assert.True(probe.transform.position.x > ship.transform.position.x + 32);

        // Selecting bar segment 29 calls the probe back. It docks and becomes a child of the ship.
        SelectOnBar(ship, 29);
        Assert.True(Engine.RunUntil(() => probe.stateIndex == Probe_Base.StIndx.Docked, 300));
        Engine.Run(2);
        Assert.Equal(1, ship.forceDocked);
        Assert.Equal(ship.transform, probe.transform.parent);

        int health = enemy.health;
        // Ten shots, 0.3 s apart.
        for (int i = 0; i < 10; i++)
        {
            Hold(KeyCode.Space, 0.02f);
            Engine.RunFor(0.3f);
        }
        int lost = health - enemy.health;
        Assert.True(lost / 1000000 > 0 && lost / 1000 % 1000 > 0 && lost % 1000 > 0, "health lost " + lost);
        Assert.Empty(Engine.Errors);
    }

    /// <summary>
    /// Arguments: the buddy-ball index, the manager and orb types, the number of orb target markers
    /// expected, and the shots fired by one press of fire.
    /// </summary>
    [Theory]
    [InlineData(6, typeof(BuddyBallManager_Blue), typeof(BuddyBall_Blue), 2, 4)]
    [InlineData(4, typeof(BuddyBallManager_Magenta), typeof(BuddyBall), 4, 4)]
    [InlineData(5, typeof(BuddyBallManager_Red), typeof(BuddyBall_Red), 3, 4)]
    [InlineData(0, typeof(BuddyBallManager_White), typeof(BuddyBall_White), 3, 3)]
    [InlineData(1, typeof(BuddyBallManager_Yellow), typeof(BuddyBall_Yellow), 3, 6)]
    public void BuddyBallsAtPlusFlyEachOrbInOnceAndFire(int colour, Type manager, Type orb, int orbs, int shots)
    {
        PlayerShip ship = MakeShip(new[] { 7, 7, colour, 7 }, new[] { 0, 0, 3, 0 }, ps =>
        {
            // The manager gets the same orb for each of these fields it has. GetField returns null
            // for a missing field, and ?. then skips the assignment.
            GameObject m = ps.buddyBallProtos[colour] = Part("Balls", null, manager, null);
            GameObject o = Orb("BallOrb", orb, Shot("OrbShot", 1, typeof(PBullet_Red_L3)));
            foreach (string f in new[] { "buddyBallProto", "buddyBallProto_B", "trailPrefab" })
                manager.GetField(f)?.SetValue(m.GetComponent(manager), o);
            if (manager == typeof(BuddyBallManager_Yellow)) m.GetComponent<BuddyBallManager_Yellow>().trailNum = 13;
            // Target-position children for the managers that place their orbs by them.
            foreach (var (n, x, y) in new[] { ("BB_TargetPos_A", 0, 32), ("BB_TargetPos_B", 0, -32), ("BB_TargetPos_A2", 28, 16), ("BB_TargetPos_B2", -28, 16), ("BB_TargetPos_C2", 0, -32) })
                Make(n, m.transform).transform.localPosition = new Vector3(x, y, 0);
        }, extras: 2);
        Engine.RunFor(1f);
        // Counted by name: one marker for each orb that flew in.
        Assert.Equal(orbs, Count("BallOrb(Clone)_TargetPosition"));
        Hold(KeyCode.Space, 0.02f);
        Assert.Equal(shots, Count("OrbShot(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MagentaLasersBetweenOrbsHitEnemiesAndClearEnemyBullets()
    {
        MakeShip(new[] { 7, 7, 4, 7 }, new[] { 0, 0, 3, 0 }, ps =>
        {
            GameObject m = ps.buddyBallProtos[4] = Part("Balls", null, typeof(BuddyBallManager_Magenta), null);
            // The orb carries damage itself, so the laser between orbs can hurt what it touches.
            m.GetComponent<BuddyBallManager_Magenta>().buddyBallProto = Damage(Orb("BallOrb", typeof(BuddyBall), null), 1);
        }, extras: 2);
        Engine.RunFor(1.5f);
        // A thin enemy, 8 units tall, is placed at x 200 after the orbs have formed.
        BasicEnemy enemy = Enemy(200, 96, 8);
        GameObject bullet = Make("EnemyShot", typeof(BoxCollider2D));
        bullet.GetComponent<BoxCollider2D>().size = new Vector2(24, 4);
        bullet.layer = LayerMask.NameToLayer("EnemyBullet");
        bullet.transform.position = new Vector3(96, 120, 0);
        // The bullet, 24 × 4 at (96, 120), gets five frames among the orbs. Then the enemy is
        // moved to (96, 96).
        Engine.Run(5);
        int health = enemy.health;
        enemy.transform.position = new Vector3(96, 96, 0);
        Engine.Run(2);
        Assert.True(enemy.health < health);
        // A destroyed object equals null through Unity's overloaded ==.
        Assert.True(bullet == null);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CyanChainAtPlusCarriesItsOrbsOnLinksFourNineAndFourteen()
    {
        MakeShip(new[] { 7, 7, 3, 7 }, new[] { 0, 0, 3, 0 }, ps =>
        {
            // The chain link prefab has "From" and "To" sprites, with nine direction sprites for
            // each of its three sets.
            GameObject link = Asset("Link", null, typeof(ChainBit));
            Make("From", link.transform, typeof(SpriteRenderer));
            Make("To", link.transform, typeof(SpriteRenderer));
            ChainBit cb = link.GetComponent<ChainBit>();
            cb.directionLinks_A = cb.directionLinks_B = cb.directionLinks_C = new Sprite[9];
            GameObject m = ps.buddyBallProtos[3] = Part("Balls", null, typeof(BuddyBallManager_Cyan), null);
            var cyan = m.GetComponent<BuddyBallManager_Cyan>();
            // Fifteen links follow the ship. Part left shipTrail empty, so the manager fills it.
            cyan.trailNum = 15;
            cyan.trailPrefab = link;
            cyan.buddyBallProto = cyan.buddyBallProto_B = Orb("CyanOrb", typeof(BuddyBall_Cyan), Shot("OrbShot", 1));
        }, extras: 2);
        // Moving up and then right spreads the trail, so the three checked links end up at
        // different points.
        Hold(KeyCode.UpArrow, 0.6f);
        Hold(KeyCode.RightArrow, 0.6f);
        GameObject[] trail = UnityEngine.Object.FindObjectOfType<BuddyBallManager_Cyan>().shipTrail;
        Vector3[] orbs = UnityEngine.Object.FindObjectsOfType<BuddyBall_Cyan>().Select(o => o.transform.localPosition).OrderBy(p => p.y).ToArray();
        // The orbs' local positions, sorted by y, must equal links 4, 9 and 14. Link 14 is offset
        // by (4, −4).
        Vector3[] links = new[] { trail[4].transform.localPosition, trail[9].transform.localPosition, trail[14].transform.localPosition + new Vector3(4, -4, 0) }.OrderBy(p => p.y).ToArray();
        Assert.Equal(3, links.Distinct().Count());
        Assert.Equal(links, orbs);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WhiteOrbFacingAFullTurnRoundWrapsToTheFirstDirection()
    {
        MakeShip(new[] { 7, 7, 0, 7 }, new[] { 0, 0, 1, 0 }, ps =>
        {
            GameObject m = ps.buddyBallProtos[0] = Part("Balls", null, typeof(BuddyBallManager_White), null);
            // A step of 0 leaves the manager at the set angle, 348.75°, which is 11.25° short of a
            // full turn.
            m.GetComponent<BuddyBallManager_White>().rotationStep = 0;
            m.transform.rotation = Quaternion.Euler(0, 0, 348.75f);
            GameObject o = Orb("BallOrb", typeof(BuddyBall_White), Shot("OrbShot", 1));
            // Eight separate sprite objects, so Assert.Same can tell which index is shown.
            o.GetComponent<BuddyBall_White>().dir_Sprites = Enumerable.Range(0, 8).Select(i => Sprite.Create(null, new Rect(), new Vector2(), 1f)).ToArray();
            m.GetComponent<BuddyBallManager_White>().buddyBallProto = o;
            Make("BB_TargetPos_A", m.transform);
        }, extras: 2);
        Engine.RunFor(0.5f);
        // The orb with offset 0 must show the first direction sprite, not step past the last one.
        BuddyBall_White orb = UnityEngine.Object.FindObjectsOfType<BuddyBall_White>().First(b => b.angleOffset == 0);
        Assert.Same(orb.dir_Sprites[0], orb.GetComponent<SpriteRenderer>().sprite);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void BlueMissileAtPlusSplitsIntoItsThreeMissilesEachTurnedAsItsPrefab()
    {
        PlayerShip ship = MakeShip(new[] { 7, 6, 7, 7 }, new[] { 0, 3, 0, 0 }, ps =>
        {
            // Missile 6 at level 3 is the plus version. Through the shared array it fires from
            // both the upper and the lower spawn.
            GameObject m = ps.missileLower_Proto[6] = Missile(typeof(P_Missile_Blue), 1);
            var blue = m.GetComponent<P_Missile_Blue>();
            blue.secondaryActionCounter = 4;
            blue.fireBlast = Asset("Blast", null);
            (blue.secMiss_UL, blue.secMiss_DL, blue.secMiss_L) = (Missile(typeof(P_Missile_Default), 1), Missile(typeof(P_Missile_Default), 1), Missile(typeof(P_Missile_Default), 1));
            // The three secondary missiles are separate objects. Upper-left is turned to 45°,
            // lower-left to −45° (stored as 315°), and the left one stays at 0°.
            blue.secMiss_UL.transform.rotation = Quaternion.Euler(0, 0, 45);
            blue.secMiss_DL.transform.rotation = Quaternion.Euler(0, 0, -45);
        }, extras: 1);
        Assert.True(ship.gotMissile_Plus);
        Hold(KeyCode.Space, 0.02f);
        Engine.RunFor(0.5f);
        float[] turns = UnityEngine.Object.FindObjectsOfType<P_Missile_Default>().Select(m => m.transform.rotation.eulerAngles.z).OrderBy(z => z).ToArray();
        // Two blue missiles each split into three, giving six default missiles with two at each
        // turn. Two blasts are left, and no blue missile remains.
        Assert.Equal(new[] { 0f, 0f, 45f, 45f, 315f, 315f }, turns.Select(z => (float)Math.Round(z)));
        Assert.Equal(2, Count("Blast(Clone)"));
        Assert.Empty(UnityEngine.Object.FindObjectsOfType<P_Missile_Blue>());
        Assert.Empty(Engine.Errors);
    }
}
