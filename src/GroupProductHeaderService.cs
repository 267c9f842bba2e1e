/*
 * Service for group product headers whose single-item and full-list reads go through repository
 * methods that load navigation data, in place of the base class's plain lookups.
 */
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Core.Business.Services
{
    public class GroupProductHeaderService : GenericService<GroupProductHeader>, IGroupProductHeaderService
    {
        private readonly IGroupProductHeaderRepository _groupRepository;

        public GroupProductHeaderService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(unitOfWork, unitOfWork.GetRepository<IGroupProductHeaderRepository>(), dataRepository)
        {
            // Kept here because the base class holds its repository in a private field.
            _groupRepository = unitOfWork.GetRepository<IGroupProductHeaderRepository>();

        }
        public override async Task<GroupProductHeader> GetByIdAsync(object id)
        {
            // id must be a boxed int for this cast to succeed.
            var result = await _groupRepository.GetByIdWithNavigation((int)id);

            return result;
        }
        public override async Task<IEnumerable<GroupProductHeader>> GetAllAsync()
        {
            var result = await _groupRepository.GetAllWithNavigation();

            return result;
        }

    }
}
