using UnityEngine;

/// <summary>
/// Selection among siblings: selecting one unselects the others; the background shows if DispSelectedBg.
/// </summary>
public class SelectedComp : MonoBehaviour
{
    public GameObject SelectedBg;
    public bool DispSelectedBg = true;

    private void Awake()
    {
        SelectedBg.SetActive(false);
    }

    public bool IsSelected
    {
        set
        {
            if (value && transform.parent != null)
            {
                foreach (var other in transform.parent.GetComponentsInChildren<SelectedComp>())
                {
                    if (other != this)
                        other.IsSelected = false;
                }
            }
            SelectedBg.SetActive(value && DispSelectedBg);
        }
    }
}
