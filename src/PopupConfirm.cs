/*
 * Confirm/cancel popup. It uses the same grow-in and shrink-out animation as the other popups.
 * Each button closes the window with its button type and also broadcasts a matching event that
 * carries the popup's GameObject. The event goes out at once, while the callback fires only after
 * the close tween finishes and the object is destroyed.
 */
using Common;
using UnityEngine;

public class PopupConfirm : AutoClosable
{
	#region Properties
    /// <summary>
    /// 信息显示Lable
    /// </summary>
    public UILabel MsgLabel;

    /// <summary>
    /// Yes按钮文字
    /// </summary>
    public UILabel ConfirmBtnLabel;

    /// <summary>
    /// No按钮文字
    /// </summary>
    public UILabel CancelBtnLabel;
	#endregion
	
	#region MonoBehaviour Methods
	    // Awake is called when the script instance is being loaded. 
    private void Awake() 
    {
        // Starts hidden; Display activates it after positioning.
        gameObject.SetActive(false);
    }
	#endregion
    #region Popup Methods
    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);
        gameObject.transform.localPosition = Constants.CONFIRM_WINDOW_CENTER;
        gameObject.transform.localScale = MessageBox.InitialScale;
        gameObject.SetActive(true);

        TweenScale ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.method = UITweener.Method.BounceOut;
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
        // The callback receives Confirm or Cancel only after the 0.1-second shrink, once Destroy
        // has been called.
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
    #endregion

    #region Event Handlers
    private void CloseButtonClicked()
    {
        this.Close(MessageBox.ButtonType.Cancel);
        // The event is dispatched in the same frame the shrink begins, so its listeners run before
        // the close callback does.
        Common.EventDespatcher.Instance.despatch("gui_messagebox_cancel", this.gameObject);
    }

    private void ConfirmButtonClicked()
    {
        this.Close(MessageBox.ButtonType.Confirm);
        Common.EventDespatcher.Instance.despatch("gui_messagebox_confirm", this.gameObject);
    }
    #endregion
}
