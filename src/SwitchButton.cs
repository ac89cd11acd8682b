using UnityEngine;

/// <summary>
/// A group of option buttons of which one is on; the button that is on cannot be pressed again.
/// </summary>
public class SwitchButton : MonoBehaviour
{
    // Returns the index of the button among the group's buttons.
    public int SetSwitchButtonOn(UIButton button)
    {
        var index = -1;
        var buttons = GetComponentsInChildren<UIButton>();
        for (var i = 0; i < buttons.Length; i++)
        {
            buttons[i].isEnabled = buttons[i] != button;
            if (buttons[i] == button)
                index = i;
        }
        return index;
    }
}
