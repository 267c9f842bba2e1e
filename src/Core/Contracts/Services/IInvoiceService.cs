/*
 * Invoice service over InvoiceValueDetail that also reads invoice configuration by optional
 * country id and user id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Models.ApplicationModels.Invoices;

namespace Core.Contracts.Services
{
    public interface IInvoiceService : IGenericService<InvoiceValueDetail>
    {
        Task<IEnumerable<InvoiceInfoConfig>> GetInvoiceInfoConfigByCountry(int? idCountry, string userId);
    }
}
