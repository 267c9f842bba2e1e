/*
 * Drives payments end to end. The payment method service reads the gateway configured in the
 * database, hands out the form data the gateway needs, and records a pending payment. It then
 * handles the gateway's JSON notification, which confirms or cancels the order, sends mail,
 * adjusts stock, and approves or rejects the payment. A RedPay stub is started once for every test
 * in the class, while each test gets its own database. Notification fixes the API key and
 * transaction number and varies only the order id, amount string and response code.
 */
using System.Globalization;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Models.ApplicationModels;
using Core.Models.Enums;
using Microsoft.Extensions.Logging.Abstractions;
using netDumbster.smtp;
using Newtonsoft.Json;
using Stubs;
using Xunit;

namespace Core.Tests
{
    public class PaymentTests
    {
        private static readonly RedPayStub RedPay;

        /// <summary>
        /// A static constructor runs once before the class is first used, so the stub is started
        /// only once.
        /// </summary>
        static PaymentTests()
        {
            RedPay = new RedPayStub().Start();
        }

        /// <summary>
        /// The payment method service works with the given order service, so the test that expects
        /// emails passes one built with an email service.
        /// </summary>
        private static PaymentMethodService PaymentMethods(MallDatabase db, OrderService orders) => new PaymentMethodService(db.UnitOfWork, null,
            NullLogger<PaymentMethodService>.Instance, orders, new PaymentService(db.UnitOfWork, null));

        private static string Notification(int orderId, string amount, string responseCode) => JsonConvert.SerializeObject(new
        {
            APIKey = "mall-api-key", ReferenceNumber = orderId.ToString(), Amount = amount, ResponseCode = responseCode, TransactionNumber = "7001"
        });

        [Fact]
        public async Task StartingAPaymentGivesTheGatewayFormDataAndAPendingPayment()
        {
            using var db = new MallDatabase();
            var orders = db.Orders();
            var order = await db.PlaceOrder(orders);
            var service = PaymentMethods(db, orders);
            // The gateway row is found by name in the database as created.
            var method = await service.GetByNameAsync("RedPayGateway");

            // The form data comes from the order: the configured API key, the total of 300
            // including delivery, the customer's email, and the order id as reference.
            var info = service.CreatePaymentMethod(order).GetInitialPaymentInfo();
            var created = await service.CreatePayment(order.Id, method.Id);

            Assert.Equal("RedPayGateway", (await service.GetByIdAsync(method.Id)).Name);
            // Amount arrives as a string and is parsed with the invariant culture, so the check
            // does not depend on the machine's locale.
            Assert.Equal(("mall-api-key", 300m, "ana.lopez@gmail.com", order.Id.ToString()),
                (info["APIKey"], decimal.Parse((string)info["Amount"], CultureInfo.InvariantCulture), info["Email"], info["ReferenceNumber"]));
            Assert.True(created.Success);
            Assert.Equal((int)PaymentStatus.Pending, db.Context.Set<Payment>().Single(p => p.IdOrder == order.Id).IdPaymentStatus);
        }

        [Fact]
        public async Task ApprovedNotificationConfirmsTheOrderSendsEmailsLowersStockAndApprovesThePayment()
        {
            using var db = new MallDatabase();
            using var smtp = Configuration.Configure().WithAddress(IPAddress.Loopback).WithRandomPort().Build();
            var orders = db.Orders(db.Emails(smtp.Configuration.Port));
            var order = await db.PlaceOrder(orders);
            var service = PaymentMethods(db, orders);
            // The pending payment created here is the single payment that the notification later
            // turns into an approved one.
            await service.CreatePayment(order.Id, 1);

            // 300.00 matches the order total, and 002 is the code that approves.
            var result = await service.ValidatePaymentAsync(Notification(order.Id, "300.00", "002"));

            var payment = db.Context.Set<Payment>().Single();
            Assert.True(result.Success);
            Assert.Equal((int)OrderStatusEnum.OrderConfirmed, db.Find<Order>(order.Id).IdOrderStatus);
            // Four emails are expected: one to the customer, one to each of the two stores, and
            // one to the mall.
            Assert.Equal(4, smtp.ReceivedEmailCount);
            // Stock falls by the ordered quantities: the shirt from 5 to 4 and the mugs from 10 to
            // 8.
            Assert.Equal(new[] { 4m, 8m }, new[] { db.Shirt, db.Mug }.Select(p => db.Find<ProductItem>(p.ProductsItems.First().Id).Stock));
            Assert.Equal(((int)PaymentStatus.Approved, "7001", "MXN"), (payment.IdPaymentStatus, payment.TransactionReference, payment.Currency));
            // The stored payment info holds the transaction details, including the number 7001.
            Assert.Contains("\"transactionNumber\": 7001", payment.PaymentInfo);
        }

        [Fact]
        public async Task RefusedOrMisstatedNotificationCancelsTheOrderAndRejectsThePayment()
        {
            using var db = new MallDatabase();
            var orders = db.Orders();
            var refused = await db.PlaceOrder(orders);
            var misstated = await db.PlaceOrder(orders);
            var service = PaymentMethods(db, orders);
            await service.CreatePayment(refused.Id, 1);
            await service.CreatePayment(misstated.Id, 1);

            // 001 refuses the first order; the second uses the approving code but states 3.00
            // against a total of 300.
            var refusal = await service.ValidatePaymentAsync(Notification(refused.Id, "300.00", "001"));
            var mismatch = await service.ValidatePaymentAsync(Notification(misstated.Id, "3.00", "002"));

            Assert.Equal("Payment couldn't be completed.", refusal.Errors.Single());
            Assert.Equal("Payment amount and Order amount don't match.", mismatch.Errors.Single());
            // Both orders end up cancelled and both payments rejected.
            Assert.All(new[] { refused, misstated }, o => Assert.Equal((int)OrderStatusEnum.OrderCancelled, db.Find<Order>(o.Id).IdOrderStatus));
            Assert.All(db.Context.Set<Payment>(), p => Assert.Equal((int)PaymentStatus.Rejected, p.IdPaymentStatus));
            // The shirt's stock stays at 5, so stock is only lowered when a payment is approved.
            Assert.Equal(5, db.Find<ProductItem>(db.Shirt.ProductsItems.First().Id).Stock);
        }

        [Fact]
        public async Task PaymentResultIsRecordedOnTheOrdersPayment()
        {
            using var db = new MallDatabase();
            var approved = new Order { IdUser = MallDatabase.UserId, IdOrderStatus = (int)OrderStatusEnum.PaymentPending };
            var rejected = new Order { IdUser = MallDatabase.UserId, IdOrderStatus = (int)OrderStatusEnum.PaymentPending };
            // Orders are stored directly so that the payment service is tested without checkout.
            db.Store(approved, rejected);
            var service = new PaymentService(db.UnitOfWork, null);
            await service.CreateAsync(new Payment { IdOrder = approved.Id, IdPaymentMethod = 1, IdPaymentStatus = (int)PaymentStatus.Pending });
            await service.CreateAsync(new Payment { IdOrder = rejected.Id, IdPaymentMethod = 1, IdPaymentStatus = (int)PaymentStatus.Pending });

            // Both methods find the payment by order id, and cancelling accepts a null currency.
            await service.ConfirmPaymentAsync(approved.Id, "7001", "MXN", "{}");
            await service.CancelPaymentAsync(rejected.Id, "7002", null, "{}");

            // In a fresh database, the two payments get ids 1 and 2 in the order they were
            // created.
            var first = db.Context.Find<Payment>(1);
            Assert.Equal(((int)PaymentStatus.Approved, "7001", "MXN"), (first.IdPaymentStatus, first.TransactionReference, first.Currency));
            Assert.Equal((int)PaymentStatus.Rejected, db.Context.Find<Payment>(2).IdPaymentStatus);
        }
    }
}
