// Part of the engine stand-in: PlayerPrefs, kept in one file under Application.persistentDataPath, written on each set.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Unity's PlayerPrefs also has Save, DeleteKey and DeleteAll, and writes at Save or quit. This
    /// stub lacks those methods and writes the file on every Set.
    /// </summary>
    public static class PlayerPrefs
    {
        class Data
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }
        static Data s_Data;
        static string s_File;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        // read again whenever the data folder changed
        static Data D
        {
            get
            {
                if (s_Data == null || s_File != FilePath)
                {
                    s_File = FilePath;
                    s_Data = File.Exists(s_File) ? JsonSerializer.Deserialize<Data>(File.ReadAllText(s_File)) : new Data();
                }
                return s_Data;
            }
        }
        static void Set<T>(Dictionary<string, T> d, string key, T value)
        {
            D.Ints.Remove(key); D.Floats.Remove(key); D.Strings.Remove(key);
            d[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(s_File, JsonSerializer.Serialize(s_Data));
        }

        public static bool HasKey(string key) => D.Ints.ContainsKey(key) || D.Floats.ContainsKey(key) || D.Strings.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => D.Ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => D.Floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => D.Strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) => Set(D.Ints, key, value);
        public static void SetFloat(string key, float value) => Set(D.Floats, key, value);
        public static void SetString(string key, string value) => Set(D.Strings, key, value);
        internal static void Reset() => s_Data = null;
    }
}
