/*
 * DeliveryShoppingAddress repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext, nothing added.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class DeliveryShoppingAddressRepository : GenericRepository<DeliveryShoppingAddress>, IDeliveryShoppingAddressRepository
    {
        public DeliveryShoppingAddressRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
