/*
 * Gateway contract: produce the initial payment data, and validate the payment data sent back.
 */
using System.Collections.Generic;

namespace Core.Contracts.PaymentGateway
{
    public interface IGenericPaymentMethod
    {
        Dictionary<string, object> GetInitialPaymentInfo();
        IGenericPaymentValidationResult ValidatePayment(Dictionary<string, object> paymentData);
    }
}
