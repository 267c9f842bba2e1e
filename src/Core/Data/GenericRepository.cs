/*
 * Implements the repository contract over one DbSet taken from the shared context. Reads start
 * from an identity-resolving no-tracking query, and writes only set change-tracker states for the
 * unit of work to save. Paging comes in two forms: a zero-based index with an explicit order key,
 * and a one-based page from a query object that counts the filtered rows first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Core.Contracts;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    /// <summary>
    /// Reads return untracked entities; Update attaches the whole graph, children without a key as new.
    /// Changes reach the database on the unit of work's SaveAsync.
    /// </summary>
    public class GenericRepository<T> : IGenericRepository<T> where T : class
    {
        protected readonly ApplicationDbContext _context;
        protected readonly DbSet<T> _dbSet;

        public GenericRepository(ApplicationDbContext context)
        {
            _context = context;
            _dbSet = context.Set<T>();
        }

        /// <summary>
        /// Rows repeated within one result share one object, yet nothing stays tracked afterwards.
        /// </summary>
        public IQueryable<T> TableNoTracking => _dbSet.AsNoTrackingWithIdentityResolution();

        public async Task<IEnumerable<T>> Get(Expression<Func<T, bool>> filter = null,
            Func<IQueryable<T>, IOrderedQueryable<T>> orderBy = null,
            string includeProperties = "")
        {
            var query = Query(filter, includeProperties);

            // Without orderBy the row order is left to the database.
            return await (orderBy == null ? query : orderBy(query)).ToListAsync();
        }

        public async Task<T> GetByIdAsync(object id)
        {
            var entity = await _dbSet.FindAsync(id);
            if (entity != null)
            {
                // Detached so callers get an untracked entity, like every other read here.
                _context.Entry(entity).State = EntityState.Detached;
            }

            return entity;
        }

        public void Insert(T entity)
        {
            _dbSet.Add(entity);
        }

        public Task Insert(IEnumerable<T> entities)
        {
            // The adds are only staged; nothing is written until the unit of work saves.
            return _dbSet.AddRangeAsync(entities);
        }

        public Task Update(T entity)
        {
            // TrackGraph skips entities the context already tracks. A node with Id 0, the default,
            // becomes Added; one with Id 7 becomes Modified, so all its columns are written.
            _context.ChangeTracker.TrackGraph(entity,
                node => node.Entry.State = node.Entry.IsKeySet ? EntityState.Modified : EntityState.Added);

            return Task.CompletedTask;
        }

        public Task Delete(T entity)
        {
            // A detached entity is attached and marked Deleted, then removed on save.
            _dbSet.Remove(entity);

            return Task.CompletedTask;
        }

        public IEnumerable<T> GetPagedElements<S>(int pageIndex, int pageCount,
            Expression<Func<T, S>> orderByExpression, bool ascending, Expression<Func<T, bool>> filter)
        {
            var query = Query(filter, null);
            query = ascending ? query.OrderBy(orderByExpression) : query.OrderByDescending(orderByExpression);

            // pageIndex is zero-based: index 2 with 10 per page skips 20 rows and returns rows 21
            // to 30.
            return query.Skip(pageIndex * pageCount).Take(pageCount).ToList();
        }

        public Task<PagedResult<T>> GetPagedResultsAsync(QueryBase<T> query, Expression<Func<T, bool>> filter = null)
        {
            return GetPagedResultsAsync(Query(filter, query.IncludeProperties), query);
        }

        protected async Task<PagedResult<T>> GetPagedResultsAsync(IQueryable<T> source, QueryBase<T> query)
        {
            // Counted before ordering and paging, so TotalCount covers every filtered row: with 45
            // rows, page 3 of size 20 skips 40, returns 5, and reports 45.
            var totalCount = await source.CountAsync();
            // Without an OrderBy the rows on each page come in no set order.
            if (query.OrderBy != null)
            {
                source = query.OrderBy(source);
            }

            return new PagedResult<T>
            {
                Results = await source.Skip((query.Page - 1) * query.PageSize).Take(query.PageSize).ToListAsync(),
                TotalCount = totalCount,
                Page = query.Page,
                PageSize = query.PageSize
            };
        }

        /// <summary>
        /// The filtered set with the include paths given as one comma-separated string.
        /// </summary>
        protected IQueryable<T> Query(Expression<Func<T, bool>> filter, string includeProperties)
        {
            var query = filter == null ? TableNoTracking : TableNoTracking.Where(filter);
            // Null or empty gives no Include; " A, B.C ," yields Include("A") and Include("B.C").
            foreach (var path in (includeProperties ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                query = query.Include(path);
            }

            return query;
        }
    }
}
