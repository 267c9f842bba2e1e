/*
 * Tests the catalogue services against MallDatabase. It covers the generic create, read, update,
 * list, page and delete path through NewsletterService. It also checks which related data each
 * category, store, group and product read loads, plus product paging and search by terms.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Models.ApplicationModels;
using CrossCutting.RestQueries;
using Xunit;

namespace Core.Tests
{
    public class CatalogTests
    {
        [Fact]
        public async Task GenericServiceCreatesReadsUpdatesListsPagesAndDeletes()
        {
            using var db = new MallDatabase();
            var service = new NewsletterService(db.UnitOfWork, null);
            var first = new Newsletter { Email = "a@gmail.com", Active = true };

            await service.CreateAsync(first);
            // A batch insert returns true when every row saves.
            Assert.True(await service.CreateAsync(new[] { new Newsletter { Email = "b@gmail.com" }, new Newsletter { Email = "c@gmail.com", Active = true } }));
            // Reusing first's id makes the batch return false instead of throwing. The count of 3
            // below shows none of its rows were kept.
            Assert.False(await service.CreateAsync(new[] { new Newsletter { Id = first.Id, Email = "twice@gmail.com" } }));
            first.Email = "z@gmail.com";
            await service.UpdateAsync(first);

            Assert.Equal("z@gmail.com", (await service.GetByIdAsync(first.Id)).Email);
            Assert.Equal(3, (await service.GetAllAsync()).Count());
            // The emails are b, c and z, so c is the middle row in either direction. Page 1 of
            // size 1 is therefore the second row, which means these pages count from 0.
            Assert.Equal("c@gmail.com", service.GetPagedElements(1, 1, n => n.Email, false).Single().Email);
            // Ascending by Email (matched case-insensitively), the order is b, c, z. Page 2 of
            // size 2 holds only z, so these pages count from 1, while TotalCount still counts all
            // 3.
            var page = await service.GetPagedResultsAsync(new PagedQuery { Page = 2, PageSize = 2, OrderBy = "email", SortDirection = "asc" });
            Assert.Equal(3, page.TotalCount);
            Assert.Equal("z@gmail.com", page.Results.Single().Email);
            // Default paging with an Active filter: first and c are active, and b defaults to
            // inactive, giving 2.
            Assert.Equal(2, (await service.GetPagedResultsAsync(new PagedQuery(), n => n.Active)).TotalCount);

            await service.DeleteAsync(first.Id);
            Assert.Null(await service.GetByIdAsync(first.Id));
        }

        [Fact]
        public async Task CategoriesComeWithSubcategoriesAndStores()
        {
            using var db = new MallDatabase();
            var service = new CategoryService(db.UnitOfWork, null);

            // Reading by id, listing and paging are each checked to load the subcategories and the
            // stores with their Store.
            var category = await service.GetByIdAsync(db.Shirt.IdCategory.Value);
            var all = await service.GetAllAsync();
            var page = await service.GetPagedResultsAsync(new PagedQuery());

            Assert.Equal("Camisas", category.SubCategories.Single().Name);
            Assert.Equal("Tienda Uno", category.StoresCategories.Single().Store.Name);
            Assert.Equal("Tienda Uno", all.Single().StoresCategories.Single().Store.Name);
            Assert.Equal("Tienda Uno", page.Results.Single().StoresCategories.Single().Store.Name);
        }

        [Fact]
        public async Task StoresComeWithTheirCategoryTree()
        {
            using var db = new MallDatabase();
            var service = new StoreService(db.UnitOfWork, null);

            var store = await service.GetByIdAsync(db.Shop.Id);
            var all = (await service.GetAllAsync()).ToList();
            // Descending by name puts Tienda Uno before Tienda Dos, since U sorts after D.
            var page = await service.GetPagedResultsAsync(new PagedQuery { OrderBy = "name", SortDirection = "desc" });

            Assert.Equal("Camisas", store.StoresCategories.Single().Category.SubCategories.Single().Name);
            Assert.Equal(2, all.Count);
            Assert.Equal(new[] { "Tienda Uno", "Tienda Dos" }, page.Results.Select(s => s.Name));
            // Paged stores also load each category's subcategories, two levels down.
            Assert.Equal("Camisas", page.Results[0].StoresCategories.Single().Category.SubCategories.Single().Name);
        }

        [Fact]
        public async Task GroupsComeWithTheirTypeAndDetails()
        {
            using var db = new MallDatabase();
            var type = new GroupType { Name = "Portada" };
            // All three headers share one new GroupType that is stored with them, and each has one
            // detail pointing at existing data.
            var categoryGroup = new GroupCategoryHeader { GroupType = type, GroupCategoryDetails = { new GroupCategoryDetail { IdCategory = db.Shirt.IdCategory.Value } } };
            var productGroup = new GroupProductHeader { GroupType = type, GroupProductDetails = { new GroupProductDetail { IdProduct = db.Mug.Id } } };
            var storeGroup = new GroupStoreHeader { GroupType = type, GroupStoreDetails = { new GroupStoreDetail { IdStore = db.OtherShop.Id } } };
            db.Store(categoryGroup, productGroup, storeGroup);

            var categories = new GroupCategoryHeaderService(db.UnitOfWork, null);
            var products = new GroupProductHeaderService(db.UnitOfWork, null);
            var stores = new GroupStoreHeaderService(db.UnitOfWork, null);

            // For each group service, both the by-id read and the list load the group type and the
            // entity each detail points to.
            Assert.Equal("Portada", (await categories.GetByIdAsync(categoryGroup.Id)).GroupType.Name);
            Assert.Equal(db.Shirt.IdCategory, (await categories.GetAllAsync()).Single().GroupCategoryDetails.Single().IdCategory);
            Assert.Equal("Taza roja", (await products.GetByIdAsync(productGroup.Id)).GroupProductDetails.Single().Product.Name);
            Assert.Equal("Portada", (await products.GetAllAsync()).Single().GroupType.Name);
            Assert.Equal("Tienda Dos", (await stores.GetByIdAsync(storeGroup.Id)).GroupStoreDetails.Single().Store.Name);
            Assert.Equal("Tienda Dos", (await stores.GetAllAsync()).Single().GroupStoreDetails.Single().Store.Name);
        }

        [Fact]
        public async Task ProductDetailHasEveryItemWithItsPhotos()
        {
            using var db = new MallDatabase();

            var product = await db.Products().GetByIdAsync(db.Shirt.Id);

            Assert.Equal("Marca", product.Brand.Name);
            Assert.Equal("Tienda Uno", product.Store.Name);
            // Ordered by id, the first item has two photos and the second has one, so photos are
            // attached per item.
            Assert.Equal(new[] { 2, 1 }, product.ProductsItems.OrderBy(i => i.Id).Select(i => i.ProductPhotos.Count));
            Assert.Equal("Azul", product.ProductsItems.OrderBy(i => i.Id).First().Colour.Name);
        }

        [Fact]
        public async Task ProductsArePagedAndSearchedByEveryTerm()
        {
            using var db = new MallDatabase();
            var service = db.Products();

            // Ascending by Name, Camisa comes before Taza, and each product comes with its store.
            var page = await service.GetPagedResultsAsync(new PagedQuery { OrderBy = "Name" });
            // Only the Tienda Uno product costs more than 60, so the filter leaves one result.
            var dear = await service.GetPagedResultsAsync(new PagedQuery(), p => p.Price > 60);
            // Terms match regardless of case, and a double space adds no empty term. Every word
            // must match: taza alone finds the mug, but "taza algodón" finds nothing.
            var mugs = await service.GetPagedSearchResultsAsync(new SearchQuery { Term = "TAZA  cerámica" });
            var none = await service.GetPagedSearchResultsAsync(new SearchQuery { Term = "taza algodón" });
            // With no term, the search returns both products.
            var all = await service.GetPagedSearchResultsAsync(new SearchQuery());

            Assert.Equal(new[] { "Camisa azul", "Taza roja" }, page.Results.Select(p => p.Name));
            Assert.Equal("Tienda Uno", page.Results[0].Store.Name);
            Assert.Equal("Tienda Uno", dear.Results.Single().Store.Name);
            Assert.Equal("Tienda Dos", mugs.Results.Single().Store.Name);
            Assert.Empty(none.Results);
            Assert.Equal(2, all.TotalCount);
        }
    }
}
