/*
 * Repository contract for Newsletter; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface INewsletterRepository : IGenericRepository<Newsletter>
    {
    }
}
