/*
 * Hands out repositories by type and saves their pending changes together.
 */
using System.Threading.Tasks;

namespace Core.Contracts
{
    public interface IUnitOfWork
    {
        TRepository GetRepository<TRepository>();
        Task SaveAsync();
    }
}
