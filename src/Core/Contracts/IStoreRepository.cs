/*
 * Repository contract for Store; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IStoreRepository : IGenericRepository<Store>
    {
    }
}
