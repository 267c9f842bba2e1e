/*
 * Changes single columns of one order, found by id, with direct UPDATE statements rather than by
 * loading the entity.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Models.ApplicationModels;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    /// <summary>
    /// The status and the invoice flag are written to the database at once, without SaveAsync.
    /// </summary>
    public class OrderRepository : GenericRepository<Order>, IOrderRepository
    {
        public OrderRepository(ApplicationDbContext context) : base(context)
        {
        }

        public Task UpdateOrderStatusAsync(int orderId, int idOrderStatus)
        {
            // An order entity already tracked in memory keeps its old status. An unknown id
            // updates no rows and raises no error.
            return _dbSet.Where(o => o.Id == orderId)
                .ExecuteUpdateAsync(s => s.SetProperty(o => o.IdOrderStatus, idOrderStatus));
        }

        public async Task<bool> UpdateInvoiceRequired(int orderId, bool invoiceRequired)
        {
            // Returns true when at least one row changed, so false means no order has that id.
            return await _dbSet.Where(o => o.Id == orderId)
                .ExecuteUpdateAsync(s => s.SetProperty(o => o.InvoiceRequired, invoiceRequired)) > 0;
        }
    }
}
