/*
 * Information popup with a single close button. Awake keeps it hidden until Display parents it,
 * places it at the confirm-window center and bounces it up to full size. Close, reached from the
 * close button with Cancel, shrinks it away, destroys it and passes the button type to any
 * callback.
 */
using Common;
using UnityEngine;

public class PopupClosableInfo : AutoClosable
{
	#region Properties
    /// <summary>
    /// 信息显示Lable
    /// </summary>
    public UILabel MsgLabel;

    /// <summary>
    /// close按钮文字
    /// </summary>
    public UILabel CloseBtnLabel;
	#endregion
	
	#region MonoBehaviour Methods
	    // Awake is called when the script instance is being loaded. 
    private void Awake() 
    {
        // Hidden from creation so nothing shows before Display positions and scales it.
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
        // Destroy and the callback both wait for the shrink tween to finish.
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
    /// <summary>
    /// Reported as Cancel, the same type CloseImmediate passes.
    /// </summary>
    private void CloseButtonClicked()
    {
        this.Close(MessageBox.ButtonType.Cancel);
    }
    #endregion
}
