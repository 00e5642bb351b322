// Stand-in for the game engine: PlayerPrefs, kept in a file in the data folder (Save writes it; read on first use).
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
    public static class PlayerPrefs {
        sealed class Store {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        static Store store;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store S {
            get {
                if (store == null) {
                    try { store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : null; }
                    catch (System.Exception e) { Debug.LogError("PlayerPrefs could not be read: " + e.Message); }
                    store ??= new Store();
                }
                return store;
            }
        }
        internal static void Unload() => store = null;

        // A key holds one type at a time, as in the engine.
        static void Remove(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }
        public static void SetInt(string key, int value) { Remove(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { Remove(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { Remove(key); S.strings[key] = value; }
        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => S.floats.TryGetValue(key, out float v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out string v) ? v : defaultValue;
        public static bool HasKey(string key) => S.ints.ContainsKey(key) || S.floats.ContainsKey(key) || S.strings.ContainsKey(key);
        /// <summary>
        /// Unity also writes preferences to disk when the application quits; in this stub only Save
        /// reaches the file, so a value set without Save is gone once Unload clears the cache.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(S));
    }
}
