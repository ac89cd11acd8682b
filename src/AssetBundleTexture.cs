using UnityEngine;

/// <summary>
/// Shows a texture from an asset bundle on this object's UITexture: AssetName in bundle AssetBundleName,
/// or the bundle's main asset.
/// </summary>
public class AssetBundleTexture : MonoBehaviour
{
    public delegate void OnLoadComplete();

    public string AssetBundleName;
    public string AssetName;
    public OnLoadComplete onLoadComplete;

    public void ShowImg()
    {
        ShowImg(transform.localPosition);
    }

    // offset: where the image is placed in its parent.
    public void ShowImg(Vector3 offset)
    {
        transform.localPosition = offset;
        if (string.IsNullOrEmpty(AssetBundleName))
            return;
        var assetName = AssetName;
        // LoadSceneAsync hands over the cached bundle itself, so a named asset can be taken from it.
        ResourceLoader.LoadSceneAsync(AssetBundleName, bundle =>
        {
            if (this == null || bundle == null)
                return;
            var texture = GetComponent<UITexture>();
            if (texture == null)
                texture = gameObject.AddComponent<UITexture>();
            texture.mainTexture = (string.IsNullOrEmpty(assetName) ? bundle.mainAsset : bundle.Load(assetName)) as Texture;
            if (onLoadComplete != null)
                onLoadComplete();
        });
    }
}
