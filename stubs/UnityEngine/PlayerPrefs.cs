// Stand-in for UnityEngine.PlayerPrefs (not Unity's code): keys kept in one plain text file at
// EngineHost.PrefsPath, one "key=value" a line (backslash, newline, return and '=' escaped), written on every change.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string loadedFrom;

        static Dictionary<string, string> Values
        {
            get
            {
                // Unlike Unity, the store is reread from the file whenever EngineHost.PrefsPath
                // differs from the path it was last loaded from.
                if (values == null || loadedFrom != EngineHost.PrefsPath) Load();
                return values;
            }
        }

        public static void SetString(string key, string value)
        {
            value ??= "";
            if (Values.TryGetValue(key, out var old) && old == value) return;
            values[key] = value;
            Save();
        }
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out var v) ? v : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);

        internal static void Drop() { values = null; loadedFrom = null; }

        static void Load()
        {
            values = new Dictionary<string, string>();
            loadedFrom = EngineHost.PrefsPath;
            if (!File.Exists(loadedFrom)) return;
            foreach (var line in File.ReadAllLines(loadedFrom))
            {
                var key = new StringBuilder();
                var value = new StringBuilder();
                var into = key;
                for (int i = 0; i < line.Length; i++)
                {
                    char ch = line[i];
                    if (ch == '\\' && i + 1 < line.Length)
                    {
                        char e = line[++i];
                        into.Append(e == 'n' ? '\n' : e == 'r' ? '\r' : e);
                    }
                    else if (ch == '=' && into == key) into = value;
                    else into.Append(ch);
                }
                if (into == value) values[key.ToString()] = value.ToString();
            }
        }

        static void Save()
        {
            var text = new StringBuilder();
            foreach (var pair in values) text.Append(Escape(pair.Key)).Append('=').Append(Escape(pair.Value)).Append('\n');
            string folder = Path.GetDirectoryName(Path.GetFullPath(loadedFrom));
            Directory.CreateDirectory(folder);
            File.WriteAllText(loadedFrom, text.ToString());
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\=");
    }
}
