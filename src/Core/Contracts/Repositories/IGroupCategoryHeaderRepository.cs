/*
 * Repository contract for GroupCategoryHeader, with only the generic repository operations.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Repositories
{
    public interface IGroupCategoryHeaderRepository : IGenericRepository<GroupCategoryHeader>
    {
    }
}
