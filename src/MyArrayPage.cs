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

    // The hero card and skill slots show the selected hero once the page starts.
    private void Start()
    {
        if (CurrHeroKey == null)
            return;
        GetComponentInChildren<MyArray.HeroDataComp>().RefreshVal();
        GetComponentInChildren<HeroSkillsComp>().RefreshVal();
    }

    private void OnDestroy()
    {
        if (Instance == this)
            Instance = null;
    }
}
