/*
 * Delivery state service that also finds the zip code entries matching a zip code.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IStateService : IGenericService<DeliveryState>
    {
        Task<IEnumerable<DeliveryZipCode>> GetStateInformationByZipCode(string zipCode);
    }
}
