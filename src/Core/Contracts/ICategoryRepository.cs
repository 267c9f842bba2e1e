/*
 * Repository contract for Category; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface ICategoryRepository : IGenericRepository<Category>
    {
    }
}
