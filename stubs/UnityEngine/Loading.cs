// Stand-in for Unity's loading types (UnityEngine, UnityEngine.SceneManagement): AssetBundle (art is missing, so
// LoadAsset answers a blank placeholder named after the asset file), WWW over local files
// ("jar:file://<dataPath>!/assets/<name>" reads <dataPath>/assets/<name>, as Android's player does; no network),
// AsyncOperation, and SceneManager, whose loads run on the Host's frame loop and build from the Host's scene table.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            return new AssetBundle { name = Path.GetFileName(path) };
        }

        /// <summary>A blank asset of that type (e.g. a Sprite) named after the file name without extension.</summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            Object o;
            if (assets.TryGetValue(name, out o) && Alive(o)) return o as T;
            if (typeof(T).IsAbstract || typeof(T).GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public |
                System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            T t = (T)Activator.CreateInstance(typeof(T), true);
            t.name = Path.GetFileNameWithoutExtension(name);
            assets[name] = t;
            return t;
        }
    }

    /// <summary>Reads local files at once (isDone is true when constructed); other addresses fail with an error.</summary>
    public class WWW : IDisposable
    {
        readonly string address;
        byte[] data;

        public WWW(string url)
        {
            address = url;
            string path = LocalPath(url);
            if (path == null) error = "Cannot connect to destination host";
            else if (!File.Exists(path)) error = "Couldn't open file " + path;
            else data = File.ReadAllBytes(path);
        }

        static string LocalPath(string url)
        {
            if (url.StartsWith("jar:file://", StringComparison.Ordinal))
            {
                int bang = url.IndexOf("!/", StringComparison.Ordinal);
                return bang < 0 ? url.Substring(11) : Path.Combine(url.Substring(11, bang - 11), url.Substring(bang + 2));
            }
            if (url.StartsWith("file://", StringComparison.Ordinal)) return url.Substring(7);
            return null;
        }

        public bool isDone { get { return true; } }
        public string error { get; private set; }
        public AssetBundle assetBundle
        {
            get
            {
                if (data == null) { Debug.LogError("WWW: no asset bundle at " + address + ": " + error); return null; }
                return new AssetBundle { name = Path.GetFileName(LocalPath(address)) };
            }
        }
        public void Dispose() { data = null; }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal Action activate;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        /// <summary>One frame's work: loading reaches 0.9, activation waits until it is allowed.</summary>
        internal void Tick()
        {
            if (isDone) return;
            if (progress < 0.9f) { progress = 0.9f; return; }
            if (!allowSceneActivation) return;
            progress = 1f;
            isDone = true;
            activate();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        internal string sceneName;
        public string name { get { return sceneName; } }
    }

    public static class SceneManager
    {
        /// <summary>Starts loading; the scene replaces the current one on a later frame, once activation is allowed.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Host.HasScene(sceneName)) { Debug.LogError("Scene '" + sceneName + "' couldn't be loaded because it is not in the scene table."); return null; }
            AsyncOperation op = new AsyncOperation();
            op.activate = () => Host.LoadScene(sceneName);
            Host.operations.Add(op);
            return op;
        }

        public static Scene GetActiveScene() { return new Scene { sceneName = Host.currentScene }; }
    }
}
