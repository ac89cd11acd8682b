using UnityEngine;

/// <summary>
/// One equipment slot of a hero: the worn piece's level and quality, or the empty slot of its category.
/// </summary>
public class EquipInfo : MonoBehaviour
{
    public UISprite Frame;
    public UILabel LevelLabel;

    public string Category { get; set; }

    public DataObj.EquipObj EquipDataInfo
    {
        set
        {
            Frame.spriteName = value == null ? "Equip_Empty_" + Category : Common.GlobalUtils.GetBorderSpriteName(value.Quality);
            LevelLabel.text = value == null ? string.Empty : "Lv" + value.Level;
        }
    }
}
