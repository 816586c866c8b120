// Stand-in for Unity's UnityEngine.PlayerPrefs: a JSON file in Application.persistentDataPath, written on every change.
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

        static Store store;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Store Data
        {
            get
            {
                var path = FilePath;
                if (store == null || loadedFrom != path)
                {
                    store = File.Exists(path) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(path)) ?? new Store() : new Store();
                    loadedFrom = path;
                }
                return store;
            }
        }

        public static void SetInt(string key, int value) => Change(d => d.ints[key] = value, key);
        public static void SetFloat(string key, float value) => Change(d => d.floats[key] = value, key);
        public static void SetString(string key, string value) => Change(d => d.strings[key] = value, key);

        public static int GetInt(string key, int defaultValue) => Data.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue) => Data.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue) => Data.strings.TryGetValue(key, out var v) ? v : defaultValue;

        public static bool HasKey(string key) => Data.ints.ContainsKey(key) || Data.floats.ContainsKey(key) || Data.strings.ContainsKey(key);

        public static void DeleteKey(string key) => Change(d => { d.ints.Remove(key); d.floats.Remove(key); d.strings.Remove(key); }, null);

        public static void DeleteAll() => Change(d => { d.ints.Clear(); d.floats.Clear(); d.strings.Clear(); }, null);

        public static void Save()
        {
            if (store != null)
                File.WriteAllText(loadedFrom, JsonConvert.SerializeObject(store, Formatting.Indented));
        }

        static void Change(System.Action<Store> change, string key)
        {
            var data = Data;
            if (key != null)
            {
                data.ints.Remove(key);
                data.floats.Remove(key);
                data.strings.Remove(key);
            }
            change(data);
            // Every change is written to the file at once here, while Unity keeps changes in
            // memory until Save is called or the application quits.
            Save();
        }
    }
}
