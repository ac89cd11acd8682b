/*
 * Base class for popups: subclasses supply Display and Close, Callback receives the button type,
 * and disabling a popup removes it from the MessageBox queue unless OnDisable is overridden.
 */
using UnityEngine;

public abstract class PopupWindow : MonoBehaviour
{
    protected PopupWindow()
    {
    }

    public MessageBox.PopupClosed Callback
    {
        get;
        set;
    }

    public abstract void Display();

    public abstract void Close(MessageBox.ButtonType type);

    protected virtual void OnDisable()
    {
        this._Dispose();
    }

    private void _Dispose()
    {
        MessageBox.RemovePopupWindowFromQueue(this);
    }
}
