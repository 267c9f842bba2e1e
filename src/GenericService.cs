/*
 * Shared CRUD and paging operations for one entity type, built on a typed repository and a unit of
 * work. Write methods stage the change in the repository and then persist it with SaveAsync. The
 * repository field is private, so derived services that need typed queries get it again from the
 * unit of work.
 */
using Core.Contracts.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Core.Contracts;
using CrossCutting.RestQueries;
using CrossCutting.Helpers;

namespace Core.Business.Services
{
    public abstract class GenericService<T> : IGenericService<T> where T : class
    {
        protected readonly IUnitOfWork _unitOfWork;
        private readonly IGenericRepository<T> _repository;
        protected readonly IDataRepository _dataRepository;

        public GenericService(IUnitOfWork unitOfWork, IGenericRepository<T> repository,
                 IDataRepository dataRepository)
        {
            _unitOfWork = unitOfWork;
            _repository = repository;
            _dataRepository = dataRepository;
        }

        public virtual Task CreateAsync(T entity)
        {
            _repository.Insert(entity);
            return _unitOfWork.SaveAsync();
        }

        public virtual async Task UpdateAsync(T entity)
        {
            await _repository.Update(entity);
            await _unitOfWork.SaveAsync();
        }

        public virtual async Task DeleteAsync(object id)
        {
            // The entity is loaded first because the repository's Delete takes an entity, not a
            // key.
            T existing = await _repository.GetByIdAsync(id);
            await _repository.Delete(existing);
            await _unitOfWork.SaveAsync();
        }

        public virtual async Task<T> GetByIdAsync(object id)
        {
            return await _repository.GetByIdAsync(id);
        }

        public virtual Task<IEnumerable<T>> GetAllAsync()
        {
            // AsEnumerable does not run the query, so rows are read when the caller enumerates the
            // result, not inside Task.Run.
            return Task.Run(() => _repository.TableNoTracking.AsEnumerable());
        }

        protected async Task<T> GetByIdAsync(Expression<Func<T, bool>> func)
        {
            // Returns the first entity matching the predicate, or null when none match.
            return (await _repository.Get(func)).FirstOrDefault();
        }

        public virtual IEnumerable<T> GetPagedElements<S>(
            int pageIndex, int pageCount,
            Expression<Func<T, S>> orderByExpression,
            bool ascending = true,
            Expression<Func<T, bool>> filter = null)
        {
            return _repository.GetPagedElements(pageIndex, pageCount, orderByExpression, ascending, filter);
        }

        public virtual async Task<PagedResult<T>> GetPagedResultsAsync(PagedQuery pagedQuery)
        {
            return await GetPagedResultsAsync(pagedQuery, null);
        }

        public virtual async Task<PagedResult<T>> GetPagedResultsAsync(PagedQuery pagedQuery, Expression<Func<T, bool>> baseFilter)
        {
            // BuildQuery turns the request's paging and sorting fields into the repository's query
            // form. baseFilter is passed separately and may be null, which is what the
            // one-argument overload passes.
            var query = QueryBaseHelper<T>.BuildQuery(pagedQuery);

            return await _repository.GetPagedResultsAsync(query, baseFilter);
        }


        public async Task<bool> CreateAsync(IEnumerable<T> entities)
        {
            bool result = true;
            try
            {

                // Insert and save share one try block, so a failure in either is reported only as
                // false and the exception itself is discarded.
                await _repository.Insert(entities);

                await _unitOfWork.SaveAsync();
            }
            catch
            {
                result = false;
            }
            return result;
        }
    }
}
