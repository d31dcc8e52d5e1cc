// Stand-in for Unity's engine: PlayerPrefs (in memory and in the file the host names) and Resources.Load (registered prefabs, text files).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>The file: one key a line, "type TAB key TAB value" (type i or s; backslash escapes for \, tab and line breaks).</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue) => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static void SetString(string key, string value) => values[key] = value ?? "";
        public static bool HasKey(string key) => values.ContainsKey(key);
        /// <summary>Writes the file the host named (nothing when none is named).</summary>
        public static void Save()
        {
            var path = Host.prefsFile;
            if (string.IsNullOrEmpty(path)) return;
            var sb = new StringBuilder();
            foreach (var kv in values)
            {
                string type = kv.Value is int ? "i" : "s";
                string text = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(text)).Append('\n');
            }
            var dir = Path.GetDirectoryName(Path.GetFullPath(path));
            if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
            File.WriteAllText(path, sb.ToString());
        }

        internal static void Load(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) return;
            values.Clear();
            foreach (var line in File.ReadAllLines(path))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                string key = Unescape(parts[1]), text = Unescape(parts[2]);
                switch (parts[0])
                {
                    case "i": if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var i)) values[key] = i; break;
                    default: values[key] = text; break;
                }
            }
        }

        internal static void Clear() => values.Clear();

        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
                char n = s[++i];
                sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
            }
            return sb.ToString();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        public override string ToString() => text;
    }

    /// <summary>Prefabs the host registered under their paths, else a text file PATH.txt under Host.ResourcesFolder (a TextAsset).</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (path == null) return null;
            if (assets.TryGetValue(path, out var o) && !Object.IsNull(o)) return o;
            // Apart from registered assets, this stub looks only for PATH.txt on disk and always
            // returns it as a TextAsset, while Unity's Resources.Load finds an asset of any type
            // stored under a Resources folder.
            var file = Path.Combine(Host.ResourcesFolder ?? "", path + ".txt");
            if (!File.Exists(file)) return null;
            var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            assets[path] = text;
            return text;
        }

        internal static void Register(string path, Object asset) => assets[path] = asset;
        internal static void Clear() => assets.Clear();
    }
}
