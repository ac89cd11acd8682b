using UnityEngine;

// A loading bar: BundleManager sets the share of the requested bundles loaded so far.
public class ProgressController : MonoBehaviour
{
    public UISlider Slider;

    public void SetProgress(float value)
    {
        if (Slider != null)
            Slider.sliderValue = value;
    }
}
