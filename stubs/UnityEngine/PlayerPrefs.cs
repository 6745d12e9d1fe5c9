// Stand-in of the Unity engine (PlayerPrefs), written from the project's callers: kept as JSON in PlayerPrefs.json
// under Application.persistentDataPath, written on each Set and on Save.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        /// <summary>
        /// Starts empty and reads PlayerPrefs.json only when Reload runs. In Unity, stored values
        /// can be read without any such call.
        /// </summary>
        private static Store _store = new Store();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload()
        {
            _store = new Store();
            if (File.Exists(FilePath)) _store = JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) ?? new Store();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(_store, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static void Remove(string key) { _store.Ints.Remove(key); _store.Floats.Remove(key); _store.Strings.Remove(key); }

        public static void SetInt(string key, int value) { Remove(key); _store.Ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); _store.Floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); _store.Strings[key] = value; Save(); }

        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return _store.Ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return _store.Floats.TryGetValue(key, out float v) ? v : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return _store.Strings.TryGetValue(key, out string v) ? v : defaultValue; }

        public static bool HasKey(string key) { return _store.Ints.ContainsKey(key) || _store.Floats.ContainsKey(key) || _store.Strings.ContainsKey(key); }
    }
}
