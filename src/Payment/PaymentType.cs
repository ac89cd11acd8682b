/*
 * The payment channels the game can use; GameLoader passes the current one to PaymentGateway.Init.
 */
namespace Payment
{
    public enum PaymentType
    {
        Sns91,
        Alipay,
        AppStore,
        IAppPay,
        XiaomiPay,
        Uc,
        Qihoo360,
        Baidu,
        Duoku,
        Wanoujia,
        Anzhi,
        Downjoy,
        Oppo,
        QQ,
        HuaWei,
        YingYongHui,
        PP
    }
}
