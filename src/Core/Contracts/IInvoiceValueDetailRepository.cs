/*
 * Repository contract for InvoiceValueDetail; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels.Invoices;

namespace Core.Contracts
{
    public interface IInvoiceValueDetailRepository : IGenericRepository<InvoiceValueDetail>
    {
    }
}
