// Stand-in only, not a Unity type: the Host lets the example (and the tests) play Unity's part — the scene table
// with its serialized values, the fixed-step frame loop, typed input, quitting — over one global world.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Host
    {
        public const float DeltaTime = 1f / 30f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<Action> posted = new List<Action>();
        internal static readonly List<AsyncOperation> operations = new List<AsyncOperation>();
        internal static string currentScene;
        static bool inFrame;

        /// <summary>A fresh world: destroys every object (OnDisable/OnDestroy sent), clears the Field table, time,
        /// input, tweens, physics, posted actions and loads, reloads PlayerPrefs from the new path, Quit=false.</summary>
        public static void Reset(string persistentDataPath, string dataPath)
        {
            foreach (GameObject go in World.Roots()) Safe(() => World.DestroyNow(go));
            foreach (Object o in World.objects) o.destroyed = true;
            World.objects.Clear();
            World.behaviours.Clear();
            World.pendingDestroy.Clear();
            World.batch = 0;
            Coroutines.running.Clear();
            Serializer.table.Clear();
            Resources.Clear();
            operations.Clear();
            lock (posted) posted.Clear();
            currentScene = null;
            Time.now = 0;
            Time.frame = 0;
            Input.Clear();
            Safe(() => DG.Tweening.DOTween.ResetAll());
            Safe(() => Physics2D.ResetAll());
            Application.SetPaths(persistentDataPath, dataPath);
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.targetFrameRate = -1;
            Directory.CreateDirectory(Application.persistentDataPath);
            PlayerPrefs.Load();
            Quit = false;
            if (WorldReset != null) WorldReset();
        }

        /// <summary>Raised at the end of Reset: the other stand-ins drop their per-device state (recorded calls,
        /// sign-in, ads, purchases) on it, so each world starts afresh.</summary>
        internal static event Action WorldReset;

        public static void AddScene(string name, Action build) { scenes[name] = build; }
        internal static bool HasScene(string name) { return scenes.ContainsKey(name); }

        /// <summary>Synchronous: destroys what is not DontDestroyOnLoad, clears the Field table, runs the build.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' is not in the scene table."); return; }
            foreach (GameObject go in World.Roots())
                if (!go.dontDestroyOnLoad && !go.prefab) Safe(() => World.DestroyNow(go));
            World.Compact();
            Serializer.table.Clear();
            currentScene = name;
            Safe(build);
        }

        /// <summary>Serialized value for `field` of components of `type` (or its subclasses) created from now on in this scene.</summary>
        public static void Field(Type type, string field, object value)
        {
            if (!Serializer.Fields(type).Exists(f => f.Name == field)) Debug.LogWarning("Host.Field: " + type.Name + " has no field '" + field + "'.");
            Dictionary<string, object> fields;
            if (!Serializer.table.TryGetValue(type, out fields)) Serializer.table[type] = fields = new Dictionary<string, object>();
            fields[field] = value;
        }

        /// <summary>An inactive, parentless object with that component (fields filled), kept across scene loads.</summary>
        public static object Prefab(Type componentType)
        {
            GameObject go = new GameObject(componentType.Name);
            go.active = false;
            go.prefab = true;
            return go.AddComponent(componentType);
        }

        /// <summary>One frame: input latch, Start, Update, coroutines, tweens, physics, scene loads, posted actions,
        /// then end of frame (WaitForEndOfFrame coroutines, pending destroys) and the clock moves on.</summary>
        public static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                Input.Latch();
                foreach (MonoBehaviour mb in World.behaviours.ToArray())
                    if (!mb.started && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; World.Call(mb, "Start"); }
                foreach (MonoBehaviour mb in World.behaviours.ToArray())
                    if (mb.started && mb.isActiveAndEnabled) World.Call(mb, "Update");
                Safe(() => Coroutines.Tick(false));
                Safe(() => DG.Tweening.DOTween.Tick(DeltaTime));
                Safe(() => Physics2D.Simulate(DeltaTime));
                foreach (AsyncOperation op in operations.ToArray()) Safe(op.Tick);
                operations.RemoveAll(op => op.isDone);
                List<Action> actions;
                lock (posted) { actions = new List<Action>(posted); posted.Clear(); }
                foreach (Action a in actions) Safe(a);
                Safe(() => Coroutines.Tick(true));
                World.RunPendingDestroys();
                World.Compact();
                Time.now += DeltaTime;
                Time.frame++;
            }
            finally { inFrame = false; }
        }

        /// <summary>Frames for that many seconds of game time (stops early once the game has quit).</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / DeltaTime - 1e-4);
            for (int i = 0; i < frames && !Quit; i++) Frame();
        }

        /// <summary>Runs the action on the frame loop (in the next frame's posted-actions step). Thread-safe.</summary>
        public static void Post(Action a) { lock (posted) posted.Add(a); }

        public static void PressKey(KeyCode k) { Input.pendingKeys.Add(k); }

        public static void Touch(Vector3 screenPos) { Input.pendingTouch = true; Input.pendingMouse = screenPos; }

        public static bool Quit { get; private set; }

        /// <summary>What Application.Quit does: OnApplicationQuit to every behaviour, PlayerPrefs saved, Quit set.</summary>
        public static void Quitting()
        {
            if (Quit) return;
            World.Broadcast("OnApplicationQuit", null, false);
            PlayerPrefs.Save();
            Quit = true;
        }

        /// <summary>The app losing (false) or gaining focus: OnApplicationFocus to every behaviour.</summary>
        public static void Focus(bool hasFocus) { World.Broadcast("OnApplicationFocus", hasFocus, true); }

        /// <summary>The app going to the background (true) or coming back: OnApplicationPause to every behaviour.</summary>
        public static void Pause(bool paused) { World.Broadcast("OnApplicationPause", paused, true); }

        /// <summary>Live objects of that type in creation order, active or not (prefabs excluded).</summary>
        public static IEnumerable<T> All<T>()
        {
            List<T> list = new List<T>();
            foreach (Object o in World.objects)
                if (o is T && !o.destroyed && !World.IsPrefab(o)) list.Add((T)(object)o);
            return list;
        }

        public static List<Object> AllObjects()
        {
            List<Object> list = new List<Object>();
            foreach (Object o in World.objects)
                if (!o.destroyed && !World.IsPrefab(o)) list.Add(o);
            return list;
        }

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
