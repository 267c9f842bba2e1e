/*
 * Gives each test its own in-memory SQLite database created by EF Core. The database is seeded
 * with two stores, a user with one address, two products, a pickup address in one state and two
 * order-total delivery tiers. Factory methods build the business services on the same UnitOfWork.
 * Entities are saved through Store, which clears the change tracker afterwards so that services
 * read from the database instead of tracked instances. Ids exist only after the constructor's
 * Store call, so Cart and the delivery choices that read Shirt.Id or Address.Id rely on that
 * order.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Contracts.Data;
using Core.Data;
using Core.Models.ApplicationModels;
using EmailService;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging.Abstractions;

namespace Core.Tests
{
    /// <summary>
    /// A fresh in-memory SQLite database with the reference data, a small catalog, and the
    /// services built on one unit of work as a caller builds them.
    /// </summary>
    public sealed class MallDatabase : IDisposable
    {
        /// <summary>
        /// Id of the seeded user, used by tests as the owner of orders and addresses.
        /// </summary>
        public const string UserId = "user-1";
        /// <summary>
        /// A :memory: database lives only while its connection is open, so the fixture keeps this
        /// one connection open until Dispose and hands it to EF Core instead of a connection
        /// string.
        /// </summary>
        private readonly SqliteConnection _connection = new SqliteConnection("DataSource=:memory:");

        public MallDatabase()
        {
            _connection.Open();
            Context = new ApplicationDbContext(new DbContextOptionsBuilder<ApplicationDbContext>().UseSqlite(_connection).Options);
            // EnsureCreated builds the schema from the model along with any data the model seeds,
            // which is why tests can read mall settings and a payment method that this fixture
            // never adds.
            Context.Database.EnsureCreated();
            UnitOfWork = new UnitOfWork(Context);

            // The category reaches the database through both Shirt's graph and Tienda Uno's
            // store-category link, and both refer to the same instance.
            var category = new Category { Name = "Moda", SubCategories = { new SubCategory { Name = "Camisas" } } };
            Shop = new Store { Name = "Tienda Uno", Email = "ventas@tiendauno.com", StoresCategories = { new StoreCategory { Category = category } } };
            OtherShop = new Store { Name = "Tienda Dos", Email = "ventas@tiendados.com" };
            User = new AppUser { Id = UserId, UserName = "ana", Email = "ana.lopez@gmail.com", FirstName = "Ana", LastName = "López" };
            // The shirt's first item is active with stock 5 and is the one carts use; the second
            // is inactive and out of stock.
            Shirt = new Product
            {
                Name = "Camisa azul", Description = "Camisa de algodón", Price = 100, Active = true, Store = Shop, Category = category,
                Brand = new Brand { Name = "Marca" },
                ProductsItems =
                {
                    new ProductItem { Stock = 5, Active = true, ProductPhotoGroup = "camisa-m", Colour = new Colour { Name = "Azul" } },
                    new ProductItem { Price = 120, Stock = 0, Active = false, ProductPhotoGroup = "camisa-l" }
                }
            };
            Mug = new Product { Name = "Taza roja", Description = "Taza de cerámica", Price = 50, Active = true, Store = OtherShop, ProductsItems = { new ProductItem { Stock = 10, Active = true } } };
            // The user's address has zip code 44100, the same code the delivery tests add zip code
            // rows for.
            Address = new Address { User = User, Street = "Juárez 10", Neighborhood = "Centro", City = "Guadalajara", State = "Jalisco", ZipCode = "44100", Active = true };
            // Jalisco charges a state cost of 80 and allows free delivery; tests reach it through
            // MallAddress.
            var state = new DeliveryState { Name = "Jalisco", Active = true, DeliveryCost = true, DeliveryFree = true, StateCost = 80 };
            MallAddress = new DeliveryShoppingAddress { Address1 = "Av. Reforma 100", City = "Guadalajara", Active = true, DeliveryState = state };
            // The stores, user, brand, colour and state get no Store call of their own; they are
            // inserted as part of the graphs of the products, the address and the mall address.
            // The second tier has no upper bound.
            Store(Shirt, Mug, Address, MallAddress,
                new ProductPhoto { Group = "camisa-m" }, new ProductPhoto { Group = "camisa-m" }, new ProductPhoto { Group = "camisa-l" },
                new DeliveryShoppingCost { OrderTotalFrom = 0, OrderTotalTo = 500, OrderDeliveryCost = 20 },
                new DeliveryShoppingCost { OrderTotalFrom = 500, OrderDeliveryCost = 0 });
        }

        public ApplicationDbContext Context { get; }
        public UnitOfWork UnitOfWork { get; }
        public Store Shop { get; }
        public Store OtherShop { get; }
        public AppUser User { get; }
        public Product Shirt { get; }
        public Product Mug { get; }
        public Address Address { get; }
        public DeliveryShoppingAddress MallAddress { get; }

        /// <summary>
        /// Base URL for asset links; the email tests expect the logo under it.
        /// </summary>
        public AssetsConfiguration Assets { get; } = new AssetsConfiguration { BaseUrl = "https://assets.mall.com", EncodingPrivateKey = "test-key" };

        /// <summary>Stores the entities with their graphs, then forgets them, as a new request would.</summary>
        public void Store(params object[] entities)
        {
            Context.AddRange(entities);
            Context.SaveChanges();
            // After clearing, later queries and direct ExecuteUpdateAsync changes are read fresh,
            // while the entity objects the test holds are detached but keep their generated ids.
            Context.ChangeTracker.Clear();
        }

        public T Find<T>(int id) where T : class
        {
            // Find returns a tracked instance if there is one, so clearing afterwards makes the
            // next Find read the row from the database again.
            var entity = Context.Set<T>().Find(id);
            Context.ChangeTracker.Clear();
            return entity;
        }

        public ProductService Products() => new ProductService(UnitOfWork, null, Assets);

        /// <summary>
        /// Each call builds its own ProductService and TaxService on the shared unit of work; tests
        /// pass an email service only when they listen on SMTP.
        /// </summary>
        public OrderService Orders(Core.Business.Services.EmailService emailService = null) => new OrderService(UnitOfWork, null, emailService,
            NullLogger<OrderService>.Instance, Products(), new TaxService(UnitOfWork, null), new OrderPagedResultConfiguration());

        public Core.Business.Services.EmailService Emails(int smtpPort) => new Core.Business.Services.EmailService(UnitOfWork, null,
            new EmailSender(new EmailConfiguration { Host = "127.0.0.1", Port = smtpPort }), new StoreService(UnitOfWork, null),
            NullLogger<Core.Business.Services.EmailService>.Instance, Assets, new FrontConfiguration { BaseUrl = "https://mall.com", LinkEmailWeb = "/correo" });

        /// <summary>The cart checked and ordered, to be delivered home; the order as the services read it.</summary>
        public async Task<Order> PlaceOrder(OrderService orders)
        {
            // ValidateCart and CreateOrder each get a fresh Cart, since Cart builds a new instance
            // on every call and tests may change a cart's fields. A cart holds unit amounts of 100
            // for one shirt and 50 for each of two mugs, totalling 200.
            var result = await orders.CreateOrder(Cart(), UserId, await orders.ValidateCart(Cart()));
            var order = await orders.GetByIdAsync(result.IdOrder);
            // Home delivery at 100 brings the order total to 300 (200 + 100).
            await Deliveries().AssignDeliveryToOrder(order, new SelectedDelivery { IdType = 2, Amount = 100, IdUserAddress = Address.Id });
            // The order is read again so that the returned object includes the shipment just
            // assigned.
            return await orders.GetByIdAsync(result.IdOrder);
        }

        /// <summary>
        /// Each call builds a new service over the shared unit of work, with its own address and
        /// shipment services and the pickup caption shown to users.
        /// </summary>
        public DeliveryService Deliveries() => new DeliveryService(UnitOfWork, null, new AddressService(UnitOfWork, null),
            new ShipmentService(UnitOfWork, null), new DeliveryMethodConfiguration
            {
                CollectAtStoreType = "collect", CollectAtStoreCaption = "Recoger en el centro comercial",
                DeliveryWithCostType = "delivery", FreeDeliveryType = "free"
            });

        /// <summary>A cart of one blue shirt and two mugs, as the front sends it.</summary>
        public Cart Cart() => new Cart
        {
            TotalAmount = 200,
            Products =
            {
                new CartProduct { IdProduct = Shirt.Id, IdProductItem = Shirt.ProductsItems.First().Id, Quantity = 1, Amount = 100 },
                new CartProduct { IdProduct = Mug.Id, IdProductItem = Mug.ProductsItems.First().Id, Quantity = 2, Amount = 50 }
            }
        };

        public void Dispose()
        {
            // The context is disposed first; disposing the connection then drops the in-memory
            // database.
            Context.Dispose();
            _connection.Dispose();
        }
    }
}
