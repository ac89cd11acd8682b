/*
 * Shows a short message toast. It bounces in, closes itself after two seconds or on click, and
 * fades out before being destroyed. Instances tracks every enabled toast through OnEnable and
 * OnDisable so that RemoveAll can clear them together; Awake hides the object so it joins the list
 * only once Display activates it.
 */
using UnityEngine;
using Common;
using System.Collections.Generic;

public class PopupInfo : AutoClosable {
    public static List<PopupInfo> Instances = new List<PopupInfo>();
    public string Message;
    public UILabel MsgLabel;

    void Awake()
    {
        gameObject.SetActive(false);
    }

    void OnClick()
    {
        // Cancels the pending timed close so that a click does not start a second fade and a
        // second callback.
        CancelInvoke("Close");
        Close();
    }

    public override void Display()
    {
        GlobalUtils.AddGameObjectChild(this.gameObject, GlobalUtils.GetStretchGameObject(), false);

        transform.localPosition = Constants.MESSAGE_BOX_VECTOR3;
        transform.localScale = MessageBox.InitialScale;

        gameObject.SetActive(true);
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = transform.localScale;
        ts.to = Vector3.one;
        ts.duration = 0.3f;
        ts.method = UITweener.Method.BounceIn;
        ts.onFinished = tw => Destroy(ts);

        Invoke("Close", 2f);
    }

    public void Close()
    {
        Close(MessageBox.ButtonType.Cancel);
    }

    public override void Close(MessageBox.ButtonType type)
    {
        var ta = gameObject.AddComponent<TweenAlpha>();
        ta.from = 1;
        ta.to = 0;
        ta.duration = 0.2f;
        ta.onFinished = tw => {
            Destroy(gameObject);
            if (Callback != null) {
                Callback(type);
            }
        };
    }

    public static void RemoveAll()
    {
        // Walking from the end keeps the loop valid if an entry leaves Instances through OnDisable
        // during the call.
        for (var i = Instances.Count - 1; i > -1; i--) {
            Instances[i].CloseImmediate();
        }
    }

    void OnEnable()
    {
        Instances.Add(this);
    }

    void OnDisable()
    {
        Instances.Remove(this);
    }
}
