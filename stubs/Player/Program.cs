// The start of the program: a console host that plays the engine's part for the first scene. It creates the
// objects the start-up scene holds, adds StartUp_Logo, runs frames until the front end is asked for and prints
// what happened.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class StartUpScene
{
    /// <summary>Creates the start-up scene's objects as the engine would load them, then StartUp_Logo.</summary>
    public static StartUp_Logo Build()
    {
        foreach (string name in new[] { "Cam_YellBlue", "Cam_RedCyanLines", "Cam_RedCyanFull" })
            new GameObject(name, typeof(Camera));
        new GameObject("Text_ProgramName", typeof(Text)).GetComponent<Text>().enabled = false;
        foreach (string name in new[] { "WhiteScreen", "MitevikLogo", "Intro_Presents" })
            new GameObject(name, typeof(SpriteRenderer));
        var border = new GameObject("BorderFrame_YellowBlue");
        for (int i = 0; i < 4; i++)
            new GameObject("Border_" + i, typeof(SpriteRenderer)).transform.SetParent(border.transform);
        var main = new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)) { tag = "MainCamera" };
        main.GetComponent<AudioSource>().Play();
        return new GameObject("StartUp").AddComponent<StartUp_Logo>();
    }
}

public static class Program
{
    public static int Main()
    {
        Engine.Reset();
        StartUpScene.Build();
        bool asked = Engine.RunUntil(() => Engine.LoadedScenes.Count > 0, 60 * 120);
        foreach (string line in Engine.Log) Console.WriteLine("log: " + line);
        Console.WriteLine("frames run: " + Time.frameCount + ", simulated time: " + Time.time.ToString("F2") + " s");
        Console.WriteLine("scene asked for: " + (asked ? Engine.LoadedScenes[0] : "none"));
        foreach (string name in new[] { "Cam_YellBlue", "Cam_RedCyanLines", "Cam_RedCyanFull" })
            Console.WriteLine(name + ".enabled = " + GameObject.Find(name).GetComponent<Camera>().enabled);
        Console.WriteLine("Text_ProgramName.enabled = " + GameObject.Find("Text_ProgramName").GetComponent<Text>().enabled);
        Console.WriteLine("WhiteScreen alpha = " + GameObject.Find("WhiteScreen").GetComponent<SpriteRenderer>().color.a.ToString("F2"));
        Console.WriteLine("BorderFrame_YellowBlue alpha = " + GameObject.Find("BorderFrame_YellowBlue").GetComponentsInChildren<SpriteRenderer>()[0].color.a.ToString("F2"));
        Console.WriteLine("music volume = " + GameObject.Find("Main Camera").GetComponent<AudioSource>().volume.ToString("F2"));
        Console.WriteLine("MitevikLogo found = " + (GameObject.Find("MitevikLogo") != null));
        Color c = GameObject.Find("Intro_Presents").GetComponent<SpriteRenderer>().color;
        Console.WriteLine("Intro_Presents colour = RGBA(" + c.r + ", " + c.g + ", " + c.b + ", " + c.a + ")");
        foreach (string error in Engine.Errors) Console.WriteLine("error: " + error);
        return asked && Engine.Errors.Count == 0 ? 0 : 1;
    }
}
