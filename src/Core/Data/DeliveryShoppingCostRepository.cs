/*
 * DeliveryShoppingCost repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext, nothing added.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class DeliveryShoppingCostRepository : GenericRepository<DeliveryShoppingCost>, IDeliveryShoppingCostRepository
    {
        public DeliveryShoppingCostRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
