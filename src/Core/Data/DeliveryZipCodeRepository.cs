/*
 * DeliveryZipCode repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext, nothing added.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class DeliveryZipCodeRepository : GenericRepository<DeliveryZipCode>, IDeliveryZipCodeRepository
    {
        public DeliveryZipCodeRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
