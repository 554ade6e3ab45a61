// Stand-in for Unity's data services (UnityEngine: PlayerPrefs, JsonUtility, Resources, TextAsset).
// PlayerPrefs are kept in a JSON file beside the program, so a later run sees the saves;
// JsonUtility reads and writes public fields; Resources reads the files under Resources/ beside the
// program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly string FilePath = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");
        static Dictionary<string, JsonElement> s_Values;

        static Dictionary<string, JsonElement> Values
            => s_Values ??= File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
                : new Dictionary<string, JsonElement>();

        static void Set(string key, object value) => Values[key] = JsonSerializer.SerializeToElement(value);

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value);
        public static int GetInt(string key, int defaultValue = 0)
            => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0)
            => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        public static string GetString(string key, string defaultValue = "")
            => Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteKey(string key) => Values.Remove(key);
        public static void DeleteAll() => Values.Clear();
        /// <summary>
        /// Only this call writes the file; Unity also saves PlayerPrefs when the application quits,
        /// so changes here that are not followed by Save are lost.
        /// </summary>
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Only public instance fields are read and written, whereas Unity's JsonUtility also
        /// covers non-public fields marked with SerializeField.
        /// </summary>
        static IEnumerable<FieldInfo> Fields(Type t) => t.GetFields(BindingFlags.Instance | BindingFlags.Public);

        public static string ToJson(object obj)
        {
            var o = new JsonObject();
            foreach (var f in Fields(obj.GetType())) o[f.Name] = JsonSerializer.SerializeToNode(f.GetValue(obj), f.FieldType);
            return o.ToJsonString();
        }

        public static T FromJson<T>(string json)
        {
            var obj = (T)Activator.CreateInstance(typeof(T), true);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        // Fields the JSON does not name keep their values.
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json)) return;
            var node = JsonNode.Parse(json) as JsonObject;
            foreach (var f in Fields(objectToOverwrite.GetType()))
                if (node != null && node.TryGetPropertyValue(f.Name, out var v))
                    f.SetValue(objectToOverwrite, v.Deserialize(f.FieldType));
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) { this.text = text; }
    }

    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            // Only these extensions are tried, in this order; Unity's text assets also come from
            // other extensions such as .bytes and .csv.
            string found = new[] { ".xml", ".txt", ".json", "" }.Select(e => file + e).FirstOrDefault(File.Exists);
            if (found == null || typeof(T) != typeof(TextAsset) && typeof(T) != typeof(Object)) return null;
            return new TextAsset(File.ReadAllText(found)) { name = Path.GetFileNameWithoutExtension(found) } as T;
        }
    }
}
