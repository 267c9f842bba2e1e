/*
 * Service for group store headers that overrides both reads to load each header's GroupType and
 * GroupStoreDetails. Through the dotted path GroupStoreDetails.Store, it also loads the store of
 * every detail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Repositories;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;

namespace Core.Business.Services
{
    public class GroupStoreHeaderService : GenericService<GroupStoreHeader>, IGroupStoreHeaderService
    {
        public GroupStoreHeaderService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(unitOfWork, unitOfWork.GetRepository<IGroupStoreHeaderRepository>(), dataRepository)
        {
        }

        public override async Task<IEnumerable<GroupStoreHeader>> GetAllAsync()
        {
            var result = await _unitOfWork.GetRepository<IGroupStoreHeaderRepository>()
                .Get(null, null, "GroupType,GroupStoreDetails,GroupStoreDetails.Store");

            return result;
        }

        public override async Task<GroupStoreHeader> GetByIdAsync(object id)
        {
            var result = await _unitOfWork.GetRepository<IGroupStoreHeaderRepository>()
                .Get(g => g.Id == (int)id, null,
                    "GroupType,GroupStoreDetails,GroupStoreDetails.Store");

            return result.FirstOrDefault();
        }
    }
}
