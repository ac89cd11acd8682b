/*
 * Shows a popup for the stage in CorrStage, which must be set before Start runs Init. It shows
 * gold and experience scaled by VIP multipliers, the energy cost, the remaining quota and the star
 * grade. An auto panel lets the player pick a repeat count, bounded by both the runs their Afp
 * pays for and the stage quota. Close reports the button type and the chosen count through
 * CallbackWithArgs after a shrink tween.
 */
using UnityEngine;
using Common;

public class PopupNormalStageInfo : AutoClosable, IPopupInterchangeable
{
    protected const string StarFilled = "star_filled";
    protected const string StarUnfilled = "star_unfilled";
    public UILabel Alias;
    public UILabel Name;
    public UILabel Gold;
    public UILabel Exp;
    public UILabel AfpConsume;
    public UILabel QuotaRemain;
    public System.Collections.Generic.List<UISprite> Stars;
    
    public UILabel CurrAfp;
    public UILabel CurrCostAfp;
    public UILabel QuotaRemain2;
    public UIButton GoAutoBtn;
    public UILabel InputTimes;

    public GameObject NormalPanel;
    public GameObject AutoPanel;

    private int _inputTimes;
    private bool _closing;

    public DataObj.Stage CorrStage
    {
        get;
        set;
    }

    protected void Awake()
    {
        gameObject.SetActive(false);
    }

    protected virtual void Start()
    {
        Init();
    }

    private int AfpRemainTimes
    {
        // The number of runs the current Afp pays for, rounded down: Afp 25 at 6 per stage gives
        // 4.
        get { return Mathf.FloorToInt((float)GlobalData.Player.Afp / GlobalData.Player.StoryBattleObj.AfpPerStage); }
    }

    private int MaxQuota
    {
        // For example, 4 affordable runs and a quota of 10 give 4.
        get { return Mathf.Min(AfpRemainTimes, CorrStage.Quota); }
    }

    private void UpdateAutoUi()
    {
        InputTimes.text = string.Format("{0}/{1}", _inputTimes, MaxQuota);
        CurrAfp.text = "当前体力: " + GlobalData.Player.Afp;
        CurrCostAfp.text = "本次扫荡将消耗体力: " + GlobalData.Player.StoryBattleObj.AfpPerStage * _inputTimes;
        QuotaRemain2.text = "剩余挑战次数: " + CorrStage.Quota;
    }

    protected void Init()
    {
        var vipMultipleExp = VipUtils.GetVipCopyExpMapNum();
        var vipMultipleGold = VipUtils.GetVipCopyGoldMapNum();
        // The multipliers are added to 1, so 0.5 means half as much again: Exp 100 becomes 150,
        // rounded to the nearest integer.
        var exp = Mathf.RoundToInt(CorrStage.Exp * (1 + vipMultipleExp));
        var gold = Mathf.RoundToInt(CorrStage.Gold * (1 + vipMultipleGold));
        Alias.text = CorrStage.Alias;
        Name.text = CorrStage.Name;
        Gold.text = gold.ToString();
        Exp.text = exp.ToString();
        AfpConsume.text = "消耗体力：" + GlobalData.Player.StoryBattleObj.AfpPerStage;
        QuotaRemain.text = "剩余次数：" + CorrStage.Quota;
        SetGrade(CorrStage.Grade);
    }

    public MessageBox.PopupClosedWithArgs CallbackWithArgs
    {
        get;
        set;
    }

    #region IPopupWindow
    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);

        gameObject.transform.localPosition = Constants.CONFIRM_WINDOW_CENTER;
        transform.localScale = MessageBox.InitialScale;

        gameObject.SetActive(true);
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.method = UITweener.Method.BounceOut;
        ts.onFinished = tw => Destroy(ts);
    }

    public override void Close(MessageBox.ButtonType type)
    {
        // One close tween only, so a second click while closing does not call back twice.
        if (_closing) return;
        _closing = true;
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = new Vector3(0, 0, 1);
        ts.duration = 0.1f;
        ts.method = UITweener.Method.EaseIn;
        ts.onFinished = tw => {
            Destroy(gameObject);
            if (CallbackWithArgs != null) {
                // _inputTimes goes out with every button type; it stays 0 unless the auto panel
                // was opened.
                CallbackWithArgs(type, _inputTimes);
            }
        };
    }
    #endregion

    protected void ConfirmButtonClicked(GameObject button)
    {
        // Disables the clicked button at once, before the close tween has started.
        button.GetComponent<UIButton>().isEnabled = false;
        Close(MessageBox.ButtonType.Confirm);
        EventDespatcher.Instance.despatch("gui_messagebox_confirm", new object());
    }

    protected void CloseButtonClicked()
    {
        Close(MessageBox.ButtonType.Cancel);
    }

    private void SetGrade(int grade)
    {
        for (var i = 0; i < Stars.Count; i++) {
            // The first grade stars are filled: grade 2 with three sprites gives filled, filled,
            // unfilled.
            Stars[i].spriteName = i < grade ? StarFilled : StarUnfilled;
        }
    }

    private void EnableAutoPanel(bool isActive)
    {
        NormalPanel.SetActive(!isActive);
        AutoPanel.SetActive(isActive);
    }

    private void AutoConfirmButtonClicked()
    {
        // Functional tells the CallbackWithArgs receiver that the auto panel's count was
        // confirmed, as opposed to the normal Confirm.
        Close(MessageBox.ButtonType.Functional);
    }

    private void GoAutoPanel()
    {
        // The auto panel needs VIP 3 or higher and a three-star grade; otherwise a message is
        // shown and the panel stays hidden.
        if (GlobalData.Player.Vip < 3)
        {
            MessageBox.PopupMessage("VIP3级才可进行扫荡");
            return;
        }
        if (CorrStage.Grade < 3)
        {
            MessageBox.PopupMessage("通关获得三星评价才可进行扫荡");
            return;
        }
        EnableAutoPanel(true);
        // The starting count is MaxQuota capped at 5: MaxQuota 8 gives 5, and 3 gives 3. It is 0
        // when the player cannot afford a run.
        _inputTimes = MaxQuota > 5 ? 5 : MaxQuota;
        UpdateAutoUi();
    }

    public void OnPlusClick()
    {
        // MaxQuota is worked out again on each click from current Afp and quota, so the cap
        // follows their present values.
        if (_inputTimes < MaxQuota) {
            _inputTimes++;
        }
        UpdateAutoUi();
    }

    public void OnMinusClick()
    {
        // The count never goes below 1 by this button.
        if (_inputTimes > 1) {
            _inputTimes--;
        }
        UpdateAutoUi();
    }

    public void OnMaxClick()
    {
        _inputTimes = MaxQuota;
        UpdateAutoUi();
    }
}
