/*
 * Payment method service: build the gateway object for an order, find a method by name, create a
 * payment for an order and method, and validate serialized gateway data.
 */
using System.Threading.Tasks;
using Core.Contracts.PaymentGateway;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;

namespace Core.Contracts.Services
{
    public interface IPaymentMethodService : IGenericService<PaymentMethod>
    {
        IGenericPaymentMethod CreatePaymentMethod(Order order);
        Task<PaymentMethod> GetByNameAsync(object name);
        Task<IGenericResult> CreatePayment(int orderId, int paymentMethodId);
        Task<IGenericPaymentValidationResult> ValidatePaymentAsync(string serializedPaymentData);
    }
}
