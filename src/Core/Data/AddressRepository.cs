/*
 * Address repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class AddressRepository : GenericRepository<Address>, IAddressRepository
    {
        public AddressRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
