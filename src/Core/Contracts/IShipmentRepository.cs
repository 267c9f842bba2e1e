/*
 * Repository contract for Shipment; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IShipmentRepository : IGenericRepository<Shipment>
    {
    }
}
