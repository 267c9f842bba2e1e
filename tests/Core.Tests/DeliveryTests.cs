/*
 * Exercises the delivery service built by the fixture: which delivery options a cart and address
 * get and at what cost, how a chosen option is checked against those rules, how it is recorded as
 * a shipment of an order, and how states and zip codes are looked up. The fixture seeds one active
 * state with a cost of 80 and free delivery allowed, one mall pickup address in that state, and
 * order-total tiers costing 20 from 0 to 500 and 0 from 500 with no upper bound. Every expected
 * amount here traces back to those rows.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Models.ApplicationModels;
using Core.Models.Enums;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Xunit;

namespace Core.Tests
{
    public class DeliveryTests
    {
        [Fact]
        public async Task OptionsAreCollectAlwaysPaidForTheStateAndFreeFromTheMinimum()
        {
            using var db = new MallDatabase();
            var service = db.Deliveries();
            var bigCart = db.Cart();
            // 1200 lies in the tier from 500 with no upper bound, whose cost is 0, while the
            // default cart total of 200 lies in the tier costing 20.
            bigCart.TotalAmount = 1200;

            var small = await service.GetDeliveryMethods(db.Address, db.Cart());
            var big = await service.GetDeliveryMethods(db.Address, bigCart);
            // With no address, only pickup is offered.
            var noAddress = await service.GetDeliveryMethods(null, db.Cart());

            // Home delivery for the 200 cart is expected at 100, which matches the state's cost of
            // 80 plus the 20 of the tier holding 200. Pickup is 0 in every case here.
            Assert.Equal(new[] { (1, 0m), (2, 100m) }, small.Select(d => (d.IdType, d.Amount)));
            Assert.Equal("Av. Reforma 100", small[0].DeliveryShoppingAddress.Single().Address1);
            Assert.Equal("Envío a domicilio", small[1].Caption);
            // For 1200, home delivery drops to 80 (80 + 0), and a third, free option appears that
            // the 200 cart did not get.
            Assert.Equal(new[] { (1, 0m), (2, 80m), (3, 0m) }, big.Select(d => (d.IdType, d.Amount)));
            Assert.Equal("Envío gratis", big[2].Caption);
            Assert.Equal(1, noAddress.Single().IdType);
        }

        [Fact]
        public async Task ChosenDeliveryIsCheckedAgainstItsRules()
        {
            using var db = new MallDatabase();
            var service = db.Deliveries();
            SelectedDelivery Chosen(int type, decimal amount) => new SelectedDelivery
            {
                IdType = type, Amount = amount, IdShoppingAddress = db.MallAddress.Id, IdUserAddress = db.Address.Id, Cart = db.Cart()
            };

            // A chosen amount must equal what the options would quote for the same cart: 0 for
            // pickup and 100 for home delivery of the 200 cart, so 5 and 80 fail.
            Assert.True((await service.VerifySelectedDelivery(Chosen(1, 0), MallDatabase.UserId)).Success);
            Assert.True((await service.VerifySelectedDelivery(Chosen(2, 100), MallDatabase.UserId)).Success);
            Assert.False((await service.VerifySelectedDelivery(Chosen(1, 5), MallDatabase.UserId)).Success);
            Assert.False((await service.VerifySelectedDelivery(Chosen(2, 80), MallDatabase.UserId)).Success);
            // The address belongs to user-1, so the same choice fails for another user id.
            Assert.False((await service.VerifySelectedDelivery(Chosen(2, 100), "user-2")).Success);
            // Free delivery for the 200 cart is refused with exactly one error.
            Assert.Single((await service.VerifySelectedDelivery(Chosen(3, 0), MallDatabase.UserId)).Errors);
            Assert.Equal("Invalid delivery type.", (await service.VerifySelectedDelivery(Chosen(4, 0), MallDatabase.UserId)).Errors.Single());

            // A zip code row matching the user's 44100 with free delivery turned off, plus the zip
            // code check switched on in the mall settings, makes free delivery fail on the zip
            // code even for a 1200 cart. ExecuteUpdateAsync writes straight to the database
            // without going through the change tracker.
            db.Store(new DeliveryZipCode { ZipCode = "44100", Active = true, DeliveryFree = false });
            await db.Context.Set<Shopping>().Where(s => s.Name == "ZipCodeValidation").ExecuteUpdateAsync(s => s.SetProperty(p => p.Value, "True"));
            var freeForABigCart = Chosen(3, 0);
            freeForABigCart.Cart.TotalAmount = 1200;
            Assert.Equal("El código postal de la direccion del usuario no califica para envio gratuito.",
                (await service.VerifySelectedDelivery(freeForABigCart, MallDatabase.UserId)).Errors.Single());
        }

        [Fact]
        public async Task ChosenDeliveryBecomesTheOrdersShipment()
        {
            using var db = new MallDatabase();
            // The order is built by hand so this test does not depend on cart checking, and Store
            // gives it an id.
            var order = new Order { IdUser = MallDatabase.UserId, Amount = 200, IdOrderStatus = (int)OrderStatusEnum.PaymentPending };
            db.Store(order);
            var service = db.Deliveries();

            // The same order gets two shipments, one per call, so assigning a delivery adds a
            // shipment rather than replacing one.
            var home = await service.AssignDeliveryToOrder(order, new SelectedDelivery { IdType = 2, Amount = 100, IdUserAddress = db.Address.Id });
            var collect = await service.AssignDeliveryToOrder(order, new SelectedDelivery { IdType = 1, IdShoppingAddress = db.MallAddress.Id });

            var shipments = db.Context.Set<Shipment>().Where(s => s.IdOrder == order.Id).OrderBy(s => s.Id).ToList();
            Assert.True(home.Success && collect.Success);
            Assert.Equal(new int?[] { 2, 1 }, shipments.Select(s => s.IdShipmentType));
            Assert.Equal(100, shipments[0].ShipmentAmount);
            Assert.All(shipments, s => Assert.Equal(ShipmentStatus.InPreparation, s.IdShipmentStatus));
            // Each shipment keeps a JSON copy of its address: the user's Address for home
            // delivery, and the mall pickup address with its state for collection.
            Assert.Equal("Juárez 10", JsonConvert.DeserializeObject<Address>(shipments[0].Address).Street);
            Assert.Equal("Jalisco", JsonConvert.DeserializeObject<DeliveryShoppingAddress>(shipments[1].Address).DeliveryState.Name);
            // Creating a shipment for an order id that does not exist reports false.
            Assert.False(await new ShipmentService(db.UnitOfWork, null).CreateShipment(999, 2, 0, "{}"));
        }

        [Fact]
        public async Task ActiveStatesAndZipCodeLookup()
        {
            using var db = new MallDatabase();
            // An inactive state and an inactive duplicate of the zip code are added so that the
            // lookups must filter on Active.
            db.Store(new DeliveryState { Name = "Colima", Active = false },
                new DeliveryZipCode { ZipCode = "44100", Active = true, ZipCost = 60 }, new DeliveryZipCode { ZipCode = "44100", Active = false });
            var service = new StateService(db.UnitOfWork, null);

            Assert.Equal("Jalisco", (await service.GetAllAsync()).Single().Name);
            // Only the active 44100 row comes back, carrying its cost of 60.
            Assert.Equal(60, (await service.GetStateInformationByZipCode("44100")).Single().ZipCost);
            // A zip code that matches no row gives null, not an empty list.
            Assert.Null(await service.GetStateInformationByZipCode("44 100"));
        }
    }
}
