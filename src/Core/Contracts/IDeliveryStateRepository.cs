/*
 * Repository contract for DeliveryState; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IDeliveryStateRepository : IGenericRepository<DeliveryState>
    {
    }
}
