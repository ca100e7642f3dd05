// Stand-in for Unity's static services (UnityEngine): Time, Input, Random, Debug, Application, Screen, the enums
// KeyCode, TextAnchor, SystemLanguage, NetworkReachability, and the inspector attributes. Time and Input are fed
// by the Host's frame loop; Debug writes to standard error so the host's standard output stays clean.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        internal static int frame;
        /// <summary>The fixed step of the Host's frame loop.</summary>
        public static float deltaTime { get { return Host.DeltaTime; } }
        public static float time { get { return (float)now; } }
        /// <summary>Follows the frame clock (simulated), like everything else in the stand-in.</summary>
        public static float realtimeSinceStartup { get { return (float)now; } }
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool pendingTouch, mouseDown;
        internal static Vector3 pendingMouse, mouse;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static Vector3 mousePosition { get { return mouse; } }

        internal static void Latch()
        {
            keysDown.Clear();
            keysDown.UnionWith(pendingKeys);
            pendingKeys.Clear();
            mouseDown = pendingTouch;
            if (pendingTouch) mouse = pendingMouse;
            pendingTouch = false;
        }

        internal static void Clear()
        {
            pendingKeys.Clear(); keysDown.Clear();
            pendingTouch = mouseDown = false;
            pendingMouse = mouse = Vector3.zero;
        }
    }

    /// <summary>UnityEngine.Random: int Range excludes max, float Range includes both ends; seeded by InitState.</summary>
    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max)
        {
            if (min < max) return min + rng.Next(max - min);
            if (min > max) return min - rng.Next(min - max);
            return min;
        }
        public static float Range(float min, float max) { return min + (max - min) * (float)rng.NextDouble(); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public enum SystemLanguage { English }

    public static class Application
    {
        static string persistent = System.IO.Path.Combine(AppContext.BaseDirectory, "persistent");
        static string data = AppContext.BaseDirectory.TrimEnd('/', '\\');
        public static string persistentDataPath { get { return persistent; } }
        public static string dataPath { get { return data; } }
        internal static void SetPaths(string persistentDataPath, string dataPath)
        {
            persistent = persistentDataPath.TrimEnd('/', '\\');
            data = (dataPath ?? AppContext.BaseDirectory).TrimEnd('/', '\\');
        }
        /// <summary>A setting of the stand-in (settable, unlike Unity's): reachable by default.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
        /// <summary>Sends OnApplicationQuit, saves PlayerPrefs and ends the Host's loop (Host.Quit).</summary>
        public static void Quit() { Host.Quitting(); }
        /// <summary>No browser here: the address is logged.</summary>
        public static void OpenURL(string url) { Console.Error.WriteLine("OpenURL: " + url); }
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int height { get { return 1920; } }
    }

    public enum TextAnchor { UpperLeft, MiddleLeft, MiddleCenter }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}
