using Common;
using UnityEngine;

/// <summary>
/// The lineup page; CurrHeroKey is the hero its panels show, at first the lineup's first hero.
/// </summary>
public class MyArrayPage : MonoBehaviour
{
    public static MyArrayPage Instance { get; private set; }

    public string CurrHeroKey { get; set; }

    private void Awake()
    {
        Instance = this;
        var lineup = GlobalData.Player.HeroInfo.BattleHeroList;
        if (lineup.Count > 0)
            CurrHeroKey = lineup[0];
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
