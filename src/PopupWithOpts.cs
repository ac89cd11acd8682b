/*
 * In the editor as well as in play, it copies OptionDescs onto the labels under OptionSwitcher
 * every frame, or logs an error when the two counts differ. The cancel and purchase handlers only
 * log.
 */
using UnityEngine;
using System.Collections.Generic;

[ExecuteInEditMode]
public class PopupWithOpts : MonoBehaviour {
    public SwitchButton OptionSwitcher;
    public List<string> OptionDescs;

    private UILabel[] _labels;

    // Use this for initialization
    void Start () {
        this._labels = OptionSwitcher.GetComponentsInChildren<UILabel>();
	}
	
    void Update() {
        // _labels is filled once in Start, so labels added later are not counted; on a count
        // mismatch no text is updated.
        if (this._labels.Length != this.OptionDescs.Count) {
            GameLog.LogError("The number of option does not match the numebr of description");
        }
        else {
            for (int i = 0; i < this.OptionDescs.Count; i++) {
                this._labels[i].text = this.OptionDescs[i];
            }
        }
    }

    public void CancelButtonClicked() {
        GameLog.Log("handling cancel here");
    }

    public void PurchaseButtonClicked() {
        GameLog.Log("handling purchase here");
    }

    public void OptionClicked(GameObject obj) {
        // The index that SetSwitchButtonOn returns is the one logged as the selected option.
        var optIndex = OptionSwitcher.SetSwitchButtonOn(obj.GetComponent<UIButton>());
        GameLog.Log("Option " + optIndex + " selected");
    }
}
