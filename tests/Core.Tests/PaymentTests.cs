using System.Threading.Tasks;
using Core.Business.Services;
using Core.Models.ApplicationModels;
using Core.Models.Enums;
using Xunit;

namespace Core.Tests
{
    public class PaymentTests
    {
        [Fact]
        public async Task PaymentResultIsRecordedOnTheOrdersPayment()
        {
            using var db = new MallDatabase();
            var approved = new Order { IdUser = MallDatabase.UserId, IdOrderStatus = (int)OrderStatusEnum.PaymentPending };
            var rejected = new Order { IdUser = MallDatabase.UserId, IdOrderStatus = (int)OrderStatusEnum.PaymentPending };
            db.Store(approved, rejected);
            var service = new PaymentService(db.UnitOfWork, null);
            await service.CreateAsync(new Payment { IdOrder = approved.Id, IdPaymentMethod = 1, IdPaymentStatus = (int)PaymentStatus.Pending });
            await service.CreateAsync(new Payment { IdOrder = rejected.Id, IdPaymentMethod = 1, IdPaymentStatus = (int)PaymentStatus.Pending });

            await service.ConfirmPaymentAsync(approved.Id, "7001", "MXN", "{}");
            await service.CancelPaymentAsync(rejected.Id, "7002", null, "{}");

            var first = db.Context.Find<Payment>(1);
            Assert.Equal(((int)PaymentStatus.Approved, "7001", "MXN"), (first.IdPaymentStatus, first.TransactionReference, first.Currency));
            Assert.Equal((int)PaymentStatus.Rejected, db.Context.Find<Payment>(2).IdPaymentStatus);
        }
    }
}
