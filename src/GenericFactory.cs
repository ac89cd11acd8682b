/*
 * Static helpers that return a new empty string list or read a config value for a key path through
 * ConfigUtil.GetConfig, typed as object, IDictionary or List<object>.
 */
using System.Collections;
using System.Collections.Generic;
using Common;

public static class GenericFactory
{
    public static List<string> CreateListString()
    {
        return new List<string>();
    }

    public static object GetConfigObject(string keys)
    {
        return ConfigUtil.GetConfig<object>(keys);
    }

    public static IDictionary GetConfigDict(string keys)
    {
        return ConfigUtil.GetConfig<IDictionary>(keys);
    }

    public static List<object> GetConfigList(string keys)
    {
        return ConfigUtil.GetConfig<List<object>>(keys);
    }
}
