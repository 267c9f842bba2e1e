/*
 * Repository contract for Address; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IAddressRepository : IGenericRepository<Address>
    {
    }
}
