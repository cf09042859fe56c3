// Stand-in for UnityEngine's PlayerPrefs, kept in a file under Application.persistentDataPath (Unity is not available here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// Each change is written at once to playerprefs.json, so a saved game survives a restart.
    public static class PlayerPrefs
    {
        private const string FileName = "playerprefs.json";

        private static Dictionary<string, object> values;

        private static string FilePath => Path.Combine(Application.persistentDataPath, FileName);

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = ReadFile();
                }
                return values;
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);

        public static void SetString(string key, string value) => Set(key, value ?? string.Empty);

        public static int GetInt(string key) => GetInt(key, 0);

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key) => GetString(key, string.Empty);

        public static string GetString(string key, string defaultValue) => Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static bool HasKey(string key) => Values.ContainsKey(key);

        public static void Save()
        {
            WriteFile();
        }

        /// Forgets the values in memory; the next access reads the file again (after a new persistentDataPath or a reset).
        internal static void Reload()
        {
            values = null;
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            // Each set rewrites the whole file at once, whereas Unity keeps changes in memory and
            // writes them only on Save or when the application quits.
            WriteFile();
        }

        private static void WriteFile()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            using (var stream = new MemoryStream())
            {
                using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
                {
                    writer.WriteStartObject();
                    foreach (KeyValuePair<string, object> pair in Values)
                    {
                        writer.WriteStartObject(pair.Key);
                        switch (pair.Value)
                        {
                            case int i:
                                writer.WriteString("type", "int");
                                writer.WriteNumber("value", i);
                                break;
                            default:
                                writer.WriteString("type", "string");
                                writer.WriteString("value", (string)pair.Value);
                                break;
                        }
                        writer.WriteEndObject();
                    }
                    writer.WriteEndObject();
                }
                File.WriteAllBytes(FilePath, stream.ToArray());
            }
        }

        private static Dictionary<string, object> ReadFile()
        {
            var result = new Dictionary<string, object>();
            string path = FilePath;
            if (!File.Exists(path))
            {
                return result;
            }
            try
            {
                using (JsonDocument document = JsonDocument.Parse(File.ReadAllBytes(path)))
                {
                    foreach (JsonProperty property in document.RootElement.EnumerateObject())
                    {
                        string type = property.Value.GetProperty("type").GetString();
                        JsonElement value = property.Value.GetProperty("value");
                        switch (type)
                        {
                            case "int":
                                result[property.Name] = value.GetInt32();
                                break;
                            default:
                                result[property.Name] = value.GetString();
                                break;
                        }
                    }
                }
            }
            catch (Exception e) when (e is JsonException || e is KeyNotFoundException || e is InvalidOperationException || e is FormatException)
            {
                Debug.LogWarning("PlayerPrefs file could not be read, starting empty: " + e.Message);
                result.Clear();
            }
            return result;
        }
    }
}
