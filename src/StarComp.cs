using UnityEngine;

/// <summary>
/// A row of stars of which the first StarNum show.
/// </summary>
public class StarComp : MonoBehaviour
{
    public GameObject[] Stars;

    public int StarNum
    {
        set
        {
            for (var i = 0; i < Stars.Length; i++)
                Stars[i].SetActive(i < value);
        }
    }
}
