/*
 * Order service for checkout: validate a cart, then create an order from the cart, a user id and
 * that result; also page a user's orders, check a payment amount, compute a total, confirm, cancel
 * and clear invoice-required.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;

namespace Core.Contracts.Services
{
    public interface IOrderService : IGenericService<Order>
    {
        Task<OrderResult<Product>> ValidateCart(Cart cart);
        Task<OrderResult<Product>> CreateOrder(Cart cart, string id, OrderResult<Product> orderResult);
        Task<PagedResult<Order>> GetPagedResultsAsync(PagedQuery request, string idUser);
        Task<GenericResult> ValidateOrderPaymentAmount(int orderId, decimal orderAmount);
        decimal GetOrderTotalAmount(Order order);
        Task<bool> ConfirmOrder(int orderId);
        Task<bool> CancelOrder(int orderId);
        Task<bool> RemoveInvoiceRequired(int idOrder);
    }
}
