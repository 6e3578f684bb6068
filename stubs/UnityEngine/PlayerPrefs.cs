// Stand-in for UnityEngine.PlayerPrefs: keys kept in a JSON file under Application.persistentDataPath.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                string path = FilePath;
                if (values == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    values = File.Exists(path)
                        ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path))
                        : new Dictionary<string, object>();
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0) { return HasKey(key) ? System.Convert.ToInt32(Values[key]) : defaultValue; }

        public static float GetFloat(string key, float defaultValue = 0f) { return HasKey(key) ? System.Convert.ToSingle(Values[key]) : defaultValue; }

        public static string GetString(string key, string defaultValue = "") { return HasKey(key) ? System.Convert.ToString(Values[key]) : defaultValue; }

        /// <summary>
        /// Each setter writes the whole file at once in this stub; Unity keeps changes in memory
        /// until Save is called or the application quits.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }

        public static void SetFloat(string key, float value) { Values[key] = value; Save(); }

        public static void SetString(string key, string value) { Values[key] = value; Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values)); }
    }
}
