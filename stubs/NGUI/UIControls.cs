// Stand-in for NGUI 2's controls: UIButton, UIButtonMessage, UICheckbox, UISlider, UIInput.
using UnityEngine;

public class UIButton : MonoBehaviour
{
    [SerializeField] private bool _isEnabled = true;

    public bool isEnabled
    {
        get { return _isEnabled && enabled; }
        set { _isEnabled = value; }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // Sends functionName to the target (this object when none) with this object as argument.
    private void OnClick()
    {
        if (!enabled || string.IsNullOrEmpty(functionName))
        {
            return;
        }
        var go = target != null ? target : gameObject;
        go.SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICheckbox : MonoBehaviour
{
    public bool isChecked;

    private void OnClick()
    {
        if (enabled)
        {
            isChecked = !isChecked;
        }
    }
}

public class UISlider : MonoBehaviour
{
    [SerializeField] private float _sliderValue = 1f;

    public float sliderValue
    {
        get { return _sliderValue; }
        set { _sliderValue = Mathf.Clamp01(value); }
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    [SerializeField] private string _text = "";

    // The typed text, shown on the input's label.
    public string text
    {
        get { return _text; }
        set
        {
            _text = value ?? "";
            if (label != null)
            {
                label.text = _text;
            }
        }
    }
}
