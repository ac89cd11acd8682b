/*
 * Fills a hero portrait from a HeroObj: quality picks the border sprite and the star count, and
 * the icon loads from the hero's bundle and asset.
 */
using UnityEngine;

/// <summary>
/// A hero's portrait: icon, quality border and stars.
/// </summary>
public class HeroImgInfoComp : MonoBehaviour
{
    public AssetBundleTexture Icon;
    public UISprite Border;
    public StarComp Star;

    public DataObj.HeroObj HeroInfo
    {
        set
        {
            Border.spriteName = "Border_Hero_" + value.Quality;
            Star.StarNum = value.Quality;
            Icon.AssetBundleName = value.AbHeroIcon;
            Icon.AssetName = value.AssetHeroIcon;
            Icon.ShowImg();
        }
    }
}
