/*
 * Order repository that also updates an order's status by id and sets its invoice-required flag,
 * reporting a bool.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IOrderRepository : IGenericRepository<Order>
    {
        Task UpdateOrderStatusAsync(int orderId, int idOrderStatus);
        Task<bool> UpdateInvoiceRequired(int orderId, bool invoiceRequired);
    }
}
