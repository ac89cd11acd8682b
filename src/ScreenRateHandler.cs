using UnityEngine;

/// <summary>
/// Lays a screen out for the supported aspect ratio nearest to the screen's (long side over short side).
/// </summary>
public abstract class ScreenRateHandler : MonoBehaviour
{
    protected virtual void Awake()
    {
        var rate = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
        // Thresholds lie halfway between 16:9, 5:3, 3:2 and 4:3.
        if (rate >= 1.72f)
            On16x9Rate();
        else if (rate >= 1.58f)
            On5x3Rate();
        else if (rate >= 1.42f)
            On3x2Rate();
        else
            On4x3Rate();
    }

    protected abstract void On16x9Rate();

    protected abstract void On5x3Rate();

    protected abstract void On3x2Rate();

    protected abstract void On4x3Rate();
}
