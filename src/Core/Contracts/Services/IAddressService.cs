/*
 * Address service that also updates an address from an AddressUpdateHelper, returning a
 * GenericResult.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;

namespace Core.Contracts.Services
{
    public interface IAddressService : IGenericService<Address>
    {
        Task<GenericResult> UpdateAddressFromUpdateHelper(Address addressToUpdate, AddressUpdateHelper updateHelper);
    }
}
