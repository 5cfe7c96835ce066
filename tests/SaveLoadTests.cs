/*
 * Checks that SaveLoad.Save adds Game.current to the saved list and writes savedGames.gd under the
 * persistent data path, that Load reads the whole list back in save order, and that Load rejects a
 * file holding other types.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

public class SaveLoadTests : EngineTest
{
    [Fact]
    public void SaveWritesTheListAndLoadReadsItBack()
    {
        // Starting from an empty list means the two saves give exactly two entries.
        SaveLoad.savedGames = new List<Game>();
        Game.current = new Game { playerName = "Pilot", playerScore = 1200, percentComplete = 0.5f, numPlanetsCompleted = 4 };
        SaveLoad.Save();
        Game.current = new Game { playerName = "Second" };
        SaveLoad.Save();
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "savedGames.gd")));

        // Clearing the list shows the values checked below come from the file.
        SaveLoad.savedGames = null;
        SaveLoad.Load();
        Assert.Equal(new[] { "Pilot", "Second" }, SaveLoad.savedGames.ConvertAll(g => g.playerName));
        Assert.Equal(1200, SaveLoad.savedGames[0].playerScore);
        Assert.Equal(0.5f, SaveLoad.savedGames[0].percentComplete);
        Assert.Equal(4, SaveLoad.savedGames[0].numPlanetsCompleted);

        // A file naming a type outside the game's own, primitives, strings and List<> is refused.
        using (FileStream file = File.Create(Path.Combine(Application.persistentDataPath, "savedGames.gd")))
            new BinaryFormatter().Serialize(file, new List<System.Version> { new System.Version(1, 0) });
        List<Game> loaded = SaveLoad.savedGames;
        Assert.Throws<SerializationException>(() => SaveLoad.Load());
        Assert.Same(loaded, SaveLoad.savedGames);
    }
}
