/*
 * Product service adding a paged search, a read of one product with one of its items for a cart,
 * and a stock reduction by quantity.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using CrossCutting.RestQueries;

namespace Core.Contracts.Services
{
    public interface IProductService : IGenericService<Product>
    {
        Task<PagedResult<Product>> GetPagedSearchResultsAsync(SearchQuery searchRequest);
        Task<Product> GetCartProduct(int idProduct, int idProductItem);
        Task ReduceProductItemStock(ProductItem productItem, decimal quantity);
    }
}
