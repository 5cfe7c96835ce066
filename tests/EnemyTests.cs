/*
 * Exercises the game's enemy components inside a simulated engine loop, checking that enemies
 * trigger, move, fire and die as expected. Each test first calls Level to build the shared
 * progress object and a scrolling camera group that carries the ship. It then builds enemies
 * through Enemy, whose inspector fields are set before they wake, drives frames with Engine.Frame,
 * Run, RunFor or RunUntil, and asserts on positions, sprites, scene counts and the kill counter.
 * Helpers create sprites, prefab-like prototypes and player shots. Every test ends by requiring
 * Engine.Errors to be empty.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : EngineTest
{
    /// <summary>The level camera group scrolling right, as CameraMover's step scroll moves it.</summary>
    class Scroller : MonoBehaviour
    {
        /// <summary>
        /// Units per second along +x; zero leaves the group still, which is the default Level uses.
        /// </summary>
        public float speed;
        /// <summary>
        /// Scaling by Time.deltaTime makes the group's position depend on simulated time rather
        /// than frame count, so at speed 60 the group moves 60 units each second.
        /// </summary>
        void Update() { transform.position += Vector3.right * speed * Time.deltaTime; }
    }

    /// <summary>
    /// Builds a 16×16 sprite with no texture; the name is what makes sprites tell apart in
    /// assertions and in Frames.
    /// </summary>
    static Sprite Spr(string name)
    {
        Sprite s = Sprite.Create(null, new Rect(0, 0, 16, 16), new Vector2(0f, 0f), 1f);
        s.name = name;
        return s;
    }

    /// <summary>
    /// Returns n separate sprites named F0 to F(n-1), so an assertion on an index such as frame 7
    /// can only match that one sprite.
    /// </summary>
    static Sprite[] Frames(int n) { return Enumerable.Range(0, n).Select(i => Spr("F" + i)).ToArray(); }

    /// <summary>PROGRESS_PERMANENT, "CameraMoveGroup" (its CameraMover only answers IsOffScreen) carrying the camera,
    /// the screen markers and "Ship" at (40, 96), scrolling at the given speed.</summary>
    static Scroller Level(int difficulty, float scroll = 0f, bool smooth = false)
    {
        // smoothMode is static and outlives a test, so each level sets it explicitly rather than
        // inheriting the previous test's value.
        ConquestProgress.smoothMode = smooth;
        // Pins the global movement multiplier at 1, so the distances asserted in the tests are
        // unscaled.
        Global_Vars.objectMoveModifier = 1f;
        MakeProgress(cp => cp.difficultyModifier = difficulty);
        // The mover is disabled, so the Scroller added below is the only thing that moves the
        // group.
        CameraMover mover = Make<CameraMover>("CameraMoveGroup", c => { c.enabled = false; c.scrollSpeed = 60f; });
        // Group centre at x 128; with speed 60 it reaches x 200 after 1.2 s, which is the example
        // the first test relies on.
        mover.transform.position = new Vector3(128f, 96f, 0f);
        // Parenting the camera and both screen markers makes them travel with the group, so the
        // on-screen test follows the scroll.
        foreach (string n in new[] { "Main Camera", "Screen_BL", "Screen_TR" }) GameObject.Find(n).transform.parent = mover.transform;
        // The ship sits 88 units left of the group centre, at world x 40 when the group is at 128;
        // enemy shots and homers aim at it.
        Make("Ship", mover.transform).transform.localPosition = new Vector3(-88f, 0f, 0f);
        Scroller s = mover.gameObject.AddComponent<Scroller>();
        s.speed = scroll;
        return s;
    }

    /// <summary>An enemy as a level section holds it: sprite, box collider, inspector fields set before it wakes.</summary>
    static T Enemy<T>(string name, float x, float y, Action<T> fields) where T : Component
    {
        return Make<T>(name, e =>
        {
            e.gameObject.AddComponent<SpriteRenderer>().sprite = Spr(name);
            e.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(16f, 16f);
            e.transform.position = new Vector3(x, y, 0f);
            fields(e);
        });
    }

    /// <summary>
    /// Only prototypes that have a SpriteRenderer receive a sprite; a bare prototype such as "Boom"
    /// is left without one.
    /// </summary>
    static GameObject Proto(string name, params Type[] components)
    {
        GameObject p = Engine.Prefab(name, components);
        if (p.GetComponent<SpriteRenderer>()) p.GetComponent<SpriteRenderer>().sprite = Spr(name);
        return p;
    }

    /// <summary>A player shot (tag PlayerBullet, layer PlayerBullets, PlayerBulletDamage) placed on the target.</summary>
    static void Shoot(Vector3 at, int damage)
    {
        GameObject b = Make("PlayerShot", typeof(BoxCollider2D), typeof(Rigidbody2D));
        b.tag = "PlayerBullet";
        b.layer = LayerMask.NameToLayer("PlayerBullets");
        // Kinematic, so physics leaves the shot where it is placed and it overlaps the target on
        // the next physics step.
        b.GetComponent<Rigidbody2D>().isKinematic = true;
        b.AddComponent<PlayerBulletDamage>().damageValue = damage;
        b.transform.position = at;
    }

    /// <summary>
    /// Reads the shared kill counter, which the tests expect to rise by one for each enemy
    /// destroyed.
    /// </summary>
    static int Kills() { return GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>().med13_killXFoes; }

    /// <summary>
    /// Counts only active objects whose name matches exactly, so clones have to be queried as
    /// "Name(Clone)".
    /// </summary>
    static int Count(string name) { return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == name); }

    [Fact]
    public void EnemiesTriggerMoveFireAndAreShotDownDroppingTheirPowerUp()
    {
        // Difficulty 3 and a scroll of 60 units per second.
        Scroller scroll = Level(3, 60f);
        GameObject explosion = Proto("Explosion", typeof(DestroyWithTimer));
        explosion.GetComponent<DestroyWithTimer>().deathTimer = 1f;
        Make("Frag", explosion.transform, typeof(Pixel_Frag));
        GameObject token = Proto("Token", typeof(PowerUp));
        GameObject bullet = Proto("EnemyShot", typeof(VectorBullet), typeof(BoxCollider2D));

        BasicEnemy drone = Enemy<BasicEnemy>("Drone", 300f, 120f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            e.health = 2;
            // Triggers when the camera reaches x 300 − 100 = 200, which takes 1.2 s at speed 60
            // from x 128.
            e.triggerDist = -100f;
            e.movementDelay = 0.2f;
            e.movePatternTable = new[] { BasicEnemy.MoveOpts.Left };
            e.animFrame = Frames(9);
            e.fireFrequency = 0.5f;
            e.gunPos = new[] { Make("Gun", e.transform) };
            e.bulletType = new[] { bullet };
            e.explosion = explosion;
            e.powerUp = token;
            e.powerUpDepositChance = 1;
        });
        Spline_Enemy turret = Enemy<Spline_Enemy>("Turret", 340f, 120f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            e.health = 2;
            // Triggers at x 340 − 120 = 220, a third of a second after the drone.
            e.triggerDist = -120f;
            e.doesAnimate = false;
            e.gunPos = new[] { Make("Gun", e.transform) };
            e.bulletType = new[] { bullet };
            e.explosion = explosion;
            e.powerUp = token;
            e.powerUpDepositChance = 1;
            WayPointSystem path = Make("WayPointSystem", e.transform).AddComponent<WayPointSystem>();
            path.waypoints = new[] { new Vector3(340f, 120f, 0f), new Vector3(280f, 120f, 0f), new Vector3(280f, 64f, 0f) }
                .Select((p, i) => { Transform w = Make("WP" + i, path.transform).transform; w.position = p; return w; }).ToArray();
            // The enemy and its path share one RealPos object; the assertions below expect the
            // turret's transform to follow the path, reaching x 280 and then dropping below y 100.
            path.realPos = e.realPos = Make("RealPos", path.transform);
            path.realPos.transform.position = e.transform.position;
        });
        // After one frame the untriggered drone is still hidden, and its collider is off, so it
        // cannot yet be hit.
        Engine.Frame();
        Assert.False(drone.GetComponent<SpriteRenderer>().enabled);
        Assert.False(drone.GetComponent<BoxCollider2D>().enabled);

        // The camera reaches x 200 after 1.2 s: the drone shows, enters the play area and walks left by its table.
        Assert.True(Engine.RunUntil(() => drone.stateIndex == BasicEnemy.StIndx.EnteredPlayArea, 120));
        Assert.True(drone.GetComponent<SpriteRenderer>().enabled && drone.GetComponent<BoxCollider2D>().enabled);
        Assert.False(turret.triggered);
        float x = drone.transform.position.x;
        // Waiting for the first shot also gives the drone time to walk left, which the next two
        // asserts check.
        Assert.True(Engine.RunUntil(() => Count("EnemyShot(Clone)") > 0, 60));
        Assert.True(drone.transform.position.x < x);
        Assert.Equal(drone.animFrame[7], drone.GetComponent<SpriteRenderer>().sprite);

        // Its shot is aimed at the ship and flies there.
        VectorBullet shot = UnityEngine.Object.FindObjectOfType<VectorBullet>();
        // One frame lets the bullet set its direction before it is compared with the normalised
        // vector towards the ship.
        Engine.Frame();
        Vector3 from = shot.realPos, aim = (GameObject.Find("Ship").transform.position - from).normalized;
        Assert.True(Vector3.Distance(aim, shot.bulletDirection) < 0.02f);
        Engine.Run(20);
        // After 20 more frames the bullet should lie within 2 units of a point 6 units along the
        // aim from where it started.
        Assert.True(Vector3.Distance(shot.realPos, from + aim * 6f) < 2f);

        // The turret triggers at x 220, fires and follows its path.
        Assert.True(Engine.RunUntil(() => turret.stateIndex == Spline_Enemy.StIndx.EnteredPlayArea, 60));
        // A bullet starting beyond x 330 can only have come from the turret, because the drone has
        // walked left of its start at x 300.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<VectorBullet>(), b => b.realPos.x > 330f);
        Assert.True(Engine.RunUntil(() => turret.transform.position.x == 280f, 120));
        Assert.True(Engine.RunUntil(() => turret.transform.position.y < 100f, 120));
        // Halting the scroll keeps both enemies on screen while they are shot at.
        scroll.speed = 0f;

        // Hits flash them and take the shot's damage; the last hit kills, explodes and drops the token.
        foreach (Component enemy in new Component[] { drone, turret })
        {
            // The two enemy types keep health in separate fields, so this lambda reads whichever
            // one applies.
            Func<int> health = () => enemy is BasicEnemy b ? b.health : ((Spline_Enemy)enemy).health;
            int before = health();
            Shoot(enemy.transform.position, 1);
            // Two frames: one for the physics contact and one for the hit to be handled.
            Engine.Frame();
            Engine.Frame();
            Assert.Equal(before - 1, health());
            // The hit flashes the sprite white and disables the collider, and the shot is
            // destroyed on contact, so one bullet deals damage only once.
            Assert.Equal(Color.white, enemy.GetComponent<SpriteRenderer>().color);
            Assert.False(enemy.GetComponent<BoxCollider2D>().enabled);
            Assert.Equal(0, Count("PlayerShot"));
            // About 0.15 s later the collider is back, so the enemy can be hit again.
            Engine.RunFor(0.15f);
            Assert.True(enemy.GetComponent<BoxCollider2D>().enabled);
            Vector3 at = enemy.transform.position;
            // After the first hit health is before − 1, so a shot dealing before damage is enough
            // to kill.
            Shoot(at, before);
            Engine.Run(3);
            // Unity's overloaded equality treats a destroyed component as null.
            Assert.True(enemy == null);
            // The token is expected to appear exactly where the enemy died, because the deposit
            // chance is 1.
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<PowerUp>(), t => t.transform.position == at);
        }
        Assert.Equal(2, Count("Token(Clone)"));
        Assert.Equal(2, Count("Explosion(Clone)"));
        // One Frag per explosion shows that each explosion clone carries the prototype's child.
        Assert.Equal(2, Count("Frag"));
        // Helper objects that the enemies create are expected to be removed along with them.
        Assert.Null(GameObject.Find("Drone_TargetPosition"));
        Assert.Null(GameObject.Find("WayPointSystem"));
        Assert.Equal(2, Kills());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DifficultyStripsEnemiesByTheRandomTableAndScalesTheRest()
    {
        Level(1);
        ConquestProgress cp = GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>();
        // Draws the nine values in advance, then resets the counter so the enemies made below get
        // the same sequence again.
        int[] draws = Enumerable.Range(0, 9).Select(_ => cp.GetValidUnusedRandomNumber(0, 10)).ToArray();
        cp.ResetRandCounter();

        // Spline enemies draw in Awake, basic enemies and homers in Start, each in the order made.
        var enemies = new Component[9];
        for (int i = 0; i < 3; i++)
            enemies[i] = Enemy<Spline_Enemy>("S" + i, 200f, 100f, e => { e.health = 10; e.triggerDist = 1000f; });
        for (int i = 3; i < 6; i++)
            enemies[i] = Enemy<BasicEnemy>("B" + i, 200f, 100f, e => { e.health = 10; e.triggerDist = 1000f; });
        for (int i = 6; i < 9; i++)
            enemies[i] = Enemy<HomingObject>("H" + i, 200f, 100f, e => e.triggerDist = 1000f);
        BasicEnemy kept = Enemy<BasicEnemy>("Kept", 200f, 100f, e => { e.canBeStrippedForDifficulty = false; e.triggerDist = 1000f; });
        // Two frames run both Awake and Start, so every enemy has made its draw.
        Engine.Run(2);

        // Difficulty 1 keeps an enemy when its draw is at most 3.
        Assert.Contains(draws, r => r > 3);
        Assert.Contains(draws, r => r <= 3);
        // Stripped enemies are destroyed, so each slot is null exactly when its draw exceeded 3.
        Assert.Equal(draws.Select(r => r <= 3), enemies.Select(e => e != null));
        Assert.True(kept != null);

        // Fire gaps shrink by (1 - 0.6) / 10 a step of difficulty + 1; health grows by 6 / 10 (basic, difficulty + 1)
        // or by (6 - 1) / 10 (spline, difficulty) a step.
        Assert.Equal(0.92f, kept.fireFrequency, 4);
        BasicEnemy basic = enemies.OfType<BasicEnemy>().First(e => e != null);
        // Basic health 10 grows by two steps of 0.6: 10 × (1 + 1.2) = 22.
        Assert.Equal(22, basic.health);
        // Made after the draw, and not strippable, so it is sure to exist whatever the table says.
        Spline_Enemy spline = Enemy<Spline_Enemy>("S", 200f, 100f, e => { e.canBeStrippedForDifficulty = false; e.health = 10; e.triggerDist = 1000f; e.followers = 1; e.animFrame = Frames(9); });
        // Spline health 10 grows by one step of 0.5: 10 × 1.5 = 15.
        Assert.Equal(15, spline.health);
        Assert.Equal(0.92f, spline.fireFrequency, 4);

        // A follower cloned from a triggered spline enemy keeps its scaled values, not scaled twice.
        spline.TriggerEnemy();
        Spline_Enemy follower = UnityEngine.Object.FindObjectsOfType<Spline_Enemy>().Single(e => e.isFollower);
        Assert.Equal(15, follower.health);
        Assert.Equal(0.92f, follower.fireFrequency, 4);
        Assert.False(spline.isFollower);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AsteroidsSplitIntoTheNeighbouringDirectionsWrappingRoundTheCompass()
    {
        Level(5);
        GameObject boom = Proto("Boom");
        // Builds an asteroid prototype of a given size with a single movement entry, to be filled
        // in by the split.
        Func<string, int, GameObject> rock = (name, size) =>
        {
            GameObject p = Proto(name, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Enemy_Asteroid));
            Enemy_Asteroid a = p.GetComponent<Enemy_Asteroid>();
            a.size = size; a.canBeStrippedForDifficulty = false; a.noAnimation = true; a.explosion = boom;
            a.movePatternTable = new BasicEnemy.MoveOpts[1];
            return p;
        };
        GameObject small = rock("Small", 3), mid = rock("Mid", 2);
        // A mid-sized fragment carries its own reference to the small prototype, so it can split
        // again.
        mid.GetComponent<Enemy_Asteroid>().frag_Small = small;
        Action<Enemy_Asteroid, int, int> setUp = (a, size, dir) =>
        {
            a.size = size; a.gen_Dir = dir; a.frag_Mid = mid; a.frag_Small = small; a.explosion = boom;
            a.canBeStrippedForDifficulty = false; a.noAnimation = true;
            // A move option's numeric value is used as its compass direction, 1 to 8.
            a.movePatternTable = new[] { (BasicEnemy.MoveOpts)dir };
        };
        Enemy_Asteroid big = Enemy<Enemy_Asteroid>("Big", 100f, 100f, a => setUp(a, 1, 1));
        Enemy_Asteroid midRock = Enemy<Enemy_Asteroid>("MidRock", 160f, 100f, a => setUp(a, 2, 8));
        // Four frames let both rocks wake and run before they are shot.
        Engine.Run(4);
        Shoot(big.transform.position, 1);
        Shoot(midRock.transform.position, 1);
        Engine.Run(2);

        Func<string, int[]> dirs = name => UnityEngine.Object.FindObjectsOfType<Enemy_Asteroid>()
            .Where(a => a.name == name).Select(a => (int)a.movePatternTable[0]).OrderBy(d => d).ToArray();
        // Direction 1 splits to its neighbours 2 and 8, wrapping past 1.
        Assert.Equal(new[] { 2, 8 }, dirs("Mid(Clone)"));
        Assert.Equal(new[] { 1, 7, 8 }, dirs("Small(Clone)"));
        // Two kills: the two rocks that were shot, not their fragments.
        Assert.Equal(2, Kills());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CircleBarrierBuildsItsRingWhenTriggeredAndBlowsUpOutwardFromItsWeakPoint()
    {
        Level(3);
        Sprite[] plain = Frames(10), weak = Frames(10);
        CircleBarrier ring = Enemy<CircleBarrier>("Ring", 140f, 170f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            e.noAnimation = true;
            e.circleSegProto = Proto("Seg", typeof(SpriteRenderer));
            e.circleWeakPointProto = Proto("Weak", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(CircleBarrierWeakPoint));
            e.circleSegDefaultSprite = plain;
            e.circleSegWeakpointSprite = weak;
            // Index 12 of the ring path is the weak point, and gap 3 leaves no segment at that
            // path point.
            e.weakPoint = 12;
            e.gaps = new[] { 3 };
            e.explosion = Proto("Boom");
        });
        Engine.Frame();
        Assert.False(ring.GetComponent<SpriteRenderer>().enabled);
        // The ring is expected to show after a few frames, which is when it builds its segments.
        Engine.Run(3);
        Assert.True(ring.GetComponent<SpriteRenderer>().enabled);

        // Segment i sits on path point 2i (two 8-unit steps apart) and wears that point's rotation sprite.
        Func<Transform[]> segs = () => UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == "Seg(Clone)" || t.name == "Weak(Clone)").ToArray();
        // 24 segments: 25 path points less the one gap.
        Assert.Equal(24, segs().Length);
        foreach (Transform t in segs())
        {
            int i = (int)Math.Round(t.position.z * 100f);
            Sprite[] set = i == 12 ? weak : plain;
            // The digit string is indexed by path point to give the expected sprite index, taken
            // from the weak set at point 12.
            Assert.Equal(set["8877444441122222336666998"[i] - '0'], t.GetComponent<SpriteRenderer>().sprite);
        }
        Transform second = segs().First(t => (int)Math.Round(t.position.z * 100f) == 1);
        // Point 1 lies 16 units right of the centre x 140, which is two 8-unit path steps.
        Assert.Equal(new Vector3(156f, 170f, 0.01f), second.position);

        Shoot(segs().First(t => t.name == "Weak(Clone)").position, 1);
        Engine.Run(2);
        Func<int[]> left = () => segs().Select(t => (int)Math.Round(t.position.z * 100f)).OrderBy(i => i).ToArray();
        // The shot destroys the weak point and its two neighbours, 11 to 13.
        Assert.Equal(Enumerable.Range(0, 25).Where(i => i != 3 && (i < 11 || i > 13)), left());
        Engine.RunFor(0.5f);
        // Half a second later the destruction has spread one step further out, to 10 to 14.
        Assert.Equal(Enumerable.Range(0, 25).Where(i => i != 3 && (i < 10 || i > 14)), left());
        Engine.RunFor(6f);
        Assert.Empty(left());
        Assert.True(ring == null);
        // One Boom per segment, 24 in all.
        Assert.Equal(24, Count("Boom(Clone)"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FiringFramesAndSequentialGunsPointAtTheGunThatFired()
    {
        Level(3);
        Sprite fire = Spr("Fire");
        Spline_Enemy turret = Enemy<Spline_Enemy>("Turret", 200f, 100f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            e.doesAnimate = false;
            e.firingFrame = fire;
            // With a frequency of 10 the first shot comes on the first frame, and no second shot
            // comes within the window checked here.
            e.fireFrequency = 10f;
            e.gunPos = new[] { Make("G0", e.transform), Make("G1", e.transform) };
            e.bulletType = new[] { Proto("Shot"), Proto("Shot") };
        });
        // The sprite Enemy assigned is read before any frame runs and is used as the idle frame.
        Sprite idle = turret.GetComponent<SpriteRenderer>().sprite;
        Engine.Frame();
        Assert.Equal(fire, turret.GetComponent<SpriteRenderer>().sprite);
        Engine.RunFor(0.15f);
        // About 0.15 s after firing, the firing frame reverts to the idle sprite.
        Assert.Equal(idle, turret.GetComponent<SpriteRenderer>().sprite);

        // The bullets are themselves basic enemies, so each clone can record which gun spawned it.
        GameObject link = Proto("Linked", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BasicEnemy));
        link.GetComponent<BasicEnemy>().canBeStrippedForDifficulty = false;
        link.GetComponent<BasicEnemy>().noAnimation = true;
        BasicEnemy gunner = Enemy<BasicEnemy>("Gunner", 150f, 100f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            e.noAnimation = true;
            e.fireSequential = true;
            e.fireFrequency = 0.2f;
            e.gunPos = new[] { Make("G0", e.transform), Make("G1", e.transform) };
            e.bulletType = new[] { link, link };
        });
        Assert.True(Engine.RunUntil(() => UnityEngine.Object.FindObjectsOfType<BasicEnemy>().Count(b => b.name == "Linked(Clone)") == 2, 120));
        // Comparing with gunPos shows that the sequential guns fired G0 and then G1, one bullet
        // each.
        Assert.Equal(gunner.gunPos, UnityEngine.Object.FindObjectsOfType<BasicEnemy>().Where(b => b.name == "Linked(Clone)").Select(b => b.spawnedFrom));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void HomersStepTheSameInSmoothModeAndCreeperVinesFreezeAtFullLength()
    {
        Level(3);
        Func<string, HomingObject> homer = name => Enemy<HomingObject>(name, 200f, 100f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            // Nine directional frames, as the homer needs.
            e.homerSprite = Frames(9);
        });
        HomingObject chunky = homer("Chunky");
        Engine.Frame();
        // Only the homer made after this line runs in smooth mode; the chunky one has already
        // woken.
        ConquestProgress.smoothMode = true;
        HomingObject smooth = homer("Smooth");
        Engine.Frame();
        Engine.RunFor(0.5f);
        // The smooth homer's guide point takes 1-unit steps at an eighth of the delay, never outrunning the chunky one.
        float chunkyRun = 200f - chunky.transform.position.x, smoothRun = 200f - GameObject.Find("Smooth RP").transform.position.x;
        // The chunky homer has moved 88 units left from x 200, which is exactly the ship's x of 40
        // here.
        Assert.Equal(88f, chunkyRun);
        Assert.InRange(smoothRun, 16f, chunkyRun);
        // The visible smooth homer trails its guide point by up to 3 units.
        Assert.InRange(200f - smooth.transform.position.x, smoothRun - 3f, smoothRun);

        ConquestProgress.smoothMode = false;
        GameObject bit = Proto("VineBit", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(BasicEnemy));
        bit.GetComponent<BasicEnemy>().canBeStrippedForDifficulty = false;
        bit.GetComponent<BasicEnemy>().noAnimation = true;
        Grassy_CreeperVine vine = Enemy<Grassy_CreeperVine>("Vine", 100f, 40f, e =>
        {
            e.canBeStrippedForDifficulty = false;
            e.vineLeftBehind = bit;
            // Two vine bits are left behind, at y 40 and 48, and the head stops at 56, 8 units
            // above the second.
            e.extendLength = 2;
            e.loopingSequence = Frames(3);
            e.endFrame = 2;
            e.movePatternTable = new[] { BasicEnemy.MoveOpts.Trigger, BasicEnemy.MoveOpts.x_1, BasicEnemy.MoveOpts.Up };
        });
        Engine.RunFor(1f);
        Assert.Equal(new[] { 40f, 48f }, UnityEngine.Object.FindObjectsOfType<BasicEnemy>().Where(b => b.name == "VineBit(Clone)").Select(b => b.transform.position.y).OrderBy(y => y));
        Assert.Equal(56f, vine.transform.position.y);
        // At full length the head freezes on frame endFrame of its loop.
        Assert.Equal(vine.loopingSequence[2], vine.GetComponent<SpriteRenderer>().sprite);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void FlipsTakeTheRootWithTheChildrenAndShieldNodesFaceTheNearestSector()
    {
        Level(1);
        GameObject flipper = Make("Flipper", typeof(SpriteRenderer));
        SpriteRenderer child = Make("Part", flipper.transform, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        FlipAnim flip = flipper.AddComponent<FlipAnim>();
        flip.allowXFlip = flip.allowYFlip = true;
        SpriteRenderer root = flipper.GetComponent<SpriteRenderer>();
        bool flipped = false;
        // Across 180 frames the root's flip state must be copied to the child on every frame, and
        // must change at least once.
        for (int i = 0; i < 180; i++)
        {
            Engine.Frame();
            Assert.Equal((child.flipX, child.flipY), (root.flipX, root.flipY));
            flipped |= root.flipX || root.flipY;
        }
        Assert.True(flipped);

        GameObject anchor = Make("Anchor");
        Orbiter_ShieldNode node = Enemy<Orbiter_ShieldNode>("Node", 100f, 100f, n =>
        {
            n.realPos = anchor;
            // 45 degrees per sector, so sprite index is angle / 45: 90 gives 2 and 360 wraps to 0.
            n.angleGap = 45;
            n.directionalSprites = Frames(9);
        });
        Engine.Frame();
        // 30 + 45 = 75 degrees is nearest the 90-degree sector, 305 + 45 = 350 the 0-degree one.
        anchor.transform.rotation = Quaternion.Euler(0f, 0f, 30f);
        // Triggering updates the sprite at once, with no frame needed.
        node.TriggerEnemy();
        Assert.Equal(node.directionalSprites[2], node.GetComponent<SpriteRenderer>().sprite);
        anchor.transform.rotation = Quaternion.Euler(0f, 0f, 305f);
        // The rotation change is picked up during the frames run here, without triggering again.
        Engine.RunFor(0.15f);
        Assert.Equal(node.directionalSprites[0], node.GetComponent<SpriteRenderer>().sprite);
        Assert.Empty(Engine.Errors);
    }
}
