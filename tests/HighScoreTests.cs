/*
 * Tests the high-score round trip. Each test starts a local ScoreServer and maps the game's web
 * host to its port through UNITY_WWW_HOSTS. It then builds the player's progress and a persistent
 * HSController, and runs engine frames until the HTTP answer comes back. The first test posts
 * thirteen scores from different device ids, opens the leaderboard group, checks the eleven
 * visible rows, then presses fire and checks the return to the tactical map. The second test signs
 * with a key the server does not accept, and expects a logged 403 with nothing stored. Dispose
 * stops the server and clears both environment variables.
 */
using System;
using System.Threading;
using HighScoreServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>High scores: HSController posts to the stand-in score server on 127.0.0.1, the leaderboard group shows the table.</summary>
public class HighScoreTests : EngineTest
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so every test gets its own server, and
    /// Dispose stops it once.
    /// </summary>
    readonly ScoreServer server = new ScoreServer();

    public override void Dispose()
    {
        server.Stop();
        // Clearing the host mapping and the device id keeps a later test from posting to this
        // stopped port or under this device.
        Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", null);
        Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", null);
        base.Dispose();
    }

    void StartServer(string secret)
    {
        // The host mapping on the next line is built from server.Port, so it has to come after
        // Start.
        server.Start(0, secret);
        Environment.SetEnvironmentVariable("UNITY_WWW_HOSTS", "highscores.example=127.0.0.1:" + server.Port);
    }

    /// <summary>Runs frames until the HTTP answer is in; each frame waits a millisecond for the round trip.</summary>
    static bool RunUntilAnswered(Func<bool> answered)
    {
        // The one-millisecond sleep gives the server thread time to answer, so the 20000 bound is
        // not spent in a tight loop of frames.
        return Engine.RunUntil(() => { if (answered()) return true; Thread.Sleep(1); return false; }, 20000);
    }

    /// <summary>PROGRESS_PERMANENT with the player, and the persistent HSController that posts the player's
    /// score as it starts, from this device.</summary>
    static ConquestProgress MakePlayer(string name, int score, params GameObject[] groups)
    {
        // The device id is set before HSController is made, because HSController posts as it
        // starts. The first test later changes the id for each pilot, so every post comes from its
        // own device.
        Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "device-player");
        ConquestProgress cp = MakeProgress(c =>
        {
            c.playerName = name;
            c.playerScore = score;
            c.game_Phase = ConquestProgress.GPhase.TacticalMap;
            c.game_Group = groups;
        });
        // HSController is made after the progress, so its first post carries the name and score
        // already set in cp.
        Keep(Make("HSController", typeof(HSController)));
        return cp;
    }

    static Text Slot(string column, int n) { return GameObject.Find("HiScore_" + column + "_Slot_" + n).GetComponent<Text>(); }

    [Fact]
    public void PostedScoresShowInOrderAroundThePlayerAndFireReturnsToTheMap()
    {
        StartServer(ScoreServer.DefaultSecret);
        GameObject map = Engine.Prefab("Group_TacticalMap");
        GameObject board = Engine.Prefab("Group_Leaderboard");
        Make("Leaderboard", board.transform, typeof(Input_Manager), typeof(Leaderboard_Standalone)).GetComponent<Input_Manager>().allowControl = true;
        // Slots 0 to 10 in three columns make 33 Text objects, named exactly as Slot looks them
        // up.
        for (int n = 0; n <= 10; n++)
            foreach (string column in new[] { "Rank", "Name", "Score" }) Make("HiScore_" + column + "_Slot_" + n, board.transform, typeof(Text));
        // The map sits at game_Group index 0 and the board at index 5, which matches the
        // SpawnNewScene(5) call below.
        ConquestProgress cp = MakePlayer("Ace Pilot", 6500, map, null, null, null, null, board);
        MakeTransitioner();
        FireButtonManager fire = Make<FireButtonManager>("Fire Button", f =>
        {
            f.gameObject.AddComponent<Image>(); f.gameObject.AddComponent<ETCButton>();
            f.fireButton_Rim = Make("Rim", f.transform, typeof(Image)); f.fireButton_Overlay = Make("Overlay", f.transform, typeof(Image));
            f.rimSprites = new[] { new Sprite() }; f.overlaySprites = new[] { new Sprite(), new Sprite() };
        });
        Keep(fire.gameObject);
        // Display lists entries as "name;score;". The first entry is the player's own post, made
        // when HSController started.
        Assert.True(RunUntilAnswered(() => server.Display() == "Ace Pilot;6500;"));

        // Twelve other pilots post from their devices through the same HSController: 12000, 11000, ... 1000.
        for (int i = 1; i <= 12; i++)
        {
            Environment.SetEnvironmentVariable("UNITY_DEVICE_ID", "device-" + i);
            cp.playerName = "Pilot " + i;
            // i=1 gives 12000 and i=12 gives 1000. That puts six pilots above 6500 and six below
            // it.
            cp.playerScore = 13000 - 1000 * i;
            HSController.Instance.LogPlayerScore();
            Assert.True(RunUntilAnswered(() => server.Display().Contains(cp.playerName + ";" + cp.playerScore + ";")));
        }
        // The player's own name and score are put back before the leaderboard is opened, since the
        // loop left cp on Pilot 12.
        cp.playerName = "Ace Pilot";
        cp.playerScore = 6500;

        cp.SpawnNewScene(5);
        Assert.True(RunUntilAnswered(() => GameObject.Find("Leaderboard") != null && Slot("Name", 0).text != ""));
        // The player is 7th of 13: slots 0 to 10 show ranks 2 to 12, the player's row white in the middle.
        for (int n = 0; n <= 10; n++)
        {
            // Worked: n=0 is rank 2, pilot 2 with 11000. n=5 is rank 7, the player. n=6 is rank 8,
            // pilot 7 with 6000. Rank 1 and rank 13 fall outside the eleven slots.
            int rank = n + 2, pilot = rank < 7 ? rank : rank - 1;
            Assert.Equal(rank + ".", Slot("Rank", n).text);
            // Names are expected with one trailing space.
            Assert.Equal(rank == 7 ? "Ace Pilot " : "Pilot " + pilot + " ", Slot("Name", n).text);
            Assert.Equal(rank == 7 ? "6500" : (13000 - 1000 * pilot).ToString(), Slot("Score", n).text);
            Color marked = rank == 7 ? Color.white : Color.cyan;
            Assert.Equal(marked, Slot("Rank", n).color);
            Assert.Equal(marked, Slot("Name", n).color);
            Assert.Equal(marked, Slot("Score", n).color);
        }

        // Space is pressed only once the fire button's case is Open; a press before that is not
        // what this test checks.
        Assert.True(Engine.RunUntil(() => fire.caseState == FireButtonManager.GState.Open, 600));
        Input.SetKey(KeyCode.Space, true);
        Assert.True(Engine.RunUntil(() => GameObject.Find("Group_TacticalMap(Clone)") != null, 600));
        Engine.Run(2);
        // After the change of scene the leaderboard is gone, but HSController is still there.
        Assert.Null(GameObject.Find("Leaderboard"));
        Assert.NotNull(GameObject.Find("HSController"));
        Assert.Equal(FireButtonManager.GState.Closed, fire.caseState);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void APostWithAWrongHashIsRefusedAndNotKept()
    {
        // The site checks with another key than the one HSController signs with.
        StartServer("another key");
        MakePlayer("Ace Pilot", 6500);
        Assert.True(RunUntilAnswered(() => Engine.Log.Count > 0));
        // A refused post only logs its HTTP status, and Display stays empty.
        Assert.Equal(new[] { "There was an error posting the high score: 403 Forbidden" }, Engine.Log);
        Assert.Equal("", server.Display());
        Assert.Empty(Engine.Errors);
    }
}
