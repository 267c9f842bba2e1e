/*
 * Repository contract for DeliveryShoppingAddress, with only the generic repository operations.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IDeliveryShoppingAddressRepository : IGenericRepository<DeliveryShoppingAddress>
    {
    }
}
