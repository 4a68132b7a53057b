// Stand-in for Xamarin.Essentials.Preferences: typed key/values kept in preferences.txt in the data folder, so they survive a restart.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        public const string FileName = "preferences.txt";

        static readonly object gate = new object();
        static Dictionary<string, KeyValuePair<string, string>> values; // key -> (type, value text)
        static string loadedFrom;

        /// <summary>The file the values are kept in.</summary>
        public static string FilePath => Path.Combine(FileSystem.AppDataDirectory, FileName);

        public static bool ContainsKey(string key) { lock (gate) return Load().ContainsKey(key); }

        public static void Remove(string key)
        {
            lock (gate) { if (Load().Remove(key)) Save(); }
        }

        public static void Clear()
        {
            lock (gate) { Load().Clear(); Save(); }
        }

        public static string Get(string key, string defaultValue) => Read(key, "string", defaultValue, s => s);
        public static int Get(string key, int defaultValue) => Read(key, "int", defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));
        public static bool Get(string key, bool defaultValue) => Read(key, "bool", defaultValue, bool.Parse);
        public static double Get(string key, double defaultValue) => Read(key, "double", defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture));
        public static long Get(string key, long defaultValue) => Read(key, "long", defaultValue, s => long.Parse(s, CultureInfo.InvariantCulture));
        public static DateTime Get(string key, DateTime defaultValue) => Read(key, "DateTime", defaultValue, s => DateTime.FromBinary(long.Parse(s, CultureInfo.InvariantCulture)));

        /// <summary>Setting a string to null removes the key, as on the device.</summary>
        public static void Set(string key, string value) { if (value == null) Remove(key); else Write(key, "string", value); }
        public static void Set(string key, int value) => Write(key, "int", value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, bool value) => Write(key, "bool", value ? "True" : "False");
        public static void Set(string key, double value) => Write(key, "double", value.ToString("R", CultureInfo.InvariantCulture));
        public static void Set(string key, long value) => Write(key, "long", value.ToString(CultureInfo.InvariantCulture));
        public static void Set(string key, DateTime value) => Write(key, "DateTime", value.ToBinary().ToString(CultureInfo.InvariantCulture));

        // A value stored with another type reads as the default, as the typed store on the device does not convert.
        static T Read<T>(string key, string type, T defaultValue, Func<string, T> parse)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                if (!Load().TryGetValue(key, out var entry) || entry.Key != type) return defaultValue;
                try { return parse(entry.Value); }
                catch (FormatException) { return defaultValue; }
            }
        }

        static void Write(string key, string type, string text)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            lock (gate)
            {
                Load()[key] = new KeyValuePair<string, string>(type, text);
                Save();
            }
        }

        // Reads the file on first use, and again whenever the data folder has changed.
        static Dictionary<string, KeyValuePair<string, string>> Load()
        {
            var path = FilePath;
            if (values != null && loadedFrom == path) return values;
            values = new Dictionary<string, KeyValuePair<string, string>>();
            loadedFrom = path;
            if (!File.Exists(path)) return values;
            foreach (var line in File.ReadAllLines(path, Encoding.UTF8))
            {
                var parts = line.Split('\t');
                if (parts.Length != 3) continue;
                values[Unescape(parts[0])] = new KeyValuePair<string, string>(parts[1], Unescape(parts[2]));
            }
            return values;
        }

        static void Save()
        {
            var sb = new StringBuilder();
            foreach (var kv in values)
                sb.Append(Escape(kv.Key)).Append('\t').Append(kv.Value.Key).Append('\t').Append(Escape(kv.Value.Value)).Append('\n');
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
