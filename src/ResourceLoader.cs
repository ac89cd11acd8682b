/*
 * Loads prefab and scene asset bundles together with their dependencies and keeps them cached
 * under reference counts. Each new request builds one BundleOperation from the dependency names in
 * the bundleDependency config followed by the requested name, and the result callback treats the
 * last bundle as the requested one. Callers asking for a name already in flight join its waiting
 * list in _prefabQueue or _sceneQueue instead of starting another fetch. Unload lowers a
 * resource's count and releases it at zero. UnloadImmediate releases it at once and lowers each
 * dependency's count, freeing dependencies that reach zero. The Load coroutines wrap the callback
 * API for use with yield.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Linq;
using Common;
using UnityEngine;

/// <summary>
/// Marks the batch incomplete when any entry in the list is null. For example, three requested
/// objects with the second missing give CompleteWithoutError false and an error log.
/// </summary>
public class LoadMultipleResult
{
    public LoadMultipleResult(List<Object> objs)
    {
        Objs = objs;
        CompleteWithoutError = !Objs.Any(o => o == null);

        if (!CompleteWithoutError)
            GameLog.LogError("RL: Error While Load Multiple Resources");
    }

    public bool CompleteWithoutError { get; private set; }
    public List<Object> Objs { get; private set; }
}

public partial class ResourceLoader : MonoBehaviour
{
    /// <summary>
    /// A dependency bundle shared by resources. RefCount rises once per completed load that listed
    /// it and falls on each immediate unload of such a resource.
    /// </summary>
    private class CachedDependency
    {
        public CachedDependency(IAssetBundle bundle)
        {
            Bundle = bundle;
            RefCount = 0;
        }

        public IAssetBundle Bundle { get; private set; }
        public int RefCount { get; set; }
    }

    /// <summary>
    /// A loaded prefab or scene bundle; RefCount is the number of holders that Unload must release
    /// before the bundle is freed.
    /// </summary>
    private class CachedResource
    {
        public CachedResource(IAssetBundle bundle)
        {
            Bundle = bundle;
            RefCount = 0;
        }

        public IAssetBundle Bundle { get; private set; }
        public int RefCount { get; set; }
    }

    public delegate void OnComplete();

    public delegate void OnLoadComplete(Object o);

    public delegate void OnLoadMultipleComplete(LoadMultipleResult result);

    public delegate void OnLoadSceneComplete(IAssetBundle assetBundle);

    private static ResourceLoader _instance;

    private IDictionary<string, CachedDependency> _cachedDependencies;
    /// <summary>
    /// Prefabs and scenes share this map, so a name cached by one path is served by the other.
    /// </summary>
    private IDictionary<string, CachedResource> _cachedResources;
    /// <summary>
    /// A key is present exactly while a fetch for that prefab is in flight; the list holds callers
    /// waiting on it.
    /// </summary>
    private IDictionary<string, List<OnLoadComplete>> _prefabQueue;
    private IDictionary<string, List<OnLoadSceneComplete>> _sceneQueue;

    /// <summary>
    /// Init runs only when the component is added here; a ResourceLoader already present on the
    /// global object is used as found.
    /// </summary>
    private static ResourceLoader Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GlobalData.GlobalGameObject.GetComponent<ResourceLoader>();
                if (_instance == null)
                {
                    _instance = GlobalData.GlobalGameObject.AddComponent<ResourceLoader>();
                    _instance.Init();
                }
            }

            return _instance;
        }
    }

    public static LoadMultipleResult LatestResult { get; private set; }

    /// <summary>
    /// Set by the Load coroutines when no callback was given, so code that yields on Load(prefab)
    /// reads the asset here afterwards. Each such load overwrites it.
    /// </summary>
    public static Object LatestObject { get; private set; }

    private void Init()
    {
        _cachedDependencies = new Dictionary<string, CachedDependency>();
        _cachedResources = new Dictionary<string, CachedResource>();
        _prefabQueue = new Dictionary<string, List<OnLoadComplete>>();
        _sceneQueue = new Dictionary<string, List<OnLoadSceneComplete>>();
    }

    /// <summary>
    /// Returns no names when the resource has no bundleDependency entry. Otherwise each listed
    /// value is converted to a string; for example, an entry ["atlas", "font"] gives atlas and font
    /// in that order.
    /// </summary>
    private static IEnumerable<string> GetResourceDeps(string res)
    {
        var configObj = ConfigUtil.GetConfig<IDictionary>("bundleDependency");
        if (!configObj.Contains(res))
            return new string[0];

        return
            ConfigUtil.GetConfig<List<object>>(string.Format("bundleDependency/{0}", res))
                .Select(p => System.Convert.ToString(p));
    }

    /// <summary>
    /// Overloads without ctrl pass null for it.
    /// </summary>
    public static void LoadAsync(string prefab, ProgressController ctrl, OnLoadComplete callback)
    {
        Instance._LoadAsync(prefab, ctrl, callback);
    }

    public static void LoadAsync(string prefab, OnLoadComplete callback)
    {
        Instance._LoadAsync(prefab, null, callback);
    }

    public static void LoadMultipleAsync(string[] prefabs, OnLoadMultipleComplete callback)
    {
        Instance.StartCoroutine(LoadMultiple(prefabs, null, callback));
    }

    public static void LoadMultipleAsync(string[] prefabs, ProgressController ctrl, OnLoadMultipleComplete callback)
    {
        Instance.StartCoroutine(LoadMultiple(prefabs, ctrl, callback));
    }

    /// <summary>
    /// Runs the private Load with no callback and waits for it, so the loaded object lands in
    /// LatestObject.
    /// </summary>
    public static IEnumerator Load(string prefab)
    {
        yield return Instance.StartCoroutine(Load(prefab, null, null));
    }

    public static IEnumerator Load(string prefab, ProgressController ctrl)
    {
        yield return Instance.StartCoroutine(Load(prefab, ctrl, null));
    }

    public static IEnumerator LoadMultiple(string[] prefabs, ProgressController ctrl)
    {
        yield return Instance.StartCoroutine(LoadMultiple(prefabs, ctrl, null));
    }

    public static void LoadSceneAsync(string scene, OnLoadSceneComplete callback)
    {
        Instance._LoadSceneAsync(scene, null, callback);
    }

    public static void LoadSceneAsync(string scene, ProgressController ctrl, OnLoadSceneComplete callback)
    {
        Instance._LoadSceneAsync(scene, ctrl, callback);
    }

    public static void Unload(GameObject prefab)
    {
        Instance._Unload(prefab);
    }

    public static void Unload(string prefab)
    {
        Instance._Unload(prefab);
    }

    public static void UnloadImmediate(GameObject prefab)
    {
        Instance._UnloadImmediate(prefab);
    }

    public static void UnloadImmediate(string prefab)
    {
        Instance._UnloadImmediate(prefab);
    }

    /// <summary>
    /// Turns the callback API into a coroutine by polling isFinished each frame. When the asset is
    /// already cached, the callback fires inside LoadAsync and the loop is skipped.
    /// </summary>
    private static IEnumerator Load(string prefab, ProgressController ctrl, OnLoadComplete callback)
    {
        var isFinished = false;
        Object obj = default(Object);
        LoadAsync(prefab, ctrl, o =>
                                {
                                    obj = o;
                                    isFinished = true;
                                });

        while (!isFinished)
            yield return null;

        if (callback != null)
            callback(obj);
        else
            LatestObject = obj;
    }

    private void _LoadAsync(string prefab, ProgressController ctrl, OnLoadComplete callback)
    {
        // A cache hit answers at once with mainAsset and adds one reference, but only when a
        // callback was given; without one the count is left unchanged.
        if (_cachedResources.ContainsKey(prefab))
        {
            if (callback == null) return;
            var cachedRes = _cachedResources[prefab];
            cachedRes.RefCount++;
            callback(cachedRes.Bundle.mainAsset);
            return;
        }

        if (_prefabQueue.ContainsKey(prefab))
        {
            if (callback != null)
                _prefabQueue[prefab].Add(callback);
            return;
        }
        // The queue entry is created before the fetch starts, even with no callback, so requests
        // arriving meanwhile attach to it instead of fetching again.
        _prefabQueue[prefab] = new List<OnLoadComplete>();

        if (callback != null)
            _prefabQueue[prefab].Add(callback);

        var op = new BundleOperation();
        // Dependencies are requested before the prefab, which puts the prefab's bundle last in the
        // result.
        foreach (var dep in GetResourceDeps(prefab))
            op.AddRequest(dep, false);
        op.AddRequest(prefab, false);

        BundleManager.GetAssetbundleAsync(op, ctrl,
                                          result =>
                                          {
                                              // On failure every waiting callback gets null and
                                              // the queue entry is dropped, so nothing is cached
                                              // and the next request fetches again.
                                              if (!result.CompleteWithoutError)
                                              {
                                                  GameLog.LogError(string.Format("RL: Bundle={0} Retrieve resource error", prefab));
                                                  foreach (var cb in _prefabQueue[prefab])
                                                      cb(null);
                                                  _prefabQueue.Remove(prefab);
                                                  return;
                                              }

                                              // Every bundle but the last is a dependency and
                                              // gains one reference per completed load. For
                                              // example, two prefabs sharing one atlas bring that
                                              // atlas's count to 2.
                                              var depBundles = result.Bundles.Take(result.Bundles.Count - 1);
                                              foreach (var bundle in depBundles)
                                              {
                                                  var bundleName = bundle.Name;
                                                  CachedDependency cachedDep;
                                                  if (_cachedDependencies.ContainsKey(bundleName))
                                                  {
                                                      cachedDep = _cachedDependencies[bundleName];
                                                      cachedDep.RefCount++;
                                                  }
                                                  else
                                                  {
                                                      cachedDep = new CachedDependency(bundle);
                                                      cachedDep.RefCount++;
                                                      _cachedDependencies[bundleName] = cachedDep;
                                                  }

                                                  GameLog.Log(string.Format("RL: DepBundle={0} RefCount={1} Retrieved", bundle.Name, cachedDep.RefCount));
                                              }

                                              var resBundle = result.Bundles.Last();
                                              // The count starts at 1 however many callbacks were
                                              // queued, and each queued callback then receives the
                                              // same mainAsset.
                                              var cachedRes = new CachedResource(resBundle);
                                              cachedRes.RefCount++;
                                              _cachedResources[prefab] = cachedRes;

                                              foreach (var cb in _prefabQueue[prefab])
                                                  cb(cachedRes.Bundle.mainAsset);
                                              _prefabQueue.Remove(prefab);
                                          });
    }

    /// <summary>
    /// Mirrors _LoadAsync, except that callers receive the bundle itself rather than its mainAsset.
    /// </summary>
    private void _LoadSceneAsync(string scene, ProgressController ctrl, OnLoadSceneComplete callback)
    {
        if (_cachedResources.ContainsKey(scene))
        {
            if (callback == null) return;
            var cachedRes = _cachedResources[scene];
            cachedRes.RefCount++;
            callback(cachedRes.Bundle);
            return;
        }

        if (_sceneQueue.ContainsKey(scene))
        {
            if (callback != null)
                _sceneQueue[scene].Add(callback);
            return;
        }
        _sceneQueue[scene] = new List<OnLoadSceneComplete>();

        if (callback != null)
            _sceneQueue[scene].Add(callback);

        var op = new BundleOperation();
        foreach (var dep in GetResourceDeps(scene))
            op.AddRequest(dep, false);
        op.AddRequest(scene, false);

        BundleManager.GetAssetbundleAsync(op, ctrl,
                                          result =>
                                          {
                                              if (!result.CompleteWithoutError)
                                              {
                                                  GameLog.LogError(string.Format("RL: Bundle={0} Retrieve resource error", scene));
                                                  foreach (var cb in _sceneQueue[scene])
                                                      cb(null);
                                                  _sceneQueue.Remove(scene);
                                                  return;
                                              }

                                              var depBundles = result.Bundles.Take(result.Bundles.Count - 1);
                                              foreach (var bundle in depBundles)
                                              {
                                                  var bundleName = bundle.Name;
                                                  CachedDependency cachedDep;
                                                  if (_cachedDependencies.ContainsKey(bundleName))
                                                  {
                                                      cachedDep = _cachedDependencies[bundleName];
                                                      cachedDep.RefCount++;
                                                  }
                                                  else
                                                  {
                                                      cachedDep = new CachedDependency(bundle);
                                                      cachedDep.RefCount++;
                                                      _cachedDependencies[bundleName] = cachedDep;
                                                  }

                                                  GameLog.Log(string.Format("RL: DepBundle={0} RefCount={1} Retrieved", bundle.Name, cachedDep.RefCount));
                                              }

                                              // The scene bundle is cached in the same map that
                                              // prefab bundles use.
                                              var resBundle = result.Bundles.Last();
                                              var cachedRes = new CachedResource(resBundle);
                                              cachedRes.RefCount++;
                                              _cachedResources[scene] = cachedRes;

                                              foreach (var cb in _sceneQueue[scene])
                                                  cb(cachedRes.Bundle);
                                              _sceneQueue.Remove(scene);
                                          });
    }

    private void _Unload(GameObject prefab)
    {
        // Instantiated copies carry a (Clone) suffix; stripping it maps, for example, Hero(Clone)
        // back to the cache key Hero.
        var prefabName = prefab.name;
        if (prefabName.EndsWith("(Clone)"))
            prefabName = prefabName.Replace("(Clone)", string.Empty);

        _Unload(prefabName);
    }

    private void _Unload(string prefab)
    {
        // Unknown or empty names are ignored. Otherwise one reference is dropped, and the bundle
        // is released only when the count reaches 0, so a count of 2 needs two calls.
        if (string.IsNullOrEmpty(prefab) || !_cachedResources.ContainsKey(prefab)) return;

        var resource = _cachedResources[prefab];
        if (--resource.RefCount > 0) return;

        _UnloadImmediate(prefab);
    }

    private void _UnloadImmediate(GameObject prefab)
    {
        var prefabName = prefab.name;
        if (prefabName.EndsWith("(Clone)"))
            prefabName = prefabName.Replace("(Clone)", string.Empty);

        _UnloadImmediate(prefabName);
    }

    private void _UnloadImmediate(string prefab)
    {
        // Frees the resource whatever its count, after lowering every configured dependency by
        // one.
        if (string.IsNullOrEmpty(prefab) || !_cachedResources.ContainsKey(prefab)) return;

        // Dependency names come from the config again, not from the loaded bundles. Each must
        // already be in _cachedDependencies, since the dictionary indexer throws on a missing key.
        foreach (var dep in GetResourceDeps(prefab))
        {
            var cachedDep = _cachedDependencies[dep];
            // A dependency is unloaded only when no other loaded resource still counts on it.
            if (--cachedDep.RefCount > 0) continue;

            _cachedDependencies.Remove(dep);
            cachedDep.Bundle.Unload(false);
            Resources.UnloadUnusedAssets();
        }

        var resource = _cachedResources[prefab];
        // The entry leaves the cache before its bundle is unloaded, so a later load of this name
        // fetches it afresh.
        _cachedResources.Remove(prefab);
        resource.Bundle.UnloadImmidiately(false);
        Resources.UnloadUnusedAssets();
    }
}
