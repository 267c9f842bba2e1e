/*
 * Repository contract for Tax; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface ITaxRepository : IGenericRepository<Tax>
    {
    }
}
