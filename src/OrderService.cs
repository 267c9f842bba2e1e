/*
 * Runs a cart through ordering. ValidateCart checks each line against product data and collects
 * errors and accepted products in an OrderResult, which CreateOrder then taxes, serializes and
 * turns into order details. ConfirmOrder moves a payment-pending order to confirmed, sends emails
 * and reduces stock, while CancelOrder cancels only pending orders. Paged listings show one user's
 * confirmed orders.
 */
using Core.Contracts;
using Core.Contracts.Data;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using Core.Models.Enums;
using CrossCutting.Helpers;
using CrossCutting.RestQueries;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Core.Business.Services
{
	public class OrderService : GenericService<Order>, IOrderService
	{
		private readonly IEmailService _emailService;
		private readonly ILogger<OrderService> _logger;
		private readonly IProductService _productService;
		private readonly ITaxService _taxService;
		private readonly IOrderRepository _orderRepository;
		private readonly OrderPagedResultConfiguration _orderPagedResultConfiguration;

		public OrderService(IUnitOfWork unitOfWork, IDataRepository dataRepository, IEmailService emailService, ILogger<OrderService> logger, IProductService productService, ITaxService taxService, OrderPagedResultConfiguration orderPagedResultConfiguration)
			: base(unitOfWork, unitOfWork.GetRepository<IOrderRepository>(), dataRepository)
		{
			_emailService = emailService;
			_logger = logger;
			_orderPagedResultConfiguration = orderPagedResultConfiguration;
			_orderRepository = _unitOfWork.GetRepository<IOrderRepository>();
			_productService = productService;
			_taxService = taxService;
		}

		public override async Task<Order> GetByIdAsync(object id)
		{
			var result = await _unitOfWork.GetRepository<IOrderRepository>()
				.Get(e => e.Id == (int)id, null,
					"OrderDetails, OrderDetails.ProductItem, OrderDetails.ProductItem.Product, AppUser, Shipments, Shipments.ShipmentStatus, OrderStatus, InvoiceValueDetails, InvoiceValueDetails.InvoiceInfoConfig");

			return result.FirstOrDefault();
		}

		public async Task<OrderResult<Product>> ValidateCart(Cart cart)
		{
			var result = new OrderResult<Product>();

			// An empty cart is recorded as an error, but the method carries on, so the total stays
			// 0 and is still compared.
			if (!cart.Products.Any())
			{
				result.OrderErrors.Add(new OrderError
				{
					ErrorCode = OrderErrorCodes.CartEmpty,
					ErrorMsg = "El carrito no contiene ningún item."
				});
			}

			decimal total = 0;

			foreach (var cartProduct in cart.Products)
			{
				await ValidateCartProduct(cartProduct, result);

				// The total is built from the prices the cart claims, and lines that failed
				// validation still count. Example: lines of 100 x 2 and 50 x 1 give 250, so a
				// TotalAmount of 240 adds TotalAmountMismatch.
				total += cartProduct.Amount * cartProduct.Quantity;
			}

			if (cart.TotalAmount != total)
			{
				result.OrderErrors.Add(new OrderError
				{
					ErrorCode = OrderErrorCodes.TotalAmountMismatch,
					ErrorMsg = "Monto total invalido"
				});
			}

			return result;
		}

		public async Task<OrderResult<Product>> CreateOrder(Cart cart, string id, OrderResult<Product> orderResult)
		{
			// Taxes run before serialization, so whatever CalculateTaxes sets on the items is
			// captured in OrderInfo.
			await _taxService.CalculateTaxes(orderResult.OrderItems);

			// Objects mode writes $id and $ref markers, so an object reached twice in the item
			// graph is written once and referenced after that.
			var jsonSerializerSettings = new JsonSerializerSettings
			{
				PreserveReferencesHandling = PreserveReferencesHandling.Objects
			};

			var serializedOrderItems = JsonConvert.SerializeObject(orderResult.OrderItems, jsonSerializerSettings);

			var date = DateTime.Now;

			var order = new Order
			{
				IdUser = id,
				Amount = cart.TotalAmount,
				OrderInfo = serializedOrderItems,
				IdOrderStatus = (int)OrderStatusEnum.PaymentPending,
				CreateDate = date
			};

			try
			{
				// The order is saved before its details are added because each detail needs
				// order.Id, which is read after this save.
				await CreateAsync(order);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An exception has occurred.");
				orderResult.AddError(ex.Message);
				return orderResult;
			}

			orderResult.IdOrder = order.Id;

			foreach (var item in cart.Products)
			{
				// Each cart line needs an entry in OrderItems whose first product item has the
				// line's IdProductItem. Otherwise product is null and the reads below throw
				// outside any try block.
				var product = orderResult.OrderItems.FirstOrDefault(p => p.Id == item.IdProduct && p.ProductsItems.FirstOrDefault().Id == item.IdProductItem);

				// Price falls back to the product's price when the item has none, the same rule
				// ValidateCartProduct checks against the cart.
				order.OrderDetails.Add(new OrderDetail
				{
					IdOrder = order.Id,
					IdProductItem = product.ProductsItems.FirstOrDefault().Id,
					IdSize = product.ProductsItems.FirstOrDefault().IdSize,
					IdColour = product.ProductsItems.FirstOrDefault().IdColour,
					IdStore = product.IdStore,
					Price = product.ProductsItems.FirstOrDefault().Price ?? product.Price,
					Quantity = item.Quantity,
					DateInsert = date
				});
			}

			try
			{
				// If this second save fails, the order already exists without details, and the
				// result carries both IdOrder and the error.
				await UpdateAsync(order);
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An exception has occurred.");
				orderResult.AddError(ex.Message);
			}

			return orderResult;
		}

		public async Task<PagedResult<Order>> GetPagedResultsAsync(PagedQuery request, string idUser)
		{
			// Se le agrega validaciones en los parametros del paginado basados en la configuración.
			request.PageSize ??= _orderPagedResultConfiguration.FixedPageSize ?? 10;
			// As with the page size above, each field is set only when it is null: first from
			// configuration, then from a fixed default. The caller's request object is changed in
			// place.
			request.OrderBy ??= _orderPagedResultConfiguration.FixedOrderBy ?? "id";
			request.SortDirection ??= _orderPagedResultConfiguration.FixedSortDirection ?? "desc";

			// base del query
			var query = QueryBaseHelper<Order>.BuildQuery(request);

			// Related data is loaded only if BuildQuery left IncludeProperties null.
			query.IncludeProperties ??= "AppUser, OrderStatus, OrderDetails, Shipments";

			// The status id comes from configuration, or else from OrderStatusEnum.OrderConfirmed.
			var result = await _orderRepository.GetPagedResultsAsync(query, o => o.IdUser == idUser && o.OrderStatus.Id == (_orderPagedResultConfiguration.OrderConfirmedStatusCode ?? (int)OrderStatusEnum.OrderConfirmed));

			return result;
		}

		public async Task<GenericResult> ValidateOrderPaymentAmount(int orderId, decimal orderAmount)
		{
			// Shipments are loaded so that their amounts count in the total. An orderId with no
			// order gives null, which GetOrderTotalAmount dereferences.
			var order = (await _orderRepository.Get(o => o.Id == orderId, null, "Shipments")).FirstOrDefault();
			var totalAmount = GetOrderTotalAmount(order);

			var result = new GenericResult();

			// Decimal equality ignores scale, so 225.00 matches 225.
			if (!totalAmount.Equals(orderAmount))
			{
				result.AddError("Payment amount and Order amount don't match.");
			}

			return result;
		}

		public decimal GetOrderTotalAmount(Order order)
		{
			// + binds tighter than ??, so ?? covers the whole addition. Example: Amount 200 with
			// shipments of 15 and 10 gives 225.
			return order.Amount + order.Shipments.Sum(s => s.ShipmentAmount) ?? 0;
		}

		public async Task<bool> ConfirmOrder(int orderId)
		{
			var order = await GetByIdAsync(orderId);
			// If Order is not in Pending status we don't do anything
			if (order.OrderStatus.Id != (int)OrderStatusEnum.PaymentPending)
			{
				_logger.LogInformation("Order {id} is not in status payment pending", orderId);
				return false;
			}

			// Confirmar la orden, enviar los mails a la tienda y al usuario y reducir el stock
			try
			{
				// The status is saved first; if that save fails, no email or stock change follows.
				if (!await UpdateStatus(orderId, OrderStatusEnum.OrderConfirmed))
				{
					return false;
				}

				_logger.LogInformation("Order {id} confirmed", orderId);

				await _emailService.SendConfirmOrderCustomerEmailAsync(order);
				await _emailService.SendConfirmOrderStoreEmailAsync(order);
				await _emailService.SendConfirmOrderShoppingEmailAsync(order);

				await ReduceStockAsync(order);
                return true;
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An exception has occurred.");
				// Any exception after the confirmed status was saved, from an email or from the
				// stock update, marks the order OrderFailed, and emails already sent stay sent.
				await UpdateStatus(orderId, OrderStatusEnum.OrderFailed);
				return false;
			}
		}

        public async Task<bool> CancelOrder(int orderId)
        {
            var order = await GetByIdAsync(orderId);

            // Any other status returns false without a write.
            if (order.IdOrderStatus == (int)OrderStatusEnum.PaymentPending)
            {
                await _orderRepository.UpdateOrderStatusAsync(orderId, (int)OrderStatusEnum.OrderCancelled);
                return true;
            }

			return false;

        }

        public async Task<bool> RemoveInvoiceRequired(int idOrder)
        {
            var result = await _orderRepository.UpdateInvoiceRequired(idOrder, false);
            if (!result)
            {
                _logger.LogError("An error occurred while updating InvoiceRequired");
                return false;
            }

            return true;
        }

        #region private methods

        private async Task<bool> UpdateStatus(int orderId, OrderStatusEnum newStatus)
		{
			try
			{
				// Exceptions from the update or the save are logged and turned into false.
				await _orderRepository.UpdateOrderStatusAsync(orderId, (int)newStatus);
				await _unitOfWork.SaveAsync();
				return true;
			}
			catch (Exception ex)
			{
				_logger.LogError(ex, "An exception has occurred.");
				return false;
			}
		}

		private async Task ReduceStockAsync(Order order)
		{
			foreach (var orderDetail in order.OrderDetails)
			{
				// A null Quantity is passed as 0.
				await _productService.ReduceProductItemStock(orderDetail.ProductItem, orderDetail.Quantity.GetValueOrDefault());
			}
		}

		/// <summary>
		/// Appends one cart line's errors to orderResult. A missing product, a missing item or an
		/// inactive item ends the check and keeps the product out of OrderItems. An inactive
		/// product, short stock or a price mismatch is recorded, but the product is still added.
		/// </summary>
		private async Task ValidateCartProduct(CartProduct cartProduct, OrderResult<Product> orderResult)
		{
			var productStock = await _productService.GetCartProduct(cartProduct.IdProduct, cartProduct.IdProductItem);

			if (productStock == null)
			{
				orderResult.OrderItemsErrors.Add(new CartProductError
				{
					IdProduct = cartProduct.IdProduct,
					IdProductItem = cartProduct.IdProductItem,
					ErrorCode = OrderItemsErrorCodes.NotFound,
					ErrorMsg = $"No existe un producto con id {cartProduct.IdProduct}"
				});
				return;
			}

			if (!productStock.Active)
			{
				orderResult.OrderItemsErrors.Add(new CartProductError
				{
					IdProduct = cartProduct.IdProduct,
					IdProductItem = cartProduct.IdProductItem,
					ErrorCode = OrderItemsErrorCodes.Inactive,
					ErrorMsg = $"El producto con id {cartProduct.IdProduct} no se encuentra activo"
				});
			}

			var productItem = productStock.ProductsItems.FirstOrDefault(pi => pi.Id == cartProduct.IdProductItem);

			if (productItem == null)
			{
				orderResult.OrderItemsErrors.Add(new CartProductError
				{
					IdProduct = cartProduct.IdProduct,
					IdProductItem = cartProduct.IdProductItem,
					ErrorCode = OrderItemsErrorCodes.ProductItemNotFound,
					ErrorMsg = $"El producto con id {cartProduct.IdProduct} no tiene un item con id {cartProduct.IdProductItem}"
				});
				return;
			}

			if (!productItem.Active)
			{
				orderResult.OrderItemsErrors.Add(new CartProductError
				{
					IdProduct = cartProduct.IdProduct,
					IdProductItem = cartProduct.IdProductItem,
					ErrorCode = OrderItemsErrorCodes.ProductItemInactive,
					ErrorMsg = $"El product Item con ID {cartProduct.IdProductItem} no se encuentra activo",
				});
				return;
			}

			if (productItem.Stock < cartProduct.Quantity)
			{
				orderResult.OrderItemsErrors.Add(new CartProductError
				{
					IdProduct = cartProduct.IdProduct,
					IdProductItem = cartProduct.IdProductItem,
					ErrorCode = OrderItemsErrorCodes.InsufficientStock,
					ErrorMsg = $"El producto con id {cartProduct.IdProduct} no tiene el stock solicitado"
				});
			}

			// The item's own price wins, else the product's. Example: item Price null, product
			// Price 50 and cart Amount 45 add PriceMissmatch.
			if ((productItem.Price ?? productStock.Price) != cartProduct.Amount)
			{
				orderResult.OrderItemsErrors.Add(new CartProductError
				{
					IdProduct = cartProduct.IdProduct,
					IdProductItem = cartProduct.IdProductItem,
					ErrorCode = OrderItemsErrorCodes.PriceMissmatch,
					ErrorMsg = $"No coincide el precio para el producto con id {cartProduct.IdProduct}"
				});
			}

			// Clears the link from the first product item, not necessarily productItem, back to
			// its product before CreateOrder serializes OrderItems.
			productStock.ProductsItems.FirstOrDefault().Product = null;
			orderResult.OrderItems.Add(productStock);
		}

		#endregion private methods
	}
}
