// Stand-in for the Unity engine (UnityEngine.PlayerPrefs): typed values kept in a JSON file, written on every change.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        sealed class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store _store = new Store();
        static string _file;

        internal static void Load(string file)
        {
            _file = file;
            _store = File.Exists(file) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(file)) : new Store();
        }

        public static void Save()
        {
            if (_file != null) File.WriteAllText(_file, JsonConvert.SerializeObject(_store));
        }

        static void Set<T>(Dictionary<string, T> into, string key, T value)
        {
            _store.ints.Remove(key);
            _store.floats.Remove(key);
            _store.strings.Remove(key);
            into[key] = value;
            // Unity writes to disk only on Save or on quit; here every set rewrites the whole
            // file.
            Save();
        }

        static T Get<T>(Dictionary<string, T> from, string key, T defaultValue)
        {
            T v;
            return from.TryGetValue(key, out v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Set(_store.ints, key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(_store.ints, key, defaultValue); }
        public static void SetString(string key, string value) { Set(_store.strings, key, value); }
        public static string GetString(string key, string defaultValue = "") { return Get(_store.strings, key, defaultValue); }

        public static bool HasKey(string key)
        {
            return _store.ints.ContainsKey(key) || _store.floats.ContainsKey(key) || _store.strings.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            _store.ints.Remove(key);
            _store.floats.Remove(key);
            _store.strings.Remove(key);
            Save();
        }
    }
}
