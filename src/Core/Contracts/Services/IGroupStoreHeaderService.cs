/*
 * GroupStoreHeader service with only the generic service operations.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IGroupStoreHeaderService : IGenericService<GroupStoreHeader>
    {
    }
}
