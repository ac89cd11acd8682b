using PopupWindows;
using UnityEngine;

/// <summary>
/// One item of a gift pack, shown by the RewardItemController beside it; hidden when the pack has no item for it.
/// </summary>
public class GiftCompController : MonoBehaviour
{
    public void SetItemInfo(string itemKey, int quantity)
    {
        gameObject.SetActive(itemKey != null);
        if (itemKey != null)
            GetComponent<RewardItemController>().RewardItem = RewardItemObj.CreateFromItem(itemKey, quantity);
    }
}
