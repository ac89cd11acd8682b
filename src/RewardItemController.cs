/*
 * Draws one reward slot. Assigning RewardItem redraws the icon, the quality frame and the name and
 * quantity text, and Start redraws it again. If the object has no BoxCollider, Awake adds a
 * trigger collider sized from the frame's scale.
 */
using UnityEngine;
using Common;
using PopupWindows;

public class RewardItemController : MonoBehaviour {

    public UILabel ItemDetails;
    public AssetBundleTexture ItemIcon;
    public UISprite ItemFrame;
    public bool StaticBorder;
    public GameObject[] Extensions;

    private RewardItemObj _rewardItem;

    public RewardItemObj RewardItem
    {
        get
        {
            return _rewardItem;
        }
        set
        {
            _rewardItem = value;
            UpdateUi();
        }
    }
    
    // Use this for initialization
    void Awake()
    {
        var boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider == null) {
            boxCollider = gameObject.AddComponent<BoxCollider>();
            boxCollider.isTrigger = true;
            boxCollider.size = ItemFrame.transform.localScale;
        }
        ItemDetails.text = string.Empty;
    }

    void Start()
    {
        UpdateUi();
    }

    void OnClick()
    {
        GameLog.Log("clicked");
    }

    private void UpdateUi()
    {
        if (RewardItem != null) {
            GameLog.Log("resward item is: " + RewardItem.Name);
            ItemIcon.AssetBundleName = RewardItem.AssetBundleName;
            ItemIcon.AssetName = RewardItem.Icon;
            ItemIcon.ShowImg();
            // With StaticBorder set, the frame keeps the sprite it was given in the scene.
            if (!StaticBorder) {
                ItemFrame.spriteName = GlobalUtils.GetBorderSpriteName(RewardItem.Quality);
            }
            // A quantity of 0 leaves out the count line; 5 gives the name followed by a new line
            // and X5.
            var str = RewardItem.Quantity != 0 ? string.Format("\nX{0}", RewardItem.Quantity) : string.Empty;
            // QualityColorDict must have an entry for the item's quality; the [-] closes the
            // colour tag opened by that entry.
            ItemDetails.text = string.Format("{0}{1}{2}[-]", Constants.QualityColorDict[RewardItem.Quality], RewardItem.Name, str);
        }
    }
}
