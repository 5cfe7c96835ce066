// Part of the plain stand-in of the Unity engine: the frame loop that plays the engine's part. The host (the start
// program or a test) builds a scene's objects and calls Engine.Frame/Run/RunUntil; time is simulated.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Unscaled length of one simulated frame, in seconds.</summary>
        public const float FrameStep = 1f / 60f;

        /// <summary>Everything Debug.Log and print wrote, in order; errors and exceptions are in Errors too.</summary>
        public static readonly List<string> Log = new List<string>();
        public static readonly List<string> Errors = new List<string>();
        /// <summary>The scenes asked for with SceneManager.LoadScene, in order.</summary>
        public static readonly List<string> LoadedScenes = new List<string>();
        public static bool QuitRequested;
        /// <summary>The web-player state of Application; only a test sets it.</summary>
        public static bool IsWebPlayer;
        public static string AbsoluteURL = "";
        public static string SrcValue = "";

        internal static double s_Time, s_Realtime, s_FixedTime;
        internal static float s_TimeScale = 1f, s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        internal static string s_PendingScene;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<InvokeCall> s_Invokes = new List<InvokeCall>();
        static readonly List<KeyValuePair<Object, double>> s_DestroyQueue = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();

        class InvokeCall { public MonoBehaviour owner; public string name; public double time; }

        /// <summary>Clears the world, time, input, the log and the loaded PlayerPrefs, and reseeds Random.</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_Objects)
            {
                go.m_Destroyed = true;
                foreach (Component c in go.m_Components) c.m_Destroyed = true;
            }
            s_Objects.Clear(); s_Behaviours.Clear(); s_PendingStart.Clear(); s_Coroutines.Clear();
            s_Invokes.Clear(); s_DestroyQueue.Clear();
            Log.Clear(); Errors.Clear(); LoadedScenes.Clear();
            QuitRequested = false; IsWebPlayer = false; AbsoluteURL = ""; SrcValue = "";
            s_Time = s_Realtime = s_FixedTime = 0; s_TimeScale = 1f; s_DeltaTime = s_UnscaledDeltaTime = 0; s_FrameCount = 0;
            s_PendingScene = null;
            SceneManagement.SceneManager.ClearHandlers();
            Input.Reset();
            PlayerPrefs.Reload();
            Physics2D.Reset();
            Random.Reset(1);
        }

        /// <summary>Runs one frame: the scene load asked for in the last frame, time, Start, FixedUpdate and physics,
        /// Update, Invoke, coroutines, LateUpdate, then the destroys asked for.</summary>
        public static void Frame()
        {
            if (s_PendingScene != null) LoadPendingScene();
            s_FrameCount++;
            // Unlike Unity, where frame times follow the clock, every frame here lasts exactly
            // FrameStep (1/60 s) unscaled, and realtime gains the same step. The scaled step is
            // FrameStep times the time scale, so at a scale of 0.5, time gains 1/120 s a frame.
            s_UnscaledDeltaTime = FrameStep;
            s_DeltaTime = FrameStep * s_TimeScale;
            s_Time += s_DeltaTime;
            s_Realtime += FrameStep;
            Input.BeginFrame();

            RunPendingStarts();
            while (s_FixedTime + Time.fixedDeltaTime <= s_Time)
            {
                s_FixedTime += Time.fixedDeltaTime;
                ForEachRunning("FixedUpdate");
                Physics2D.Step(Time.fixedDeltaTime);
                RunPendingStarts();
            }
            RunPendingStarts();
            ForEachRunning("Update");
            RunInvokes();
            RunCoroutines();
            ForEachRunning("LateUpdate");
            EndOfFrame();
        }

        /// <summary>Host: a prefab asset. It and what is put under it stay out of the scene (not found, no
        /// messages) until instantiated; the clones are active.</summary>
        public static GameObject Prefab(string name, params Type[] components)
        {
            var go = new GameObject(name) { m_IsPrefab = true, m_WasActive = false };
            foreach (Type t in components) go.AddComponent(t);
            return go;
        }

        public static void Run(int frames) { for (int i = 0; i < frames; i++) Frame(); }

        /// <summary>Runs frames for the given unscaled seconds.</summary>
        public static void RunFor(float seconds) { Run((int)Math.Ceiling(seconds / FrameStep)); }

        /// <summary>Runs frames until the condition holds (checked before each frame); false if it never did.</summary>
        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (condition()) return true;
                Frame();
            }
            return condition();
        }

        internal static IEnumerable<GameObject> AllGameObjects() { return s_Objects.Where(g => !g.m_Destroyed); }

        internal static void Register(GameObject go) { s_Objects.Add(go); }

        internal static void Register(Component c) { if (c is MonoBehaviour mb) s_Behaviours.Add(mb); }

        static bool Running(MonoBehaviour mb) { return mb.IsAlive && mb.m_Enabled && mb.gameObject.activeInHierarchy; }

        static void ForEachRunning(string message)
        {
            foreach (MonoBehaviour mb in s_Behaviours.ToArray())
                if (mb.m_Started && Running(mb)) CallMessage(mb, message);
        }

        static void RunPendingStarts()
        {
            while (s_PendingStart.Count > 0)
            {
                MonoBehaviour[] batch = s_PendingStart.ToArray();
                s_PendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.m_Started || !Running(mb)) continue;
                    mb.m_Started = true;
                    CallMessage(mb, "Start");
                }
            }
        }

        // ---- messages ----

        /// <summary>Finds a method by name and parameter count on the type or its bases, private ones included,
        /// the most derived first.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argc);
                if (found != null) break;
            }
            s_Methods[key] = found;
            return found;
        }

        /// <summary>Calls a method found by name; one that returns IEnumerator is started as a coroutine.</summary>
        internal static void Call(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            try
            {
                object result = m.Invoke(mb, args);
                // Unlike Unity, which refuses Update, FixedUpdate and LateUpdate written as
                // coroutines, any message or invoked method that returns IEnumerator is started as
                // a coroutine here, and its first step runs at once.
                if (result is IEnumerator e) StartCoroutine(mb, e, null);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException ?? ex); }
        }

        internal static void CallMessage(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 0);
            if (m != null) Call(mb, m, null);
        }

        internal static void CallMessage(MonoBehaviour mb, string message, object arg)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, 1);
            if (m != null) Call(mb, m, new[] { arg });
            else CallMessage(mb, message);
        }

        internal static void SendMessage(GameObject go, string name, object value, bool hasValue, SendMessageOptions options)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.IsAlive) continue;
                    MethodInfo m = FindMethod(mb.GetType(), name, hasValue ? 1 : 0) ?? FindMethod(mb.GetType(), name, hasValue ? 0 : 1);
                    if (m == null) continue;
                    received = true;
                    Call(mb, m, m.GetParameters().Length == 0 ? null : new[] { value });
                }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void LogException(Exception e)
        {
            string text = e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace;
            Log.Add(text);
            Errors.Add(text);
        }

        // ---- activation ----

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (!mb.m_Awoken)
            {
                mb.m_Awoken = true;
                CallMessage(mb, "Awake");
            }
            if (mb.m_Enabled && mb.IsAlive && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void Enable(MonoBehaviour mb)
        {
            CallMessage(mb, "OnEnable");
            if (!mb.m_Started) s_PendingStart.Add(mb);
        }

        /// <summary>After SetActive or a new parent: wakes or disables the objects of the subtree whose state changed.</summary>
        internal static void RefreshActivation(GameObject go)
        {
            if (!go.IsAlive || !s_Objects.Contains(go)) return;
            bool now = go.activeInHierarchy;
            if (now != go.m_WasActive)
            {
                go.m_WasActive = now;
                foreach (Component c in go.m_Components.ToArray())
                {
                    if (now) Activate(c);
                    else if (c is MonoBehaviour mb && mb.m_Enabled && mb.m_Awoken)
                    {
                        CallMessage(mb, "OnDisable");
                        StopCoroutines(mb, x => true);
                    }
                }
            }
            foreach (Transform child in go.transform.m_Children.ToArray()) RefreshActivation(child.gameObject);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (!owner.IsAlive || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            object y;
            try
            {
                if (!co.routine.MoveNext()) { co.done = true; return; }
                y = co.routine.Current;
            }
            catch (Exception e) { co.done = true; LogException(e); return; }
            co.resumeFrame = s_FrameCount + 1;
            co.wait = y;
            if (y is WaitForSeconds w) co.waitUntil = s_Time + w.m_Seconds;
            else if (y is IEnumerator nested) co.wait = StartCoroutine(co.owner, nested, null);
        }

        static bool Ready(Coroutine co)
        {
            if (s_FrameCount < co.resumeFrame) return false;
            switch (co.wait)
            {
                case WaitForSeconds _: return s_Time >= co.waitUntil;
                case Coroutine c: return c.done;
                case WWW www: return www.isDone;
                default: return true;
            }
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in s_Coroutines.ToArray())
            {
                if (co.done) continue;
                if (!co.owner.IsAlive || !co.owner.gameObject.activeInHierarchy) { co.done = true; continue; }
                if (Ready(co)) Step(co);
            }
            s_Coroutines.RemoveAll(c => c.done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> match)
        {
            foreach (Coroutine co in s_Coroutines)
                if (co.owner == (object)owner && match(co)) co.done = true;
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            s_Invokes.Add(new InvokeCall { owner = owner, name = name, time = s_Time + time });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name)
        {
            s_Invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in s_Invokes.ToArray())
            {
                if (!s_Invokes.Contains(call) || call.time > s_Time) continue;
                s_Invokes.Remove(call);
                if (!call.owner.IsAlive) continue;
                MethodInfo m = FindMethod(call.owner.GetType(), call.name, 0);
                if (m == null) Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.name + " couldn't be called.");
                else Call(call.owner, m, null);
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float delay)
        {
            s_DestroyQueue.Add(new KeyValuePair<Object, double>(obj, s_Time + delay));
        }

        static void EndOfFrame()
        {
            foreach (var entry in s_DestroyQueue.ToArray())
            {
                if (entry.Value > s_Time) continue;
                s_DestroyQueue.Remove(entry);
                if (entry.Key) DestroyNow(entry.Key);
            }
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => !b.IsAlive);
        }

        // As in Unity, the scene asked for during a frame is loaded at the start of the next one.
        static void LoadPendingScene()
        {
            string scene = s_PendingScene;
            s_PendingScene = null;
            // Unlike Unity, nothing of the named scene is created. Only the old scene's root
            // objects that are neither kept on load nor prefabs are destroyed, with their
            // children, so the host must build the new scene's objects itself.
            foreach (GameObject go in s_Objects.ToArray())
                if (go.IsAlive && ReferenceEquals(go.transform.m_Parent, null) && !go.m_KeepOnLoad && !go.m_IsPrefab) DestroyNow(go);
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => !b.IsAlive);
            SceneManagement.SceneManager.RaiseLoaded(scene);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                Transform t = go.transform;
                if (!ReferenceEquals(t.m_Parent, null)) t.m_Parent.m_Children.Remove(t);
                t.m_Parent = null;
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component."); return; }
                DestroyComponent(c);
                c.gameObject.m_Components.Remove(c);
            }
            else obj.m_Destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform.m_Children.ToArray()) DestroyTree(child.gameObject);
            foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
            go.m_Destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb && mb.m_Awoken)
            {
                if (mb.m_Enabled && mb.gameObject.activeInHierarchy) CallMessage(mb, "OnDisable");
                CallMessage(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (c is MonoBehaviour b) { StopCoroutines(b, x => true); CancelInvoke(b, null); }
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                // For an object that is neither a GameObject nor a component, every field except
                // readonly and dictionary ones is copied, unserialized private fields included.
                // Unity's Instantiate carries over only serialized fields.
                CopyFields(original, copy, new Dictionary<object, object>(), true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(source.transform, map);
            foreach (var pair in map.ToArray())
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map, false);
                    ApplySerializedDefaults((Component)pair.Value);
                }
            clone.name = source.name + "(Clone)";
            Transform ct = clone.transform;
            if (parent != null)
            {
                ct.m_Parent = parent;
                parent.m_Children.Add(ct);
            }
            if (position.HasValue)
            {
                ct.position = position.Value;
                ct.rotation = rotation.Value;
            }
            else if (parent == null)
            {
                ct.m_LocalPosition = source.transform.position;
                ct.m_LocalRotation = source.transform.rotation;
            }
            foreach (object o in map.Values)
                if (o is GameObject g) Register(g); else Register((Component)o);
            RefreshActivation(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(Transform src, Dictionary<object, object> map)
        {
            var t = (Transform)Activator.CreateInstance(src.GetType(), true);
            t.m_LocalPosition = src.m_LocalPosition;
            t.m_LocalRotation = src.m_LocalRotation;
            t.m_LocalScale = src.m_LocalScale;
            if (src is RectTransform rs) CopyFields(rs, t, map, true);
            GameObject s = src.gameObject;
            var go = new GameObject(s.name, t) { layer = s.layer, tag = s.tag, m_ActiveSelf = s.m_ActiveSelf };
            map[s] = go;
            map[src] = t;
            foreach (Component c in s.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.m_Children)
            {
                if (child.m_Destroyed) continue;
                GameObject cg = CloneTree(child, map);
                cg.transform.m_Parent = t;
                t.m_Children.Add(cg.transform);
            }
            return go;
        }

        static readonly Type[] s_BaseTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        /// <summary>Copies what Unity's serializer keeps: every field of the engine's own components, and the
        /// serialized fields of scripts; references inside the cloned hierarchy point at the clones.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map, bool allFields)
        {
            if (from is Behaviour bf) ((Behaviour)to).m_Enabled = bf.m_Enabled;
            for (Type t = from.GetType(); t != null && !s_BaseTypes.Contains(t) && t != typeof(object); t = t.BaseType)
            {
                bool engine = allFields || IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (engine ? f.IsInitOnly || typeof(IDictionary).IsAssignableFrom(f.FieldType) : !IsSerialized(f)) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object mapped) ? mapped : o;
                case string _: return v;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CloneValue(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType:
                    var l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object item in list) l.Add(CloneValue(item, map));
                    return l;
            }
            Type type = v.GetType();
            if (type.IsPrimitive || type.IsEnum || IsEngineType(type) || !IsCustomSerializable(type)) return v;
            object copy = type.IsValueType ? v : Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (IsSerialized(f)) f.SetValue(copy, CloneValue(f.GetValue(v), map));
            return copy;
        }

        static bool IsCustomSerializable(Type t)
        {
            return t.IsSerializable && !IsEngineType(t) && !(t.Namespace ?? "").StartsWith("System") && !t.IsPrimitive
                && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerialized(FieldInfo f)
        {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(t.GetGenericArguments()[0]);
            return IsSerializableElement(t);
        }

        static bool IsSerializableElement(Type t)
        {
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))) return false;
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsValueType && IsEngineType(t)) || IsCustomSerializable(t);
        }

        /// <summary>Like Unity's serializer: no serialized array, List, string or serializable class is left null.</summary>
        internal static void ApplySerializedDefaults(object target, int depth = 0)
        {
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && !IsEngineType(t) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!IsSerialized(f)) continue;
                    object v = f.GetValue(target);
                    Type ft = f.FieldType;
                    if (v == null)
                    {
                        if (ft == typeof(string)) v = "";
                        else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (ft.IsGenericType) v = Activator.CreateInstance(ft);
                        else if (IsCustomSerializable(ft) && !ft.IsValueType) v = Activator.CreateInstance(ft, true);
                        else continue;
                        f.SetValue(target, v);
                    }
                    if (IsCustomSerializable(ft) && !ft.IsValueType) ApplySerializedDefaults(v, depth + 1);
                }
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal bool done;
        internal object wait;
        internal double waitUntil;
        internal int resumeFrame;
    }
}
