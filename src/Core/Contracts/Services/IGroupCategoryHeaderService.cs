/*
 * GroupCategoryHeader service with only the generic service operations.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IGroupCategoryHeaderService : IGenericService<GroupCategoryHeader>
    {
    }
}
