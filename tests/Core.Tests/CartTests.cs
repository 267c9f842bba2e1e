/*
 * Tests cart checks and stock handling in the product and order services over MallDatabase, whose
 * cart holds the shirt and the mug. A clean cart passes, with each product cut down to the picked
 * item. A cart with planted faults gets one error code per fault, in the asserted order. Each sale
 * lowers the item's stock.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Core.Tests
{
    public class CartTests
    {
        [Fact]
        public async Task CheckedCartGivesEachProductWithThePickedItem()
        {
            using var db = new MallDatabase();
            var largeShirt = db.Shirt.ProductsItems.Last();

            // GetCartProduct returns the product with only the requested item left in
            // ProductsItems.
            var cartProduct = await db.Products().GetCartProduct(db.Shirt.Id, largeShirt.Id);
            var result = await db.Orders().ValidateCart(db.Cart());

            Assert.Equal(largeShirt.Id, cartProduct.ProductsItems.Single().Id);
            Assert.True(result.Success);
            Assert.Equal(new[] { db.Shirt.Id, db.Mug.Id }, result.OrderItems.Select(p => p.Id));
            Assert.All(result.OrderItems, p => Assert.Single(p.ProductsItems));
        }

        [Fact]
        public async Task CartCheckReportsEachFault()
        {
            using var db = new MallDatabase();
            var orders = db.Orders();
            var cart = db.Cart();
            // Each edit below plants faults, and the line-item codes they give are asserted in
            // order, along with one order-level total mismatch.
            cart.Products[0].Amount = 90;
            cart.Products[1].Quantity = 11;
            cart.Products.Add(new CartProduct { IdProduct = db.Shirt.Id, IdProductItem = db.Shirt.ProductsItems.Last().Id, Quantity = 1, Amount = 120 });
            cart.Products.Add(new CartProduct { IdProduct = 999, IdProductItem = 1, Quantity = 1, Amount = 1 });
            // ExecuteUpdate writes straight to the database and skips tracked entities, so the
            // service reads the mug as inactive.
            db.Context.Set<Product>().Where(p => p.Id == db.Mug.Id).ExecuteUpdate(s => s.SetProperty(p => p.Active, false));

            var result = await orders.ValidateCart(cart);
            // An empty cart fails with a single CartEmpty error.
            var empty = await orders.ValidateCart(new Cart());

            Assert.False(result.Success);
            Assert.Equal(new[] { OrderItemsErrorCodes.PriceMissmatch, OrderItemsErrorCodes.Inactive, OrderItemsErrorCodes.InsufficientStock,
                OrderItemsErrorCodes.ProductItemInactive, OrderItemsErrorCodes.NotFound }, result.OrderItemsErrors.Select(e => e.ErrorCode));
            Assert.Equal(OrderErrorCodes.TotalAmountMismatch, result.OrderErrors.Single().ErrorCode);
            Assert.Equal(OrderErrorCodes.CartEmpty, empty.OrderErrors.Single().ErrorCode);
        }

        [Fact]
        public async Task SaleLowersTheStockOfItsItemEachTimeAndFailsForAnUnknownItem()
        {
            using var db = new MallDatabase();
            var products = db.Products();
            var item = db.Shirt.ProductsItems.First();

            // Both sales must apply. A final stock of 2 after selling 2 and then 1 means the item
            // started at 5.
            await products.ReduceProductItemStock(item, 2);
            await products.ReduceProductItemStock(item, 1);
            // An item that doesn't exist makes the service throw instead of returning an error.
            await Assert.ThrowsAnyAsync<Exception>(() => products.ReduceProductItemStock(new ProductItem { Id = 999, IdProduct = db.Shirt.Id }, 1));

            Assert.Equal(2, db.Find<ProductItem>(item.Id).Stock);
            // The shirt's other item keeps its stock of 0.
            Assert.Equal(0, db.Find<ProductItem>(db.Shirt.ProductsItems.Last().Id).Stock);
        }
    }
}
