// Stand-in for Unity's PlayerPrefs (UnityEngine): int, float and string values by key, kept in
// <persistentDataPath>/playerprefs.json so they survive a restart. The file is written on every change and on
// Save; the Host reloads it when it resets the world.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); } }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
        public static float GetFloat(string key, float defaultValue) { object v; return values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
        public static string GetString(string key, string defaultValue) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
        public static bool HasKey(string key) { return values.ContainsKey(key); }

        /// <summary>
        /// Every setter rewrites the whole file at once in this stub, unlike Unity, which keeps
        /// changes in memory and writes them to disk only on Save or when the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { values[key] = value; Save(); }
        public static void SetString(string key, string value) { values[key] = value ?? string.Empty; Save(); }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
                {
                    w.WriteStartObject();
                    foreach (KeyValuePair<string, object> p in values)
                    {
                        w.WriteStartObject(p.Key);
                        if (p.Value is int) w.WriteNumber("int", (int)p.Value);
                        else if (p.Value is float) w.WriteNumber("float", (float)p.Value);
                        else w.WriteString("string", (string)p.Value);
                        w.WriteEndObject();
                    }
                    w.WriteEndObject();
                }
                File.WriteAllText(FilePath, Encoding.UTF8.GetString(ms.ToArray()));
            }
        }

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(FilePath)))
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        foreach (JsonProperty v in p.Value.EnumerateObject())
                        {
                            if (v.Name == "int") values[p.Name] = v.Value.GetInt32();
                            else if (v.Name == "float") values[p.Name] = v.Value.GetSingle();
                            else values[p.Name] = v.Value.GetString();
                        }
            }
            catch (Exception e) { Debug.LogException(e); }
        }
    }
}
