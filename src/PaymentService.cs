/*
 * Updates the stored payment of an order once a gateway result is known, setting the transaction
 * reference, currency, raw payment info and an Approved or Rejected status.
 */
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;

namespace Core.Business.Services
{
    public class PaymentService: GenericService<Payment>, IPaymentService
    {
        private readonly IPaymentRepository _paymentRepository;

        public PaymentService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(
                unitOfWork,
                unitOfWork.GetRepository<IPaymentRepository>(),
                dataRepository)
        {
            _paymentRepository = unitOfWork.GetRepository<IPaymentRepository>();
        }

        public async Task ConfirmPaymentAsync(int orderId, string transactionNumber, string currency, string paymentInfo)
        {
            // Approval and rejection differ only in the status passed to the shared update.
            await UpdatePaymentAsync(orderId, transactionNumber, currency, paymentInfo, (int)PaymentStatus.Approved);
        }

        public async Task CancelPaymentAsync(int orderId, string transactionNumber, string currency, string paymentInfo)
        {
            await UpdatePaymentAsync(orderId, transactionNumber, currency, paymentInfo, (int)PaymentStatus.Rejected);
        }
        
        private async Task UpdatePaymentAsync(int orderId, string transactionNumber, string currency, string paymentInfo, int status)
        {
            // A payment for the order must already exist, as created by
            // PaymentMethodService.CreatePayment; otherwise payment is null and the assignments
            // below throw.
            var payment = await _paymentRepository.GetByOrderId(orderId);
            
            payment.TransactionReference = transactionNumber;
            payment.Currency = currency;
            payment.PaymentInfo = paymentInfo;
            payment.IdPaymentStatus = status;

            await _paymentRepository.Update(payment);
            // Update only stages the change; it is written to the database only when SaveAsync
            // runs on the shared unit of work.
            await _unitOfWork.SaveAsync();
        }
    }
}
