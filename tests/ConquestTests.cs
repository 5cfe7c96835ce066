using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class ConquestTests : EngineTest
{
    /// <summary>PROGRESS_PERMANENT as the scene holds it, with its seven-slot weapon arrays.</summary>
    static ConquestProgress Progress(Action<ConquestProgress> fields = null)
    {
        return MakeProgress(cp =>
        {
            // These arrays are set inside MakeProgress's field callback, before the object wakes,
            // and ahead of fields, so a test's own callback can still replace them.
            cp.w_Perks = new int[7]; cp.w_Missiles = new int[7]; cp.w_BBalls = new int[7]; cp.w_Probes = new int[7];
            fields?.Invoke(cp);
        });
    }

    static void Complete(ConquestProgress cp, int x, int y, int planetType)
    {
        // LogCompletedPlanet reads these three fields, so they must be set before the call.
        cp.planetCoords_X = x; cp.planetCoords_Y = y; cp.planetToPlay = planetType;
        cp.LogCompletedPlanet();
    }

    [Fact]
    public void ProgressGeneratesTheGalaxyLogsConquestsAwardsMedalsAndSpawnsTheNextGroup()
    {
        GameObject loadout = Engine.Prefab("Group_Loadout");
        Make("Ship", loadout.transform);
        ConquestProgress cp = Progress(c => c.game_Group = new[] { Engine.Prefab("Group_TacticalMap"), loadout });
        // The table is loaded from src/Data/RandomNumberTable.txt by MakeProgress.
        Assert.Equal(1000, cp.randNumTable.Length);
        // With the stub's fixed 1024-pixel screen this is 1024 / 32 = 32, checked to three decimal
        // places.
        Assert.Equal(Screen.width / 32f, ConquestProgress.screenDivision, 3);

        cp.GenerateMap();
        Assert.Equal(1, cp.conquestProgress[15, 15]);
        // Of the types 0 to 10, only 1, 7 and 10 count as discovered right after GenerateMap.
        Assert.Equal(new[] { 1, 7, 10 }, Enumerable.Range(0, 11).Where(t => cp.planetTypeDiscovered[t]));

        // The four corners, the six cells around the base, then twenty more; one planet of every type in the first ten.
        var cells = new List<(int, int)> { (0, 0), (30, 0), (0, 30), (30, 30), (15, 16), (16, 16), (14, 15), (16, 15), (15, 14), (16, 14) };
        cells.AddRange(Enumerable.Range(0, 20).Select(x => (x, 5)));
        var announced = new List<(int, int)>();
        var medals = new List<string>();
        for (int i = 0; i < cells.Count; i++)
        {
            int before = cp.newPlanetTypeNotification;
            // i % 10 + 1 gives the types 1 to 10 three times over, so the first ten cells hold one
            // planet of each type.
            Complete(cp, cells[i].Item1, cells[i].Item2, i % 10 + 1);
            // A pair is kept only when the notification changes, so each pair gives the completed
            // count at which a type was announced.
            if (cp.newPlanetTypeNotification != before) announced.Add((cp.numPlanetsCompleted, cp.newPlanetTypeNotification));
            medals.Add(string.Join(",", cp.new_Medals));
        }
        Assert.Equal(new[] { (3, 4), (5, 9), (8, 6), (12, 5), (18, 3), (24, 2), (30, 8) }, announced);
        Assert.All(Enumerable.Range(1, 10), t => Assert.True(cp.planetTypeDiscovered[t]));
        // Index 2 is the third completion, which queues no medal; by the fourth, medal 2 is
        // queued, and by the ninth the list is 2,10,14,8 and stays that way through the thirtieth.
        Assert.Equal(new[] { "", "2", "2", "2,10,14,8", "2,10,14,8" }, new[] { medals[2], medals[3], medals[8], medals[9], medals[29] });
        // (16,14), the tenth cell completed, ends with the value 2.
        Assert.Equal(2, cp.conquestProgress[16, 14]);

        Make("Planet_Grid");
        Make("LoadBorders").layer = LayerMask.NameToLayer("DONOTDELETE");
        // SpawnNewScene(1) clears the scene and brings in game_Group[1], the loadout group, whose
        // clone the test then finds together with its Ship child.
        cp.SpawnNewScene(1);
        // Only after this frame are the old objects gone and the new ones built.
        Engine.Frame();
        Assert.Null(GameObject.Find("Planet_Grid"));
        Assert.Null(GameObject.Find("SE_TR"));
        Assert.NotNull(GameObject.Find("LoadBorders"));
        // PROGRESS_PERMANENT survives because MakeProgress puts it on the DONOTDELETE layer, and
        // it keeps the same component.
        Assert.Same(cp, GameObject.Find("PROGRESS_PERMANENT").GetComponent<ConquestProgress>());
        Assert.NotNull(GameObject.Find("Group_Loadout(Clone)/Ship"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GalaxyOptionsAndHexNeighboursAtGridEdgesAndOddRows()
    {
        ConquestProgress cp = Progress(c => { c.galaxyOption = 1; c.weaponsOption = 1; c.movementOption = 1; });
        cp.GenerateMap();
        // With galaxyOption 1, every cell of the 31 by 31 grid is 1.
        Assert.All(cp.conquestProgress.Cast<int>(), v => Assert.Equal(1, v));
        Assert.All(cp.w_Perks.Concat(cp.w_Missiles).Concat(cp.w_BBalls).Concat(cp.w_Probes), w => Assert.Equal(3, w));
        Assert.False(ConquestProgress.smoothMode);

        cp.galaxyOption = 2; cp.weaponsOption = 2; cp.movementOption = 0;
        cp.GenerateMap();
        Assert.Equal(2, cp.conquestProgress[15, 15]);
        // With galaxyOption 2, the cells holding 2 are the completed planets plus the base cell at
        // (15,15).
        Assert.Equal(cp.numPlanetsCompleted + 1, cp.conquestProgress.Cast<int>().Count(v => v == 2));
        Assert.All(Enumerable.Range(1, 10), t => Assert.True(cp.planetTypeDiscovered[t]));
        Assert.All(cp.w_Perks.Concat(cp.w_Missiles).Concat(cp.w_BBalls).Concat(cp.w_Probes), w => Assert.InRange(w, 0, 3));
        Assert.True(ConquestProgress.smoothMode);

        cp.galaxyOption = 0;
        cp.GenerateMap();
        cp.LogConqueredAndUnlockNeighbours(0, 1);   // odd row on the left edge: shifted right
        cp.LogConqueredAndUnlockNeighbours(0, 0);   // even row corner; its neighbour (0,1) stays conquered
        cp.LogConqueredAndUnlockNeighbours(30, 30); // even row corner on the right
        var open = new List<string>();
        for (int x = 0; x < 31; x++)
            for (int y = 0; y < 31; y++)
                if (cp.conquestProgress[x, y] != 0) open.Add(x + "," + y + "=" + cp.conquestProgress[x, y]);
        // The expected list runs by x and then by y, the order of the two loops; 15,15=1 comes
        // from GenerateMap itself.
        Assert.Equal(new[] { "0,0=2", "0,1=2", "0,2=1", "1,0=1", "1,1=1", "1,2=1", "15,15=1", "29,29=1", "29,30=1", "30,29=1", "30,30=2" }, open);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MedalsQueueOnceAndTheGameTimerGivesMedalOnePastThreeHoursOfUnscaledTime()
    {
        ConquestProgress cp = Progress();
        cp.GenerateMap();
        cp.medalsEarned[7] = true;
        // Medal 7 is already earned and the second 3 is a repeat, so only the first AddNewMedal(3)
        // queues anything.
        cp.AddNewMedal(3); cp.AddNewMedal(3); cp.AddNewMedal(7);
        Assert.Equal(new[] { 3 }, cp.new_Medals);

        cp.gameTime = 10795;
        // timeScale 0 stops scaled time, so the timer can only go on counting if it uses unscaled
        // time.
        Time.timeScale = 0f;
        cp.StartGameTimer();
        // 10795 plus 4 seconds stays at or under 10800 (three hours), so no medal is queued yet.
        Engine.RunFor(4f);
        Assert.InRange(cp.gameTime, 10799, 10800);
        Assert.Equal(new[] { 3 }, cp.new_Medals);
        // Three more seconds take the timer past 10800, and medal 1 is queued after 3.
        Engine.RunFor(3f);
        Assert.True(cp.gameTime > 10801);
        Assert.Equal(new[] { 3, 1 }, cp.new_Medals);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RandomNumbersWalkTheTableFromTheSeedAndStoredWeaponsComeBack()
    {
        ConquestProgress cp = Progress(c => c.randSeed = 3);
        // Table entries from index 3 in steps of table[3] + 1 = 5: 4, 6, 6, 4.
        Assert.Equal(new[] { 4, 6, 6, 4 }, Enumerable.Range(0, 4).Select(_ => cp.GetValidUnusedRandomNumber(0, 10)));
        cp.randSeed = 995;
        // The counter is reset so that the next draws start again from the new seed.
        cp.ResetRandCounter();
        // Step 1 from 995: 0 2 0 8 7 | 2 9 1; below 1, the 2 skipped, 8 and up refused, and it wraps to the start.
        Assert.Equal(7, cp.GetValidUnusedRandomNumber(1, 8, new[] { 2 }));
        Assert.Equal(1, cp.GetValidUnusedRandomNumber(1, 8, new[] { 2 }));

        cp.w_Perks = new[] { 1, 0, 2, 0, 0, 0, 1 };
        // StoreWeapons keeps a copy, so the change made to w_Perks[2] next is undone by
        // RestoreWeapons, which also clears w_Weapons_Stored.
        cp.StoreWeapons();
        cp.w_Perks[2] = 3;
        cp.RestoreWeapons();
        Assert.Equal(new[] { 1, 0, 2, 0, 0, 0, 1 }, cp.w_Perks);
        Assert.False(cp.w_Weapons_Stored);
    }
}
