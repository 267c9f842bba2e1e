/*
 * Reads the mall's named settings as a single name-to-value lookup.
 */
using System.Collections.Generic;
using System.Linq;
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class ShoppingRepository : GenericRepository<Shopping>, IShoppingRepository
    {
        public ShoppingRepository(ApplicationDbContext context) : base(context)
        {
        }

        public Dictionary<string, string> GetParameters()
        {
            // Reads the whole table at once. A repeated or null Name makes ToDictionary throw.
            return TableNoTracking.ToDictionary(s => s.Name, s => s.Value);
        }
    }
}
