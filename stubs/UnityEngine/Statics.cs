// Part of the plain stand-in of the Unity engine: time, input, application, screen, PlayerPrefs, debug output and
// scene loading. Time is simulated by Engine.Frame; the host sets the key and touch state.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get { return (float)Engine.s_Time; } }
        public static float deltaTime { get { return Engine.s_DeltaTime; } }
        /// <summary>
        /// Returns the raw frame delta, where Unity smooths deltaTime over recent frames.
        /// </summary>
        public static float smoothDeltaTime { get { return Engine.s_DeltaTime; } }
        public static float unscaledDeltaTime { get { return Engine.s_UnscaledDeltaTime; } }
        public static float realtimeSinceStartup { get { return (float)Engine.s_Realtime; } }
        /// <summary>
        /// Fixed at 0.02 with no setter, where Unity's fixedDeltaTime defaults to 0.02 but can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static int frameCount { get { return Engine.s_FrameCount; } }
        public static float timeScale { get { return Engine.s_TimeScale; } set { Engine.s_TimeScale = value; } }
    }

    public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, RightShift = 303, LeftShift, RightControl, LeftControl }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>(), s_Down = new HashSet<KeyCode>(), s_Up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> s_PendingDown = new HashSet<KeyCode>(), s_PendingUp = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];

        /// <summary>Host: holds or releases a key; GetKeyDown/GetKeyUp report it during the next frame.</summary>
        public static void SetKey(KeyCode key, bool held)
        {
            if (held && s_Held.Add(key)) s_PendingDown.Add(key);
            if (!held && s_Held.Remove(key)) s_PendingUp.Add(key);
        }

        /// <summary>Host: the touches of the next frames.</summary>
        public static void SetTouches(params Touch[] touches) { s_Touches = touches; }

        /// <summary>
        /// Settable here so the host can place the pointer; in Unity mousePosition is read-only and
        /// follows the real mouse.
        /// </summary>
        public static Vector3 mousePosition { get; set; }

        internal static void BeginFrame()
        {
            s_Down.Clear(); s_Down.UnionWith(s_PendingDown); s_PendingDown.Clear();
            s_Up.Clear(); s_Up.UnionWith(s_PendingUp); s_PendingUp.Clear();
        }

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); s_PendingDown.Clear(); s_PendingUp.Clear();
            s_Touches = new Touch[0];
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) { return s_Held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.Contains(key); }
        public static int touchCount { get { return s_Touches.Length; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }
    }

    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class SystemInfo
    {
        /// <summary>
        /// Always Desktop, whatever the machine, where Unity reports the real kind of device.
        /// </summary>
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string deviceUniqueIdentifier { get { return Environment.GetEnvironmentVariable("UNITY_DEVICE_ID") ?? Environment.MachineName; } }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768, where Unity reports the current window or display size.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    public static class Application
    {
        public static bool isWebPlayer { get { return Engine.IsWebPlayer; } }
        public static string absoluteURL { get { return Engine.AbsoluteURL; } }
        public static string srcValue { get { return Engine.SrcValue; } }

        /// <summary>From the setting UNITY_PERSISTENT_DATA_PATH, else a folder under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "unity3d", "Game");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Only raises Engine.QuitRequested and logs, where Unity's Quit closes the running player.
        /// </summary>
        public static void Quit() { Engine.QuitRequested = true; Debug.Log("Application.Quit"); }
    }

    /// <summary>Kept in the file PlayerPrefs.txt under Application.persistentDataPath, written at each change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                if (s_Values != null && file == s_File) return s_Values;
                s_File = file;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) s_Values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
                    }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        internal static void Reload() { s_Values = null; }

        /// <summary>
        /// Each set writes the whole file at once, where Unity keeps changes in memory until Save
        /// or a normal quit.
        /// </summary>
        static void Set(string key, string typed) { Values[key] = typed; Save(); }

        static string Get(string key, char type)
        {
            return Values.TryGetValue(key, out string v) && v.Length > 1 && v[0] == type ? v.Substring(2) : null;
        }

        public static void Save()
        {
            File.WriteAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"),
                Values.Select(p => Escape(p.Key) + "\t" + Escape(p.Value)));
        }

        public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, "s:" + value); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { string v = Get(key, 'i'); return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture); }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { string v = Get(key, 'f'); return v == null ? defaultValue : float.Parse(v, CultureInfo.InvariantCulture); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
    }

    public static class Debug
    {
        /// <summary>
        /// Only collected in Engine.Log, where Unity prints the message to its console.
        /// </summary>
        public static void Log(object message) { Engine.Log.Add(message == null ? "Null" : message.ToString()); }

        public static void LogError(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Engine.Log.Add(text);
            Engine.Errors.Add(text);
        }

        public static void LogException(Exception exception) { Engine.LogException(exception); }
        /// <summary>
        /// Draws nothing, where Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    /// <summary>
    /// Carries only a name, where Unity's Scene also has members such as buildIndex, path and
    /// isLoaded.
    /// </summary>
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Raised at the start of the frame after LoadScene was asked for, once the old objects went:
        /// the host builds the scene's objects here.</summary>
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void ClearHandlers() { sceneLoaded = null; }

        internal static void RaiseLoaded(string name) { sceneLoaded?.Invoke(new Scene { name = name }, LoadSceneMode.Single); }

        public static void LoadScene(string sceneName)
        {
            Debug.Log("SceneManager.LoadScene(\"" + sceneName + "\")");
            Engine.LoadedScenes.Add(sceneName);
            Engine.s_PendingScene = sceneName;
        }
    }
}
