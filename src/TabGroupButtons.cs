/*
 * Keeps a set of SwitchButtonComp tabs mutually exclusive. On Start it selects the tab at
 * SelectedIdx and subscribes to every tab; after that, each selection report marks the named tab
 * Selected and all others Unselected.
 */
using UnityEngine;

public class TabGroupButtons : MonoBehaviour {
    
    public SwitchButtonComp[] switchBtns;
    public int SelectedIdx;

    public void ResetButtons()
    {
        if (switchBtns == null || switchBtns.Length == 0) 
            return;

        // Wraps the inspector index into range.
        SelectedIdx = SelectedIdx % switchBtns.Length;
        UpdateView(SelectedIdx);
        for (int i = 0; i < switchBtns.Length; i++)
        {
            // Appending the index makes names distinct, for example Tab becomes Tab0, because
            // selection is matched by name; a second call would append again.
            switchBtns[i].name += i;
            switchBtns[i].onSelected = OnSwitchBtnClick;
        }
        
    }

	void Start () {
        ResetButtons();
	}
	// Use this for initialization
	void Awake () {
	}

    /// <summary>
    /// A name that matches no tab leaves every tab Unselected.
    /// </summary>
    void OnSwitchBtnClick(string goName)
    {
        UpdateView(goName);
    }

    void UpdateView(string goName)
    {
        for (int i = 0; i < switchBtns.Length; i++)
        {
            if (switchBtns[i].name.Equals(goName))
            {
                switchBtns[i].ButtonStatus = SwitchButtonComp.ButtonType.Selected;
                continue;
            }
            switchBtns[i].ButtonStatus = SwitchButtonComp.ButtonType.Unselected;
        }
    }

    void UpdateView(int idx)
    {
        for (int i = 0; i < switchBtns.Length; i++)
        {
            if (i == idx)
            {
                switchBtns[i].ButtonStatus = SwitchButtonComp.ButtonType.Selected;
                continue;
            }
            switchBtns[i].ButtonStatus = SwitchButtonComp.ButtonType.Unselected;
        }
    }
    
	// Update is called once per frame
	void Update () {
	}
}
