/*
 * Runs product text search by narrowing a base query one term at a time, then hands the result to
 * the shared paging.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    public class ProductRepository : GenericRepository<Product>, IProductRepository
    {
        public ProductRepository(ApplicationDbContext context) : base(context)
        {
        }

        /// <summary>
        /// The products whose name or description holds every term; no terms match all.
        /// </summary>
        public Task<PagedResult<Product>> GetSearchPagedResultsAsync(QueryBase<Product> query, string[] searchTerms)
        {
            var products = Query(null, query.IncludeProperties);
            // A null array is treated as no terms.
            foreach (var term in searchTerms ?? new string[0])
            {
                var pattern = "%" + term + "%";
                // Each term adds its own AND filter with its own pattern. For the terms "red" and
                // "shirt", both "%red%" and "%shirt%" must match, and each may match in either the
                // name or the description.
                products = products.Where(p => EF.Functions.Like(p.Name, pattern) || EF.Functions.Like(p.Description, pattern));
            }

            return GetPagedResultsAsync(products, query);
        }
    }
}
