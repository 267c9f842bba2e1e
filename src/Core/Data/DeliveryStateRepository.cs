/*
 * DeliveryState repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext, nothing added.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class DeliveryStateRepository : GenericRepository<DeliveryState>, IDeliveryStateRepository
    {
        public DeliveryStateRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
