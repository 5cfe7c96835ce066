using System;
using System.IO;
using UnityEngine;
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

    /// <summary>A text asset of the game's data, from src/Data.</summary>
    protected static TextAsset Data(string file)
    {
        string dir = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(dir, "src", "Data"))) dir = Path.GetDirectoryName(dir);
        return new TextAsset(File.ReadAllText(Path.Combine(dir, "src", "Data", file))) { name = Path.GetFileNameWithoutExtension(file) };
    }
}
