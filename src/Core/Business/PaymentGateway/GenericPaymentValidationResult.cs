/*
 * A gateway's validation outcome: the GenericResult fields plus order id, order amount,
 * transaction id, currency and payment info.
 */
using Core.Contracts.PaymentGateway;
using CrossCutting.Helpers;

namespace Core.Business.PaymentGateway
{
    public class GenericPaymentValidationResult : GenericResult, IGenericPaymentValidationResult
    {
        public int IdOrder { get; set; }
        public decimal OrderAmount { get; set; }
        public string IdTransaction { get; set; }
        public string Currency { get; set; }
        public string PaymentInfo { get; set; }
    }
}
