/*
 * Category repository; all behaviour comes from GenericRepository over the shared
 * ApplicationDbContext.
 */
using Core.Contracts;
using Core.Models.ApplicationModels;

namespace Core.Data
{
    public class CategoryRepository : GenericRepository<Category>, ICategoryRepository
    {
        public CategoryRepository(ApplicationDbContext context) : base(context)
        {
        }
    }
}
