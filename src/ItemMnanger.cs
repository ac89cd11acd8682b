/*
 * Shows one ranking row. Setting RankCount, UserName or DiamondCount stores the value and at once
 * writes it to the matching UILabel. The labels must therefore be assigned before any of these
 * setters runs.
 */
using UnityEngine;

public class ItemMnanger : MonoBehaviour {

    public UILabel ItemRankCountLab;    // 玩家排名
    public UILabel ItemUserNameLab;     // 玩家昵称
    public UILabel ItemDiamondCountLab; // 玩家钻石数目

    private int _rankCount;     //  玩家排名
    private string _userName;      //  玩家昵称
    private int _diamondCount;   //  玩家钻石数目

    /// <summary>
    /// Stored only; no label displays it.
    /// </summary>
    private string _userId;

    public string UserId
    {
        set
        {
            _userId = value;
        }
        get
        {
            return _userId;
        }
    }


    public int RankCount
    {
        get
        {
            return _rankCount;
        }
        set
        {
            _rankCount = value;
            this.ItemRankCountLab.text = this._rankCount.ToString();
        }
    }


    public string UserName
    {
        get
        {
            return this._userName;
        }
        set
        {
            this._userName = value;
            this.ItemUserNameLab.text = this._userName;
        }
    }


    public int DiamondCount
    {

        get
        {
            return this._diamondCount;
        }
        set
        {
            this._diamondCount = value;
            // The count gets an x prefix, so 250 is shown as x250.
            this.ItemDiamondCountLab.text = "x" + this._diamondCount;
        }
    }




}
