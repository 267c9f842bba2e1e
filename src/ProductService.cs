/*
 * Loads products for detail pages, paged listings, search and the cart, attaching the related
 * entities each view needs, and lowers an item's stock after a sale. Product detail loads every
 * item's photos with a separate photo query per item. Paged and search queries fill in a default
 * include list only when the caller left it empty. The cart lookup trims the product to the single
 * item that was picked. Stock reduction reloads the full product through GetByIdAsync, changes the
 * one item, and saves through the generic UpdateAsync.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Data;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;
using Microsoft.EntityFrameworkCore;

namespace Core.Business.Services
{
    public class ProductService : GenericService<Product>, IProductService
    {
        private readonly IProductRepository _productRepository;
        private readonly AssetsConfiguration _assetsConfiguration;
        

        public ProductService(IUnitOfWork unitOfWork, IDataRepository dataRepository, AssetsConfiguration assetsConfiguration)
            : base(
                unitOfWork,
                unitOfWork.GetRepository<IProductRepository>(),
                dataRepository)
        {
            _assetsConfiguration = assetsConfiguration;
            _productRepository = _unitOfWork.GetRepository<IProductRepository>();
        }

        public override async Task<Product> GetByIdAsync(object id)
        {
            // The id must be a boxed int. The include list brings in the store, category, brand,
            // unit, status, items with colour and size, and attributes in one query.
            var results = await _unitOfWork
                .GetRepository<IProductRepository>()
                .Get(e => e.Id == (int)id, 
                    includeProperties: "Store,Category,SubCategory,Brand,Unit,StatusProduct,ProductsItems,ProductsItems.Colour,ProductsItems.Size,ProductsAttributes,ProductsAttributes.Attribute");

            var product = results.FirstOrDefault();
            
            if (product != null)
            {
                // Photos are loaded per item by matching ProductPhotoGroup, so a product with 4
                // items runs 4 extra photo queries.
                product.ProductsItems.ToList().ForEach(IncludePhotos);
                product.ProductsItems = product.ProductsItems.ToList();
            }
            
            return product;
        }

        public override async Task<PagedResult<Product>> GetPagedResultsAsync(PagedQuery request,
            System.Linq.Expressions.Expression<System.Func<Product, bool>> predicate = null)
        {
            var requestBase = QueryBaseHelper<Product>.BuildQuery(request);
            // The ??= keeps any include list the caller built and only adds the default when none
            // was given.
            requestBase.IncludeProperties ??= "Store,Category,SubCategory,Brand,Unit,StatusProduct,ProductsItems,ProductsItems.Colour";
            var data = await _productRepository.GetPagedResultsAsync(requestBase, predicate);
            
            return data;
        }

        public async Task<PagedResult<Product>> GetPagedSearchResultsAsync(SearchQuery searchRequest)
        {
            var requestBase = QueryBaseHelper<Product>.BuildQuery(searchRequest);
            requestBase.IncludeProperties ??= "Store,Category,SubCategory,Brand,Unit,StatusProduct,ProductsItems,ProductsItems.Colour,ProductsItems.Size";
            // The term is split on spaces with empty pieces dropped, so "red  shirt" gives ["red",
            // "shirt"]; a null term gives null terms.
            var searchTerms = searchRequest.Term?.Split(new [] {' '}, System.StringSplitOptions.RemoveEmptyEntries);
            var data = await _productRepository.GetSearchPagedResultsAsync(requestBase, searchTerms);

            return data;
        }

        public async Task<Product> GetCartProduct(int idProduct, int idProductItem)
        {
            var results = await _unitOfWork
                .GetRepository<IProductRepository>()
                .Get(p => p.Id == idProduct,
                    includeProperties: "ProductsItems,ProductsItems.Colour,ProductsItems.Size,Brand,Unit,Store");

            var cartProduct = results
                .AsQueryable()
                .AsNoTracking()
                .FirstOrDefault();

            if (cartProduct == null)
            {
                return null;
            }
            
            //delete unwanted items
            var itemsRemaining = new List<ProductItem>();
            // Only the item with the requested id is kept; if no item matches, the product comes
            // back with an empty item list.
            foreach (var item in cartProduct.ProductsItems)
            {
                if(item.Id == idProductItem)
                    itemsRemaining.Add(item);
            }
            cartProduct.ProductsItems = itemsRemaining;
            
            return cartProduct;
        }

        public async Task ReduceProductItemStock(ProductItem productItem, decimal quantity)
        {
            try
            {
                // The product is reloaded with all its items so the update saves the whole
                // aggregate.
                var product = await GetByIdAsync(productItem.IdProduct);
                var currentProductItem = product.ProductsItems.SingleOrDefault(pi => pi.Id == productItem.Id);
                // Stock is not held at zero or above: a stock of 5 reduced by 7 becomes -2.
                currentProductItem.Stock -= quantity;

                await UpdateAsync(product);
            }
            catch
            {
                throw;
            }
        }
        
        
        /// <summary>
        /// Assigns every photo whose Group equals the item's ProductPhotoGroup, blocking on the
        /// repository task with Result.
        /// </summary>
        private void IncludePhotos(ProductItem productItem)
        {
            productItem.ProductPhotos = 
                _unitOfWork.GetRepository<IProductPhotoRepository>().Get(x => x.Group == productItem.ProductPhotoGroup)
                    .Result.ToList();
        }
    }
}
