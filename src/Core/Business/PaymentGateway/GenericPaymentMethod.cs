/*
 * Base for payment gateway classes: the constructor puts the settings dictionary and the order
 * into one model, and each subclass supplies the initial payment data and validates returned
 * payment data.
 */
using System.Collections.Generic;
using Core.Business.PaymentGateway.ComplexModels;
using Core.Contracts.PaymentGateway;
using Core.Models.ApplicationModels;

namespace Core.Business.PaymentGateway
{
    public abstract class GenericPaymentMethod : IGenericPaymentMethod
    {
        /// <summary>
        /// Set once in the constructor; subclasses read the settings and the order from it.
        /// </summary>
        protected readonly PaymentMethodComplexModel _paymentMethodComplexModel;

        protected GenericPaymentMethod(Dictionary<string, string> settings, Order order, params object[] list)
        {
            _paymentMethodComplexModel = new PaymentMethodComplexModel
            {
                PaymentSettings = settings,
                Order = order
            };
        }

        public abstract Dictionary<string, object> GetInitialPaymentInfo();

        public abstract IGenericPaymentValidationResult ValidatePayment(Dictionary<string, object> paymentData);
    }
}
