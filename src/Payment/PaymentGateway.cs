/*
 * Runs one in-app payment at a time through shared static state. Payment checks the type and the
 * busy flag, stores the caller's callback, item and type, increments _payId, and calls
 * RegisterOrder. When registration succeeds, the order data is kept in _orderInfo, data tracking
 * is started, and RealPayment dispatches on the payment type. The flow with a body calls an
 * external Pay and then CheckOrder, which asks the server for the final state. Each asynchronous
 * step compares the _payId it captured with the current one and does nothing if a newer payment
 * has started. Init must be called for a type before Payment accepts it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Common;
using LuaInterface;
using RemoteService;

namespace Payment
{
    public class PaymentGateway
    {
        /// <summary>
        /// Holds the caller's callback for the running payment; ClearAndCallback reads it and then
        /// clears it before invoking it.
        /// </summary>
        private static Action<PaymentResult> _callBack;
        /// <summary>
        /// The busy flag and its timestamp together apply the 2-second expiry in Payment.
        /// </summary>
        private static bool _isPaying = false;
        private static DateTime _lastPayTime;
        private static PaymentType _paymentType;
        private static string _itemId;
        // Counts payments, so a step of a flow that a later payment took over is dropped.
        private static int _payId;
	
        /// <summary>
        /// Maps each payment type to the remote service that registers an order; Payment rejects
        /// types missing here. Several types share the same service name.
        /// </summary>
        public static Dictionary<PaymentType, string> RegisterOrderServiceNameMap =
            new Dictionary<PaymentType, string>
            {
                {PaymentType.Sns91, "Payment.regOrder"},
                {PaymentType.Alipay, "Payment.regOrderForAlipay"},
                {PaymentType.AppStore, "Payment.regOrderForAppstore"},
                {PaymentType.IAppPay, "Payment.regOrderForIAppPay"},
                {PaymentType.XiaomiPay, "Payment.regOrder"},
                {PaymentType.Uc, "Payment.regOrder"},
                {PaymentType.Qihoo360, "Payment.regOrderFor360"},
                {PaymentType.Baidu, "Payment.regOrderForBaidu"},
                {PaymentType.Duoku, "Payment.regOrder"},
                {PaymentType.Wanoujia, "Payment.regOrder"},
                {PaymentType.Anzhi, "Payment.regOrder"},
                {PaymentType.Downjoy, "Payment.regOrder"},
                {PaymentType.Oppo, "Payment.regOrder"},
                {PaymentType.QQ, "Payment.regOrderForQQ"},
                {PaymentType.HuaWei, "Payment.regOrderForHuawei"},
                {PaymentType.YingYongHui, "Payment.regOrderForYyhPay"}, 
                {PaymentType.PP, "Payment.regOrder"}
            };

        /// <summary>
        /// Maps each payment type to the remote service that checks an order; Payment also requires
        /// the type to be present here.
        /// </summary>
        public static Dictionary<PaymentType, string> CheckOrderServiceNameMap =
            new Dictionary<PaymentType, string>
            {
                {PaymentType.Sns91, "Payment.chkOrderFor91"},
                {PaymentType.Alipay, "Payment.chkOrder"},
                {PaymentType.AppStore, "Payment.chkOrderForAppstore"},
                {PaymentType.IAppPay, "Payment.chkOrder"},
                {PaymentType.XiaomiPay, "Payment.chkOrderForXiaomi"},
                {PaymentType.Uc, "Payment.chkOrder"},
                {PaymentType.Qihoo360, "Payment.chkOrderFor360"},
                {PaymentType.Baidu, "Payment.chkOrderForBaidu"},
                {PaymentType.Duoku, "Payment.chkOrderForDuoku"},
                {PaymentType.Wanoujia, "Payment.chkOrder"},
                {PaymentType.Anzhi, "Payment.chkOrderForAnzhi"},
                {PaymentType.Downjoy, "Payment.chkOrder"},
                {PaymentType.Oppo, "Payment.chkOrder"},
                {PaymentType.QQ, "Payment.chkOrder"},
                {PaymentType.HuaWei, "Payment.chkOrder"},
                {PaymentType.YingYongHui, "Payment.chkOrder"},
                {PaymentType.PP, "Payment.chkOrder"}
            };

        /// <summary>
        /// Label passed to data tracking when a charge starts. RegisterOrder indexes this map
        /// directly, so a type added to the two service maps also needs an entry here.
        /// </summary>
        public static Dictionary<PaymentType, string> PaymentTypeNameMap =
            new Dictionary<PaymentType, string>
            {
                {PaymentType.Sns91,"91"},
                {PaymentType.Alipay,"alipay"},
                {PaymentType.AppStore,"appstore"},
                {PaymentType.IAppPay,"iapppay"},
                {PaymentType.XiaomiPay,"xiaomi"},
                {PaymentType.Uc,"uc"},
				{PaymentType.Qihoo360,"360"},
                {PaymentType.Baidu,"baidu"},
				{PaymentType.Duoku,"duoku"},
				{PaymentType.Wanoujia,"wandoujia"},
				{PaymentType.Anzhi,"anzhi"},
                {PaymentType.Downjoy,"downjoy"},
				{PaymentType.Oppo,"oppo"},
                {PaymentType.QQ,"QQ"},
                {PaymentType.HuaWei,"Huawei"},
                {PaymentType.YingYongHui,"Yingyonghui"},
                {PaymentType.PP,"PP"}
            };

        /// <summary>
        /// Records which types Init has seen; the bool value is never read, only the key.
        /// </summary>
        private static Dictionary<PaymentType, bool> _initDict = new Dictionary<PaymentType, bool>();
        /// <summary>
        /// Request parameters for CheckOrder; ClearData replaces it with an empty dictionary after
        /// each payment.
        /// </summary>
        private static Dictionary<string, object> _checkOrderParam = new Dictionary<string, object>();
        /// <summary>
        /// Order data returned by the register service; the payment step and CheckOrder both read
        /// "orderNum" from it.
        /// </summary>
        private static IDictionary _orderInfo;
        /// <summary>
        /// Built as "orderNum:playerId", so order "A1" for player 7 gives "A1:7"; used to start and
        /// complete the tracked charge.
        /// </summary>
        private static string _dataTrackingOrderId;

        /// <summary>
        /// Calling it again for the same type has no extra effect.
        /// </summary>
        public static void Init(PaymentType type)
        {
            _initDict[type] = true;
        }

        /// <summary>
        /// Wraps the Lua function in an Action so both overloads share one flow; with a null
        /// function the result is still produced but nobody receives it.
        /// </summary>
        public static bool Payment(PaymentType type, string itemId, LuaFunction callBack)
        {
            return Payment(type, itemId, result =>
                {
                    if (callBack != null)
                    {
                        callBack.Call(result);
                    }
                });
        }

        /// <summary>
        /// Returns true only when order registration has been started, and false when busy or when
        /// a service map lacks the type. It throws for a type that was never passed to Init. The
        /// outcome arrives later through the callback.
        /// </summary>
        public static bool Payment(PaymentType type, string itemId, Action<PaymentResult> callBack)
        {
            if (!_initDict.ContainsKey(type))
            {
                throw new Exception("Current payment does not initialize!");
            }

            // The busy flag expires after 2 seconds, so a flow that never calls back does not
            // block payments forever. A second call 2 seconds or more after the first takes over
            // the shared state even if the first is still running; the first's later steps are
            // then dropped.
            if (_isPaying)
            {
                // Example: a first call at 10:00:00.0 and a second at 10:00:01.5 give 1.5 seconds,
                // so the second is rejected; a second call at 10:00:02.0 takes over.
                if ((DateTime.Now - _lastPayTime).TotalSeconds >= 2)
                {
                    _isPaying = false;
                }
                else
                {
                    GameLog.LogError("正在支付中...");
                    return false;
                }
            }

            if (!RegisterOrderServiceNameMap.ContainsKey(type))
            {
                GameLog.LogError("订单服务未注册");
                return false;
            }

            if (!CheckOrderServiceNameMap.ContainsKey(type))
            {
                GameLog.LogError("订单检查服务未注册");
                return false;
            }

            // The state is set before RegisterOrder because its request and every later step read
            // these statics; _payId is incremented just before the call so the value RegisterOrder
            // captures belongs to this payment.
            _isPaying = true;
            _callBack = callBack;
            _itemId = itemId;
            _paymentType = type;
            _lastPayTime = DateTime.Now;
            _payId++;
            RegisterOrder();

            return true;
        }

        /// <summary>
        /// Chooses the type-specific step from _paymentType; a type without a case here does
        /// nothing.
        /// </summary>
        private static void RealPayment()
        {
            switch (_paymentType)
            {
                case PaymentType.Alipay:
                    AlipayPayment();
                    break;
                case PaymentType.Sns91:
                    Sns91Payment();
                    break;
                case PaymentType.AppStore:
                    AppStorePayment();
                    break;
                case PaymentType.IAppPay:
                    AppPayment();
                    break;
                case PaymentType.XiaomiPay:
                    XiaomiPayment();
                    break;
                case PaymentType.Uc:
                    UcPayment();
                    break;
                case PaymentType.Qihoo360:
                    Qihoo360Payment();
                    break;
                case PaymentType.Baidu:
                    BaiduPayment();
                    break;
                case PaymentType.Duoku:
                    DuokuPayment();
                    break;
                case PaymentType.Wanoujia:
                    WandoujiaPayment();
                    break;
                case PaymentType.Anzhi:
                    AnzhiPayment();
                    break;
                case PaymentType.Downjoy:
                    DownjoyPayment();
                    break;
                case PaymentType.Oppo:
                    OppoPayment();
                    break;
                case PaymentType.QQ:
                    QQPayment();
                    break;
                case PaymentType.HuaWei:
                    HuaweiPayment();
                    break;
                case PaymentType.YingYongHui:
                    YyhPayment();
                    break;
                case PaymentType.PP:
                    PPPayment();
                    break;
            }
        }

        private static void PPPayment()
        {
        }

        private static void YyhPayment()
        {
        }

        private static void HuaweiPayment()
        {
        }

        private static void QQPayment()
        {
        }

        private static void OppoPayment()
        {
        }

        private static void DownjoyPayment()
        {
        }

        private static void AnzhiPayment()
        {
        }

        private static void WandoujiaPayment()
        {
        }

        /// <summary>
        /// Reads the amount, order number, description and exchange rate from the registered order
        /// and hands them to the external Pay call with a fixed product label.
        /// </summary>
        private static void DuokuPayment()
        {
            var info = _orderInfo;
            var orderNumber = info.GetValue<string>("orderNum");
            GameLog.Log("order number: " + orderNumber);
            var name = info.GetValue<string>("name");
            var money = info.GetValue<int>("money");
            var originalMoney = info.GetValue<int>("originalMoney");
            var desc = info.GetValue<string>("desc");
            var exchangeRate = info.GetValue<int>("exchangeRate");
            // Captured so the Pay callback can tell whether this payment is still the current one.
            var payId = _payId;
            DuokuApi.Instance.Pay(
                money,
                orderNumber,
                "钻石",
                exchangeRate,
                desc,
                result =>
                {
                    if (payId != _payId) return;
                    if (result.Success)
                    {
                        GameLog.Log("Checking Order...");
                        // A successful Pay still goes through CheckOrder, whose server answer sets
                        // the final result code.
                        CheckOrder();
                    }else
                    {
                        // A failed Pay ends the flow with PaymentFailed and error code -1, without
                        // checking the order.
                        var pr = new PaymentResult
                        {
                            Type = _paymentType,
                            Result = PaymentResultCode.PaymentFailed,
                            ErrorCode = -1,
                            ErrorMessage = "支付失败"
                        };
                        ClearAndCallback(pr);
                    }
                });
        }

        private static void BaiduPayment()
        {
        }

        private static void Qihoo360Payment()
        {
        }

        private static void UcPayment()
        {
        }

        private static void XiaomiPayment()
        {
        }

        private static void AppPayment()
        {
        }

        private static void AppStorePayment()
        {
        }

        private static void AlipayPayment()
        {
        }

        private static void Sns91Payment()
        {
        }

        /// <summary>
        /// Sends the order number and the upper-cased client platform to the check service chosen
        /// by payment type, then turns the answer into a result code and ends the flow.
        /// </summary>
        private static void CheckOrder()
        {
            _checkOrderParam["orderNum"] = _orderInfo["orderNum"];
            _checkOrderParam["clientPlatform"] = ClientVersion.AppRuntimePlatform.ToUpper();
            var payId = _payId;
            var request = new RemoteServiceRequest(CheckOrderServiceNameMap[_paymentType], _checkOrderParam,
                result =>
                {
                    if (payId != _payId) return;
                    var pr = new PaymentResult
                    {
                        Type = _paymentType
                    };
                    if (result.IsSuccess)
                    {
                        // Only a bool true counts as paid; false, null or any other data type
                        // gives WaitPayment, so the caller may need to check again later.
                        if (result.Data is bool && (bool) result.Data)
                        {
                            pr.Result = PaymentResultCode.Success;
                            DataTracking.ChargeSuccess(_dataTrackingOrderId);
                        }
                        else
                        {
                            pr.Result = PaymentResultCode.WaitPayment;
                        }
                    }
                    else
                    {
                        // A failed request passes the service's own error code and message through
                        // to the caller.
                        pr.Result = PaymentResultCode.CheckOrderFailed;
                        pr.ErrorCode = result.ErrorCode;
                        pr.ErrorMessage = result.ErrorMessage;
                    }
                    
                    ClearAndCallback(pr);
                });

            RemoteServiceManager.Instance.InvokeService(request);
        }

        /// <summary>
        /// Sends the item id and current platform id to the register service for the payment type;
        /// success leads to RealPayment, failure ends the flow with RegisterOrderFailed.
        /// </summary>
        private static void RegisterOrder()
        {
            var param = new Dictionary<string, object>
            {
                {"itemId", _itemId},
                {"platformId", GlobalData.CurrentPlatformId}
            };
            var payId = _payId;
            var request = new RemoteServiceRequest(RegisterOrderServiceNameMap[_paymentType], param,
                result =>
                {
                    if (payId != _payId) return;
                    if (result.IsSuccess)
                    {
                        // The response data must be a dictionary; any other type throws
                        // InvalidCastException inside the callback.
                        _orderInfo = (IDictionary) result.Data;
                        GameLog.Log("Start real payment, order num: " + _orderInfo["orderNum"]);
                        _dataTrackingOrderId = string.Format("{0}:{1}", _orderInfo["orderNum"], GlobalData.Player.Id);
                        // The tracked amount of goods is num plus extra, so num 60 and extra 6
                        // give 66.
                        DataTracking.StartChargeRequest(_dataTrackingOrderId, _itemId, 
                            _orderInfo.GetValue<int>("money"), 
                            _orderInfo.GetValue<int>("num") + _orderInfo.GetValue<int>("extra"), 
                            PaymentTypeNameMap[_paymentType]);
                        RealPayment();
                    }
                    else
                    {
                        var pr = new PaymentResult
                        {
                            Type = _paymentType, 
                            Result = PaymentResultCode.RegisterOrderFailed,
                            ErrorCode = result.ErrorCode,
                            ErrorMessage = result.ErrorMessage
                        };
                        ClearAndCallback(pr);
                    }
                });
            RemoteServiceManager.Instance.InvokeService(request);
        }

        /// <summary>
        /// Copies the callback before ClearData nulls it; clearing first also means the callback
        /// can start a new Payment right away without being seen as busy.
        /// </summary>
        private static void ClearAndCallback(PaymentResult pr)
        {
            var cb = _callBack;
            ClearData();
            if (cb != null)
            {
                cb(pr);
            }
        }

        /// <summary>
        /// Leaves _payId untouched so it keeps rising and late callbacks from older payments still
        /// fail their comparison; _paymentType and the tracking id are overwritten by the next
        /// payment.
        /// </summary>
        private static void ClearData()
        {
            _callBack = null;
            _isPaying = false;
            _itemId = null;
            _orderInfo = null;
            _checkOrderParam = new Dictionary<string, object>();
        }
    }
}
