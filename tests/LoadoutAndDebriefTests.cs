/*
 * Runs the loadout bay (group 1) and the debrief and shop (group 3) inside a test engine and
 * drives them with simulated keys. Persistent builds a progress object and the scene-wide objects
 * that outlive a spawn, with one of the two group prefabs placed in its game_Group list.
 * LoadoutGroup and DebriefGroup build the named children that the screens look up. Each test then
 * calls SpawnNewScene, waits for a game state, taps or holds keys, and checks texts, sprites and
 * the progress fields that were stored. Dispose puts back the static flags that these tests
 * change.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using Xunit;

/// <summary>The loadout bay (group 1) and the debrief and shop (group 3), each spawned by ConquestProgress.SpawnNewScene
/// as the tactical map and the level do, and driven by keys through Input_Manager.</summary>
public class LoadoutAndDebriefTests : EngineTest
{
    /// <summary>
    /// Kind prefixes of the shop strip's sprite names, in column order. DebriefGroup adds a fifth
    /// kind, "Extra", after these four.
    /// </summary>
    static readonly string[] ShopKinds = { "Perk", "Missile", "BBall", "Probe" };

    /// <summary>
    /// Static fields outlive the test instance, so the flags that a test or a spawned screen may
    /// change are set back before the base teardown runs.
    /// </summary>
    public override void Dispose()
    {
        ConquestProgress.useDragger = true;
        ConquestProgress.staticDPadSpawned = false;
        base.Dispose();
    }

    // ---- scene set-up ----

    static Sprite[] Sprites(int n) { return Enumerable.Range(0, n).Select(i => new Sprite { name = "Sprite " + i }).ToArray(); }

    /// <summary>
    /// Seven references to one template, one for each item index 0 to 6. Changing it changes every
    /// slot.
    /// </summary>
    static GameObject[] Seven(GameObject template) { return Enumerable.Repeat(template, 7).ToArray(); }

    /// <summary>
    /// Puts the new object under parent so a screen can reach it through its group or by name.
    /// </summary>
    static GameObject Child(GameObject parent, string name, params Type[] types) { return Make(name, parent.transform, types); }

    /// <summary>
    /// Returns go, so a position can be set inside a Child(...) call.
    /// </summary>
    static GameObject At(GameObject go, float x, float y) { go.transform.position = new Vector3(x, y, 0f); return go; }

    /// <summary>The inspector's text assets: field txtFile_X reads src/Data/X.txt.</summary>
    static void Texts(MonoBehaviour mb)
    {
        // Reflection over the public TextAsset fields. The name after the "txtFile_" prefix picks
        // the data file, so a field txtFile_Items would read Items.txt. A TextAsset field without
        // that prefix would get a wrong name or make Substring throw.
        foreach (var f in mb.GetType().GetFields().Where(f => f.FieldType == typeof(TextAsset)))
            f.SetValue(mb, Data(f.Name.Substring("txtFile_".Length) + ".txt"));
    }

    /// <summary>What outlives the screens: PROGRESS_PERMANENT (slot 0, a loadout, game_Group 0-3), the camera and screen
    /// markers, the transition, the fire button, the d-pad, the save notice and the load lines.</summary>
    static ConquestProgress Persistent(GameObject group1, GameObject group3, Action<ConquestProgress> fields)
    {
        // One child, "Border", serves as all four groups of the load lines.
        var loadLines = Make<LevelLoadLines>("LoadBorders", l =>
        {
            l.gameObject.AddComponent<AudioSource>();
            l.searchingGroup = l.headerGroup = l.bodyGroup = l.blackGroup = Child(l.gameObject, "Border", typeof(SpriteRenderer));
        });
        // The defaults run before fields(c), so the caller's settings win. game_Group is indexed
        // by SpawnNewScene: 0 is the map, 1 the loadout, 2 the level and 3 the debrief. The unused
        // screen stays null.
        ConquestProgress cp = MakeProgress(c =>
        {
            c.saveGameSlot = 0;
            c.loadBorders = loadLines.gameObject;
            c.game_Group = new[] { Engine.Prefab("Group_Map"), group1, Engine.Prefab("Group_Level"), group3 };
            c.w_Extras = new int[1];
            // Thirty flags, one for each idol slot that DebriefGroup builds.
            c.idolsDestroyed = new bool[30];
            c.planetName = "Planet name 1";
            fields(c);
        });
        MakeTransitioner();
        Make<FireButtonManager>("Fire Button", f =>
        {
            f.gameObject.AddComponent<Image>(); f.gameObject.AddComponent<ETCButton>();
            f.fireButton_Rim = Child(f.gameObject, "Rim", typeof(Image));
            f.fireButton_Overlay = Child(f.gameObject, "Overlay", typeof(Image));
            f.rimSprites = Sprites(9); f.overlaySprites = Sprites(4);
        });
        Make("FireButton_Text", typeof(Image));
        Make<Joystick_Toggler>("Static Joystick", j => { j.gameObject.AddComponent<Image>(); Child(j.gameObject, "Thumb", typeof(Image)); });
        Make("Text_LoadSave", typeof(Text));
        // These objects are marked to be kept, so they survive the group swaps that SpawnNewScene
        // makes between screens.
        foreach (string n in new[] { "Main Camera", "SE_BL", "Screen_BL", "SE_TR", "Screen_TR", "LoadBorders",
            "Fire Button", "Static Joystick", "FireButton_Text", "Text_LoadSave" }) Keep(GameObject.Find(n));
        return cp;
    }

    /// <summary>Group 1: the four columns, the highlight, the description texts, the preview ship under
    /// CameraMoveGroup (its camera mover only lends IsOffScreen here) with its item templates, and Weap_Selection
    /// with Input_Manager after it, so the ship has set up its items before the columns ask for them.</summary>
    static GameObject LoadoutGroup()
    {
        // The children are built before Weap_Selection is added further down, so its look-ups find
        // them.
        GameObject g = Engine.Prefab("Group_Loadout");
        GameObject cmg = Child(g, "CameraMoveGroup", typeof(CameraMover));
        // The mover is switched off so the preview ship stays where it was placed.
        cmg.GetComponent<CameraMover>().enabled = false;
        GameObject ship = At(Child(cmg, "Ship", typeof(SpriteRenderer), typeof(AudioSource), typeof(WeapSelect_PlayerShip), typeof(WeapScreen_AutoPilot)), 64, 96);
        ship.tag = "Player";
        foreach (string n in new[] { "ForwardMissileSpawnPoint", "MissileUpperSpawn", "MissileLowerSpawn" }) Child(ship, n, typeof(AudioSource));
        foreach (string n in new[] { "ShipCentre", "ForceDock_Forward" }) Child(ship, n);
        Child(ship, "ShipJet", typeof(SpriteRenderer));
        var ps = ship.GetComponent<WeapSelect_PlayerShip>();
        ps.theForceAttackPos_Forward = At(Child(ship, "ForceAttack_Forward"), 96, 96);
        // All seven perk and buddy-ball indices share one prototype, because only names and
        // sprites are checked.
        ps.perkProtos = Seven(Engine.Prefab("Perk", typeof(Perk_Base)));
        ps.buddyBallProtos = Seven(Engine.Prefab("BBall", typeof(BuddyBall_Base)));
        ps.buddyBallProto_Default = Engine.Prefab("BBallDefault", typeof(BuddyBall_Base));
        // One "Shot" prefab serves as the basic bullet and as the default missile.
        ps.basicBullet = ps.missileProto_Default = Engine.Prefab("Shot");
        // The upper and lower missile slots are one shared array.
        ps.missileUpper_Proto = ps.missileLower_Proto = Seven(ps.basicBullet);
        // Every probe prefab gets one frame and fires the shared basic bullet.
        GameObject Probe(string name)
        {
            GameObject p = Engine.Prefab(name, typeof(SpriteRenderer), typeof(AudioSource), typeof(BoxCollider2D), typeof(Sattelite_movement_V2), typeof(Probe_Base));
            p.GetComponent<Probe_Base>().probe_Frames = Sprites(1);
            p.GetComponent<Probe_Base>().standardBullet = ps.basicBullet;
            return p;
        }
        // The three probe levels share one array.
        ps.probeProtos_L1 = ps.probeProtos_L2 = ps.probeProtos_L3 = Seven(Probe("Probe"));
        ps.probeProto_Default = Probe("ProbeDefault");
        // DummyEnemyMover is placed at x 80 and TheForce_OffScreen at x -32, both at y 120.
        foreach (string n in new[] { "DummyEnemyMover", "TheForce_OffScreen" }) At(Child(g, n), n == "DummyEnemyMover" ? 80 : -32, 120);
        foreach (string n in new[] { "Ship_BlastBuild", "MiniBar" }) Child(g, n, typeof(SpriteRenderer));

        // Input_Manager is added before Weap_Selection. allowControl is set at once so the first
        // key press is read.
        var ws = Child(g, "Loadout", typeof(AudioSource), typeof(Input_Manager), typeof(Weap_Selection)).GetComponent<Weap_Selection>();
        ws.GetComponent<Input_Manager>().allowControl = true;
        Texts(ws);
        ws.txt_Col = new[] { Color.white, Color.green, Color.cyan, Color.yellow };
        ws.gradeSprites = Sprites(4);
        // Eight sprites per kind. The first test shows index 7 standing for the standard row after
        // the owned items.
        ws.pfab_Perks = Sprites(8); ws.pfab_Missiles = Sprites(8); ws.pfab_BBalls = Sprites(8); ws.pfab_Probes = Sprites(8);
        var slots = new GameObject[4][]; var grades = new GameObject[4][];
        string[] cols = { "Col_Perks", "Col_Missiles", "Col_BBalls", "Col_Probes" };
        // Columns sit 56 units apart: x 40, 96, 152 and 208. Each gets eight slots, eight grade
        // renderers and a highlight.
        for (int c = 0; c < 4; c++)
        {
            GameObject col = At(Child(g, cols[c]), 40 + 56 * c, 96);
            slots[c] = Enumerable.Range(0, 8).Select(i => Child(col, "Slot_" + i, typeof(SpriteRenderer))).ToArray();
            grades[c] = Enumerable.Range(0, 8).Select(i => Child(col, "Grade_" + i, typeof(SpriteRenderer))).ToArray();
            At(Child(g, "Col_Highlight_" + c, typeof(SpriteRenderer)), 40 + 56 * c, 96);
            Child(g, "Col_Highlight_Icon_" + c, typeof(SpriteRenderer));
        }
        ws.slots_Perks = slots[0]; ws.slots_Missiles = slots[1]; ws.slots_BBalls = slots[2]; ws.slots_Probes = slots[3];
        // The probe column's grade renderers go into probes_GradeOverlay, not into a …_Grades
        // field.
        ws.perks_Grades = grades[0]; ws.missiles_Grades = grades[1]; ws.bballs_Grades = grades[2]; ws.probes_GradeOverlay = grades[3];
        // The highlight starts over the first column, at x 40.
        ws.col_Highlight = At(Child(g, "Col_Highlight", typeof(SpriteRenderer)), 40, 96);
        ws.colHeaders = Enumerable.Range(0, 4).Select(i => Child(g, "Header_" + i, typeof(SpriteRenderer))).ToArray();
        ws.OV_LoadoutInfo = Child(g, "OV_LoadoutInfo");
        // The overlay starts hidden. The first test finds it shown once the screen reaches
        // LoadoutInfoActive.
        ws.OV_LoadoutInfo.SetActive(false);
        ws.touchHelpGroup = Child(g, "TouchHelp", typeof(SpriteRenderer));
        foreach (string n in new[] { "Text_ItemDescription_L1", "Text_ItemDescription_L2" }) Child(g, n, typeof(Text));
        return g;
    }

    /// <summary>Group 3: the bay with the ATC guy, the ship and the sucker; medal and idol slots that are the cursor's
    /// magnets; the shop strip PowerUpItems with Kind_item_grade sprites 64 units a column; the overlays and texts.</summary>
    static GameObject DebriefGroup()
    {
        GameObject g = Engine.Prefab("Group_Debrief");
        // allowControl is set at once so the debrief reads keys as soon as it runs.
        var d = Child(g, "Debrief", typeof(AudioSource), typeof(Input_Manager), typeof(Debrief)).GetComponent<Debrief>();
        d.GetComponent<Input_Manager>().allowControl = true;
        Texts(d);
        // Eighteen medal sprites match the eighteen medal slots below.
        d.medals = Sprites(18); d.idols = Sprites(10); d.planets = Sprites(11);
        d.newMedalSparkle = Engine.Prefab("Sparkle");
        d.steamPuff = Engine.Prefab("Steam", typeof(Animator), typeof(SteamParticle));
        d.sucked_Zog = Engine.Prefab("Zog", typeof(SpriteRenderer), typeof(Sucked_Zog));
        d.shade_Mid = Engine.Prefab("Shade", typeof(SpriteRenderer)); d.maxedOut = Engine.Prefab("Max", typeof(SpriteRenderer));
        d.gradeStars_2 = Engine.Prefab("Stars2", typeof(SpriteRenderer)); d.gradeStars_3 = Engine.Prefab("Stars3", typeof(SpriteRenderer));
        d.OV_NotificationBox = Child(g, "OV_NotificationBox", typeof(CanvasGroup));
        d.OV_ConquestNotification = Child(g, "OV_Conquest", typeof(CanvasGroup));
        d.OV_IdolDestroyed = Child(g, "OV_Idol", typeof(CanvasGroup));
        d.OV_MedalNotification = Child(g, "OV_Medal", typeof(CanvasGroup));
        d.buttons_NotificationBox = Child(g, "Buttons_NotificationBox", typeof(CanvasGroup));
        d.touchHelpGroup = Child(g, "TouchHelp", typeof(SpriteRenderer));

        // The ATC guy and the ship each get a start and an end marker. The ship goes from x -96 to
        // 128 at y 64.
        At(Child(g, "ATC_Guy", typeof(Animator)), 0, 40); At(Child(g, "Pos_ATCGuy_End"), 48, 40);
        GameObject ship = At(Child(g, "Ship"), -96, 64); At(Child(g, "Pos_Ship_End"), 128, 64);
        foreach (string n in new[] { "Jet", "FeetMask", "SmokeSpawn" }) Child(ship, n, typeof(SpriteRenderer));
        Child(At(Child(g, "ShopGroup"), 0, 224), "ShopZog", typeof(SpriteRenderer));
        Child(g, "Sucker", typeof(AudioSource)); At(Child(g, "ZogSpawn"), 160, 64);
        // The cursor's reference point, (32, 96), is where medal slot 0 sits.
        Child(g, "Cursor_Magnet", typeof(SpriteRenderer)); At(Child(g, "Cursor_RP"), 32, 96);
        GameObject medals = Child(g, "MedalSlots"), idolSlots = Child(g, "IdolSlots");
        // Idol slots are 16 units apart at y 72, and medal slots at the same x and y 96. For i = 1
        // the idol is at (48, 72) and the medal at (48, 96). So from the start point, Right
        // reaches medal 1 and Down then reaches idol 1, as the debrief test expects.
        for (int i = 0; i < 30; i++)
        {
            GameObject idol = At(Child(idolSlots, "" + i, typeof(SpriteRenderer)), 32 + 16 * i, 72);
            Child(idol, "Idol_" + i, typeof(SpriteRenderer));
            // The tag and the layer make the slot a target that the cursor snaps to.
            idol.tag = "Debrief_CursorMagnet"; idol.layer = LayerMask.NameToLayer("Debrief_Idols");
            // Only the first 18 indices get a medal slot. Idol slots run to 29.
            if (i >= 18) continue;
            GameObject medal = At(Child(medals, "" + i, typeof(SpriteRenderer)), 32 + 16 * i, 96);
            medal.tag = "Debrief_CursorMagnet"; medal.layer = LayerMask.NameToLayer("Debrief_Medals");
        }
        // The shop strip. Item t of kind k is column 7k + t, at x 128 + 64 × column, with grades 0
        // to 2 stacked 16 units apart from y 120. Missile_1_2 is column 8, at (640, 88). The
        // single "Extra" item is column 28.
        GameObject items = Child(g, "PowerUpItems");
        for (int k = 0; k < 5; k++)
            for (int t = 0; t < (k < 4 ? 7 : 1); t++)
                for (int s = 0; s < 3; s++)
                    At(Child(items, (k < 4 ? ShopKinds[k] : "Extra") + "_" + t + "_" + s, typeof(SpriteRenderer)), 128 + 64 * (7 * k + t), 120 - 16 * s);
        foreach (string n in new[] { "Buttons_Shop", "Buttons_Medals_Idols" }) Child(g, n, typeof(CanvasGroup));
        foreach (string n in new[] { "ConqueredPlanet", "AwardedMedal", "IdolDestroyed_Idol_0", "IdolDestroyed_Idol_1", "IdolDestroyed_Idol_2" }) Child(g, n, typeof(Image));
        // Each name gets a "Text_" prefix, which is what the tests' Text look-ups use.
        foreach (string n in new[] { "SummaryHeader", "SummaryDescription", "ZogsBanked", "ZogsAvailable", "ItemPrice", "InfoBox_Conquest_Name",
            "InfoBox_Conquest_Description", "InfoBox_IdolDestroyed_Name", "InfoBox_NewMedal_Name", "InfoBox_NewMedal_Description" })
            Child(g, "Text_" + n, typeof(Text));
        return g;
    }

    // ---- input and look-ups ----

    static void Tap(KeyCode key) { Hold(key, 0.05f); }

    /// <summary>
    /// A missing object makes this throw rather than return an empty text, because GameObject.Find
    /// returns null.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<Text>().text; }

    /// <summary>
    /// A spawned group is found by the "(Clone)" suffix that Instantiate adds to copies.
    /// </summary>
    static bool Spawned(string group) { return GameObject.Find(group + "(Clone)") != null; }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so hidden ones are not counted.
    /// </summary>
    static int Count(string name) { return Object.FindObjectsOfType<GameObject>().Count(g => g.name == name); }

    // ---- Loadout bay ----

    static ConquestProgress LoadoutProgress(Action<ConquestProgress> more = null)
    {
        // The loadout group is in slot 1 and the debrief slot is null.
        return Persistent(LoadoutGroup(), null, c =>
        {
            // Owned perks are index 1 at level 2 and index 3 at level 1.
            c.w_Perks = new[] { 0, 2, 0, 1, 0, 0, 0 };
            // Missile 2 is owned at level 3, but weap_Missile is 7, so no missile is chosen.
            c.w_Missiles = new[] { 0, 0, 3, 0, 0, 0, 0 };
            c.w_BBalls = new[] { 1, 0, 0, 0, 0, 0, 0 };
            c.w_Probes = new[] { 0, 0, 0, 0, 0, 2, 0 };
            // The saved choice is perk 3, no missile, buddy ball 0 and probe 5. Together with the
            // levels above, this is what the first test reads back on screen.
            c.weap_Perk = 3; c.weap_Missile = 7; c.weap_BBall = 0; c.weap_Probe = 5;
            c.game_Phase = ConquestProgress.GPhase.TacticalMap;
            // Applied last, so a test can overwrite any of the settings above.
            more?.Invoke(c);
        });
    }

    static Weap_Selection OpenLoadout(ConquestProgress cp, Weap_Selection.GState until)
    {
        cp.SpawnNewScene(1);
        Weap_Selection ws = null;
        // The lambda assigns ws on each poll, so the screen found when the condition holds is the
        // one returned. The wait fails the test if the state is not reached within RunUntil's
        // limit of 600.
        Assert.True(Engine.RunUntil(() => (ws = Object.FindObjectOfType<Weap_Selection>()) != null && ws.gameState == until, 600));
        return ws;
    }

    [Fact]
    public void LoadoutBayShowsOwnedItemsStoresTheChoiceLaunchesAndHoldingFireGoesBack()
    {
        ConquestProgress cp = LoadoutProgress();
        Weap_Selection ws = OpenLoadout(cp, Weap_Selection.GState.LoadoutInfoActive);
        Assert.True(ws.OV_LoadoutInfo.activeSelf);
        // A tap dismisses the info box and marks tutorial box 1 as shown.
        Tap(KeyCode.Space);
        Assert.True(Engine.RunUntil(() => ws.gameState == Weap_Selection.GState.WeaponSelection, 60));
        Assert.False(ws.OV_LoadoutInfo.activeSelf);
        Assert.True(cp.tutBoxesDisplayed[1]);

        // Owned perks 1 and 3, then the standard row; the column opens on the last choice, perk 3 (grade 1).
        Assert.Equal(new[] { ws.pfab_Perks[1], ws.pfab_Perks[3], ws.pfab_Perks[7] }, ws.slots_Perks.Take(3).Select(s => s.GetComponent<SpriteRenderer>().sprite));
        Assert.Equal(ws.gradeSprites[2], ws.perks_Grades[0].GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new[] { ws.pfab_Probes[5], ws.pfab_Probes[7] }, ws.slots_Probes.Take(2).Select(s => s.GetComponent<SpriteRenderer>().sprite));
        Assert.Equal("CYAN PERK 1", Text("Text_ItemDescription_L1"));
        // The column stands 40 units above the y 96 it was built at.
        Assert.Equal(136f, GameObject.Find("Col_Perks").transform.position.y);

        // From perk 3, Up moves to perk 1 ("YELLOW PERK 2"). Two Rights then pass the missile
        // column to reach the buddy balls.
        Tap(KeyCode.UpArrow);
        Engine.RunFor(0.4f);
        Assert.Equal("YELLOW PERK 2", Text("Text_ItemDescription_L1"));
        Assert.Equal("Yellow perk, grade 2.", Text("Text_ItemDescription_L2"));
        for (int i = 0; i < 2; i++) { Tap(KeyCode.RightArrow); Engine.RunFor(0.4f); }
        Assert.Equal("WHITE OUTRIDER 1", Text("Text_ItemDescription_L1"));
        // Down from owned buddy ball 0 moves to the standard row. The preview ship then shows the
        // default ball, enabled.
        Tap(KeyCode.DownArrow);
        Engine.RunFor(0.4f);
        Assert.Equal("BASIC OUTRIDER", Text("Text_ItemDescription_L1"));
        var ship = GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>();
        Assert.Equal("BBallDefault(Clone)", ship.buddyBall.name);
        Assert.True(ship.buddyBall.GetComponent<BuddyBall_Base>().BB_enabled);
        // In the probe column, selecting probe 5 gives the ship its force.
        Tap(KeyCode.RightArrow);
        Engine.RunFor(0.4f);
        Assert.Equal("RED PROBE 2", Text("Text_ItemDescription_L1"));
        Assert.True(ship.gotForce && ship.theForce.GetComponent<SpriteRenderer>().enabled);

        Tap(KeyCode.Space);
        Assert.True(Engine.RunUntil(() => Spawned("Group_Level"), 600));
        // Launching stores the choice. The standard buddy ball is saved as 7, and the unchosen
        // missile stays 7.
        Assert.Equal(new[] { 1, 7, 7, 5 }, new[] { cp.weap_Perk, cp.weap_Missile, cp.weap_BBall, cp.weap_Probe });
        Assert.Equal(ConquestProgress.GPhase.InGame, cp.game_Phase);

        // The next visit (from the map, as TacticalMap sets its phase) opens on the stored choice, the standard
        // outrider among them; holding fire goes back to the map with the new choice.
        cp.game_Phase = ConquestProgress.GPhase.TacticalMap;
        // Opens straight into WeaponSelection, because the info box was already marked as shown.
        OpenLoadout(cp, Weap_Selection.GState.WeaponSelection);
        Assert.Equal("YELLOW PERK 2", Text("Text_ItemDescription_L1"));
        Assert.Equal("BBallDefault(Clone)", GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().buddyBall.name);
        Tap(KeyCode.DownArrow);
        Engine.RunFor(0.4f);
        // A long hold goes back to the map instead of launching. Down first moves the perk choice
        // from 1 to 3, and that choice is stored.
        Hold(KeyCode.Space, 1.2f);
        Assert.True(Engine.RunUntil(() => Spawned("Group_Map"), 600));
        Assert.Equal(new[] { 3, 7, 7, 5 }, new[] { cp.weap_Perk, cp.weap_Missile, cp.weap_BBall, cp.weap_Probe });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EachFirePressTimesItsOwnHold()
    {
        // Each 0.6 s hold is shorter than the 1.2 s hold that goes back to the map, but together
        // they add up to it. If the timer carried over from the first press, the test would land
        // on the map instead of the level.
        ConquestProgress cp = LoadoutProgress();
        OpenLoadout(cp, Weap_Selection.GState.LoadoutInfoActive);
        Hold(KeyCode.Space, 0.6f);
        Engine.RunFor(0.5f);
        Hold(KeyCode.Space, 0.6f);
        Assert.True(Engine.RunUntil(() => Spawned("Group_Level") || Spawned("Group_Map"), 600));
        Assert.True(Spawned("Group_Level"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MailEventOneGrantsItemsOverAStoredLoadoutAndLeavingKeepsTheOldChoice()
    {
        // Mail event 1 starts from an empty inventory.
        ConquestProgress cp = LoadoutProgress(c =>
        {
            c.mailEvent = 1;
            c.w_Perks = new int[7]; c.w_Missiles = new int[7]; c.w_BBalls = new int[7]; c.w_Probes = new int[7];
        });
        OpenLoadout(cp, Weap_Selection.GState.LoadoutInfoActive);
        // Opening the bay saves the old, empty arrays and then grants exactly one item above index
        // 0 in each kind. Index 0 is not constrained.
        Assert.True(cp.w_Weapons_Stored);
        Assert.Equal(new int[7], cp.w_Perks_Stored);
        Assert.All(new[] { cp.w_Perks, cp.w_Missiles, cp.w_BBalls, cp.w_Probes }, w => Assert.Single(w.Skip(1), lev => lev > 0));
        Tap(KeyCode.Space);
        Engine.RunFor(1f);
        Tap(KeyCode.DownArrow);
        Engine.RunFor(0.4f);
        Hold(KeyCode.Space, 1.2f);
        Assert.True(Engine.RunUntil(() => Spawned("Group_Map"), 600));
        // Back on the map the saved choices are unchanged, including buddy ball 0, even though it
        // was never owned.
        Assert.Equal(new[] { 3, 7, 0, 5 }, new[] { cp.weap_Perk, cp.weap_Missile, cp.weap_BBall, cp.weap_Probe });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ASavedOutriderNoLongerOwnedOpensAndLaunchesOnTheStandardRowTheShipShows()
    {
        // Only buddy ball 2 is owned, while the saved choice is 4.
        ConquestProgress cp = LoadoutProgress(c => { c.w_BBalls = new[] { 0, 0, 2, 0, 0, 0, 0 }; c.weap_BBall = 4; });
        OpenLoadout(cp, Weap_Selection.GState.LoadoutInfoActive);
        Tap(KeyCode.Space);
        Engine.RunFor(1f);
        // Two Rights land on the buddy-ball column. That column opens on the standard row because
        // ball 4 is not owned.
        for (int i = 0; i < 2; i++) { Tap(KeyCode.RightArrow); Engine.RunFor(0.4f); }
        Assert.Equal("BASIC OUTRIDER", Text("Text_ItemDescription_L1"));
        Assert.Equal("BBallDefault(Clone)", GameObject.Find("Ship").GetComponent<WeapSelect_PlayerShip>().buddyBall.name);
        Tap(KeyCode.Space);
        Assert.True(Engine.RunUntil(() => Spawned("Group_Level"), 600));
        // The standard row is stored as 7.
        Assert.Equal(7, cp.weap_BBall);
        Assert.Empty(Engine.Errors);
    }

    // ---- Debrief and shop ----

    static ConquestProgress DebriefProgress(Action<ConquestProgress> more)
    {
        // The debrief group is in slot 3 and the loadout slot is null.
        return Persistent(null, DebriefGroup(), c =>
        {
            c.w_Perks = new int[7];
            // Missile 1 is owned at level 2 and buddy ball 0 at level 3. The upgrade in the first
            // shop test works on that missile.
            c.w_Missiles = new[] { 0, 2, 0, 0, 0, 0, 0 };
            c.w_BBalls = new[] { 3, 0, 0, 0, 0, 0, 0 };
            c.w_Probes = new int[7];
            c.game_Phase = ConquestProgress.GPhase.InGame;
            more(c);
        });
    }

    [Fact]
    public void DebriefBanksZogsShowsTheNewsBuysAnItemUpgradesAnotherAndGoesBackToTheMap()
    {
        // Dispose sets this flag back to true.
        ConquestProgress.useDragger = false;
        ConquestProgress cp = DebriefProgress(c =>
        {
            // 400 zogs plus 30 banked tokens gives the 430 checked after spawning.
            c.zogs = 400; c.tokensBanked = 30; c.planetToPlay = 1; c.planetGroupConquered = 0;
            for (int i = 0; i < 3; i++) c.idolsDestroyed[i] = true;
            c.new_Medals.AddRange(new[] { 4, 11 });
        });
        cp.SpawnNewScene(3);
        Engine.Run(2);
        var d = Object.FindObjectOfType<Debrief>();
        Assert.Equal(430, cp.zogs);
        // The banked total is also saved under the key for slot 0.
        Assert.Equal(430, PlayerPrefs.GetInt("zogs_0"));
        Assert.True(Engine.RunUntil(() => Text("Text_ZogsBanked") == "30 ZOGS BANKED", 1200));

        // The conquered planet, the idols of the group, then each new medal, each dismissed by fire.
        string[] shown = { "Text_InfoBox_Conquest_Name", "Text_InfoBox_IdolDestroyed_Name", "Text_InfoBox_NewMedal_Name", "Text_InfoBox_NewMedal_Name" };
        string[] expected = { "Planet name 1", "Rock Fields", "MEDAL 4", "MEDAL 11" };
        // Each notice waits for fire. After the conquest and idol notices, the two new medals come
        // in list order.
        for (int i = 0; i < 4; i++)
        {
            Assert.True(Engine.RunUntil(() => d.gameState == Debrief.GState.NotificationsAwaitingFire, 600));
            Assert.Equal(expected[i], Text(shown[i]));
            Tap(KeyCode.Space);
        }
        Assert.True(Engine.RunUntil(() => d.gameState == Debrief.GState.BrowseMedals, 600));
        // Shown medals are marked as earned, and the list of new medals is emptied.
        Assert.True(cp.medalsEarned[4] && cp.medalsEarned[11]);
        Assert.Empty(cp.new_Medals);

        // The cursor snaps to the nearest medal or idol and shows its text.
        Tap(KeyCode.RightArrow);
        // The cursor jumps from the reference point to the nearest medal slot, 16 units right.
        Assert.Equal("MEDAL 1", Text("Text_SummaryHeader"));
        Engine.RunFor(0.2f);
        Tap(KeyCode.DownArrow);
        Assert.Equal("IDOL 1", Text("Text_SummaryHeader"));
        // The cursor takes the idol slot's exact position.
        Assert.Equal(GameObject.Find("IdolSlots").transform.Find("1").position, GameObject.Find("Cursor_Magnet").transform.position);

        Tap(KeyCode.Space);
        Assert.True(Engine.RunUntil(() => d.gameState == Debrief.GState.Shopping, 600));
        Assert.Equal("BUY WHITE PERK 1", Text("Text_SummaryHeader"));
        // Buying perk 0 at grade 1 costs 100 here: 430 − 100 = 330. The screen stays in Shopping
        // afterwards.
        Tap(KeyCode.Space);
        Assert.True(Engine.RunUntil(() => d.gameState == Debrief.GState.Shopping, 60));
        Assert.Equal(330, cp.zogs);
        Assert.Equal(1, cp.w_Perks[0]);

        // At most 12 steps right, stopping at column 8, which is kind 1 (missiles), item 1.
        for (int i = 0; i < 12 && d.onCol != 8; i++)
        {
            Tap(KeyCode.RightArrow);
            Engine.RunFor(0.3f);
        }
        Assert.Equal(8, d.onCol);
        Assert.Equal("UPGRADE YELLOW MISSILE 3", Text("Text_SummaryHeader"));
        // The upgrade from level 2 to level 3 costs 300, leaving 330 − 300 = 30 zogs.
        Assert.Equal("300", Text("Text_ItemPrice"));
        Tap(KeyCode.Space);
        Engine.RunFor(0.3f);
        Assert.Equal(30, cp.zogs);
        Assert.Equal("30", Text("Text_ZogsAvailable"));
        Assert.Equal(3, cp.w_Missiles[1]);
        // After the upgrade, grade 2 of Missile_1 shows one stars object and one maxed-out marker.
        Assert.Equal(1, Count("Missile_1_2_stars"));
        Assert.Equal(1, Count("Missile_1_2_maxout"));

        Hold(KeyCode.Space, 1.2f);
        Assert.True(Engine.RunUntil(() => Spawned("Group_Map"), 600));
        // The shop column is saved for the next visit.
        Assert.Equal(8, cp.onShopColumn);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ShopFromTheBaseOpensAtOnceAndRefusesAnItemTooDear()
    {
        // The flag is set here, and the debrief clears it as soon as it opens.
        ConquestProgress cp = DebriefProgress(c => { c.zogs = 50; c.accessDebriefFromBase = true; });
        cp.SpawnNewScene(3);
        Engine.Run(2);
        var d = Object.FindObjectOfType<Debrief>();
        Assert.Equal(Debrief.GState.Shopping, d.gameState);
        Assert.False(cp.accessDebriefFromBase);
        Assert.Equal("50", Text("Text_ZogsAvailable"));
        Engine.RunFor(1f);
        // After waiting a second, fire tries to buy white perk 1. It costs 100 and only 50 zogs
        // are held, so nothing changes.
        Tap(KeyCode.Space);
        Engine.RunFor(0.5f);
        Assert.Equal(50, cp.zogs);
        Assert.Equal(0, cp.w_Perks[0]);
        Assert.Equal("BUY WHITE PERK 1", Text("Text_SummaryHeader"));
        Assert.Empty(Engine.Errors);
    }
}
