using System;
using UnityEngine;
using Common;

/// <summary>
/// One VIP level row whose background grows to fit its privilege text.
/// </summary>
public class VipPrivilegeItem : MonoBehaviour
{
    #region Fields

    public GameObject Vip;
    public UILabel LabelPrivilegeDesc;
    public UISprite SpriteBg;

    #endregion

    #region MonoBehaviour Methods
    // Use this for initialization
    private void Start () 
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
    #endregion

    private System.Collections.IDictionary _pInfo;

    public System.Collections.IDictionary PrivilegeInfo
    {
        set
        {
            _pInfo = value;

            int vipLevel = _pInfo.GetValue<int>("level");
            Vip.CallLuaBehaviour("RefreshUi", vipLevel);

            String privilegeDesc = _pInfo.GetValue<String>("desc");
            LabelPrivilegeDesc.text = privilegeDesc;

            float fontSize = LabelPrivilegeDesc.transform.localScale.x;
            // Estimates the line count from the character count, taking a character's width to
            // equal the label's font size (its x scale). For example, 45 characters at size 20 in a 300-wide line
            // is 45/15 = 3 lines.
            float lines = privilegeDesc.Length / (LabelPrivilegeDesc.lineWidth / fontSize);
        
            lines = Mathf.Ceil(lines);
            float finalSizeY = lines * fontSize;

            // 70 is added on top of the text height as padding for the row.
            finalSizeY += 70;
            Vector3 scale = SpriteBg.transform.localScale;
            scale.y = finalSizeY;
            SpriteBg.transform.localScale = scale; 
        }
    }
}
