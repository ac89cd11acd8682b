/*
 * Shows one VIP gift bundle and lets the player claim it. UpdateUi reads the gift's config by
 * GiftItemId and refreshes the VIP badge through a Lua behaviour. It enables the claim button only
 * when the gift is unclaimed and the player's VIP level reaches the limit, then fills the item
 * slots from the config's gifts. Claiming sends the id to the server; on success it disables the
 * button, shows the rewards and relabels the button.
 */
using System;
using System.Collections;
using UnityEngine;
using Common;

namespace UI.Payment
{
    public class VipGiftItemController : MonoBehaviour
    {
        #region Fields

        public GiftCompController[] GiftCompItems;
        public UIButton ButtonFetch;
        public GameObject Vip;

        #endregion

        #region Property

        public int GiftItemId { get; set; }

        #endregion

        #region Private Members

        private void OnFetchBtnClick()
        {
            // An id below 1, such as the default 0 before one is assigned, sends nothing.
            if (GiftItemId < 1)
            {
                return;
            }

            Waiting.Display();

            RemoteClient.Instance.ReceiveVipGift(GiftItemId, result =>
            {
                Waiting.RemoveAll();

                // On failure only the waiting indicator is cleared, and the button stays enabled
                // for another try.
                if (result.IsSuccess)
                {
                    //标记为已领取已领取
                    ButtonFetch.isEnabled = false;

                    var dict = result.Data as System.Collections.IDictionary;

                    MessageBox.PopupRewardDialogFromIDict(dict);

                    var buttonText = ButtonFetch.GetComponentInChildren<UILabel>();
                    buttonText.text = "已领取";
                }
            });
        }

        #endregion

        #region Public Methods

        public void UpdateUi()
        {
            //根据礼包id,获取前端数据
            var vipGiftConfig = ConfigUtil.GetConfig<IDictionary>("item/" + GiftItemId);

            //检测一下玩家数据是否已经同步
            if (vipGiftConfig == null || GlobalData.Player == null)
            {
                return;
            }

            //1.更新vip显示
            var vipLimitLevel = vipGiftConfig.GetValue<int>("vipLimit");
            Vip.CallLuaBehaviour("RefreshUi", vipLimitLevel);

            //2.更新领取按钮的状态
            bool isReceivedGift = GlobalData.Player.ReceivedVipGifts.Contains(GiftItemId);

            // With vipLimit 3, a VIP 3 player who has not claimed sees an enabled button. VIP 2,
            // or an earlier claim, disables it.
            ButtonFetch.isEnabled = !isReceivedGift && GlobalData.Player.Vip >= vipLimitLevel;

            //领取过了，显示已领取
            if (isReceivedGift)
            {
                var buttonText = ButtonFetch.GetComponentInChildren<UILabel>();
                buttonText.text = "已领取";
            }

            //3.更新礼包显示
            var giftIdDict = vipGiftConfig.GetValue<System.Collections.IDictionary>("gifts");

            var giftEnumerator = giftIdDict.GetEnumerator();
            giftEnumerator.Reset();

            // Gifts fill the slots in the dictionary's enumeration order. Extra slots are cleared
            // with a null id and 0, and gifts beyond the slot count are not shown.
            foreach (GiftCompController giftComp in GiftCompItems)
            {
                if (giftEnumerator.MoveNext())
                {
                    giftComp.SetItemInfo((string)giftEnumerator.Key, Convert.ToInt32(giftEnumerator.Value));
                }
                else
                {
                    giftComp.SetItemInfo(null, 0);
                }
            }
        }
        #endregion

        #region MonoBehaviour Methods
        
		// Use this for initialization
		private void Start () 
        {
            
		}
        
        // Update is called once per frame
        private void Update()
        {
        }
        #endregion
    }
}
