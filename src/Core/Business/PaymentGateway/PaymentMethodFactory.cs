using System;
using System.Collections.Generic;
using Core.Contracts.PaymentGateway;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;

namespace Core.Business.PaymentGateway
{
    public class PaymentMethodFactory
    {
        /// <summary>
        /// Builds the gateway type with its settings and order; the gateway reads the payment method
        /// id and the order service, in that order, from its list.
        /// </summary>
        public IGenericPaymentMethod CreatePaymentMethod(Type type, Dictionary<string, string> settings, Order order,
            int paymentMethodId, IOrderService orderService)
        {
            return (IGenericPaymentMethod)Activator.CreateInstance(type, settings, order,
                new object[] { paymentMethodId, orderService });
        }
    }
}
