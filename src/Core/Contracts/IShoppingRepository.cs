/*
 * Shopping repository that also returns parameters as a string-to-string dictionary.
 */
using System.Collections.Generic;
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IShoppingRepository : IGenericRepository<Shopping>
    {
        Dictionary<string, string> GetParameters();
    }
}
