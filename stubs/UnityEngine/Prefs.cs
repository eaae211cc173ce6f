// Stand-in for Unity's PlayerPrefs: string and int values by key, in memory, and, when the
// environment variable PLAYERPREFS_FILE names a file, loaded from that file (a JSON object of
// string and int values) on first use and written back to it on every change.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Values are string or int; a key holds one or the other.
        private static Dictionary<string, object> values;
        // The file loaded at first use, or null when PLAYERPREFS_FILE was not set then.
        private static string file;

        public static string GetString(string key)
        {
            return Store().TryGetValue(key, out object v) && v is string s ? s : "";
        }

        public static void SetString(string key, string value)
        {
            Set(key, value ?? "");
        }

        public static int GetInt(string key)
        {
            return Store().TryGetValue(key, out object v) && v is int i ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value);
        }

        public static bool HasKey(string key)
        {
            return Store().ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            if (Store().Remove(key))
                Write();
        }

        public static void DeleteAll()
        {
            Store().Clear();
            Write();
        }

        // Every change is already written; this writes the file once more.
        public static void Save()
        {
            Store();
            Write();
        }

        // For the console player's `prefs` and for tests: every key with its value as text, sorted by key.
        public static SortedDictionary<string, string> Entries()
        {
            var result = new SortedDictionary<string, string>(StringComparer.Ordinal);
            foreach (var pair in Store())
                result[pair.Key] = Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
            return result;
        }

        // For tests: forgets what is in memory; the next use loads again per PLAYERPREFS_FILE as it is then.
        public static void Reset()
        {
            values = null;
            file = null;
        }

        private static void Set(string key, object value)
        {
            Store()[key] = value;
            Write();
        }

        private static Dictionary<string, object> Store()
        {
            if (values != null)
                return values;
            values = new Dictionary<string, object>();
            string path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
            file = string.IsNullOrEmpty(path) ? null : path;
            if (file != null && File.Exists(file))
            {
                string json = File.ReadAllText(file);
                if (json.Trim().Length > 0)
                {
                    using JsonDocument doc = JsonDocument.Parse(json);
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                    {
                        if (p.Value.ValueKind == JsonValueKind.Number && p.Value.TryGetInt32(out int i))
                            values[p.Name] = i;
                        else if (p.Value.ValueKind == JsonValueKind.String)
                            values[p.Name] = p.Value.GetString();
                        else
                            values[p.Name] = p.Value.GetRawText();
                    }
                }
            }
            return values;
        }

        private static void Write()
        {
            if (file == null)
                return;
            using var stream = new MemoryStream();
            using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                writer.WriteStartObject();
                var keys = new List<string>(values.Keys);
                keys.Sort(StringComparer.Ordinal);
                foreach (string key in keys)
                {
                    if (values[key] is int i)
                        writer.WriteNumber(key, i);
                    else
                        writer.WriteString(key, (string)values[key]);
                }
                writer.WriteEndObject();
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(file));
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllBytes(file, stream.ToArray());
        }
    }
}
