/*
 * Repository contract for ProductPhoto; it adds nothing to the generic repository.
 */
using Core.Models.ApplicationModels;

namespace Core.Contracts
{
    public interface IProductPhotoRepository : IGenericRepository<ProductPhoto>
    {
    }
}
