/*
 * Category service whose by-id, all and paged reads each load sub-categories and store links with
 * their stores through one shared include string.
 */
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CrossCutting.RestQueries;

namespace Core.Business.Services
{
    public class CategoryService : GenericService<Category>, ICategoryService
    {
        /// <summary>
        /// Comma-separated navigation paths, where StoresCategories.Store reaches through each link
        /// to its store.
        /// </summary>
        private readonly string _defaultIncludeProperties = "SubCategories, StoresCategories, StoresCategories.Store";

        public CategoryService(IUnitOfWork unitOfWork, IDataRepository dataRepository) : base(unitOfWork,
            unitOfWork.GetRepository<ICategoryRepository>(), dataRepository)
        {
        }

        public override async Task<Category> GetByIdAsync(object id)
        {
            // Unlike addresses, no Active filter applies here, and id must be a boxed int.
            return (await _unitOfWork.GetRepository<ICategoryRepository>().Get(c => c.Id == (int)id, null, _defaultIncludeProperties)).FirstOrDefault();
        }

        public override async Task<IEnumerable<Category>> GetAllAsync()
        {
            return await _unitOfWork.GetRepository<ICategoryRepository>().Get(null, null, _defaultIncludeProperties);
        }

        public override async Task<PagedResult<Category>> GetPagedResultsAsync(PagedQuery request)
        {
            // ??= keeps a caller's Include and fills the default only when it is null, so an empty
            // string is passed on unchanged.
            request.Include ??= _defaultIncludeProperties;
            return await base.GetPagedResultsAsync(request);
        }
    }
}
