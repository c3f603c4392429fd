// Stand-in for the Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes), written for this
// project: each key's value is kept as plain text in one save file, one `key=value` line per key (with `\`
// escapes), read on first use and written at every Set. Get of a missing key gives the type's default; Get of a
// value that doesn't parse as the type throws FormatException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        // Tests point this at a file of their own.
        public static string SavePath = "prefs.txt";

        private static Dictionary<string, string> values;
        private static string loadedPath;

        private static CultureInfo Invariant => CultureInfo.InvariantCulture;

        // The next access reads the file again (Host.Reset).
        internal static void DropCache()
        {
            values = null;
            loadedPath = null;
        }

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null || loadedPath != SavePath)
                {
                    values = new Dictionary<string, string>();
                    loadedPath = SavePath;
                    if (File.Exists(SavePath))
                    {
                        foreach (string line in File.ReadAllLines(SavePath))
                        {
                            int split = SplitAt(line);
                            if (split >= 0)
                            {
                                values[Unescape(line.Substring(0, split))] = Unescape(line.Substring(split + 1));
                            }
                        }
                    }
                }
                return values;
            }
        }

        private static void Set(string key, string value)
        {
            Values[key] = value;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(Escape(pair.Key) + "=" + Escape(pair.Value));
            }
            File.WriteAllLines(SavePath, lines);
        }

        private static string Get(string key) => Values.TryGetValue(key, out string value) ? value : null;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static void SetInt(string key, int value) => Set(key, value.ToString(Invariant));
        public static void SetFloat(string key, float value) => Set(key, value.ToString("R", Invariant));
        public static void SetDouble(string key, double value) => Set(key, value.ToString("R", Invariant));
        public static void SetBool(string key, bool value) => Set(key, value ? "True" : "False");

        public static string GetString(string key) => Get(key) ?? "";
        public static int GetInt(string key) => Get(key) is string s ? int.Parse(s, NumberStyles.Integer, Invariant) : 0;
        public static float GetFloat(string key) => Get(key) is string s ? float.Parse(s, NumberStyles.Float, Invariant) : 0f;
        public static double GetDouble(string key) => Get(key) is string s ? double.Parse(s, NumberStyles.Float, Invariant) : 0d;
        public static bool GetBool(string key) => Get(key) is string s && bool.Parse(s);

        private static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");

        private static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
                }
                else
                {
                    b.Append(s[i]);
                }
            }
            return b.ToString();
        }

        // The first '=' (escaped ones are written as \e, so any '=' separates).
        private static int SplitAt(string line) => line.IndexOf('=');
    }
}
