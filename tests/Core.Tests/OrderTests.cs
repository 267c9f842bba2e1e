using System.Linq;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using Core.Models.Enums;
using CrossCutting.RestQueries;
using Xunit;

namespace Core.Tests
{
    public class OrderTests
    {
        [Fact]
        public async Task UserSeesOnlyTheirConfirmedOrdersNewestFirst()
        {
            using var db = new MallDatabase();
            db.Store(new AppUser { Id = "user-2", UserName = "luis" });
            Order Stored(string user, OrderStatusEnum status) => new Order { IdUser = user, Amount = 10, IdOrderStatus = (int)status };
            var older = Stored(MallDatabase.UserId, OrderStatusEnum.OrderConfirmed);
            var newer = Stored(MallDatabase.UserId, OrderStatusEnum.OrderConfirmed);
            db.Store(older, newer, Stored(MallDatabase.UserId, OrderStatusEnum.PaymentPending), Stored("user-2", OrderStatusEnum.OrderConfirmed));

            var page = await db.Orders().GetPagedResultsAsync(new PagedQuery(), MallDatabase.UserId);

            Assert.Equal(new[] { newer.Id, older.Id }, page.Results.Select(o => o.Id));
            Assert.Equal("Ana", page.Results[0].AppUser.FirstName);
        }
    }
}
