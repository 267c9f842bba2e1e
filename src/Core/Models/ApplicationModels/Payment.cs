/*
 * Payment attempt for an order, with its method, status, transaction reference, currency and raw
 * info.
 */
namespace Core.Models.ApplicationModels
{
    public class Payment
    {
        public int Id { get; set; }
        public int IdOrder { get; set; }
        public int IdPaymentMethod { get; set; }
        public int IdPaymentStatus { get; set; }
        public string TransactionReference { get; set; }
        public string Currency { get; set; }
        public string PaymentInfo { get; set; }
    }
}
