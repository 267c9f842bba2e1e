/*
 * Gives InvoiceValueDetail rows the generic repository operations on the shared context and adds
 * no queries of its own.
 */
using Core.Contracts;
using Core.Models.ApplicationModels.Invoices;

namespace Core.Data
{
    public class InvoiceValueDetailRepository : GenericRepository<InvoiceValueDetail>, IInvoiceValueDetailRepository
    {
        public InvoiceValueDetailRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
