/*
 * Loads, shows and closes the charge-rewards popup. Popup records a click event, shows a waiting
 * indicator and loads the prefab asynchronously, then instantiates it and hands it to MessageBox
 * for display. Display grows the window in with a bounce. Close shrinks it out, destroys it and
 * runs the callback, which by then also unloads the prefab.
 */
using Common;
using UnityEngine;

public class PopupChargeRewards : PopupWindow
{
    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OnBackBtnClicked()
    {
        this.Close(MessageBox.ButtonType.Cancel);
    }


    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);
        gameObject.transform.localPosition = Constants.REWARD_WINDOW_CENTER;
        gameObject.transform.localScale = MessageBox.InitialScale;
        gameObject.SetActive(true);

        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.method = UITweener.Method.BounceOut;
        // The grow tween is removed once it finishes, so it does not stay attached beside the
        // shrink tween that Close adds.
        ts.onFinished = delegate
        {
            Destroy(ts);
        };
    }

    public override void Close(MessageBox.ButtonType type)
    {
        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from = Vector3.one;
        ts.to = new Vector3(0, 0, 1);
        ts.duration = 0.1f;
        ts.method = UITweener.Method.EaseIn;
        // Destruction and the callback wait for the 0.1-second shrink to finish, so the callback
        // receives the button only after the window has visually closed.
        ts.onFinished = delegate
        {
            Destroy(gameObject);

            // do callback
            if (Callback != null)
            {
                Callback(type);
            }
        };
    }

    public static void Popup(MessageBox.PopupClosed callback = null)
    {
		DataTracking.SendBtnClickEvent("充值有奖限时活动",TrackingModule.首页);

        Waiting.Display();
        GlobalUtils.LoadGameObject("Prefab/Popups/PopupChargeReward", delegate (Object o)
	    {
	        Waiting.RemoveAll();

	        GameObject obj = (GameObject)GameObject.Instantiate(o);
            PopupChargeRewards chargeRewards = obj.GetComponentInChildren<PopupChargeRewards>();
                chargeRewards.Callback = callback;
                // Adding to a null delegate yields just this handler, so the prefab is unloaded
                // whether or not the caller passed a callback. When the caller did pass one, it
                // runs first.
                chargeRewards.Callback += delegate(MessageBox.ButtonType button)
                {
                    GlobalUtils.UnloadGameObject("Prefab/Popups/PopupChargeReward", true);
                };

                MessageBox.ShowPopupWindow(chargeRewards);
	    }, true);
    }
}
