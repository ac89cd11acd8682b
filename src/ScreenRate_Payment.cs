/*
 * Lays out the payment screen for one aspect ratio per override. Each override sets the background
 * size, the navigation position, and the positions and clip rectangles of the payment, VIP gift
 * and privilege panels, then resets the page offset. The 16:9, 5:3 and 3:2 layouts differ mainly
 * in height: the background shrinks from 1000 to 920 to 825 units tall, and the panels move toward
 * the center.
 */
using UnityEngine;
using Common;

public class ScreenRate_Payment : ScreenRateHandler
{
    #region Property

    public Transform SpriteBgAll;
    public Transform NavigationBtns;
    public Transform TotalOffset;

    public UIPanel PaymentPanel;

    public Transform VipPrivilege;
    public Transform PrivilegesPanel;

    public UIPanel VipGiftPanel;

    #endregion

    #region Override Methods

    protected override void On16x9Rate()
    {
        SpriteBgAll.localScale = new Vector3(768, 1000, 1);
        SpriteBgAll.localPosition = new Vector3(0, 0, 5);
        NavigationBtns.localPosition = new Vector3(-282, 470, -1);

        PaymentPanel.transform.localPosition = new Vector3(0, 110, 0);
        // clipRange is NGUI's center x, center y, width, height. Here it gives a 730 by 880 area
        // centered 200 units below the panel origin.
        PaymentPanel.clipRange = new Vector4(0, -200, 730, 880);

        VipGiftPanel.transform.localPosition = new Vector3(-365, 355, 0);
        VipGiftPanel.clipRange = new Vector4(367, -436, 739, 880);

        VipPrivilege.localPosition = new Vector3(-359, 344, 0);

        // PrivilegesPanel must carry a UIPanel, which is looked up on each call.
        PrivilegesPanel.GetComponent<UIPanel>().clipRange = new Vector4(359, -370, 730, 741);

        TotalOffset.localPosition = Constants.DEFAULT_PAGE_OFFSET;
    }

    protected override void On5x3Rate()
    {
        SpriteBgAll.localScale = new Vector3(768, 920, 1);
        SpriteBgAll.localPosition = new Vector3(0, 0, 5);
        NavigationBtns.localPosition = new Vector3(-282, 438, -1);

        VipGiftPanel.transform.localPosition = new Vector3(-365, 322, 0);
        VipGiftPanel.clipRange = new Vector4(367, -397, 739, 800);

        PaymentPanel.transform.localPosition = new Vector3(0, 77, 0);
        PaymentPanel.clipRange = new Vector4(0, -171, 739, 800);

        VipPrivilege.localPosition = new Vector3(-359, 319, 0);

        PrivilegesPanel.GetComponent<UIPanel>().clipRange = new Vector4(359, -338, 730, 674);

        TotalOffset.localPosition = Constants.DEFAULT_PAGE_OFFSET;
    }

    protected override void On3x2Rate()
    {
        SpriteBgAll.localScale = new Vector3(768, 825, 1);
        SpriteBgAll.localPosition = new Vector3(0, 0, 5);
        NavigationBtns.localPosition = new Vector3(-282, 397, -1);

        PaymentPanel.transform.localPosition = new Vector3(0, 48, 0);
        PaymentPanel.clipRange = new Vector4(0, -133, 730, 724);

        VipGiftPanel.transform.localPosition = new Vector3(-365, 293, 0);
        VipGiftPanel.clipRange = new Vector4(367, -363, 739, 730);

        // A two-argument Vector3 leaves z at 0.
        VipPrivilege.localPosition = new Vector3(-359, 274);

        PrivilegesPanel.GetComponent<UIPanel>().clipRange = new Vector4(359, -290, 730, 586);

        TotalOffset.localPosition = Constants.DEFAULT_PAGE_OFFSET;
    }

    /// <summary>
    /// Sets nothing, so a 4:3 screen keeps whatever layout is already applied.
    /// </summary>
    protected override void On4x3Rate()
    {
    }
    #endregion
}
