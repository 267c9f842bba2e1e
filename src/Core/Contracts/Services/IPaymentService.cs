/*
 * Payment service that confirms or cancels an order's payment with the transaction number,
 * currency and payment info.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IPaymentService : IGenericService<Payment>
    {
        Task ConfirmPaymentAsync(int orderId, string transactionNumber, string currency, string paymentInfo);
        Task CancelPaymentAsync(int orderId, string transactionNumber, string currency, string paymentInfo);
    }
}
