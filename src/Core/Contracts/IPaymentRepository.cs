/*
 * Payment repository with an extra async lookup of a payment by order id.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IPaymentRepository : IGenericRepository<Payment>
    {
        Task<Payment> GetByOrderId(int orderId);
    }
}
