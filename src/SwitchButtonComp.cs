/*
 * A toggle button that shows the ButtonSeqs entry whose index equals its ButtonType value and
 * hides the rest. Setting ButtonStatus stores the state and swaps the visible child.
 */
using UnityEngine;

public class SwitchButtonComp : MonoBehaviour
{
    public enum ButtonType
    { 
        Selected = 0,
        Unselected = 1,
        Disabled = 2
    }

    public delegate void OnSelected(string goName);

    public bool isTabGroupButton = true;
    public int SelectedIdx;
    public GameObject[] ButtonSeqs = new GameObject[2];
    public OnSelected onSelected;

	void Start () {
	}
	// Use this for initialization
    void Awake()
    {
        // Wraps the inspector index into range: for example, 3 with two children becomes 1, which
        // shows as Unselected.
        SelectedIdx = SelectedIdx % ButtonSeqs.Length;
        ButtonStatus = (ButtonType)SelectedIdx;
    }
    private ButtonType buttonStatus;
    public ButtonType ButtonStatus 
    {
        get { return buttonStatus; }
        set
        {
            buttonStatus = value;
            UpdateView((int)buttonStatus);
        }
    }

    void UpdateView(int idx)
    {
        SelectedIdx = idx;
        for (int i = 0; i < ButtonSeqs.Length; i++)
        {
            if (i == idx)
            {
                ButtonSeqs[i].SetActive(true);
                continue;
            }
            ButtonSeqs[i].SetActive(false);
        }
    }
    

    /// <summary>
    /// A selected tab-group button ignores clicks. Otherwise the index flips between 0 and 1, so
    /// clicks never reach Disabled, and onSelected fires with the GameObject name only when the
    /// button turns Selected.
    /// </summary>
    void OnClick()
    {
        if (isTabGroupButton && ButtonStatus == ButtonType.Selected)
        {
            return;
        }

        SelectedIdx++;
        SelectedIdx = SelectedIdx % 2;

        ButtonStatus = (ButtonType)SelectedIdx;
        if (ButtonStatus == ButtonType.Selected && onSelected != null)
        {
            onSelected(this.gameObject.name);
        }
    }
    
	// Update is called once per frame
	void Update () {
	}
}
