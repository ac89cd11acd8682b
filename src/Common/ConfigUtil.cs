/*
 * Reads values out of JSON files under Resources/Config by slash-separated paths. Each file is
 * parsed once with fastJSON and kept in a static cache. A path then walks the parsed tree, and the
 * value it reaches is converted to the asked type. A missing file, key or index, or a failed
 * conversion, gives the default value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public static class ConfigUtil
    {
        private static readonly Dictionary<string, object> _configs = new Dictionary<string, object>();

        public static T GetConfig<T>(string path)
        {
            return GetConfig(path, default(T));
        }

        // "main/vip/vipArenaMap/3": file Config/main, then keys of dictionaries or indexes of lists;
        // a key may itself hold slashes (bundleDependency/Prefab/Popups/X).
        public static T GetConfig<T>(string path, T defaultValue)
        {
            var keys = path.Split('/');
            object node = Load(keys[0]);
            for (int i = 1; i < keys.Length && node != null; i++)
            {
                var dict = node as IDictionary;
                var list = node as IList;
                // The rest of the path is tried first as one key: for
                // "bundleDependency/Prefab/Popups/X", at i=1 the key "Prefab/Popups/X" wins if
                // present, and only otherwise is "Prefab" looked up alone.
                var rest = string.Join("/", keys, i, keys.Length - i);
                int index;
                if (dict != null && dict.Contains(rest))
                {
                    node = dict[rest];
                    break;
                }
                if (dict != null)
                    node = dict.Contains(keys[i]) ? dict[keys[i]] : null;
                else if (list != null && int.TryParse(keys[i], out index) && index >= 0 && index < list.Count)
                    node = list[index];
                else
                    node = null;
            }
            return DictionaryExtensions.ConvertTo(node, defaultValue);
        }

        private static object Load(string name)
        {
            object config;
            // Only parsed files are cached, so a missing file is looked up and logged again on
            // every call.
            if (_configs.TryGetValue(name, out config))
                return config;

            var asset = Resources.Load("Config/" + name) as TextAsset;
            if (asset == null)
            {
                GameLog.LogError("Config not found: " + name);
                return null;
            }
            config = fastJSON.JSON.Instance.Parse(asset.text);
            _configs[name] = config;
            return config;
        }
    }
}
