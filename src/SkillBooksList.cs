using System.Collections.Generic;
using Common;
using UnityEngine;

/// <summary>
/// The skill books the player holds (items whose config names a skill), one row each; a row click
/// studies the book on the hero skills panel above.
/// </summary>
public class SkillBooksList : MonoBehaviour
{
    public UIButtonMessage BookTemplate;

    private readonly List<GameObject> _rows = new List<GameObject>();

    private void Start()
    {
        BookTemplate.gameObject.SetActive(false);
        BookTemplate.functionName = "OnBookClicked";
        StudyComplete();
    }

    private void StudyComplete()
    {
        foreach (var row in _rows)
            Destroy(row);
        _rows.Clear();
        foreach (var item in GlobalData.Player.Items)
        {
            if (item.Value <= 0 || ConfigUtil.GetConfig<int>("item/" + item.Key + "/referId") == 0)
                continue;
            var go = (GameObject)Instantiate(BookTemplate.gameObject);
            GlobalUtils.AddGameObjectChild(go, gameObject, false);
            go.name = item.Key;
            go.SetActive(true);
            go.GetComponentInChildren<UILabel>().text = string.Format("{0} X{1}", ConfigUtil.GetConfig<string>("item/" + item.Key + "/name"), item.Value);
            _rows.Add(go);
        }
        var grid = GetComponent<UIGrid>();
        if (grid != null)
            grid.Reposition();
    }

    private void OnBookClicked(GameObject row)
    {
        SendMessageUpwards("StudyBook", row.name);
    }
}
