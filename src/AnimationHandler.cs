using UnityEngine;

/// <summary>
/// Calls onPlayComplete once, when its sprite animation has stopped.
/// </summary>
public class AnimationHandler : MonoBehaviour
{
    public delegate void OnPlayComplete();

    public UISpriteAnimation Animation;
    public OnPlayComplete onPlayComplete;

    private void Update()
    {
        if (onPlayComplete == null || Animation.isPlaying)
            return;
        var callback = onPlayComplete;
        onPlayComplete = null;
        callback();
    }
}
