/*
 * Builds and refreshes the recharge panel. Start hides the item template and fills the explanatory
 * labels, using defaults or the "main/doubleRtnConf" config; it switches to promotion text while
 * the promotion's time window is open, then calls UpdateUi. UpdateUi, also called by the main
 * payment screen, asks the server for the price list once and clones one PaymentItemController row
 * per entry into the table. Later calls only re-lay the existing rows.
 */
using System;
using System.Collections;
using Common;
using UnityEngine;

namespace UI.Payment
{
    public class PaymentPanelController : MonoBehaviour
    {
        #region Fields

        /// <summary>
        /// 充值明细
        /// </summary>
        public UITable GridPaymengItemContainer;
        public GameObject GoPaymentItem;

        public UILabel Label1;
        public UILabel Label2;
        public UILabel Label3;
        public UILabel Label1Activity;
        public UILabel Label2Activity;
        public UILabel Label3Activity;
        public UILabel Label4Activity;

        public GameObject PaymentNormalDesc;
        public GameObject PaymentActivityDesc;

        #endregion

        #region Private Members
        
        private PaymentItemController[] _items;
        /// <summary>
        /// Set as soon as the price request is sent, not when it succeeds.
        /// </summary>
        private bool _isInited;
        #endregion

        #region Public Methods

        public void UpdateUi()
        {
            if (GlobalData.Player == null)
            {
                return;
            }

            InitPaymentItems();
        }

        private void InitPaymentItems()
        {
            // Later calls only reposition. If the first request failed or is still pending, _items
            // is null, so nothing happens and the price list is never requested again.
            if (_isInited)
            {
                if (_items != null)
                {
                    GridPaymengItemContainer.Reposition();
                }

                return;
            }

            _isInited = true;

            Waiting.Display();

            RemoteClient.Instance.GetPriceConfig(result =>
            {
                Waiting.RemoveAll();

                // On failure or non-list data no rows are made, but the waiting indicator is still
                // removed.
                if (result.IsSuccess && result.Data is IList)
                {
                    int i = 0;

                    var list = (IList)result.Data;

                    // Sized to the whole list; i always equals j, so every slot is filled.
                    _items = new PaymentItemController[list.Count];

                    for (var j = 0; j < list.Count; j++)
                    {
                        var dict = (IDictionary)list[j];

                        // money, num and id are read for every entry. extra defaults to 0, and
                        // type, name and itemName default to empty strings.
                        var money = Convert.ToInt32(dict["money"]);
                        var coin = Convert.ToInt32(dict["num"]);
                        var giftCoin = dict.Contains("extra") ? Convert.ToInt32(dict["extra"]) : 0;
                        var itemId = Convert.ToString(dict["id"]);
                        String itemName = String.Empty;
                        if (dict.Contains("itemName"))
                        {
                            itemName = dict.GetValue<string>("itemName");
                        }
                        String typeStr = String.Empty;
                        if (dict.Contains("type"))
                        {
                            typeStr = dict.GetValue<string>("type");
                        }
                        String desc = String.Empty;
                        if (dict.Contains("name"))
                        {
                            // The entry's "name" becomes the description text, while "itemName"
                            // becomes the display name.
                            desc = dict.GetValue<string>("name");
                        }
                        // Each row is cloned from the hidden template and made active under the
                        // table.
                        var go = (GameObject)GameObject.Instantiate(GoPaymentItem);
                        GlobalUtils.AddGameObjectChild(go, GridPaymengItemContainer.gameObject, false);
                        go.SetActive(true);

                        var paymentItemController = go.GetComponent<PaymentItemController>();
                        paymentItemController.SetData(itemId, money, coin, giftCoin, typeStr, desc, itemName);

                        _items[i] = paymentItemController;

                        i++;
                    }

                    // Lays out all the new rows in one pass after the loop.
                    GridPaymengItemContainer.Reposition();
                }
            });
        }
        #endregion

        #region MonoBehaviour Methods

        // Use this for initialization
        private void Start() 
        {
            // The template is hidden so only its clones show in the table.
            GoPaymentItem.SetActive(false);
            Label3.gameObject.SetActive(true);
            Label1.text = "首次充值(不含月卡)可获得双倍钻石返还及首充礼包";
            Label2.text = "首次购买钻石月卡(未充值前)仅可获得首充礼包";
            Label3.text = "以上奖励不可兼得，建议充值后购买钻石月卡";

            var paymentActivity = ConfigUtil.GetConfig<IDictionary>("main/doubleRtnConf");

            // Without this config Start stops here and keeps the default text, so it never calls
            // UpdateUi. The price list then loads only when another caller invokes UpdateUi.
            if (paymentActivity == null)
            {
                return;
            }

            var activityOpen = paymentActivity.GetValue<bool>("open");
            var activityStartDt = paymentActivity.GetValue<string>("startDt");
            var activityEndDt = paymentActivity.GetValue<string>("endDt");

            //检测活动时间
            if (activityOpen)
            {
                var now = GlobalUtils.GetServerDateTime();
                // Config times use yyMMddHH, which is year, month, day and hour in two digits
                // each. ParseExact throws if a string does not match. The parsed times are
                // reformatted into the display strings used below.
                var start = DateTime.ParseExact(activityStartDt, "yyMMddHH", null);
                var end = DateTime.ParseExact(activityEndDt, "yyMMddHH", null);
                activityStartDt = start.ToString("M月d日H点");
                activityEndDt = end.ToString("M月d日H点");
                // The window is inclusive, so the promotion counts as open exactly at the start
                // time and at the end time.
                if (now.CompareTo(start) >= 0 && now.CompareTo(end) <= 0)
                {
                    activityOpen = true;
                }
                else
                {
                    activityOpen = false;
                }
            }

            if (activityOpen)
            {
                PaymentActivityDesc.SetActive(true);
                PaymentNormalDesc.SetActive(false);
                var desc1 = paymentActivity.GetValue<string>("adesc1");
                var desc2 = paymentActivity.GetValue<string>("adesc2");
                var desc3 = paymentActivity.GetValue<string>("adesc3");
                var desc4 = paymentActivity.GetValue<string>("adesc4");

                // adesc1 is a format string where {0} is the start and {1} the end. The default is
                // used when adesc1 is missing or empty.
                if (String.IsNullOrEmpty(desc1))
                {
                    desc1 = "活动日期：{0} - {1}";
                }
                Label1Activity.text = string.Format(desc1, activityStartDt, activityEndDt);
                Label2Activity.text = "1、所有玩家首充(不含月卡)均可获得钻石双倍返还";
                // Each of adesc2 to adesc4 replaces its default line only when it is non-empty.
                if(!String.IsNullOrEmpty(desc2))
                {
                    Label2Activity.text = desc2;
                }
                Label3Activity.text = "2、新注册的玩家首充可额外获得首充礼包";
                if (!String.IsNullOrEmpty(desc3))
                {
                    Label3Activity.text = desc3;
                }
                Label4Activity.text = "3、首次购买钻石月卡(从未充值)仅可获得首充礼包";
                if (!String.IsNullOrEmpty(desc4))
                {
                    Label4Activity.text = desc4;
                }
            }
            else
            {
                // Outside a promotion, desc1 to desc3 likewise override the normal labels only
                // when they are non-empty.
                var desc1 = paymentActivity.GetValue<string>("desc1");
                var desc2 = paymentActivity.GetValue<string>("desc2");
                var desc3 = paymentActivity.GetValue<string>("desc3");

                PaymentActivityDesc.SetActive(false);
                PaymentNormalDesc.SetActive(true);

                if (!String.IsNullOrEmpty(desc1))
                {
                    Label1.text = desc1;
                }
                if (!String.IsNullOrEmpty(desc2))
                {
                    Label2.text = desc2;
                }
                if (!String.IsNullOrEmpty(desc3))
                {
                    Label3.text = desc3;
                }
            }

            // Reached only when the config exists, whether or not a promotion is running.
            UpdateUi();
        }

        // Update is called once per frame
        private void Update() 
        {
        }
        #endregion
    }

}
