/*
 * Builds the VIP privilege list once at start. It hides the template item and clones it for each
 * entry of the "main/vipPreviligeList" config, which is loaded on first use and cached. It then
 * asks the UITable to lay the clones out.
 */
using System.Collections;
using System.Collections.Generic;
using Common.Linq;
using fastJSON;
using Common;
using UnityEngine;


public class VipPrivilegeItemsController : MonoBehaviour
{
    #region Property

    public List<IDictionary> VipConfigList
    {
        get
        {
            if (_vipConfigList == null)
            {
                var list = ConfigUtil.GetConfig<List<object>>("main/vipPreviligeList");
                _vipConfigList = list.Cast<IDictionary>().ToList();
            }
            return _vipConfigList;
        }
    }
    #endregion

    #region Fields

    public VipPrivilegeItem CloneItem;

    #endregion

    #region Private Members

    private List<IDictionary> _vipConfigList;
    #endregion

    #region MonoBehaviour Methods


    // Use this for initialization
    private void Start () 
    {
        CloneItem.gameObject.SetActive(false);

        InitList();
    }
    
    // Update is called once per frame
    private void Update()
    {
    }
    #endregion

    private void InitList()
    {
        foreach (IDictionary vipPrivilege in VipConfigList)
        {
            GameObject obj = Instantiate(CloneItem.gameObject) as GameObject;
            // Clones are parented here with the template's position and unit scale; the table
            // repositions them afterward.
            obj.transform.parent = transform;
            obj.transform.localPosition = CloneItem.transform.localPosition;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);

            VipPrivilegeItem vipPrivilegeItem = obj.GetComponent<VipPrivilegeItem>();
            vipPrivilegeItem.PrivilegeInfo = vipPrivilege;
            // Setting PrivilegeInfo has already filled the row's badge and text and sized its
            // background to the text.
            obj.name = vipPrivilege.GetValue<int>("level").ToString();
        }

        GetComponent<UITable>().repositionNow = true;
    }
}
