// Stand-in for the Unity engine (UnityEngine): plain working members that the game's scripts call; not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Key/value settings kept as JSON in the file named by SPADES_PLAYERPREFS (default
    /// playerprefs.json in the current directory). Loaded on first access, written by Save.
    /// </summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Int { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> String { get; set; } = new Dictionary<string, string>();
        }

        private static readonly object gate = new object();
        private static Store store;

        private static string FilePath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("SPADES_PLAYERPREFS");
                return string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "playerprefs.json") : path;
            }
        }

        private static Store Data
        {
            get
            {
                if (store != null) return store;
                var path = FilePath;
                store = new Store();
                if (File.Exists(path))
                {
                    try { store = JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) ?? new Store(); }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: could not read " + path + ": " + e.Message); }
                    store.Int ??= new Dictionary<string, int>();
                    store.String ??= new Dictionary<string, string>();
                }
                return store;
            }
        }

        /// <summary>Drops the in-memory values, so the next access reloads the file.</summary>
        internal static void ClearCache()
        {
            lock (gate) store = null;
        }

        private static void RemoveKey(Store s, string key)
        {
            s.Int.Remove(key);
            s.String.Remove(key);
        }

        public static void SetInt(string key, int value)
        {
            lock (gate) { var s = Data; RemoveKey(s, key); s.Int[key] = value; }
        }

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue)
        {
            lock (gate) return Data.Int.TryGetValue(key, out var v) ? v : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            lock (gate) { var s = Data; RemoveKey(s, key); s.String[key] = value; }
        }

        public static string GetString(string key) => GetString(key, "");

        public static string GetString(string key, string defaultValue)
        {
            lock (gate) return Data.String.TryGetValue(key, out var v) ? v : defaultValue;
        }

        /// <summary>
        /// Only this call writes the file; Unity also writes the values when the application quits,
        /// so anything set without a call to Save is lost when the process ends here.
        /// </summary>
        public static void Save()
        {
            lock (gate)
            {
                var path = FilePath;
                var dir = Path.GetDirectoryName(Path.GetFullPath(path));
                if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
                File.WriteAllText(path, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
    }
}
