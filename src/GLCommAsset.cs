using System.Collections.Generic;
using UnityEngine;

// Keeps the commonly used prefabs, loaded from their bundles once at the start, so that they can
// be had at once. A prefab stays usable after its bundle is unloaded.
public static class GLCommAsset
{
    private static readonly string[] CommonAssets = { "PopupForChat" };
    private static readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();

    public static void Load(ResourceLoader.OnComplete callback)
    {
        var left = CommonAssets.Length;
        foreach (var name in CommonAssets)
        {
            var key = name;
            ResourceLoader.LoadAsync(key, o =>
                                          {
                                              _objects[key] = o as GameObject;
                                              if (--left == 0 && callback != null)
                                                  callback();
                                          });
        }
    }

    public static GameObject GetObject(string name)
    {
        GameObject obj;
        if (!_objects.TryGetValue(name, out obj) || obj == null)
            GameLog.LogError(string.Format("GLCommAsset: {0} not loaded", name));
        return obj;
    }
}
