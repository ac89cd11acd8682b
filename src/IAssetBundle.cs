using UnityEngine;

public interface IAssetBundle
{
    string Name { get; }
    Object mainAsset { get; }
    Object Load(string name);
    void Unload(bool unloadAllLoadedObjects);
    void UnloadImmidiately(bool unloadAllLoadedObjects);
}

// One bundle loaded by BundleManager; unloading it (at once either way, as the engine does) lets
// the next request load it again.
public class AssetBundleProxy : IAssetBundle
{
    private readonly BundleManager _owner;
    private readonly AssetBundle _bundle;

    public AssetBundleProxy(BundleManager owner, string name, AssetBundle bundle)
    {
        _owner = owner;
        Name = name;
        _bundle = bundle;
    }

    public string Name { get; private set; }

    public Object mainAsset
    {
        get { return _bundle.mainAsset; }
    }

    public Object Load(string name)
    {
        return _bundle.Load(name);
    }

    public void Unload(bool unloadAllLoadedObjects)
    {
        _owner.Forget(this);
        _bundle.Unload(unloadAllLoadedObjects);
    }

    public void UnloadImmidiately(bool unloadAllLoadedObjects)
    {
        Unload(unloadAllLoadedObjects);
    }
}
