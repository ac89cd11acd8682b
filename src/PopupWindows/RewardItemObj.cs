using System.Collections;
using Common;

namespace PopupWindows
{
    /// <summary>
    /// One reward to show: the item's config entry (name, quality, icon bundle and asset) and a quantity.
    /// </summary>
    public class RewardItemObj
    {
        public string Key;
        public string Name;
        public int Quality;
        public string AssetBundleName;
        public string Icon;
        public int Quantity;

        public static RewardItemObj CreateFromItem(string itemKey, int quantity)
        {
            var config = ConfigUtil.GetConfig<IDictionary>("item/" + itemKey);
            return new RewardItemObj
            {
                Key = itemKey,
                Name = config.GetValue<string>("name") ?? itemKey,
                Quality = config.GetValue<int>("quality"),
                AssetBundleName = config.GetValue<string>("bundle"),
                Icon = config.GetValue<string>("icon"),
                Quantity = quantity
            };
        }
    }
}
