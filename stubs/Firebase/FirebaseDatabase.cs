// Stand-in for Firebase Realtime Database (Firebase.Database: FirebaseDatabase, DatabaseReference): the game
// server is not rebuilt; a plain stand-in keeps the JSON tree in <Application.persistentDataPath>/firebase_db.json.
// When that file does not exist yet, the tree starts empty but for the promo codes (codes_list and codes_data) of the
// file named by the environment variable GAME_DB_SEED (if set). Every call reads the file, and writes save it back
// at once.
using System;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace Firebase.Database
{
    /// <summary>The database.</summary>
    public sealed class FirebaseDatabase
    {
        private static readonly FirebaseDatabase defaultInstance = new FirebaseDatabase();

        public static FirebaseDatabase DefaultInstance { get { return defaultInstance; } }

        /// <summary>A reference to the node at a slash-separated path.</summary>
        public DatabaseReference GetReference(string path)
        {
            return new DatabaseReference(DatabaseStore.Split(path));
        }
    }

    /// <summary>A place in the tree, for reading and writing.</summary>
    public sealed class DatabaseReference
    {
        private readonly string[] path;

        internal DatabaseReference(string[] path)
        {
            this.path = path;
        }

        /// <summary>Reads the node (a snapshot that does not change with later writes).</summary>
        public StandInTask<DataSnapshot> GetValueAsync()
        {
            return StandInTask<DataSnapshot>.Run(() =>
            {
                JsonNode node = DatabaseStore.Get(DatabaseStore.Load(), path);
                return new DataSnapshot(node == null ? null : node.DeepClone());
            });
        }

        /// <summary>Writes a number (the only kind of value the game writes this way).</summary>
        public StandInTask SetValueAsync(object value)
        {
            return StandInTask.Run(() => Write(JsonValue.Create(Convert.ToDouble(value, CultureInfo.InvariantCulture))));
        }

        /// <summary>Writes the JSON text as the node's value.</summary>
        public StandInTask SetRawJsonValueAsync(string jsonValue)
        {
            return StandInTask.Run(() => Write(jsonValue == null ? null : JsonNode.Parse(jsonValue)));
        }

        private void Write(JsonNode value)
        {
            JsonObject root = DatabaseStore.Load();
            DatabaseStore.Set(root, path, value);
            DatabaseStore.Save(root);
        }
    }

    /// <summary>The JSON file behind the database stand-in.</summary>
    internal static class DatabaseStore
    {
        /// <summary>JSON text as the database gives it: quotes and non-ASCII letters written plainly.</summary>
        internal static readonly JsonSerializerOptions TextOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping
        };

        internal static string[] Split(string path)
        {
            if (path == null) return new string[0];
            return path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "firebase_db.json"); }
        }

        internal static JsonObject Load()
        {
            string file = FilePath;
            if (File.Exists(file)) return JsonNode.Parse(File.ReadAllText(file)) as JsonObject ?? new JsonObject();
            JsonObject root = new JsonObject();
            string seed = Environment.GetEnvironmentVariable("GAME_DB_SEED");
            if (string.IsNullOrEmpty(seed) || !File.Exists(seed)) return root;
            JsonObject seeded = JsonNode.Parse(File.ReadAllText(seed)) as JsonObject;
            foreach (string key in new[] { "codes_list", "codes_data" })
            {
                if (seeded != null && seeded[key] != null) root[key] = seeded[key].DeepClone();
            }
            return root;
        }

        internal static void Save(JsonObject root)
        {
            string file = FilePath;
            string dir = Path.GetDirectoryName(file);
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(file, root.ToJsonString(TextOptions));
        }

        internal static JsonNode Get(JsonNode node, string[] path)
        {
            foreach (string key in path)
            {
                JsonObject obj = node as JsonObject;
                JsonArray arr = node as JsonArray;
                int index;
                if (obj != null)
                {
                    if (!obj.TryGetPropertyValue(key, out node)) return null;
                }
                else if (arr != null && int.TryParse(key, NumberStyles.None, CultureInfo.InvariantCulture, out index) && index < arr.Count)
                {
                    node = arr[index];
                }
                else
                {
                    return null;
                }
                if (node == null) return null;
            }
            return node;
        }

        /// <summary>Sets (or with null removes) the value at the path, making objects on the way.</summary>
        internal static void Set(JsonObject root, string[] path, JsonNode value)
        {
            JsonObject parent = root;
            for (int i = 0; i < path.Length - 1; i++)
            {
                JsonNode next;
                JsonObject nextObj = parent.TryGetPropertyValue(path[i], out next) ? next as JsonObject : null;
                if (nextObj == null)
                {
                    if (value == null) return;
                    nextObj = ToObject(next);
                    parent[path[i]] = nextObj;
                }
                parent = nextObj;
            }
            string last = path[path.Length - 1];
            if (value == null) parent.Remove(last);
            else parent[last] = value;
        }

        /// <summary>An array met on a write path becomes an object keyed by index, as the database stores arrays.</summary>
        private static JsonObject ToObject(JsonNode node)
        {
            JsonObject obj = new JsonObject();
            JsonArray arr = node as JsonArray;
            if (arr != null)
            {
                for (int i = 0; i < arr.Count; i++)
                {
                    if (arr[i] != null) obj[i.ToString(CultureInfo.InvariantCulture)] = arr[i].DeepClone();
                }
            }
            return obj;
        }
    }
}
