// Stand-in for UnityEngine.PlayerPrefs: ints and floats kept in persistentDataPath/playerprefs.json,
// written on every Set, re-read after EngineLoop.Reset or when persistentDataPath changes.
// Does not do: the platform stores (registry/plist), encryption.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Loads ints and floats lazily from one JSON file and reloads them when the path changes; each
    /// Set rewrites the file at once, whereas Unity writes on Save or quit.
    /// </summary>
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
        }

        static Store s_store;
        static string s_path;

        static string FilePath => Path.Combine(Application.persistentDataPath, "playerprefs.json");

        static Store Data
        {
            get
            {
                string path = FilePath;
                if (s_store == null || s_path != path)
                {
                    s_path = path;
                    s_store = null;
                    if (File.Exists(path))
                    {
                        try { s_store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)); }
                        catch (Exception e) { Debug.LogWarning("PlayerPrefs: unreadable " + path + ": " + e.Message); }
                    }
                    s_store = s_store ?? new Store();
                }
                return s_store;
            }
        }

        static void Write() => File.WriteAllText(s_path, JsonSerializer.Serialize(s_store));

        public static int GetInt(string key, int defaultValue = 0) => Data.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.floats.TryGetValue(key, out float v) ? v : defaultValue;

        public static void SetInt(string key, int value) { Data.ints[key] = value; Write(); }
        public static void SetFloat(string key, float value) { Data.floats[key] = value; Write(); }

        internal static void ResetState() { s_store = null; s_path = null; }
    }
}
