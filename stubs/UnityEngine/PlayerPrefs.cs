// Stand-in for the Unity engine (UnityEngine): plain headless version, no rendering.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }

        static Store store;
        static string loadedPath;

        static PlayerPrefs() { Engine.Resetting += () => loadedPath = null; }

        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "prefs.json");
                if (path != loadedPath)
                {
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
                    loadedPath = path;
                }
                return store;
            }
        }

        static void Set<T>(Dictionary<string, T> dict, string key, T value)
        {
            store.ints.Remove(key);
            store.floats.Remove(key);
            store.strings.Remove(key);
            dict[key] = value;
            // Writes the file on every set in this stub, unlike Unity, which keeps changes in
            // memory until Save or application quit.
            Save();
        }

        public static int GetInt(string key, int defaultValue = 0) { return Data.ints.GetValueOrDefault(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Data.floats.GetValueOrDefault(key, defaultValue); }
        public static string GetString(string key, string defaultValue) { return Data.strings.GetValueOrDefault(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(Data.ints, key, value); }
        public static void SetFloat(string key, float value) { Set(Data.floats, key, value); }
        public static void SetString(string key, string value) { Set(Data.strings, key, value); }

        public static void Save() { File.WriteAllText(Path.Combine(Application.persistentDataPath, "prefs.json"), JsonSerializer.Serialize(Data)); }
    }
}
