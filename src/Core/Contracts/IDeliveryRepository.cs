/*
 * Repository contract for Delivery; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IDeliveryRepository : IGenericRepository<Delivery>
    {
    }
}
