/*
 * Service contract shared by the entity services: create one or many, update, delete by id, get by
 * id or all, and page either by index with an order key or by a PagedQuery, optionally narrowed by
 * a base filter.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CrossCutting.RestQueries;

namespace Core.Contracts.Services
{
    public interface IGenericService<T> where T : class
    {
        Task CreateAsync(T entity);
        Task<bool> CreateAsync(IEnumerable<T> entities);
        Task UpdateAsync(T entity);
        Task DeleteAsync(object id);
        Task<T> GetByIdAsync(object id);
        Task<IEnumerable<T>> GetAllAsync();
        IEnumerable<T> GetPagedElements<S>(int pageIndex, int pageCount, Expression<Func<T, S>> orderByExpression,
            bool ascending = true, Expression<Func<T, bool>> filter = null);
        Task<PagedResult<T>> GetPagedResultsAsync(PagedQuery pagedQuery);
        Task<PagedResult<T>> GetPagedResultsAsync(PagedQuery pagedQuery, Expression<Func<T, bool>> baseFilter);
    }
}
