/*
 * Repository for Email templates that adds a synchronous lookup by name.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IEmailRepository : IGenericRepository<Email>
    {
        Email GetByName(string name);
    }
}
