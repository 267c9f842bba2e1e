/*
 * Service for group category headers that overrides both reads so that each header comes back with
 * its GroupType and GroupCategoryDetails. These are named as comma-separated paths in the third
 * argument of Get.
 */
using Core.Contracts;
using Core.Contracts.Repositories;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Business.Services
{
    public class GroupCategoryHeaderService : GenericService<GroupCategoryHeader>, IGroupCategoryHeaderService
    {
        public GroupCategoryHeaderService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(unitOfWork, unitOfWork.GetRepository<IGroupCategoryHeaderRepository>(), dataRepository)
        {
        }

        public override async Task<IEnumerable<GroupCategoryHeader>> GetAllAsync()
        {
            var result = await _unitOfWork.GetRepository<IGroupCategoryHeaderRepository>()
                .Get(null, null, "GroupType,GroupCategoryDetails");

            return result;
        }

        public override async Task<GroupCategoryHeader> GetByIdAsync(object id)
        {
            var result = await _unitOfWork.GetRepository<IGroupCategoryHeaderRepository>()
                .Get(g => g.Id == (int)id, null, "GroupType,GroupCategoryDetails");

            return result.FirstOrDefault();
        }
    }
}
