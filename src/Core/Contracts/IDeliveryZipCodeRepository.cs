/*
 * Repository contract for DeliveryZipCode; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IDeliveryZipCodeRepository : IGenericRepository<DeliveryZipCode>
    {
    }
}
