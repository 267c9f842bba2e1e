/*
 * Reads stores together with their categories and each category's subcategories, through one
 * shared include list used for single, full and paged queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using CrossCutting.RestQueries;
using Microsoft.EntityFrameworkCore;

namespace Core.Business.Services
{
    public class StoreService : GenericService<Store>,
        IStoreService
    {
        /// <summary>
        /// Store categories, their Category, and that category's SubCategories, so every read
        /// returns the full category tree of a store.
        /// </summary>
        private readonly string _defaultIncludeProperties = "StoresCategories,StoresCategories.Category,StoresCategories.Category.SubCategories";

        public StoreService(IUnitOfWork unitOfWork, IDataRepository dataRepository) : 
            base(
                unitOfWork, 
                unitOfWork.GetRepository<IStoreRepository>(),
                dataRepository)
        {
        }

        /// <summary>
        /// The id must be a boxed int; a missing store gives null.
        /// </summary>
        public override async Task<Store> GetByIdAsync(object id)
        {
            var results = await _unitOfWork.GetRepository<IStoreRepository>()
                .Get(e => e.Id == (int) id, 
                    includeProperties: _defaultIncludeProperties);

            return results
                .AsQueryable()
                .AsNoTracking()
                .FirstOrDefault();
        }

        public override async Task<IEnumerable<Store>> GetAllAsync()
        {
            // No filter is applied, so inactive stores are returned too, each with its category
            // tree.
            var results = await _unitOfWork.GetRepository<IStoreRepository>()
                .Get(includeProperties: _defaultIncludeProperties);

            return results;
        }

        public override async Task<PagedResult<Store>> GetPagedResultsAsync(PagedQuery pagedQuery)
        {
            // The default include list is used only when the caller set no Include of its own, and
            // it is written into the caller's query object.
            pagedQuery.Include ??= _defaultIncludeProperties;
            var results = await base.GetPagedResultsAsync(pagedQuery);

            return results;
        }
    }
}
