/*
 * Repository for GroupProductHeader with two extra async reads, one by integer id and one for all
 * rows, both named WithNavigation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IGroupProductHeaderRepository : IGenericRepository<GroupProductHeader>
    {
        Task<GroupProductHeader> GetByIdWithNavigation(int id);
        Task<IEnumerable<GroupProductHeader>> GetAllWithNavigation();
    }
}
