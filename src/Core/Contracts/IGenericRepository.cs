/*
 * Contract each repository here extends: an untracked queryable, filtered and ordered reads with
 * include paths, lookup by key, single and batch insert, update, delete, and paging either by page
 * index or by a QueryBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;

namespace Core.Contracts
{
    public interface IGenericRepository<T> where T : class
    {
        IQueryable<T> TableNoTracking { get; }

        Task<IEnumerable<T>> Get(Expression<Func<T, bool>> filter = null,
            Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null,
            string includeProperties = "");

        Task<T> GetByIdAsync(object id);

        void Insert(T entity);

        Task Insert(IEnumerable<T> entities);

        Task Update(T entity);

        Task Delete(T entity);

        IEnumerable<T> GetPagedElements<S>(int pageIndex, int pageCount,
            Expression<Func<T, S>> orderByExpression, bool ascending, Expression<Func<T, bool>> filter);

        /// <summary>
        /// The query object brings the page, ordering and include paths; the filter narrows the
        /// rows first.
        /// </summary>
        Task<PagedResult<T>> GetPagedResultsAsync(QueryBase<T> query, Expression<Func<T, bool>> filter = null);
    }
}
