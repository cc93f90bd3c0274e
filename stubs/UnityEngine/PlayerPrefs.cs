// Stand-in of the Unity engine: PlayerPrefs, kept in memory. The host loads and saves the table.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Key to an int, float or string value.
        internal static readonly Dictionary<string, object> table = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) =>
            table.TryGetValue(key, out object value) && value is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => table[key] = value;

        public static float GetFloat(string key, float defaultValue = 0f) =>
            table.TryGetValue(key, out object value) && value is float f ? f : defaultValue;

        public static void SetFloat(string key, float value) => table[key] = value;

        public static string GetString(string key, string defaultValue = "") =>
            table.TryGetValue(key, out object value) && value is string s ? s : defaultValue;

        public static void SetString(string key, string value) => table[key] = value;
    }
}
