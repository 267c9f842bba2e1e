/*
 * Address service built on GenericService that reads only active addresses and applies partial
 * updates. It copies each non-null property of the helper onto the address by name through
 * reflection, then marks the address active, stamps the modify time and saves it. Failures are
 * gathered as error messages in the result rather than thrown.
 */
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CrossCutting.Helpers;

namespace Core.Business.Services
{
    public class AddressService : GenericService<Address>, IAddressService
    {
        public AddressService(IUnitOfWork unitOfWork, IDataRepository dataRepository) : base(unitOfWork, unitOfWork.GetRepository<IAddressRepository>(), dataRepository)
        {
        }

        public override async Task<Address> GetByIdAsync(object id)
        {
            // id must be a boxed int or the cast throws, and an inactive or missing address yields
            // null.
            return (await _unitOfWork.GetRepository<IAddressRepository>().Get(a => a.Id == (int)id && a.Active, null, "User")).FirstOrDefault();
        }

        public async Task<GenericResult> UpdateAddressFromUpdateHelper(Address addressToUpdate, AddressUpdateHelper updateHelper)
        {
            var result = new GenericResult();

            foreach (var p in updateHelper.GetType().GetProperties())
            {
                // A null helper property means "leave this field as it is", so no field can be
                // cleared to null this way.
                if (p.GetValue(updateHelper, null) != null)
                {
                    try
                    {
                        // If the address has no property of that name, GetProperty returns null
                        // and the call throws. That, or a type mismatch, becomes one error and the
                        // loop continues.
                        addressToUpdate.GetType().GetProperty(p.Name)
                            .SetValue(addressToUpdate, p.GetValue(updateHelper, null));
                    }
                    catch (Exception e)
                    {
                        result.AddError(e.Message);
                    }
                }
            }
            addressToUpdate.Active = true;
            addressToUpdate.DateModify = DateTime.Now;
            try
            {
                // The save still runs after copy errors, so a partly applied update is persisted.
                await UpdateAsync(addressToUpdate);
            }
            catch (Exception e)
            {
                result.AddError(e.Message);
            }

            return result;
        }
    }
}
