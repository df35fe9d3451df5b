// Stand-in for Unity's engine (UnityEngine): PlayerPrefs, kept in a JSON file (playerprefs.json)
// under EngineLoop.DataDir (env GAME_DATA_DIR); changes are written at the end of each frame and on Save.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> s_Values;
        static string s_File;
        static readonly object s_Lock = new object();

        static Dictionary<string, object> Values
        {
            get
            {
                string file = Path.Combine(EngineLoop.DataDir, "playerprefs.json");
                if (s_Values != null && s_File == file) return s_Values;
                s_File = file;
                s_Values = new Dictionary<string, object>();
                if (File.Exists(file))
                {
                    try
                    {
                        using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
                        foreach (JsonProperty p in doc.RootElement.EnumerateObject())
                        {
                            // stored as {"t":"i|f|s","v":...}
                            string t = p.Value.GetProperty("t").GetString();
                            JsonElement v = p.Value.GetProperty("v");
                            s_Values[p.Name] = t switch
                            {
                                "i" => (object)v.GetInt32(),
                                "f" => (object)v.GetSingle(),
                                _ => v.GetString(),
                            };
                        }
                    }
                    catch (Exception e)
                    {
                        Debug.LogWarning("PlayerPrefs: could not read " + file + ": " + e.Message);
                    }
                }
                return s_Values;
            }
        }

        static void Write()
        {
            var values = s_Values;
            if (values == null || s_File == null) return;
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = true }))
            {
                w.WriteStartObject();
                foreach (var kv in values)
                {
                    w.WriteStartObject(kv.Key);
                    switch (kv.Value)
                    {
                        case int i: w.WriteString("t", "i"); w.WriteNumber("v", i); break;
                        case float f: w.WriteString("t", "f"); w.WriteNumber("v", f); break;
                        default: w.WriteString("t", "s"); w.WriteString("v", kv.Value as string ?? ""); break;
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
            File.WriteAllBytes(s_File, ms.ToArray());
        }

        static bool s_Dirty;

        static void Set(string key, object value)
        {
            // The lock lets any thread read and write these values; Unity's PlayerPrefs may only
            // be called from the main thread and throws on any other.
            lock (s_Lock)
            {
                Values[key] = value;
                s_Dirty = true;
            }
        }

        /// <summary>Writes pending changes (called at the end of every frame and by Save).</summary>
        internal static void Flush()
        {
            lock (s_Lock)
            {
                if (!s_Dirty || s_Values == null) return;
                Write();
                s_Dirty = false;
            }
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");

        public static int GetInt(string key, int defaultValue)
        {
            lock (s_Lock) return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static string GetString(string key) => GetString(key, "");
        public static string GetString(string key, string defaultValue)
        {
            lock (s_Lock) return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                _ = Values;
                Write();
                s_Dirty = false;
            }
        }

        internal static void ResetCache()
        {
            lock (s_Lock)
            {
                if (s_Dirty && s_Values != null) Write();
                s_Dirty = false;
                s_Values = null;
                s_File = null;
            }
        }
    }
}
