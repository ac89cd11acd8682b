/*
 * Outcomes of a payment attempt: success, waiting, or which step failed.
 */
namespace Payment
{
    public enum PaymentResultCode
    {
        Success,
        WaitPayment,
        PaymentFailed,
        RegisterOrderFailed,
        CheckOrderFailed
    }
}
