// Part of the stand-in for the Unity engine: PlayerPrefs, kept in a file in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private const string FileName = "PlayerPrefs.json";
        private static Dictionary<string, JsonElement> values;
        private static string file;

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (values == null) Reload();
                return values;
            }
        }

        // Read again from the data folder (the host's Reset does this).
        internal static void Reload()
        {
            file = Path.Combine(Application.persistentDataPath, FileName);
            values = new Dictionary<string, JsonElement>();
            if (!File.Exists(file)) return;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file)))
                    foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        values[p.Name] = p.Value.Clone();
            }
            catch (Exception e)
            {
                Debug.LogWarning("PlayerPrefs file " + file + " could not be read: " + e.Message);
            }
        }

        internal static void Save()
        {
            Dictionary<string, JsonElement> v = Values;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (FileStream stream = File.Create(file))
            using (Utf8JsonWriter w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true, Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            {
                w.WriteStartObject();
                foreach (KeyValuePair<string, JsonElement> p in v)
                {
                    w.WritePropertyName(p.Key);
                    p.Value.WriteTo(w);
                }
                w.WriteEndObject();
            }
        }

        /// <summary>
        /// Unity keeps changes in memory until PlayerPrefs.Save or quitting. Here every Set,
        /// DeleteKey and DeleteAll rewrites the whole file at once, and Save is internal rather
        /// than public.
        /// </summary>
        private static void Set(string key, JsonElement value)
        {
            Values[key] = value;
            Save();
        }

        public static void SetInt(string key, int value)
        {
            Set(key, JsonSerializer.SerializeToElement(value));
        }

        public static void SetString(string key, string value)
        {
            Set(key, JsonSerializer.SerializeToElement(value ?? ""));
        }

        public static int GetInt(string key, int defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number && e.TryGetInt32(out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue)
        {
            JsonElement e;
            return Values.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
        }

        public static void DeleteKey(string key)
        {
            if (Values.Remove(key)) Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }
}
