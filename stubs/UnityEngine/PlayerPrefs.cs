// Stand-in for UnityEngine.PlayerPrefs: saved for real as playerprefs.json in Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static Dictionary<string, JToken> sValues;
        private static string sLoadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
        }

        private static Dictionary<string, JToken> Values
        {
            get
            {
                string path = FilePath;
                if (sValues == null || sLoadedFrom != path)
                {
                    sLoadedFrom = path;
                    sValues = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, JToken>>(File.ReadAllText(path)) ?? new Dictionary<string, JToken>()
                        : new Dictionary<string, JToken>();
                }
                return sValues;
            }
        }

        private static void Set(string key, JToken value)
        {
            // Each set writes the whole file to disk at once, while Unity keeps PlayerPrefs
            // changes in memory until Save is called or the application quits.
            Values[key] = value;
            Save();
        }

        public static void Save()
        {
            Dictionary<string, JToken> values = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(values, Formatting.Indented));
        }

        public static void SetInt(string key, int value)
        {
            Set(key, new JValue(value));
        }

        public static void SetFloat(string key, float value)
        {
            Set(key, new JValue(value));
        }

        public static void SetString(string key, string value)
        {
            Set(key, new JValue(value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            JToken v;
            return Values.TryGetValue(key, out v) && v.Type == JTokenType.Integer ? v.Value<int>() : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            JToken v;
            return Values.TryGetValue(key, out v) && v.Type == JTokenType.Float ? v.Value<float>() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            JToken v;
            return Values.TryGetValue(key, out v) && v.Type == JTokenType.String ? v.Value<string>() : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key))
            {
                // Deleting a key rewrites the file at once, while Unity writes the deletion to
                // disk only on Save or on quit.
                Save();
            }
        }
    }
}
