// Engine stand-in (not Unity): PlayerPrefs kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public partial class PlayerPrefs
    {
        static Dictionary<string, JsonElement> s_values;
        static readonly object s_lock = new object();
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Reload() { lock (s_lock) s_values = null; }
        static Dictionary<string, JsonElement> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_values = new Dictionary<string, JsonElement>();
                    try { if (File.Exists(FilePath)) s_values = JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath)) ?? s_values; }
                    catch (Exception e) { Debug.LogWarning("PlayerPrefs: " + e.Message); }
                }
                return s_values;
            }
        }
        static void Set(string key, object value)
        {
            // Every set writes the whole file at once through Save, whereas Unity keeps changes in
            // memory and writes them only on Save or when the application quits.
            lock (s_lock) { Values[key] = JsonSerializer.SerializeToElement(value); Save(); }
        }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue)
        {
            lock (s_lock) return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue;
        }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue)
        {
            lock (s_lock) return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? v.GetSingle() : defaultValue;
        }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue)
        {
            lock (s_lock) return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }
        public static bool HasKey(string key) { lock (s_lock) return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { lock (s_lock) { Values.Remove(key); Save(); } }
        public static void DeleteAll() { lock (s_lock) { Values.Clear(); Save(); } }
        public static void Save()
        {
            lock (s_lock)
            {
                if (s_values == null) return;
                File.WriteAllText(FilePath, JsonSerializer.Serialize(s_values));
            }
        }
    }
}
