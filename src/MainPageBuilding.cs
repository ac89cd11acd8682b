using UnityEngine;

/// <summary>
/// A building on the main page.
/// </summary>
public class MainPageBuilding : MonoBehaviour
{
    public delegate void OnAppeared();

    // Shows the building growing in with a bounce, then calls back.
    public void DisplayAppearAnim(OnAppeared callback)
    {
        gameObject.SetActive(true);
        var ts = gameObject.AddComponent<TweenScale>();
        ts.from = new Vector3(0, 0, 1);
        ts.to = Vector3.one;
        ts.duration = 0.5f;
        ts.method = UITweener.Method.BounceOut;
        ts.onFinished = tw =>
        {
            Destroy(ts);
            if (callback != null)
                callback();
        };
    }
}
