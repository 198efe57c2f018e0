// Stand-in for Game Data Editor: the data table from a Resources JSON file, player changes in PlayerPrefs.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace GameDataEditor
{
    // An instance method, so callers without "using GameDataEditor" still find TryGetCustom.
    public class GDEDataDictionary : Dictionary<string, object>
    {
        public bool TryGetCustom<T>(string key, out T data) where T : IGDEData, new()
        {
            return DictionaryExtensions.TryGetCustom(this, key, out data);
        }
    }

    public static class GDEDataManager
    {
        public static GDEDataDictionary DataDictionary = new GDEDataDictionary();

        // The shipped table is plain JSON, so the encrypted flag changes nothing.
        public static bool Init(string file, bool encrypted)
        {
            TextAsset asset = Resources.Load<TextAsset>(file);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                Debug.LogError("GDEDataManager: no data file " + file);
                return false;
            }
            GDEDataDictionary data = new GDEDataDictionary();
            using (JsonDocument doc = JsonDocument.Parse(asset.text))
            {
                foreach (JsonProperty record in doc.RootElement.EnumerateObject())
                {
                    Dictionary<string, object> fields = new Dictionary<string, object>();
                    foreach (JsonProperty field in record.Value.EnumerateObject())
                        fields[field.Name] = ToValue(field.Value);
                    data[record.Name] = fields;
                }
            }
            DataDictionary = data;
            return true;
        }

        private static object ToValue(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number:
                    int i;
                    if (e.TryGetInt32(out i)) return i;
                    return e.GetSingle();
                default: return e.GetRawText();
            }
        }

        public static bool GetAllDataKeysBySchema(string schema, out List<string> keys)
        {
            keys = new List<string>();
            foreach (KeyValuePair<string, object> record in DataDictionary)
            {
                Dictionary<string, object> fields = record.Value as Dictionary<string, object>;
                string recordSchema;
                if (fields.TryGetString("_gdeSchema", out recordSchema) && recordSchema == schema)
                    keys.Add(record.Key);
            }
            return keys.Count > 0;
        }

        public static bool Get(string key, out Dictionary<string, object> dict)
        {
            object value;
            DataDictionary.TryGetValue(key, out value);
            dict = value as Dictionary<string, object>;
            return dict != null;
        }

        public static bool GetBool(string key, bool fallback)
        {
            return PlayerPrefs.GetInt(key, fallback ? 1 : 0) != 0;
        }

        public static int GetInt(string key, int fallback)
        {
            return PlayerPrefs.GetInt(key, fallback);
        }

        public static string GetString(string key, string fallback)
        {
            return PlayerPrefs.GetString(key, fallback);
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
            PlayerPrefs.Save();
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
            PlayerPrefs.Save();
        }

        public static void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }

        public static void ResetToDefault(string record, string field)
        {
            PlayerPrefs.DeleteKey(record + "_" + field);
            PlayerPrefs.Save();
        }
    }
}
