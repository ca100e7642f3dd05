// Stand-in for Unity's Resources and ScriptableObject (UnityEngine): Resources.Load<T>(path) reads
// <AppContext.BaseDirectory>/Resources/<path>.json (copied there from src/Resources) into a new ScriptableObject of
// the requested type, or of the subclass its "$type" key names, fields by name as Unity's serializer would
// (public or [SerializeField], base-class fields included); the asset is named after its file and loaded once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type) { return (ScriptableObject)Activator.CreateInstance(type, true); }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        internal static void Clear() { loaded.Clear(); }

        /// <summary>The asset at Resources/path (no extension), or null when there is no such file or it is not a T.</summary>
        public static T Load<T>(string path) where T : Object
        {
            return LoadFile(Path.Combine(Root, path + ".json"), typeof(T)) as T;
        }

        /// <summary>Every asset in the Resources folder that is a T, in file-name order.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            List<T> list = new List<T>();
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return list.ToArray();
            string[] files = Directory.GetFiles(dir, "*.json");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                T t = LoadFile(file, typeof(T)) as T;
                if ((object)t != null) list.Add(t);
            }
            return list.ToArray();
        }

        static Object LoadFile(string file, Type requested)
        {
            file = Path.GetFullPath(file);
            Object cached;
            if (loaded.TryGetValue(file, out cached) && Object.Alive(cached)) return cached;
            if (!File.Exists(file)) return null;
            using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                JsonElement root = doc.RootElement;
                Type type = requested;
                JsonElement typeName;
                if (root.ValueKind == JsonValueKind.Object && root.TryGetProperty("$type", out typeName)) type = FindType(typeName.GetString(), requested);
                if (type == null || type.IsAbstract || !typeof(ScriptableObject).IsAssignableFrom(type) || type == typeof(ScriptableObject)) return null;
                ScriptableObject so = ScriptableObject.CreateInstance(type);
                Serializer.ReadFields(so, root);
                Serializer.Normalize(so, true, 0);
                so.name = Path.GetFileNameWithoutExtension(file);
                loaded[file] = so;
                return so;
            }
        }

        static Type FindType(string name, Type requested)
        {
            Type t = requested.Assembly.GetType(name);
            if (t != null) return t;
            foreach (System.Reflection.Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                t = a.GetType(name);
                if (t != null) return t;
            }
            Debug.LogError("Resources: unknown $type " + name);
            return null;
        }
    }
}
