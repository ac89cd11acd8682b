using Common;
using UnityEngine;

/// <summary>
/// The list of the player's heroes, one row each, built from ItemTemplate; a row click puts its
/// hero into the lineup or takes it out.
/// </summary>
public class ArrayHeroList : MonoBehaviour
{
    public HeroArrayItemInfoComp ItemTemplate;

    private void Start()
    {
        ItemTemplate.gameObject.SetActive(false);
        foreach (var key in GlobalData.Player.HeroInfo.HeroDic.Keys)
        {
            var go = (GameObject)Instantiate(ItemTemplate.gameObject);
            GlobalUtils.AddGameObjectChild(go, gameObject, false);
            go.SetActive(true);
            go.GetComponent<HeroArrayItemInfoComp>().HeroKey = key;
        }
        var grid = GetComponent<UIGrid>();
        if (grid != null)
            grid.Reposition();
    }

    private void OnItemClicked(string heroKey)
    {
        var lineup = GlobalData.Player.HeroInfo.BattleHeroList;
        if (!lineup.Remove(heroKey))
            lineup.Add(heroKey);
    }
}
