/*
 * Keeps a static queue of pop-up windows whose head is the one on screen. ShowPopupWindow appends,
 * and ShowNext displays the head only when it differs from the one already shown. Removing a
 * window, singly or all auto-closable ones at once, clears _shown if it was that window, so the
 * new head gets displayed. The helper methods build a window from a Resources prefab, fill its
 * labels and callback, then queue it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using PopupWindows;
using RemoteService;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Queues pop-up windows and shows them one at a time; a window leaves the queue when it is disabled.
/// </summary>
public static class MessageBox
{
    public enum ButtonType
    {
        Cancel,
        Confirm,
        Functional,
        // The system confirm's callers (GLUtils, TouchEffect) take its confirm button as OK.
        OK = Confirm
    }

    public delegate void PopupClosed(ButtonType button);

    public delegate void PopupClosedWithArgs(ButtonType button, object args);

    public static readonly Vector3 InitialScale = new Vector3(0.2f, 0.2f, 1f);

    /// <summary>
    /// Kept in order of arrival; index 0 is the window displayed or about to be.
    /// </summary>
    private static readonly List<PopupWindow> _queue = new List<PopupWindow>();
    /// <summary>
    /// Compared with the head so that a window is displayed once, not again on every ShowNext.
    /// </summary>
    private static PopupWindow _shown;

    public static void PopupMessage(string msg)
    {
        GLUtils.PopupMessage(msg);
    }

    public static void PopupConfirmableMessage(string msg, PopupClosed callback, string confirmText, string cancelText)
    {
        var pop = Load<PopupConfirm>("Prefab/Popups/PopupConfirm");
        pop.MsgLabel.text = msg;
        // Empty or null text keeps the prefab's own button label.
        if (!string.IsNullOrEmpty(confirmText))
            pop.ConfirmBtnLabel.text = confirmText;
        if (!string.IsNullOrEmpty(cancelText))
            pop.CancelBtnLabel.text = cancelText;
        pop.Callback = callback;
        ShowPopupWindow(pop);
    }

    // data: item id to quantity, as the server gives rewards.
    public static void PopupRewardDialogFromIDict(IDictionary data)
    {
        PopupRewardDialog(data, null, null, null);
    }

    public static void PopupRewardDialogFromServerRewardItem(RemoteServiceResponseResult result, string title, string subTitle, PopupClosed callback)
    {
        PopupRewardDialog(result.Data as IDictionary, title, subTitle, callback);
    }

    private static void PopupRewardDialog(IDictionary rewards, string title, string subTitle, PopupClosed callback)
    {
        var items = new List<RewardItemObj>();
        if (rewards != null)
        {
            // Keys and quantities go through Convert, so string or numeric keys work; a quantity
            // that does not convert to int throws.
            foreach (DictionaryEntry entry in rewards)
                items.Add(RewardItemObj.CreateFromItem(Convert.ToString(entry.Key), Convert.ToInt32(entry.Value)));
        }
        var pop = Load<PopupRewardDialogController>("Prefab/Popups/PopupRewardDialog");
        // A null title falls back to the built-in default title.
        pop.Title.text = title ?? "恭喜获得";
        pop.SubTitle.text = subTitle ?? string.Empty;
        pop.SetRewardItems(items);
        pop.Callback = callback;
        ShowPopupWindow(pop);
    }

    public static void ShowPopupWindow(PopupWindow window)
    {
        _queue.Add(window);
        ShowNext();
    }

    public static void RemovePopupWindowFromQueue(PopupWindow window)
    {
        // A window not in the queue changes nothing, so removing it twice is harmless.
        if (!_queue.Remove(window))
            return;
        if (_shown == window)
            _shown = null;
        ShowNext();
    }

    // Closes every auto-closable window at once, shown or waiting, and the info notices.
    public static void RemoveAutoClosable()
    {
        // The windows are collected and taken out of the queue before any is closed, so if closing
        // one leads back to RemovePopupWindowFromQueue it finds nothing and returns early.
        var closables = _queue.FindAll(w => w is AutoClosable);
        _queue.RemoveAll(w => w is AutoClosable);
        foreach (AutoClosable window in closables)
        {
            if (window == _shown)
                _shown = null;
            if (window != null)
                window.CloseImmediate();
        }
        PopupInfo.RemoveAll();
        ShowNext();
    }

    private static void ShowNext()
    {
        // Null entries are dropped first so none can become the head.
        _queue.RemoveAll(w => w == null);
        if (_queue.Count == 0 || _queue[0] == _shown)
            return;
        _shown = _queue[0];
        _shown.Display();
    }

    private static T Load<T>(string path) where T : Component
    {
        // Each call instantiates a fresh copy of the prefab; T must be on its root object,
        // otherwise GetComponent gives null.
        var go = (GameObject)Object.Instantiate(Resources.Load(path));
        return go.GetComponent<T>();
    }
}
