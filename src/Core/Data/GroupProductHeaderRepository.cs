/*
 * Loads product groups together with their group type, their detail rows and each detail's
 * product, either for one id or for all groups.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class GroupProductHeaderRepository : GenericRepository<GroupProductHeader>, IGroupProductHeaderRepository
    {
        /// <summary>
        /// These are comma-separated include paths. The dotted path reaches through each detail row
        /// to its product.
        /// </summary>
        private const string NavigationProperties = "GroupType,GroupProductDetails,GroupProductDetails.Product";

        public GroupProductHeaderRepository(ApplicationDbContext context) : base(context)
        {
        }

        public async Task<GroupProductHeader> GetByIdWithNavigation(int id)
        {
            // Returns null when no group has the id.
            return (await Get(g => g.Id == id, null, NavigationProperties)).FirstOrDefault();
        }

        public Task<IEnumerable<GroupProductHeader>> GetAllWithNavigation()
        {
            return Get(null, null, NavigationProperties);
        }
    }
}
