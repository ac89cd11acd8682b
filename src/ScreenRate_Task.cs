/*
 * Lays out a task screen for several fixed screen proportions: each override of a
 * ScreenRateHandler hook writes hard-coded scale, position and clip values into the same public
 * transforms and list panel. Those fields are assigned from outside the class, and every one must
 * be set before a hook runs or the hook fails on it. The background height is 825 in On3x2Rate,
 * 920 in On5x3Rate and 1000 in On16x9Rate.
 */
using UnityEngine;

public class ScreenRate_Task : ScreenRateHandler
{
    public Transform SpriteBgAll;
    public Transform TopPanel;
    public UIPanel panel;
    public Transform TotalOffset;
    public Transform BackToMainButton;

    protected override void On16x9Rate()
    {
        SpriteBgAll.localScale = new Vector3(768, 1000, 1);
        SpriteBgAll.localPosition = new Vector3(0, 0, 5);
        TopPanel.localPosition = new Vector3(0, 432, -2);
        TotalOffset.localPosition = Common.Constants.DEFAULT_PAGE_OFFSET;
        panel.transform.localPosition = new Vector3(-360, 85, 0);
        // NGUI clipRange is centre x, centre y, width, height in the panel's space; the x centre
        // of 360 cancels the panel's -360, so the 720-wide clip area sits centred on the parent,
        // while its height changes per layout (860, 778, 675).
        panel.clipRange = new Vector4(360, -123, 720, 860);
        BackToMainButton.localPosition = new Vector3(307, 463, -2);
    }

    protected override void On5x3Rate()
    {
        SpriteBgAll.localScale = new Vector3(768, 920, 1);
        SpriteBgAll.localPosition = new Vector3(0, 0, 5);
        TopPanel.localPosition = new Vector3(0, 395, -2);
        TotalOffset.localPosition = Common.Constants.DEFAULT_PAGE_OFFSET;
        panel.transform.localPosition = new Vector3(-360, 50, 0);
        panel.clipRange = new Vector4(360, -80, 720, 778);
        BackToMainButton.localPosition = new Vector3(307, 424, -2);
    }

    protected override void On3x2Rate()
    {
        SpriteBgAll.localScale = new Vector3(768, 825, 1);
        SpriteBgAll.localPosition = new Vector3(0, 0, 5);
        TopPanel.localPosition = new Vector3(0, 347, -2);
        TotalOffset.localPosition = Common.Constants.DEFAULT_PAGE_OFFSET;
        panel.transform.localPosition = new Vector3(-360, 0, 0);
        panel.clipRange = new Vector4(360, -35, 720, 675);
        BackToMainButton.localPosition = new Vector3(307, 377, -2);        
    }

    /// <summary>
    /// The body is empty and has no base call, so in this layout every transform keeps the values
    /// it already has.
    /// </summary>
    protected override void On4x3Rate()
    {
    }  
}
