// Stand-in for Unity's player loop and its services: the host interface (scenes, prefabs, frames, taps),
// lifecycle calls, coroutines, Application, Resources, PlayerPrefs, Time and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public static bool Paid;

        public static void RegisterScene(string name, Action build) { Runtime.scenes[name] = build; }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            Runtime.prefabs[path] = build;
            Runtime.assets.Remove(path);
        }

        public static GameObject Template(Func<GameObject> build)
        {
            Runtime.templates++;
            try { return build(); }
            finally { Runtime.templates--; }
        }

        public static void SetPrefsFolder(string folder)
        {
            PlayerPrefs.folder = folder;
            PlayerPrefs.data = null;
        }

        public static void RunFrames(int n) { for (int i = 0; i < n; i++) Runtime.Frame(); }

        public static void RunSeconds(float seconds) { RunFrames((int)Math.Ceiling(seconds * 60 - 1e-4)); }

        public static void Tap(Vector3 worldPoint)
        {
            Input.mousePosition = Camera.WorldToScreen(worldPoint);
            RaycastHit[] hits = Physics.RaycastAll(new Vector3(worldPoint.x, worldPoint.y, -1000), new Vector3(0, 0, 1), 5000f);
            if (hits.Length == 0) return;
            GameObject go = hits[0].collider.gameObject;
            Runtime.depth++;
            try { foreach (string m in new[] { "OnMouseDown", "OnMouseDrag", "OnMouseUp" }) go.Send(m, null, false); }
            finally { Runtime.depth--; }
        }

        // As when the app quits: OnApplicationQuit to the live scripts, then the prefs are written.
        public static void Quit()
        {
            foreach (GameObject go in GameObject.Live.ToArray()) if (!go.destroyed) go.Send("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
        }

        public static void Reset()
        {
            foreach (GameObject go in GameObject.Live.ToArray()) if (go.transform.parent == null) Runtime.DestroyNow(go);
            GameObject.Live.Clear();
            Runtime.behaviours.Clear(); Runtime.coroutines.Clear(); Runtime.destroys.Clear(); Runtime.loads.Clear();
            Runtime.scenes.Clear(); Runtime.prefabs.Clear(); Runtime.assets.Clear(); Runtime.awaiting.Clear();
            Runtime.pendingLoad = null; Runtime.loading = false; Runtime.templates = Runtime.depth = Runtime.frame = 0;
            Runtime.clock = Runtime.fixedClock = 0;
            Time.time = 0; Time.deltaTime = 1f / 60;
            Application.loadedLevelName = "";
            Paid = false;
        }
    }

    internal static class Runtime
    {
        internal sealed class Hooks { internal MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy; }

        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>(), awaiting = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        internal static string pendingLoad;
        internal static bool loading, inFrame, dirty;
        internal static int templates, depth, frame;
        internal static double clock, fixedClock;

        static readonly Dictionary<Type, Hooks> hooks = new Dictionary<Type, Hooks>();
        static readonly Dictionary<(Type, string), MethodInfo[]> messages = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

        internal static void Frame()
        {
            frame++;
            inFrame = true;
            try
            {
                clock += 1.0 / 60;
                Time.time = (float)clock;
                RunStarts();
                while (fixedClock + 0.02 <= clock + 1e-9)
                {
                    fixedClock += 0.02;
                    Time.time = (float)fixedClock;
                    Time.deltaTime = 0.02f;
                    // Physics steps here before the FixedUpdate calls of the same step, while
                    // Unity runs FixedUpdate first and simulates afterwards.
                    try { Physics.Step(0.02f); } catch (Exception e) { Console.WriteLine(e); }
                    Phase(h => h.FixedUpdate);
                }
                Time.time = (float)clock;
                Time.deltaTime = 1f / 60;
                RunStarts();
                Phase(h => h.Update);
                for (int i = 0, n = coroutines.Count; i < n; i++)
                {
                    Coroutine c = coroutines[i];
                    if (c.done) continue;
                    if (c.owner.destroyed || !c.owner.go.activeInHierarchy) c.done = true;
                    else if (c.frame < frame && Ready(c.wait, c.until)) Step(c);
                }
                coroutines.RemoveAll(c => c.done);
                Phase(h => h.LateUpdate);
                for (int i = 0; i < destroys.Count; i++)
                    if (destroys[i].due <= clock + 1e-6) { Object o = destroys[i].obj; destroys.RemoveAt(i--); DestroyNow(o); }
                Purge();
                if (pendingLoad != null) { string s = pendingLoad; pendingLoad = null; Load(s); }
                foreach (AsyncOperation op in loads.ToArray())
                {
                    if (op.frame >= frame || !op.allowSceneActivation) { op.progress = 0.9f; continue; }
                    loads.Remove(op);
                    op.isDone = true;
                    op.progress = 1f;
                    Load(op.scene);
                }
            }
            finally { inFrame = false; }
        }

        static void RunStarts()
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (mb.started || !mb.awoken || !mb.on || mb.destroyed || !mb.go.activeInHierarchy) continue;
                mb.started = true;
                Run(mb, mb.hooks.Start, null);
            }
        }

        static void Phase(Func<Hooks, MethodInfo> pick)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                MonoBehaviour mb = behaviours[i];
                MethodInfo m = pick(mb.hooks);
                if (m != null && mb.started && mb.on && !mb.destroyed && mb.go.activeInHierarchy) Run(mb, m, null);
            }
        }

        internal static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in GameObject.Live.ToArray()) if (go.transform.parent == null && !go.keep) DestroyNow(go);
            Purge();
            Application.loadedLevelName = name;
            awaiting.Clear();
            loading = true;
            try { build(); }
            catch (Exception e) { Console.WriteLine(e); }
            finally { loading = false; }
            foreach (MonoBehaviour mb in awaiting.ToArray()) if (!mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Awake(mb);
            awaiting.Clear();
        }

        // Lifecycle
        internal static void Added(MonoBehaviour mb, bool awakeNow)
        {
            if (!hooks.TryGetValue(mb.GetType(), out mb.hooks))
            {
                Type t = mb.GetType();
                hooks[t] = mb.hooks = new Hooks
                {
                    Awake = Hook(t, "Awake"), OnEnable = Hook(t, "OnEnable"), Start = Hook(t, "Start"), FixedUpdate = Hook(t, "FixedUpdate"),
                    Update = Hook(t, "Update"), LateUpdate = Hook(t, "LateUpdate"), OnDisable = Hook(t, "OnDisable"), OnDestroy = Hook(t, "OnDestroy")
                };
            }
            behaviours.Add(mb);
            if (loading) awaiting.Add(mb);
            else if (awakeNow && mb.go.activeInHierarchy) Awake(mb);
        }

        static MethodInfo Hook(Type t, string name)
        {
            for (; t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, All, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Run(mb, mb.hooks.Awake, null);
            if (mb.on && !mb.destroyed && mb.go.activeInHierarchy) Run(mb, mb.hooks.OnEnable, null);
        }

        // Adds an instantiated tree to the scene (or leaves it a template) and wakes its active behaviours.
        internal static void Register(GameObject root)
        {
            var list = new List<MonoBehaviour>();
            Walk(root, list);
            if (!loading) foreach (MonoBehaviour mb in list) if (!mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) Awake(mb);
        }

        static void Walk(GameObject go, List<MonoBehaviour> list)
        {
            go.live = templates == 0;
            if (!go.live) return;
            GameObject.Live.Add(go);
            foreach (Component c in go.components) if (c is MonoBehaviour mb) { Added(mb, false); list.Add(mb); }
            foreach (Transform child in go.transform.children) Walk(child.go, list);
        }

        internal static void Activated(GameObject go, bool active)
        {
            var list = new List<MonoBehaviour>();
            GameObject.Collect(go, list, false);
            foreach (MonoBehaviour mb in list)
            {
                if (mb.destroyed) continue;
                if (active && !mb.awoken) Awake(mb);
                else if (mb.awoken && mb.on) Run(mb, active ? mb.hooks.OnEnable : mb.hooks.OnDisable, null);
            }
            if (!active) foreach (Coroutine c in coroutines) if (!c.owner.go.activeInHierarchy) c.done = true;
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.awoken && !loading && mb.go.live && mb.go.activeInHierarchy) Run(mb, mb.on ? mb.hooks.OnEnable : mb.hooks.OnDisable, null);
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            dirty = true;
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.go);
                bool active = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) Gone(c, active);
                go.destroyed = true;
                go.transform.Attach(null);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not allowed.");
            else if (o is Component c)
            {
                Gone(c, c.go.activeInHierarchy);
                c.go.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Gone(Component c, bool active)
        {
            if (c is MonoBehaviour mb && mb.awoken)
            {
                if (active && mb.on) Run(mb, mb.hooks.OnDisable, null);
                Run(mb, mb.hooks.OnDestroy, null);
            }
            c.destroyed = true;
        }

        static void Purge()
        {
            if (!dirty) return;
            dirty = false;
            GameObject.Live.RemoveAll(g => g.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
        }

        // Script calls: an exception is printed and the frame goes on; a returned IEnumerator runs as a coroutine.
        internal static void Run(MonoBehaviour mb, MethodInfo m, object[] args)
        {
            // Any hook that returns an IEnumerator becomes a coroutine here, Awake and Update
            // included, while Unity starts one from a lifecycle hook only for Start.
            if (m != null && Call(m, mb, args) is IEnumerator e) Start(mb, e, null);
        }

        internal static object Call(MethodInfo m, object target, object[] args)
        {
            try { return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
            catch (Exception e) { Console.WriteLine(e); return null; }
        }

        // The method a message calls on this type, private ones and base classes' too: 0 or 1 parameter.
        internal static MethodInfo Message(Type type, string name, bool hasValue)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo[] ms))
            {
                messages[(type, name)] = ms = new MethodInfo[2];
                for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (MethodInfo m in t.GetMethods(All))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == name && n < 2 && !m.IsGenericMethodDefinition && ms[n] == null) ms[n] = m;
                    }
            }
            return hasValue ? ms[1] ?? ms[0] : ms[0] ?? ms[1];
        }

        // Coroutines
        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.frame = frame;
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.WriteLine(e); more = false; }
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            if (y is IEnumerator inner) y = Start(c.owner, inner, null);
            if (y is WaitForSeconds w) c.until = clock + w.seconds;
            c.wait = y;
        }

        static bool Ready(object wait, double until)
        {
            if (wait is WaitForSeconds) return clock + 1e-6 >= until;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation op) return op.isDone;
            return true;
        }

        // Instantiate's copy of field values: references into the copied tree go to the copies.
        internal static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), map));
        }

        // Stand-ins copy all their fields; the game's scripts copy what Unity serializes.
        static FieldInfo[] Fields(Type type)
        {
            if (fields.TryGetValue(type, out FieldInfo[] result)) return result;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == typeof(Object).Assembly || (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serialized(f.FieldType))
                        list.Add(f);
                }
            return fields[type] = list.ToArray();
        }

        static bool Serialized(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Assembly == typeof(Object).Assembly || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute)) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Copy(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object r) ? r : o;
                case string _: return v;
                case Array a when a.Rank == 1:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map), i);
                    return na;
                case IList l when v.GetType().IsGenericType:
                    var nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(Copy(x, map));
                    return nl;
                case IDictionary d:
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = Copy(e.Value, map);
                    return nd;
            }
            Type t = v.GetType();
            if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute)) || t.Assembly == typeof(object).Assembly) return v;
            object n = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in Fields(t)) f.SetValue(n, Copy(f.GetValue(v), map));
            return n;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string name;
        internal object wait;
        internal double until;
        internal int frame;
        internal bool done;
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string scene;
        internal int frame;
        public bool allowSceneActivation { get; set; } = true;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    public static class Application
    {
        static readonly string[] levels = { "StartScene", "LevelScene", "PlayScene" };
        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get { return Array.IndexOf(levels, loadedLevelName); } }
        public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Data"); } }
        /// <summary>
        /// Setting this has no effect here, because each Frame advances the clock by 1/60 s, unlike
        /// Unity, which paces its frames to the target.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;

        // Inside a frame or a script call the load takes effect at the end of the frame, as in Unity.
        public static void LoadLevel(string name)
        {
            if (Runtime.inFrame || Runtime.depth > 0) Runtime.pendingLoad = name;
            else Runtime.Load(name);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation { scene = name, frame = Runtime.frame };
            Runtime.loads.Add(op);
            return op;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }

        // A registered prefab template, else a text table or a blank image file, else a blank placeholder for missing art.
        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance;
            bool prefab = Runtime.prefabs.TryGetValue(path, out Func<GameObject> build);
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt"), name = Path.GetFileName(path);
            if (!prefab && (type == null || type == typeof(TextAsset) || type == typeof(Object)) && File.Exists(file))
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            if (!prefab && type == typeof(TextAsset)) return null;
            string key = prefab ? path : path + "|" + type;
            if (Runtime.assets.TryGetValue(key, out Object asset) && asset) return asset;
            if (prefab) asset = Host.Template(build);
            else if (type == null && File.Exists(Path.ChangeExtension(file, ".png"))) asset = new Texture2D(1, 1);
            else if (type == null || type == typeof(Object) || type == typeof(GameObject)) asset = Host.Template(() => new GameObject(name));
            else if (type == typeof(Texture2D)) asset = new Texture2D(1, 1);
            else if (typeof(Component).IsAssignableFrom(type)) asset = Host.Template(() => new GameObject(name)).AddComponent(type);
            else asset = (Object)Activator.CreateInstance(type, true);
            if (!prefab) asset.name = name;
            return Runtime.assets[key] = asset;
        }

        /// <summary>
        /// Does nothing and returns nothing, unlike Unity's, which frees unreferenced assets and
        /// returns an AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    public static class PlayerPrefs
    {
        internal static string folder = Path.Combine(Directory.GetCurrentDirectory(), "prefs");
        internal static Dictionary<string, object> data;

        static string FilePath { get { return Path.Combine(folder, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        string[] p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string v = Uri.UnescapeDataString(p[2]);
                        data[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture)
                            : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
                    }
                return data;
            }
        }

        static T Get<T>(string key, T defaultValue) { return Data.TryGetValue(key, out object v) && v is T t ? t : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Data[key] = value; }
        public static void SetFloat(string key, float value) { Data[key] = value; }
        public static void SetString(string key, string value) { Data[key] = value ?? ""; }
        public static bool HasKey(string key) { return Data.ContainsKey(key); }
        public static void DeleteKey(string key) { Data.Remove(key); }
        public static void DeleteAll() { Data.Clear(); }

        public static void Save()
        {
            Directory.CreateDirectory(folder);
            File.WriteAllLines(FilePath, Data.Select(p => (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t"
                + Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(Convert.ToString(p.Value, CultureInfo.InvariantCulture))));
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; } = 1f / 60;
        /// <summary>
        /// This is fixed at 0.02 with no setter, unlike Unity, where it can be set, and Frame's
        /// fixed step uses 0.02 directly rather than reading it.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }
        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }
}
