/*
 * Checks three small services against the seeded database. They are newsletter subscription, the
 * invoice fields a user must fill for their country along with values from past orders, and the
 * mall's settings including the zip code verification flag.
 */
using System.Linq;
using System.Threading.Tasks;
using Core.Business.Services;
using Core.Models.ApplicationModels;
using Core.Models.ApplicationModels.Invoices;
using Core.Models.Enums;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace Core.Tests
{
    public class MallTests
    {
        [Fact]
        public async Task NewsletterTakesEachEmailOnce()
        {
            using var db = new MallDatabase();
            var service = new NewsletterService(db.UnitOfWork, null);

            Assert.True(await service.SubscribeToNewsletterAsync("ana.lopez@gmail.com"));
            // Subscribing an address already on the list still reports success but adds no second
            // row.
            Assert.True(await service.SubscribeToNewsletterAsync("ana.lopez@gmail.com"));

            Assert.True(db.Context.Set<Newsletter>().Single().Active);
        }

        [Fact]
        public async Task InvoiceFieldsOfTheCountryCarryTheUsersLatestValues()
        {
            using var db = new MallDatabase();
            var rfc = new InvoiceInfoConfig { IdCountry = 1, Label = "RFC", Order = 1, Active = true };
            var name = new InvoiceInfoConfig { IdCountry = 1, Label = "Razón social", Order = 2, Active = true };
            // An inactive field and another country's field are stored so the result must leave
            // them out; user-2 is stored so its order can be saved.
            db.Store(rfc, name, new InvoiceInfoConfig { IdCountry = 1, Label = "Viejo", Active = false }, new InvoiceInfoConfig { IdCountry = 2, Label = "NIT", Active = true },
                new AppUser { Id = "user-2", UserName = "luis" });
            Order OrderWith(string user, string value) => new Order
            {
                IdUser = user, IdOrderStatus = (int)OrderStatusEnum.OrderConfirmed,
                InvoiceValueDetails = { new InvoiceValueDetail { IdInvoiceInfoConfig = rfc.Id, Value = value } }
            };
            // The two orders of user-1 are stored in separate calls so the older value gets the
            // lower id.
            db.Store(OrderWith(MallDatabase.UserId, "OLD010101AAA"));
            db.Store(OrderWith(MallDatabase.UserId, "LOPA800101XYZ"), OrderWith("user-2", "OTRO"));

            // With no country passed, the expected fields are the two active ones of country 1,
            // sorted by their Order value.
            var configs = (await new InvoiceService(db.UnitOfWork, null).GetInvoiceInfoConfigByCountry(null, MallDatabase.UserId)).OrderBy(c => c.Order).ToList();

            Assert.Equal(new[] { "RFC", "Razón social" }, configs.Select(c => c.Label));
            // The RFC field carries the user's latest value, not the older one and not user-2's;
            // Razón social was never filled, so it is null.
            Assert.Equal(new[] { "LOPA800101XYZ", null }, configs.Select(c => c.UserPreviousValue));
        }

        [Fact]
        public async Task MallParametersAndZipCodeFlag()
        {
            using var db = new MallDatabase();
            var service = new ShoppingService(db.UnitOfWork, null);

            // The mall name and the flag's false value come from the database as created, since
            // the fixture stores no settings.
            Assert.Equal("Plaza Central", service.GetShoppingParameters()["ShoppingName"]);
            Assert.False(service.GetZipCodeVerificationFlag());
            // The flag is read again on each call, so a direct database update is seen at once.
            await db.Context.Set<Shopping>().Where(s => s.Name == "ZipCodeValidation").ExecuteUpdateAsync(s => s.SetProperty(p => p.Value, "True"));
            Assert.True(service.GetZipCodeVerificationFlag());
        }
    }
}
