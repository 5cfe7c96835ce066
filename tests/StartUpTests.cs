/*
 * Builds the start-up scene and plays it, checking that after 1.5 seconds no scene has loaded
 * while the program name and the red-cyan camera show, and that FrontEnd is later requested.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartUpTests : EngineTest
{
    [Fact]
    public void StartUpSequenceFadesCyclesColoursAndAsksForTheFrontEnd()
    {
        StartUpScene.Build();
        SpriteRenderer white = GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>();
        SpriteRenderer presents = GameObject.Find("Intro_Presents").GetComponent<SpriteRenderer>();
        AudioSource music = GameObject.Find("Main Camera").GetComponent<AudioSource>();
        Camera yellBlue = GameObject.Find("Cam_YellBlue").GetComponent<Camera>();

        Engine.RunFor(1.5f);
        Assert.Empty(Engine.LoadedScenes);
        Assert.True(GameObject.Find("Text_ProgramName").GetComponent<Text>().enabled);
        Assert.True(GameObject.Find("Cam_RedCyanFull").GetComponent<Camera>().enabled);

        // The wait is capped at 60 * 20 steps, so a sequence that never loads fails instead of
        // hanging.
        Assert.True(Engine.RunUntil(() => Engine.LoadedScenes.Count > 0, 60 * 20));
        Assert.Equal(new[] { "FrontEnd" }, Engine.LoadedScenes);
        Assert.True(yellBlue.enabled);
        // By then the white screen, the music and the yellow-blue border have faded to almost
        // nothing, the logo object is gone, and the presents sprite is fully white.
        Assert.True(white.color.a < 0.03f);
        Assert.True(music.volume < 0.03f);
        Assert.All(GameObject.Find("BorderFrame_YellowBlue").GetComponentsInChildren<SpriteRenderer>(), sr => Assert.True(sr.color.a < 0.03f));
        Assert.Null(GameObject.Find("MitevikLogo"));
        Assert.Equal(Color.white, presents.color);
        Assert.Empty(Engine.Errors);
    }
}
