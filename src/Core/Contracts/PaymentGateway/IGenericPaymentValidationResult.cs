/*
 * A generic result extended with the order id, amount, transaction id, currency and payment info
 * of a validated payment.
 */
using CrossCutting.Helpers;

namespace Core.Contracts.PaymentGateway
{
    public interface IGenericPaymentValidationResult : IGenericResult
    {
        int IdOrder { get; set; }
        decimal OrderAmount { get; set; }
        string IdTransaction { get; set; }
        string Currency { get; set; }
        string PaymentInfo { get; set; }
    }
}
