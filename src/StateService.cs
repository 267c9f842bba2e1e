/*
 * Lists the delivery states that are marked active and looks up the active delivery postal-code
 * entries that match an exact code.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;

namespace Core.Business.Services
{
    public class StateService : GenericService<DeliveryState>,
        IStateService
    {
        public StateService(IUnitOfWork unitOfWork, IDataRepository dataRepository) : 
            base(
                unitOfWork, 
                unitOfWork.GetRepository<IDeliveryStateRepository>(),
                dataRepository)
        {
        }

        public override async Task<IEnumerable<DeliveryState>> GetAllAsync()
        {
            // Unlike the generic version, only states whose Active flag is true are returned.
            var results = await _unitOfWork.GetRepository<IDeliveryStateRepository>().Get(ds => ds.Active == true);

            return results;
        }

        public async Task<IEnumerable<DeliveryZipCode>> GetStateInformationByZipCode(string zipCode)
        {
            // The code must match exactly; no trimming or case folding is done here.
            var results = (await _unitOfWork.GetRepository<IDeliveryZipCodeRepository>()
                    .Get(sz => sz.Active == true && sz.ZipCode == zipCode))
                .ToList();

            if (results.Any() == false)
            {
                // No match yields null rather than an empty list, so callers must test for null
                // before enumerating.
                return null;
            }

            return results;
        }
    }
}
