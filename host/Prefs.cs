// Keeps PlayerPrefs in a file between runs, as the device would: one "key<TAB>type<TAB>value" line each.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
    public static class Prefs
    {
        /// <summary>
        /// Program calls this before the runner starts, so stored prefs are in place when the scene
        /// is built. Entries are added to EngineHost.Prefs or overwrite it; nothing is cleared.
        /// </summary>
        public static void Load(string file)
        {
            if (file == null || !File.Exists(file))
                return;
            foreach (string line in File.ReadAllLines(file))
            {
                string[] parts = line.Split('\t');
                if (parts.Length < 3)
                    continue;
                // Rejoining everything after the second tab keeps a string value that holds tabs,
                // so "name\tstring\ta\tb" gives "a\tb". Type tags other than int and float load as
                // strings.
                string value = string.Join("\t", parts, 2, parts.Length - 2);
                if (parts[1] == "int")
                    EngineHost.Prefs[parts[0]] = int.Parse(value, CultureInfo.InvariantCulture);
                else if (parts[1] == "float")
                    EngineHost.Prefs[parts[0]] = float.Parse(value, CultureInfo.InvariantCulture);
                else
                    EngineHost.Prefs[parts[0]] = value;
            }
        }

        public static void Save(string file)
        {
            if (file == null)
                return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, object> pair in EngineHost.Prefs)
            {
                // A value that is neither int nor float is written with the string tag, so it
                // comes back as text on the next Load.
                string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
                lines.Add(pair.Key + "\t" + type + "\t" + string.Format(CultureInfo.InvariantCulture, "{0}", pair.Value));
            }
            File.WriteAllLines(file, lines);
        }
    }
}
