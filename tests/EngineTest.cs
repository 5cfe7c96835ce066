using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's world is static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty engine with its own PlayerPrefs folder.</summary>
public abstract class EngineTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected EngineTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
        Engine.Reset();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    /// <summary>A named object with the given components, as a scene or prefab holds it.</summary>
    protected static GameObject Make(string name, params Type[] components) { return new GameObject(name, components); }

    protected static T Make<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

    /// <summary>A named object under a parent (a scene's or a prefab's child); its components wake only if the
    /// parent is in the scene and active.</summary>
    protected static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>A scene object whose inspector fields are set before it wakes, as a loaded scene's are.</summary>
    protected static T Make<T>(string name, Action<T> fields) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        fields(c);
        go.SetActive(true);
        return c;
    }

    /// <summary>A key held for the given time, then let go for a frame.</summary>
    protected static void Hold(KeyCode key, float seconds)
    {
        Input.SetKey(key, true);
        Engine.RunFor(seconds);
        Input.SetKey(key, false);
        Engine.Frame();
    }

    /// <summary>Puts an object and its children on the DONOTDELETE layer, so they stay over SpawnNewScene.</summary>
    protected static GameObject Keep(GameObject go)
    {
        foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) t.gameObject.layer = LayerMask.NameToLayer("DONOTDELETE");
        return go;
    }

    /// <summary>The kept Transitioner with its four slides, Canvas_Transition and Trans_Destination.</summary>
    protected static Transition MakeTransitioner()
    {
        Transition trans = Make<Transition>("Transitioner", t =>
        {
            t.gameObject.AddComponent<AudioSource>();
            t.topSlide = Make("Top", t.transform); t.botSlide = Make("Bottom", t.transform);
            t.leftSlide = Make("Left", t.transform); t.rightSlide = Make("Right", t.transform);
            Make("Canvas_Transition", t.transform, typeof(Canvas));
            Make("Trans_Destination", t.transform, typeof(Text));
        });
        Keep(trans.gameObject);
        return trans;
    }

    /// <summary>The camera and screen markers every screen has (the world is 256 x 192 units), and the persistent
    /// PROGRESS_PERMANENT with ConquestProgress and its random number table.</summary>
    protected static ConquestProgress MakeProgress(Action<ConquestProgress> fields = null)
    {
        var cam = Make("Main Camera", typeof(Camera), typeof(AudioSource));
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(128f, 96f, -10f);
        cam.GetComponent<Camera>().orthographicSize = 96f;
        foreach (string n in new[] { "SE_BL", "Screen_BL" }) Make(n).transform.position = Vector3.zero;
        foreach (string n in new[] { "SE_TR", "Screen_TR" }) Make(n).transform.position = new Vector3(256f, 192f, 0f);
        return Make<ConquestProgress>("PROGRESS_PERMANENT", cp =>
        {
            cp.gameObject.layer = LayerMask.NameToLayer("DONOTDELETE");
            cp.gameObject.AddComponent<AudioSource>();
            cp.randomNumberList = Data("RandomNumberTable.txt");
            fields?.Invoke(cp);
        });
    }

    /// <summary>A text asset of the game's data, from src/Data.</summary>
    protected static TextAsset Data(string file)
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "src", "Data"))) dir = Path.GetDirectoryName(dir);
        return new TextAsset(File.ReadAllText(Path.Combine(dir, "src", "Data", file))) { name = Path.GetFileNameWithoutExtension(file) };
    }
}
