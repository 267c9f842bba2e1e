/*
 * Delivery repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class DeliveryRepository : GenericRepository<Delivery>, IDeliveryRepository
    {
        public DeliveryRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
