/*
 * Covers the order side of checkout: turning a checked cart into an order with one detail per
 * product and tax data per item, and refusing unknown users. It also covers validating payment
 * amounts and status changes, and paging a user's confirmed orders.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using Core.Models.Enums;
using CrossCutting.RestQueries;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Xunit;

namespace Core.Tests
{
    public class OrderTests
    {
        [Fact]
        public async Task CheckedCartBecomesAnOrderWithDetailsAndTaxedItems()
        {
            using var db = new MallDatabase();
            var orders = db.Orders();
            // The checked cart is passed to CreateOrder as its third argument, alongside a
            // separate raw cart as the front sends it.
            var checkedCart = await orders.ValidateCart(db.Cart());

            var result = await orders.CreateOrder(db.Cart(), MallDatabase.UserId, checkedCart);

            var order = await orders.GetByIdAsync(result.IdOrder);
            Assert.True(result.Success);
            // A new order starts as payment pending, with the cart's 200 as its amount.
            Assert.Equal((200m, (int)OrderStatusEnum.PaymentPending), (order.Amount, order.OrderStatus.Id));
            // Each detail keeps the store that sells the product, the unit price and the quantity.
            Assert.Equal(new[] { (db.Shop.Id, 100m, 1m), (db.OtherShop.Id, 50m, 2m) },
                order.OrderDetails.OrderBy(d => d.Id).Select(d => (d.IdStore, d.Price.Value, d.Quantity.Value)));
            // OrderInfo is a JSON snapshot of the products, each holding only the item that was
            // ordered.
            var items = JsonConvert.DeserializeObject<List<Product>>(order.OrderInfo).Select(p => p.ProductsItems.Single());
            // Each item carries its IVA as a subtracted tax: 13.79 on the shirt priced 100, and
            // 6.90 on a mug priced 50. The 6.90 is per unit, not for the quantity of 2.
            Assert.Equal(new[] { 13.79m, 6.90m }, items.Select(i => i.ApplicableTaxes.Single(t => t.Name == "IVA" && t.Sign == '-').Amount.Value));
        }

        [Fact]
        public async Task OrderOfAnUnknownUserIsNotStored()
        {
            using var db = new MallDatabase();
            var orders = db.Orders();

            // "nobody" is not a stored user, so nothing is saved and the result carries id 0.
            var result = await orders.CreateOrder(db.Cart(), "nobody", await orders.ValidateCart(db.Cart()));

            Assert.False(result.Success);
            Assert.Equal(0, result.IdOrder);
            Assert.Empty(db.Context.Set<Order>());
        }

        [Fact]
        public async Task OrderAmountIsCheckedAndOnlyAPendingOrderChangesStatus()
        {
            using var db = new MallDatabase();
            var orders = db.Orders();
            var order = await db.PlaceOrder(orders);
            // Setting InvoiceRequired directly lets the test check that RemoveInvoiceRequired
            // clears it.
            await db.Context.Set<Order>().ExecuteUpdateAsync(s => s.SetProperty(o => o.InvoiceRequired, true));

            // The payable total is 300, the order's 200 plus the 100 of home delivery that
            // PlaceOrder assigned, so a payment of 200 is refused.
            Assert.Equal(300m, orders.GetOrderTotalAmount(order));
            Assert.True((await orders.ValidateOrderPaymentAmount(order.Id, 300)).Success);
            Assert.False((await orders.ValidateOrderPaymentAmount(order.Id, 200)).Success);
            Assert.True(await orders.RemoveInvoiceRequired(order.Id));
            Assert.False(await orders.RemoveInvoiceRequired(999));
            // Cancelling succeeds once from payment pending; after that, neither cancel nor
            // confirm applies.
            Assert.True(await orders.CancelOrder(order.Id));
            Assert.False(await orders.CancelOrder(order.Id));
            Assert.False(await orders.ConfirmOrder(order.Id));

            var stored = db.Find<Order>(order.Id);
            Assert.Equal(((int)OrderStatusEnum.OrderCancelled, false), (stored.IdOrderStatus, stored.InvoiceRequired));
        }

        [Fact]
        public async Task UserSeesOnlyTheirConfirmedOrdersNewestFirst()
        {
            using var db = new MallDatabase();
            db.Store(new AppUser { Id = "user-2", UserName = "luis" });
            // Orders are stored directly, so status and owner are set without going through
            // checkout.
            Order Stored(string user, OrderStatusEnum status) => new Order { IdUser = user, Amount = 10, IdOrderStatus = (int)status };
            var older = Stored(MallDatabase.UserId, OrderStatusEnum.OrderConfirmed);
            var newer = Stored(MallDatabase.UserId, OrderStatusEnum.OrderConfirmed);
            db.Store(older, newer, Stored(MallDatabase.UserId, OrderStatusEnum.PaymentPending), Stored("user-2", OrderStatusEnum.OrderConfirmed));

            // Only confirmed orders of user-1 are expected, with the later stored one first and
            // the user loaded with each order.
            var page = await db.Orders().GetPagedResultsAsync(new PagedQuery(), MallDatabase.UserId);

            Assert.Equal(new[] { newer.Id, older.Id }, page.Results.Select(o => o.Id));
            Assert.Equal("Ana", page.Results[0].AppUser.FirstName);
        }
    }
}
