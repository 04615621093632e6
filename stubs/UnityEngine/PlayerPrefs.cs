// Stand-in for UnityEngine.PlayerPrefs: the saved keys live in one JSON file in PlayerLoop.SaveFolder,
// written on every change, so a second launch with the same folder is the same phone.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        const string FileName = "playerprefs.json";

        sealed class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Float { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        static Store s_Store;
        static string s_LoadedFrom;

        static string FilePath => Path.Combine(PlayerLoop.SaveFolder, FileName);

        static Store Data
        {
            get
            {
                // The store is read again whenever PlayerLoop.SaveFolder names a different folder,
                // so each save folder acts as its own device; Unity keeps one store for the whole
                // application.
                if (s_Store == null || s_LoadedFrom != FilePath)
                {
                    s_LoadedFrom = FilePath;
                    s_Store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
                }
                return s_Store;
            }
        }

        static void Write()
        {
            Directory.CreateDirectory(PlayerLoop.SaveFolder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(s_Store, new JsonSerializerOptions { WriteIndented = true }));
        }

        static void Set<T>(Dictionary<string, T> table, string key, T value)
        {
            Forget(key);
            table[key] = value;
            // The whole file is rewritten on every set, unlike Unity, which keeps changes in
            // memory until PlayerPrefs.Save or the application quits.
            Write();
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.Int.TryGetValue(key, out int value) ? value : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.Float.TryGetValue(key, out float value) ? value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Data.String.TryGetValue(key, out string value) ? value : defaultValue;
        public static void SetInt(string key, int value) => Set(Data.Int, key, value);
        public static void SetFloat(string key, float value) => Set(Data.Float, key, value);
        public static void SetString(string key, string value) => Set(Data.String, key, value);

        static void Forget(string key)
        {
            Data.Int.Remove(key);
            Data.Float.Remove(key);
            Data.String.Remove(key);
        }

        public static void DeleteAll()
        {
            s_Store = new Store();
            Write();
        }
    }
}
