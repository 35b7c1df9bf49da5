// Stand-in for UnityEngine.PlayerPrefs: keys and values kept in a file, in the folder that the
// environment variable PLAYERPREFS_DIR names (the working folder when it is unset). Changes are
// written once at the end of the frame that made them (or on Save).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static bool changed;

        static string FilePath
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("PLAYERPREFS_DIR") ?? ".", "playerprefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                {
                    string[] lines = File.ReadAllLines(FilePath);
                    for (int i = 0; i + 1 < lines.Length; i += 2) values[Unescape(lines[i])] = Unescape(lines[i + 1]);
                }
                return values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n"); }

        static string Unescape(string s)
        {
            var sb = new System.Text.StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }

        /// Drops what was read, so that the file is read again (a new start of the game).
        public static void Reload()
        {
            values = null;
            changed = false;
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            changed = true;
        }

        public static void Save()
        {
            if (!changed) return;
            changed = false;
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in Values)
            {
                lines.Add(Escape(pair.Key));
                lines.Add(Escape(pair.Value));
            }
            File.WriteAllLines(FilePath, lines);
        }

        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString("R", CultureInfo.InvariantCulture)); }
        public static void SetString(string key, string value) { Set(key, value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int v;
            // Values are kept as text with no type, so a key set by SetString or SetFloat whose
            // text parses as a whole number, such as "2", gives that number here, whereas Unity
            // keeps each key's type and gives the default instead.
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            float v;
            return Values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string s) ? s : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
            changed = true;
        }
    }
}
