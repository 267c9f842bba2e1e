/*
 * Checks that the RedPay gateway, created through the factory with the mall's key and password,
 * turns down notifications that carry a different API key, lack a reference number, or report a
 * refused payment. Each case must give exactly one error message.
 */
using System.Collections.Generic;
using Core.Business.PaymentGateway;
using Xunit;

namespace Core.Tests
{
    public class PaymentGatewayTests
    {
        private static readonly Dictionary<string, string> Settings = new Dictionary<string, string>
        {
            { "APIKey", "mall-api-key" }, { "Password", "mall-password" }
        };

        [Fact]
        public void RedPayGatewayRejectsNotificationsWithAnotherApiKeyNoReferenceOrARefusedPayment()
        {
            var gateway = new PaymentMethodFactory().CreatePaymentMethod(typeof(RedPayGateway), Settings, null, 1, null);

            var otherKey = gateway.ValidatePayment(new Dictionary<string, object>
            {
                { "APIKey", "someone-else" }, { "ReferenceNumber", "7" }, { "Amount", "10.00" }, { "ResponseCode", "002" }
            });
            var noReference = gateway.ValidatePayment(new Dictionary<string, object>
            {
                { "APIKey", "mall-api-key" }, { "Amount", "10.00" }, { "ResponseCode", "002" }
            });
            // This notification carries no TransactionNumber along with its refusing response
            // code.
            var refusedWithoutTransaction = gateway.ValidatePayment(new Dictionary<string, object>
            {
                { "APIKey", "mall-api-key" }, { "ReferenceNumber", "7" }, { "Amount", "10.00" }, { "ResponseCode", "001" }
            });

            Assert.False(otherKey.Success);
            Assert.Equal(new[] { "API Keys don't match." }, otherKey.Errors);
            Assert.False(noReference.Success);
            Assert.Equal(new[] { "Reference Number couldn't be retrieved." }, noReference.Errors);
            // Even when the payment is refused, the reference number is still parsed into IdOrder
            // 7.
            Assert.Equal(7, refusedWithoutTransaction.IdOrder);
            Assert.Equal(new[] { "Payment couldn't be completed." }, refusedWithoutTransaction.Errors);
        }
    }
}
