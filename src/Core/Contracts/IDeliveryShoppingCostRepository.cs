/*
 * Repository contract for DeliveryShoppingCost, with only the generic repository operations.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IDeliveryShoppingCostRepository : IGenericRepository<DeliveryShoppingCost>
    {
    }
}
