// Stand-in for Xamarin.Essentials.Preferences: text values by key kept in preferences.txt in the data folder, so they survive a restart.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public const string FileName = "preferences.txt";

        static readonly object gate = new object();
        /// <summary>
        /// Every key lives in this one dictionary of strings, whereas Xamarin.Essentials keeps
        /// typed values in the device's SharedPreferences.
        /// </summary>
        static Dictionary<string, string> values;
        static string loadedFrom;

        /// <summary>The file the values are kept in.</summary>
        public static string FilePath => Path.Combine(FileSystem.AppDataDirectory, FileName);

        public static bool ContainsKey(string key) { lock (gate) return Load().ContainsKey(key); }

        public static void Remove(string key)
        {
            lock (gate) { if (Load().Remove(key)) Save(); }
        }

        public static string Get(string key, string defaultValue)
        {
            lock (gate) return Load().TryGetValue(key, out var value) ? value : defaultValue;
        }

        /// <summary>Setting null removes the key, as on the device.</summary>
        public static void Set(string key, string value)
        {
            if (value == null) { Remove(key); return; }
            lock (gate)
            {
                Load()[key] = value;
                Save();
            }
        }

        // Reads the file on first use, and again whenever the data folder has changed.
        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (values != null && loadedFrom == path) return values;
            values = new Dictionary<string, string>();
            loadedFrom = path;
            if (!File.Exists(path)) return values;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 2) continue;
                values[Unescape(parts[0])] = Unescape(parts[1]);
            }
            return values;
        }

        static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
                sb.Append(Escape(kv.Key)).Append('\t').Append(Escape(kv.Value)).Append('\n');
            var tmp = loadedFrom + ".tmp";
            File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
            if (File.Exists(loadedFrom)) File.Replace(tmp, loadedFrom, null);
            else File.Move(tmp, loadedFrom);
        }

        static string Escape(string s) =>
            s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");

        static string Unescape(string s)
        {
            var sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
