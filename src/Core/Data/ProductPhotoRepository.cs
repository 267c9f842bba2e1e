/*
 * Gives ProductPhoto rows the generic repository operations on the shared context and adds nothing
 * else.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class ProductPhotoRepository : GenericRepository<ProductPhoto>, IProductPhotoRepository
    {
        public ProductPhotoRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
