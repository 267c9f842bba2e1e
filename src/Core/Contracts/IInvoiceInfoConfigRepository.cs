/*
 * Repository for InvoiceInfoConfig adding a read that takes the generic Get's filter, ordering and
 * include parameters plus a user id, named for returning that user's previous values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Core.Models.ApplicationModels.Invoices;

namespace Core.Contracts
{
    public interface IInvoiceInfoConfigRepository : IGenericRepository<InvoiceInfoConfig>
    {
        Task<IEnumerable<InvoiceInfoConfig>> GetWithUserPreviousValues(Expression<Func<InvoiceInfoConfig, bool>> filter,
            Func<IQueryable<InvoiceInfoConfig>, IOrderedQueryable<InvoiceInfoConfig>> orderBy, string includeProperties, string userId);
    }
}
