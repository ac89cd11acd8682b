/*
 * Shows the first-recharge gift popup. Depending on the player's flag, its button either sends the
 * player to payment or claims the gift from the server. Show loads the prefab asynchronously, sets
 * a Callback that unloads that resource, and hands the window to MessageBox. Awake chooses which
 * handler the button calls, and Start fills the reward slots from config. Both button handlers add
 * to Callback before calling Close, so their extra action runs after the close tween has destroyed
 * the window, together with the unload.
 */
using System;
using UnityEngine;
using Common;
using System.Collections;
using System.Collections.Generic;

public class PopupFirstCharge : PopupWindow {
    public UIButton CollectBtn;
    public UIButtonMessage CollectBtnMsg;
    public UILabel CollectText;
    public List<RewardItemController> Rewards;

    void Awake()
    {
        EnableCollectButton(GlobalData.Player.CanGetFirstChargeGift);
    }

    void Start()
    {
        SetRewardItems();
    }

    private void EnableCollectButton(bool enable)
    {
        // The button message calls a method by name, so both strings must match private handlers
        // in this class.
        CollectBtnMsg.functionName = enable ? "OnCollectBtnClicked" : "OnPayBtnClicked";
        CollectText.text = enable ? "领取" : "充值";
    }

    private void SetRewardItems()
    {
        // The config node maps each item key to a count; if it is missing or empty, the slots keep
        // whatever they showed.
        var itemGroup = ConfigUtil.GetConfig<IDictionary>("main/firstChargeGift/rewards");

        if (itemGroup == null || itemGroup.Count <= 0)
        {
            return;
        }

        var index = 0;
        // Entries fill Rewards in the dictionary's enumeration order, one slot each, so Rewards
        // needs at least as many slots as the config has entries.
        foreach (DictionaryEntry item in itemGroup)
        {
            // Setting RewardItem makes the slot redraw itself at once.
            Rewards[index].RewardItem = PopupWindows.RewardItemObj.CreateFromItem(Convert.ToString(item.Key),
                                                                                  Convert.ToInt32(item.Value));
            index += 1;
        }
    }

    private void OnPayBtnClicked()
    {
       // Using += keeps the unload callback set by Show, so both run when the close tween ends.
       Callback += (MessageBox.ButtonType button) => Navigation.Instance.ToPayment();
        DataTracking.SendBtnClickEvent("充值", TrackingModule.首冲);
        Close(MessageBox.ButtonType.Cancel);
    }

    private void OnCollectBtnClicked()
    {
        // The waiting indicator is removed on every reply; on failure the popup simply stays open.
        RemoteClient.Instance.GetFirstChargeGift(result => {
            Waiting.Remove(gameObject);
            if (result.IsSuccess) {
                CollectBtn.isEnabled = false;
                CollectText.text = "已领取";
                GlobalData.Player.CanGetFirstChargeGift = false;

                // The reward dialog is deferred so that it opens only after this popup has shrunk
                // away and been destroyed.
                Callback += (MessageBox.ButtonType button) => {
                    var data = result.Data as IDictionary;
                    MessageBox.PopupRewardDialogFromIDict(data);
                };
                Close(MessageBox.ButtonType.Confirm);
            }
        });
    }

    private void OnBackBtnClicked()
    {
        Close(MessageBox.ButtonType.Cancel);
    }

    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);

        gameObject.transform.localPosition = Constants.REWARD_WINDOW_CENTER;
        gameObject.transform.localScale = MessageBox.InitialScale;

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
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = new Vector3(0, 0, 1);
        ts.duration = 0.1f;
        ts.method = UITweener.Method.EaseIn;
        ts.onFinished = tw => {
            Destroy(gameObject);
            if (Callback != null) {
                Callback(type);
            }
        };
    }

    public static void Show()
    {
        Waiting.Display();
        const string resName = "PopupFirstCharge";
        ResourceLoader.LoadAsync(resName, o => {
            Waiting.RemoveAll();
            var go = Instantiate(o) as GameObject;
            var fc = go.GetComponent<PopupFirstCharge>();
            // Assigned with =, so it is the first handler and runs on any close, unloading the
            // prefab resource.
            fc.Callback = button => ResourceLoader.UnloadImmediate(resName);
            MessageBox.ShowPopupWindow(fc);
        });
    }
}
