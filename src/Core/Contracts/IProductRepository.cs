/*
 * Product repository adding a paged search that takes a product query and an array of search
 * terms.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;

namespace Core.Contracts
{
    public interface IProductRepository : IGenericRepository<Product>
    {
        Task<PagedResult<Product>> GetSearchPagedResultsAsync(QueryBase<Product> query, string[] searchTerms);
    }
}
