// Stand-in for Game Data Editor: typed reads from a record's field dictionary.
using System.Collections.Generic;

namespace GameDataEditor
{
    public static class DictionaryExtensions
    {
        public static bool TryGetBool(this Dictionary<string, object> dict, string key, out bool value)
        {
            return TryGet(dict, key, out value);
        }

        public static bool TryGetInt(this Dictionary<string, object> dict, string key, out int value)
        {
            return TryGet(dict, key, out value);
        }

        public static bool TryGetString(this Dictionary<string, object> dict, string key, out string value)
        {
            return TryGet(dict, key, out value);
        }

        // Here dict is the whole table and key a record key; data is null when there is no such record.
        public static bool TryGetCustom<T>(this Dictionary<string, object> dict, string key, out T data) where T : IGDEData, new()
        {
            Dictionary<string, object> fields;
            if (!TryGet(dict, key, out fields))
            {
                data = null;
                return false;
            }
            data = new T();
            data.LoadFromDict(key, fields);
            return true;
        }

        private static bool TryGet<V>(Dictionary<string, object> dict, string key, out V value)
        {
            object raw;
            if (dict != null && key != null && dict.TryGetValue(key, out raw) && raw is V)
            {
                value = (V)raw;
                return true;
            }
            value = default(V);
            return false;
        }
    }
}
