using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// The current lineup: a portrait per hero in order, unused slots hidden.
/// </summary>
public class CurrentArrayPanel : MonoBehaviour
{
    public HeroImgInfoComp[] Slots;

    public IList<string> HeroKeys
    {
        set
        {
            for (var i = 0; i < Slots.Length; i++)
            {
                Slots[i].gameObject.SetActive(i < value.Count);
                if (i < value.Count)
                    Slots[i].HeroInfo = GlobalData.Player.HeroInfo.HeroDic[value[i]];
            }
        }
    }
}
