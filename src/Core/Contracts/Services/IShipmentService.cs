/*
 * Shipment service adding creation of an order's shipment from an optional type, amount and
 * serialized address.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IShipmentService : IGenericService<Shipment>
    {
        Task<bool> CreateShipment(int idOrder, int? idType, decimal? amount, string serializedAddress);
    }
}
