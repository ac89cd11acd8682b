/*
 * A single dialog registers itself as Instance in Awake and starts hidden. Display bounces only
 * the inner PopupObj, with ignoreTimeScale set so the tween keeps running while game time is
 * scaled. Close only passes the button type to Callback and leaves the window alone. The window is
 * removed through Dispose, and its removal from the MessageBox queue is left to the queue itself,
 * as the OnDisable override shows.
 */
using UnityEngine;
using Common;

public class PopupSystemConfirm : PopupWindow
{
    public GameObject PopupObj;
    public UILabel Message;
    public UILabel ConfirmButton;
    public UILabel CancelButton;

    private static PopupSystemConfirm instance;
    public static PopupSystemConfirm Instance
    {
        get { return instance; }
        private set { instance = value; }
    }

    void Awake()
    {
        Instance = this;
        gameObject.SetActive(false);
    }

    #region IPopupWindow

    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(gameObject, GlobalUtils.GetStretchGameObject(), false);

        gameObject.transform.localPosition = Constants.SYSTEM_CONFIRM_WINDOW_CENTER;
        PopupObj.transform.localScale = MessageBox.InitialScale;

        gameObject.SetActive(true);
        var ts = PopupObj.AddComponent<TweenScale>();
        ts.ignoreTimeScale = true;
        ts.from = PopupObj.transform.localScale;
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.method = UITweener.Method.BounceOut;
        ts.onFinished = tw => Destroy(ts);
    }

    public static void Dispose()
    {
        // Destroys the registered dialog and clears the static reference; Instance must be set
        // when this is called.
        Destroy(Instance.gameObject);
        Instance = null;
    }

    public void Close()
    {
        Close(MessageBox.ButtonType.Cancel);
    }

    public override void Close(MessageBox.ButtonType type)
    {
        if (Callback != null) {
            Callback(type);
        }
    }

    #endregion

    protected override void OnDisable()
    {
        // Don't need this popupWindow auto do this. It will handle in queue.
    }

    private void CloseButtonClicked()
    {
        Close(MessageBox.ButtonType.Cancel);
    }

    private void ConfirmButtonClicked()
    {
        Close(MessageBox.ButtonType.Confirm);
    }
}
