/*
 * Loads named asset bundles for a BundleOperation. Each name is taken from the table of bundles
 * already loaded; otherwise it is read from the local bundle folder, and downloaded from the game
 * server first when the file is missing or a download is forced. The coroutines run on a
 * BundleManager component, which is added to the global game object on first use. Requests are
 * loaded one after another, so Bundles follows request order and progress is the fraction done.
 * The first failing request ends the run; Bundles then holds only the bundles before it, and
 * CompleteWithoutError is false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Common;
using UnityEngine;

public class BundleOperation
{
    /// <summary>
    /// Pairs of bundle name and forceDownload, kept in the order AddRequest was called.
    /// </summary>
    private readonly List<KeyValuePair<string, bool>> _requests = new List<KeyValuePair<string, bool>>();

    public BundleOperation()
    {
        Bundles = new List<IAssetBundle>();
    }

    public List<IAssetBundle> Bundles { get; private set; }

    public bool CompleteWithoutError { get; internal set; }

    internal List<KeyValuePair<string, bool>> Requests
    {
        get { return _requests; }
    }

    // forceDownload: fetch from the server even when a local copy is kept.
    public void AddRequest(string name, bool forceDownload)
    {
        _requests.Add(new KeyValuePair<string, bool>(name, forceDownload));
    }
}

public class BundleManager : MonoBehaviour
{
    // The bundles loaded and not unloaded yet: a request for one of them gets it again.
    private readonly Dictionary<string, IAssetBundle> _loaded = new Dictionary<string, IAssetBundle>();

    public static void GetAssetbundleAsync(BundleOperation op, ProgressController ctrl, Action<BundleOperation> callback)
    {
        var host = GlobalData.GlobalGameObject.GetComponent<BundleManager>();
        if (host == null)
            host = GlobalData.GlobalGameObject.AddComponent<BundleManager>();
        host.StartCoroutine(host.Run(op, ctrl, callback));
    }

    /// <summary>
    /// A name is only removed while the table still holds this exact bundle, so forgetting an older
    /// instance leaves a newer load of the same name in place.
    /// </summary>
    internal void Forget(IAssetBundle bundle)
    {
        IAssetBundle kept;
        if (_loaded.TryGetValue(bundle.Name, out kept) && kept == bundle)
            _loaded.Remove(bundle.Name);
    }

    private IEnumerator Run(BundleOperation op, ProgressController ctrl, Action<BundleOperation> callback)
    {
        var count = op.Requests.Count;
        for (var i = 0; i < count; i++)
        {
            yield return StartCoroutine(Load(op.Requests[i].Key, op.Requests[i].Value, op));
            // Load adds exactly one bundle on success and none on failure, so a count that has not
            // passed i means request i failed.
            if (op.Bundles.Count <= i)
                break;
            if (ctrl != null)
                ctrl.SetProgress((float) op.Bundles.Count / count);
        }

        op.CompleteWithoutError = op.Bundles.Count == count;
        if (callback != null)
            callback(op);
    }

    private IEnumerator Load(string name, bool forceDownload, BundleOperation op)
    {
        IAssetBundle bundle;
        if (_loaded.TryGetValue(name, out bundle))
        {
            op.Bundles.Add(bundle);
            yield break;
        }

        var path = Path.Combine(GlobalData.BundleLocalRoot, name + ".unity3d");
        // A name such as "ui/main" maps to BundleLocalRoot/ui/main.unity3d; the URL escapes each
        // segment but keeps the slashes between them.
        if (forceDownload || !File.Exists(path))
        {
            var url = GlobalData.ServerUrl + "/bundles/" + string.Join("/", Array.ConvertAll(name.Split('/'), Uri.EscapeDataString));
            var www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                GameLog.LogError(string.Format("BM: Bundle={0} download error: {1}", name, www.error));
                yield break;
            }

            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The downloaded bytes are saved, so a later request without forceDownload finds the
            // local copy.
            File.WriteAllBytes(path, www.bytes);
        }

        var create = AssetBundle.CreateFromMemory(File.ReadAllBytes(path));
        while (!create.isDone)
            yield return null;
        if (create.assetBundle == null)
        {
            GameLog.LogError(string.Format("BM: Bundle={0} load error", name));
            yield break;
        }

        // Another request may have loaded the same bundle meanwhile.
        if (!_loaded.TryGetValue(name, out bundle))
        {
            bundle = new AssetBundleProxy(this, name, create.assetBundle);
            _loaded[name] = bundle;
        }
        else
            create.assetBundle.Unload(false);
        // Both branches add the bundle held in the table, so every operation shares one instance
        // per name; a duplicate made meanwhile was unloaded with Unload(false).
        op.Bundles.Add(bundle);
    }
}
