/*
 * Gives GroupCategoryHeader rows the generic repository operations on the shared context and adds
 * no queries of its own.
 */
using Core.Contracts.Repositories;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class GroupCategoryHeaderRepository : GenericRepository<GroupCategoryHeader>, IGroupCategoryHeaderRepository
    {
        public GroupCategoryHeaderRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
