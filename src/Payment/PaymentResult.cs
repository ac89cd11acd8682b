/*
 * Plain holder for one payment's type, result code and error details.
 */
namespace Payment
{
    public class PaymentResult
    {
        public PaymentType Type;
        public PaymentResultCode Result;
        public int ErrorCode;
        public string ErrorMessage;
    }
}
