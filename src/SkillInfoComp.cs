using UnityEngine;

/// <summary>
/// One skill slot of a hero: the skill's level, a lock checkbox, and selection by click.
/// </summary>
public class SkillInfoComp : MonoBehaviour
{
    public UILabel LevelLabel;
    public UICheckbox LockCheckbox;
    public bool CanClickEmpty;
    public int Idx;

    private bool _locked;
    private DataObj.SkillObj _skillInfo;

    public bool HasCheckbox
    {
        set { LockCheckbox.gameObject.SetActive(value); }
    }

    public bool Locked
    {
        get { return _locked; }
        set
        {
            _locked = value;
            LockCheckbox.isChecked = value;
        }
    }

    public bool IsEmpty
    {
        get { return _skillInfo == null; }
    }

    public DataObj.SkillObj SkillInfo
    {
        get { return _skillInfo; }
        set
        {
            _skillInfo = value;
            LevelLabel.text = value == null ? string.Empty : "Lv" + value.Level;
        }
    }

    private void Update()
    {
        // A click on the checkbox toggles it; the skills panel above hears of the change.
        if (LockCheckbox.isChecked == _locked)
            return;
        _locked = LockCheckbox.isChecked;
        SendMessageUpwards("OnLockCheckboxChange", this, SendMessageOptions.DontRequireReceiver);
    }

    private void OnClick()
    {
        if (IsEmpty && !CanClickEmpty)
            return;
        GetComponent<SelectedComp>().IsSelected = true;
        SendMessageUpwards("OnSkillGoSelected", gameObject, SendMessageOptions.DontRequireReceiver);
    }
}
