/*
 * Reads the most recent payment recorded for one order.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Models.ApplicationModels;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    public class PaymentRepository : GenericRepository<Payment>, IPaymentRepository
    {
        public PaymentRepository(ApplicationDbContext context) : base(context)
        {
        }

        public Task<Payment> GetByOrderId(int orderId)
        {
            // The highest Id counts as the latest payment. The result is null when the order has
            // no payment.
            return TableNoTracking.Where(p => p.IdOrder == orderId).OrderByDescending(p => p.Id).FirstOrDefaultAsync();
        }
    }
}
