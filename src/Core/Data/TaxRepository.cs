/*
 * Gives Tax rows the generic repository operations on the shared context.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class TaxRepository : GenericRepository<Tax>, ITaxRepository
    {
        public TaxRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
