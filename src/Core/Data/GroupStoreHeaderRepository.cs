/*
 * Gives GroupStoreHeader rows the generic repository operations on the shared context and adds no
 * queries of its own.
 */
using Core.Contracts.Repositories;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class GroupStoreHeaderRepository : GenericRepository<GroupStoreHeader>, IGroupStoreHeaderRepository
    {
        public GroupStoreHeaderRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
