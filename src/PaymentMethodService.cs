/*
 * Selects the store's active payment gateway, records a pending payment for an order, and
 * processes gateway notifications. CreatePaymentMethod turns the single active PaymentMethod row
 * into a gateway object by matching its Name to a type and handing its settings to
 * PaymentMethodFactory. ValidatePaymentAsync uses that gateway to parse a notification, then asks
 * IOrderService to check the amount and confirm the order, or to cancel it. It then has
 * IPaymentService mark the payment created by CreatePayment as approved or rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Business.PaymentGateway;
using Core.Contracts;
using Core.Contracts.PaymentGateway;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using CrossCutting.Extensions;
using CrossCutting.Helpers;
using Microsoft.Extensions.Logging;

namespace Core.Business.Services
{
    public class PaymentMethodService : GenericService<PaymentMethod>,
        IPaymentMethodService
    {
        private readonly ILogger<PaymentMethodService> _logger;
        private readonly IOrderService _orderService;
        private readonly IPaymentService _paymentService;

        public PaymentMethodService(IUnitOfWork unitOfWork, 
            IDataRepository dataRepository, 
            ILogger<PaymentMethodService> logger, 
            IOrderService orderService, 
            IPaymentService paymentService) 
            : base(
                unitOfWork, 
                unitOfWork.GetRepository<IPaymentMethodRepository>(), 
                dataRepository)
        {
            _logger = logger;
            _orderService = orderService;
            _paymentService = paymentService;
        }

        public IGenericPaymentMethod CreatePaymentMethod(Order order)
        {
            // At least one payment method must be marked Active, since First throws on an empty
            // result; if several are active, whichever the repository returns first is used.
            var activePaymentMethod = _unitOfWork
                .GetRepository<IPaymentMethodRepository>()
                .Get(p => p.Active).Result
                .First();
            var paymentMethodFactory = new PaymentMethodFactory();
            // The stored Name must equal the simple class name of a gateway type in the factory's
            // assembly, so renaming either side breaks gateway creation.
            var type = typeof(PaymentMethodFactory).Assembly.FindType(t => t.Name == activePaymentMethod.Name);
            // Settings holds the gateway's key/value configuration as serialized text, read here
            // into a string dictionary.
            var settings = activePaymentMethod.Settings.Deserialize<Dictionary<string, string>>();
            var paymentMethod = paymentMethodFactory
                .CreatePaymentMethod(type, settings, order, activePaymentMethod.Id, _orderService);

            return paymentMethod;
        }

        /// <summary>
        /// The id must be a boxed int; any other type throws InvalidCastException at the cast.
        /// </summary>
        public override async Task<PaymentMethod> GetByIdAsync(object id)
        {
            var results = await _unitOfWork.GetRepository<IPaymentMethodRepository>().Get(e => e.Id == (int) id);

            return results.FirstOrDefault();
        }

        public async Task<PaymentMethod> GetByNameAsync(object name)
        {
            // A non-string argument becomes null through the as cast.
            var results = await _unitOfWork.GetRepository<IPaymentMethodRepository>().Get(e => e.Name == (name as string));

            return results.FirstOrDefault();
        }

        public async Task<IGenericResult> CreatePayment(int orderId, int paymentMethodId)
        {
            // Every payment starts as Pending; ValidatePaymentAsync later moves it to Approved or
            // Rejected through the payment service.
            var paymentToCreate = new Payment
            {
                IdOrder = orderId,
                IdPaymentMethod = paymentMethodId,
                IdPaymentStatus = (int)PaymentStatus.Pending
            };
            
            try
            {
                await _paymentService.CreateAsync(paymentToCreate);

                return new GenericResult();
            }
            catch (Exception e)
            {
                // The exception is logged and turned into a result that carries a message, so
                // callers must inspect the result instead of catching.
                _logger.LogInformation(e, "An exception has occurred");
                return new GenericResult("Payment couldn't be created");
            }
        }

        public async Task<IGenericPaymentValidationResult> ValidatePaymentAsync(string serializedPaymentData)
        {
            // No order is passed, because the gateway is built here only to read and check the
            // notification.
            var paymentMethod = CreatePaymentMethod(null);
            var paymentData = serializedPaymentData.ToDictionary();
            var validationResult = paymentMethod.ValidatePayment(paymentData);

            if (validationResult.Success)
            {
                // The amount reported by the gateway is checked against the order before anything
                // is confirmed.
                var orderValidation = await _orderService.ValidateOrderPaymentAmount(
                    validationResult.IdOrder, validationResult.OrderAmount);

                if (orderValidation.Success)
                {
                    // The payment is marked approved only after the order is confirmed, so a
                    // failed order confirmation leaves the payment Pending.
                    if (await _orderService.ConfirmOrder(validationResult.IdOrder))
                    {
                        await _paymentService.ConfirmPaymentAsync(
                            validationResult.IdOrder,
                            validationResult.IdTransaction,
                            validationResult.Currency,
                            validationResult.PaymentInfo
                            );
                    }
                    else
                    {
                        orderValidation.AddError("Could not confirm order");
                    }
                }
                
                // The gateway's errors are replaced by the order-level errors at this point.
                validationResult.Errors = orderValidation.Errors;
            }
            
            // The success flag is read again after the order checks, and cancellation needs an
            // order id above zero, so notifications that name no order change nothing.
            if (!validationResult.Success && validationResult.IdOrder > 0)
            {
                if (await _orderService.CancelOrder(validationResult.IdOrder))
                {
                    await _paymentService.CancelPaymentAsync(
                        validationResult.IdOrder,
                        validationResult.IdTransaction,
                        validationResult.Currency,
                        validationResult.PaymentInfo
                        );
                }
            }

            return validationResult;
        }
    }
}
