using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lineup's slot effects: one plays on each filled slot.
/// </summary>
public class SFX : MonoBehaviour
{
    public GameObject[] SlotEffects;

    public IList<string> ArrayList
    {
        set
        {
            for (var i = 0; i < SlotEffects.Length; i++)
                SlotEffects[i].SetActive(i < value.Count);
        }
    }
}
