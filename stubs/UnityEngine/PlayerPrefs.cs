// Stand-in for the Unity engine's PlayerPrefs: a real key/value store kept in a JSON file
// (playerprefs.json in the folder named by the UNITY_PREFS_DIR setting, by default the working folder).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        /// <summary>The file the store is kept in.</summary>
        public static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("UNITY_PREFS_DIR");
                return Path.Combine(string.IsNullOrEmpty(dir) ? Directory.GetCurrentDirectory() : dir, "playerprefs.json");
            }
        }

        static Dictionary<string, object> Store
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    values = new Dictionary<string, object>();
                    loadedFrom = path;
                    if (File.Exists(path))
                    {
                        var saved = JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path));
                        foreach (var pair in saved)
                            values[pair.Key] = pair.Value is long l ? (object)(int)l : pair.Value is double d ? (object)(float)d : pair.Value;
                    }
                    AppDomain.CurrentDomain.ProcessExit -= OnExit;
                    AppDomain.CurrentDomain.ProcessExit += OnExit;
                }
                return values;
            }
        }

        /// <summary>Saves at exit, unless the store's folder is gone (a finished test's own folder).</summary>
        static void OnExit(object sender, EventArgs e) { if (Directory.Exists(Path.GetDirectoryName(loadedFrom))) Save(); }

        public static void SetInt(string key, int value) { Store[key] = value; }
        public static void SetFloat(string key, float value) { Store[key] = value; }
        public static void SetString(string key, string value) { Store[key] = value; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Store.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Store.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Store.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Store.ContainsKey(key); }
        public static void DeleteKey(string key) { Store.Remove(key); }
        public static void DeleteAll() { Store.Clear(); }

        /// <summary>Writes the store to its file.</summary>
        public static void Save()
        {
            if (values == null) return;
            File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(values));
        }
    }
}
