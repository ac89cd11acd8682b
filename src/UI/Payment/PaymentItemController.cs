/*
 * One purchasable entry in the payment list. SetData, called by the panel that builds the list,
 * fills the labels and stores the item id. The buy button then sends that id to the payment
 * gateway with the globally selected payment type and reports the outcome.
 */
using System;
using UnityEngine;
using Payment;
using Common;

namespace UI.Payment
{
    public class PaymentItemController : MonoBehaviour
    {
        #region Fields

        public GameObject GoGiftContainer;
        public GameObject DescContainer;
        public UILabel LabelGiftCoin;
        public UILabel LabelMoney;
        public UILabel LabelCoin;
        public UILabel LabelDesc;

        private int _money;

        public string ItemId;

        #endregion

        #region Private Members

        private void OnPaymentBtnClick()
        {
            Waiting.Display(2);

            // The waiting indicator is cleared on every result. Only success shows a message; a
            // failure is just logged with its code and message.
            PaymentGateway.Payment(GlobalData.CurrentPaymentType, ItemId, result =>
            {
                Waiting.RemoveAll();

                if (result.Result == PaymentResultCode.Success)
                {
                    MessageBox.PopupMessage("购买成功");
                }
                else
                {
                    GameLog.LogError("购买失败: ItemId=" + ItemId + " Error Code=" + result.ErrorCode + " Message=" + result.ErrorMessage);
                }
            });
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Type "coin" shows a diamond pack. Any other type, including an empty string, is shown as
        /// a named item with a description.
        /// </summary>
        public void SetData(string itemId, int money, int coin, int giftCoin, string type, String desc, String itemName)
        {
            ItemId = itemId;
            _money = money;

            //钻石
            if ("coin".Equals(type))
            {
                DescContainer.SetActive(false);
                GoGiftContainer.SetActive(true);
                //额外赠送钻石
                if (giftCoin > 0)
                {
                    GoGiftContainer.SetActive(true);
                    LabelGiftCoin.text = string.Format("{0}钻石", giftCoin);
                }
                else
                {
                    GoGiftContainer.SetActive(false);
                }

                LabelCoin.text = string.Format("{0}钻石", coin);
                LabelMoney.text = string.Format("￥{0}", money);
            }
            else
            {
                //月卡
                DescContainer.SetActive(true);
                GoGiftContainer.SetActive(false);

                // For non-coin items the coin label carries the item name instead.
                LabelCoin.text = string.Format("{0}", itemName);
                LabelMoney.text = string.Format("￥{0}", money);
                LabelDesc.text = desc;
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
