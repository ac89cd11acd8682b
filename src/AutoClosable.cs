/*
 * Destroys the popup right away, skipping any close animation, and reports Cancel to any
 * registered callback.
 */
using Common;
using UnityEngine;

public abstract class AutoClosable : PopupWindow
{
    public void CloseImmediate()
    {
        Destroy(gameObject);

        if (Callback != null)
        {
            Callback(MessageBox.ButtonType.Cancel);
        }
    }
}
