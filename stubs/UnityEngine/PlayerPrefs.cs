// Stand-in for the Unity engine's PlayerPrefs, written from the game's calls: a text file at FilePath,
// one key a line as "<I|F|S><TAB>key<TAB>value" (tabs, newlines and backslashes escaped), loaded on
// first use and written by Save.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static partial class PlayerPrefs
    {
        public static string FilePath = "PlayerPrefs.txt";
        static Dictionary<string, (char type, string value)> data;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        static Dictionary<string, (char type, string value)> Data
        {
            get { if (data == null) Load(); return data; }
        }

        static void Load()
        {
            data = new Dictionary<string, (char, string)>();
            if (!File.Exists(FilePath)) return;
            foreach (string line in File.ReadAllLines(FilePath))
            {
                string[] p = line.Split('\t');
                if (p.Length == 3 && p[0].Length == 1) data[Unescape(p[1])] = (p[0][0], Unescape(p[2]));
            }
        }

        /// <summary>
        /// Nothing is written on exit here, unlike Unity, which also saves PlayerPrefs when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in Data.OrderBy(k => k.Key, System.StringComparer.Ordinal))
                sb.Append(kv.Value.type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value.value)).Append('\n');
            File.WriteAllText(FilePath, sb.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0) =>
            Data.TryGetValue(key, out var e) && e.type == 'I' ? int.Parse(e.value, Inv) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) =>
            Data.TryGetValue(key, out var e) && e.type == 'F' ? float.Parse(e.value, Inv) : defaultValue;
        public static string GetString(string key, string defaultValue = "") =>
            Data.TryGetValue(key, out var e) && e.type == 'S' ? e.value : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = ('I', value.ToString(Inv));
        public static void SetFloat(string key, float value) => Data[key] = ('F', value.ToString("R", Inv));
        public static void SetString(string key, string value) => Data[key] = ('S', value ?? "");

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char c = s[++i];
                sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return sb.ToString();
        }
    }
}
