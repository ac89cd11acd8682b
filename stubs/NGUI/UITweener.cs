// Stand-in for NGUI 2's tweens (UITweener, TweenScale, TweenAlpha) and UISpriteAnimation.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
    public enum Method
    {
        Linear,
        EaseIn,
        EaseOut,
        EaseInOut,
        BounceIn,
        BounceOut
    }

    public delegate void OnFinished(UITweener tween);

    public Method method = Method.Linear;
    public bool ignoreTimeScale = true;
    public float duration = 1f;
    public OnFinished onFinished;

    private float _factor;
    private float _realTime;

    protected void OnEnable()
    {
        _realTime = Time.realtimeSinceStartup;
    }

    // Advances by the frame's time, applies the eased value, and at the end applies the final
    // value, disables itself and calls onFinished once.
    protected void Update()
    {
        float now = Time.realtimeSinceStartup;
        float delta = ignoreTimeScale ? now - _realTime : Time.deltaTime;
        _realTime = now;
        // Unlike NGUI's UITweener, this one has no style, delay, Play or Reset: it runs forward
        // once, and since _factor is never set back, a finished tween that is enabled again ends
        // on its next Update.
        _factor = duration > 0f ? _factor + delta / duration : 1f;
        if (_factor < 1f)
        {
            OnUpdate(Ease(_factor), false);
            return;
        }
        _factor = 1f;
        OnUpdate(1f, true);
        enabled = false;
        if (onFinished != null)
        {
            onFinished(this);
        }
    }

    private float Ease(float f)
    {
        switch (method)
        {
            case Method.EaseIn:
                return 1f - Mathf.Sin(0.5f * Mathf.PI * (1f - f));
            case Method.EaseOut:
                return Mathf.Sin(0.5f * Mathf.PI * f);
            case Method.EaseInOut:
                return f - Mathf.Sin(2f * Mathf.PI * f) / (2f * Mathf.PI);
            case Method.BounceIn:
                return 1f - Bounce(1f - f);
            case Method.BounceOut:
                return Bounce(f);
        }
        return f;
    }

    private static float Bounce(float f)
    {
        if (f < 1f / 2.75f)
        {
            return 7.5625f * f * f;
        }
        if (f < 2f / 2.75f)
        {
            f -= 1.5f / 2.75f;
            return 7.5625f * f * f + 0.75f;
        }
        if (f < 2.5f / 2.75f)
        {
            f -= 2.25f / 2.75f;
            return 7.5625f * f * f + 0.9375f;
        }
        f -= 2.625f / 2.75f;
        return 7.5625f * f * f + 0.984375f;
    }

    protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        transform.localScale = from * (1f - factor) + to * factor;
    }
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void OnUpdate(float factor, bool isFinished)
    {
        var widget = gameObject.GetComponentInChildren<UIWidget>();
        if (widget != null)
        {
            widget.alpha = from + (to - from) * factor;
        }
    }
}

public class UISpriteAnimation : MonoBehaviour
{
    private float _time;

    // Plays once, for one second, each time it is enabled.
    public bool isPlaying
    {
        get { return enabled && _time < 1f; }
    }

    private void OnEnable()
    {
        _time = 0f;
    }

    /// <summary>
    /// No sprite frames change here, unlike NGUI, whose UISpriteAnimation steps a UISprite through
    /// its atlas frames.
    /// </summary>
    private void Update()
    {
        _time += Time.deltaTime;
    }
}
