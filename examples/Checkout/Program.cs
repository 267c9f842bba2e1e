/*
 * A checkout as the library's caller runs it: the services built on a fresh SQLite file, a demo
 * store with products, a user with an address, then cart, order, delivery and a RedPay payment.
 * Start the stand-ins first (dotnet run --project stubs): RedPay answers the gateway, and the
 * e-mails reach the SMTP stand-in.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Contracts.Data;
using Core.Data;
using Core.Models.ApplicationModels;
using EmailService;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;

namespace Checkout
{
    /// <summary>
    /// Runs one checkout end to end on a fresh SQLite file and prints each step's outcome; every
    /// step reuses ids and objects made by the steps before it.
    /// </summary>
    public static class Program
    {
        public static async Task Main()
        {
            // File.Delete ignores a missing file; the old file must go because EnsureCreated
            // leaves an existing database as it is, stale rows included.
            File.Delete("checkout.db");
            // using var disposes this context when Main ends; every service reaches it through the
            // one unit of work below.
            using var context = new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite("Data Source=checkout.db").Options);
            context.Database.EnsureCreated();

            var unitOfWork = new UnitOfWork(context);
            var assets = new AssetsConfiguration { BaseUrl = "https://assets.mall.com", EncodingPrivateKey = "checkout-example-key" };
            var front = new FrontConfiguration { BaseUrl = "https://mall.com", LinkUserData = "/cuenta", LinkOrderHistory = "/pedidos", LinkStores = "/tiendas/", LinkEmailWeb = "/correo" };
            var stores = new StoreService(unitOfWork, null);
            var products = new ProductService(unitOfWork, null, assets);
            var addresses = new AddressService(unitOfWork, null);
            // Qualified because the bare name EmailService denotes the namespace imported above.
            var emails = new Core.Business.Services.EmailService(unitOfWork, null, new EmailSender(new EmailConfiguration { Host = "127.0.0.1", Port = 2525 }),
                stores, NullLogger<Core.Business.Services.EmailService>.Instance, assets, front);
            var orders = new OrderService(unitOfWork, null, emails, NullLogger<OrderService>.Instance, products, new TaxService(unitOfWork, null), new OrderPagedResultConfiguration());
            // The type literals must match later code: the home-delivery option is picked by Type
            // "delivery", and the other two captions keep their defaults.
            var deliveries = new DeliveryService(unitOfWork, null, addresses, new ShipmentService(unitOfWork, null), new DeliveryMethodConfiguration
            {
                CollectAtStoreType = "collect", CollectAtStoreCaption = "Recoger en el centro comercial", DeliveryWithCostType = "delivery", FreeDeliveryType = "free"
            });
            var paymentMethods = new PaymentMethodService(unitOfWork, null, NullLogger<PaymentMethodService>.Instance, orders, new PaymentService(unitOfWork, null));

            // store.Id is read just below, so CreateAsync must have set the generated key.
            var store = new Store { Name = "Tienda Demo", Email = "ventas@tiendademo.com", Phone2 = "33 3333 0000", ReturnPolicy = "30 días" };
            await stores.CreateAsync(store);
            // One item per product, with stock 10 and 5; the cart and the final stock report both
            // use that first item.
            var shirt = new Product { Name = "Camisa", ShortDescription = "Camisa de algodón", Price = 450, Active = true, IdStore = store.Id, ProductsItems = { new ProductItem { Stock = 10, Active = true } } };
            var mug = new Product { Name = "Taza", ShortDescription = "Taza de cerámica", Price = 150, Active = true, IdStore = store.Id, ProductsItems = { new ProductItem { Stock = 5, Active = true } } };
            await products.CreateAsync(new[] { shirt, mug });
            var address = new Address
            {
                Street = "Juárez 10", Neighborhood = "Centro", City = "Guadalajara", State = "Jalisco", ZipCode = "44100", Active = true,
                User = new AppUser { Id = "demo-user", UserName = "ana", Email = "ana.lopez@gmail.com", FirstName = "Ana", LastName = "López" }
            };
            // The nested AppUser's id is the user id later passed to order creation and delivery
            // verification.
            await addresses.CreateAsync(address);
            // Named like the address's State, with DeliveryCost set and a state cost of 90.
            await new StateService(unitOfWork, null).CreateAsync(new DeliveryState { Name = "Jalisco", Active = true, DeliveryCost = true, StateCost = 90 });

            // TotalAmount is set by hand and has to agree with the lines: 1 × 450 + 2 × 150 = 750,
            // each Amount being a unit price.
            var cart = new Cart
            {
                TotalAmount = 750,
                Products =
                {
                    new CartProduct { IdProduct = shirt.Id, IdProductItem = shirt.ProductsItems.First().Id, Quantity = 1, Amount = 450 },
                    new CartProduct { IdProduct = mug.Id, IdProductItem = mug.ProductsItems.First().Id, Quantity = 2, Amount = 150 }
                }
            };
            var checkedCart = await orders.ValidateCart(cart);
            Console.WriteLine($"Cart checked: {checkedCart.Success}, {checkedCart.OrderItems.Count} products, total {cart.TotalAmount}");

            // Takes the result of ValidateCart, so cart validation has to come first.
            var created = await orders.CreateOrder(cart, address.User.Id, checkedCart);
            Console.WriteLine($"Order created: {created.IdOrder} ({created.Success})");

            var options = await deliveries.GetDeliveryMethods(address, cart);
            options.ForEach(o => Console.WriteLine($"Delivery option {o.IdType}: {o.Caption}, {o.Amount}"));
            // Single throws unless exactly one option has Type "delivery".
            var home = options.Single(o => o.Type == "delivery");
            var selected = new SelectedDelivery { IdType = home.IdType, Amount = home.Amount, IdUserAddress = address.Id, Cart = cart };
            Console.WriteLine($"Delivery checked: {(await deliveries.VerifySelectedDelivery(selected, address.User.Id)).Success}");
            // The order is read again by id and given the same selection that was just verified.
            var assigned = await deliveries.AssignDeliveryToOrder(await orders.GetByIdAsync(created.IdOrder), selected);
            Console.WriteLine($"Delivery assigned to the order: {assigned.Success}");

            var order = await orders.GetByIdAsync(created.IdOrder);
            // Built from the order reloaded after the delivery was assigned; its data must contain
            // the APIKey, ReferenceNumber and Amount keys read below, or the indexer throws
            // KeyNotFoundException.
            var paymentInfo = paymentMethods.CreatePaymentMethod(order).GetInitialPaymentInfo();
            Console.WriteLine($"Payment form data: {JsonConvert.SerializeObject(paymentInfo)}");
            // method.Id is read without a null check, so a payment method of this name must exist.
            var method = await paymentMethods.GetByNameAsync("RedPayGateway");
            Console.WriteLine($"Payment created: {(await paymentMethods.CreatePayment(order.Id, method.Id)).Success}");

            // Echoes the key, reference and amount from the form data with a fixed response code
            // and transaction number, serialized to the JSON string the validation takes.
            var notification = JsonConvert.SerializeObject(new
            {
                APIKey = paymentInfo["APIKey"], ReferenceNumber = paymentInfo["ReferenceNumber"], Amount = paymentInfo["Amount"], ResponseCode = "002", TransactionNumber = "900001"
            });
            var validation = await paymentMethods.ValidatePaymentAsync(notification);
            Console.WriteLine($"Notification approved: {validation.Success} {string.Join("; ", validation.Errors)}");

            order = await orders.GetByIdAsync(created.IdOrder);
            // Read straight from the repository, since none of the service interfaces offers a
            // lookup of a payment by order id.
            var payment = await unitOfWork.GetRepository<Core.Contracts.IPaymentRepository>().GetByOrderId(order.Id);
            Console.WriteLine($"Order status: {order.OrderStatus.Name}");
            // The numeric status id is cast to PaymentStatus so its member name is printed.
            Console.WriteLine($"Payment status: {(PaymentStatus)payment.IdPaymentStatus}, transaction {payment.TransactionReference}, {payment.Currency}");
            foreach (var product in new[] { shirt, mug })
            {
                // Each product is read again to print the stock its first item has left.
                Console.WriteLine($"Stock left of {product.Name}: {(await products.GetByIdAsync(product.Id)).ProductsItems.First().Stock}");
            }
        }
    }
}
