/*
 * Offers the shipping choices for a checkout, checks the one a client sends back, and records the
 * chosen one for an order. GetDeliveryMethods builds the list from the shop parameters read
 * through the unit of work. That list holds collect at an active store, a paid delivery priced by
 * the address's zip code or state plus a cart-total range, and free delivery when the cart reaches
 * a threshold and the location allows it. VerifySelectedDelivery re-runs the matching rules for
 * the chosen option, compares the amount against one computed again, and gathers errors in a
 * GenericResult. AssignDeliveryToOrder then stores the chosen address as JSON through the shipment
 * service, and the ZipCodeValidation parameter picks zip-code or state settings for both building
 * and checking.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Data;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;
using System.Globalization;
using Enums = CrossCutting.Helpers.Enums;
using Microsoft.EntityFrameworkCore;
using System.Linq.Expressions;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json;

namespace Core.Business.Services
{
    /// <summary>
    /// Delivery options are built on the fly and are not loaded from the base repository, though
    /// the base still receives the delivery repository taken from the unit of work.
    /// </summary>
    public class DeliveryService : GenericService<Delivery>, IDeliveryService
    {
        private readonly IAddressService _addressService;

        private readonly IShipmentService _shipmentService;

        /// <summary>
        /// Supplies the type labels and the collect caption directly, but for the other captions
        /// and the free-delivery threshold it holds keys that are looked up in the shop parameters.
        /// </summary>
        private readonly DeliveryMethodConfiguration _deliveryMethodConfiguration;

        public DeliveryService(IUnitOfWork unitOfWork, IDataRepository dataRepository, IAddressService addressService, IShipmentService shipmentService, DeliveryMethodConfiguration deliveryMethodConfiguration) : base(unitOfWork, unitOfWork.GetRepository<IDeliveryRepository>(),dataRepository)
        {
            _addressService = addressService;
            _shipmentService = shipmentService;
            _deliveryMethodConfiguration = deliveryMethodConfiguration;
        }

        /// <summary>
        /// The list always starts with collect, then the paid option, then free, each added only
        /// when it could be built. A null address yields only the collect option, and one address
        /// can get both the paid and the free option when its settings allow both.
        /// </summary>
        public async Task<List<Delivery>> GetDeliveryMethods(Address userAddress, Cart cart)
        {
            var deliveryMethods = new List<Delivery>();

            // Read once and passed to both builders so that they use the same parameter snapshot.
            IDictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();

            // Adds always Collect delivery method
            Delivery collectDelivery = await BuildCollectAtStoreOptionAsync();
            deliveryMethods.Add(collectDelivery);

            if (userAddress != null)
            {
                Delivery deliveryWithCost = await BuildDeliveryWithCostAsync(userAddress, cart, shoppingParameters);
                Delivery freeDelivery = await BuildFreeDeliveryAsync(userAddress, cart, shoppingParameters);

                if (deliveryWithCost != null)
                    deliveryMethods.Add(deliveryWithCost);

                if (freeDelivery != null)
                    deliveryMethods.Add(freeDelivery);
            }

            return deliveryMethods;
        }

        /// <summary>
        /// Dispatches on the numeric type the client sent, so an unknown value gets a result built
        /// from the error message instead of an exception.
        /// </summary>
        public async Task<GenericResult> VerifySelectedDelivery(SelectedDelivery selectedDelivery, string userId)
        {
            IDictionary<string, string> shoppingParameters = _unitOfWork.GetRepository<IShoppingRepository>().GetParameters();

            switch (selectedDelivery.IdType)
            {
                case (int)Enums.Delivery.Types.Collect:
                    return await VerifyCollectAtStore(selectedDelivery);
                case (int)Enums.Delivery.Types.Delivery:
                    return await VerifyDeliveryWithCost(selectedDelivery, userId, shoppingParameters);
                case (int)Enums.Delivery.Types.Free:
                    return await VerifyFreeDelivery(selectedDelivery, userId, shoppingParameters);
                default:
                    return new GenericResult("Invalid delivery type.");
            }
        }

        /// <summary>
        /// Stores a JSON copy of the destination with the shipment, so later edits to the address
        /// or store do not change what the order was shipped to.
        /// </summary>
        public async Task<GenericResult> AssignDeliveryToOrder(Order order, SelectedDelivery selectedDelivery)
        {
            // Objects setting writes $id/$ref markers, so shared or cyclic references in the
            // loaded graph are written once instead of looping.
            var jsonSerializerSettings = new JsonSerializerSettings
            {
                PreserveReferencesHandling = PreserveReferencesHandling.Objects
            };
            var result = new GenericResult();
            string shippingAddressSerialized;


            if (selectedDelivery.IdType == (int)Enums.Delivery.Types.Collect)
            {
                // The DeliveryState navigation is included so the store snapshot carries its
                // state; no-tracking keeps the read from being attached to the unit of work.
                DeliveryShoppingAddress shopAddress = (await _unitOfWork.GetRepository<IDeliveryShoppingAddressRepository>()
                    .Get(sa => sa.Id == selectedDelivery.IdShoppingAddress, null, "DeliveryState"))
                    .AsQueryable().AsNoTracking().FirstOrDefault();
                
                shippingAddressSerialized = JsonConvert.SerializeObject(shopAddress, jsonSerializerSettings);
            }
            else
            {
                Address address = (await _unitOfWork.GetRepository<IAddressRepository>()
                    .Get(a => a.Id == selectedDelivery.IdUserAddress))
                    .AsQueryable().AsNoTracking().FirstOrDefault();

                // Clears the navigation so the serialized snapshot holds only the address and not
                // the user graph.
                address.User = null;

                shippingAddressSerialized = JsonConvert.SerializeObject(address, jsonSerializerSettings);
            }
            
            // A false return from the shipment service is turned into an error on the result; no
            // exception is raised here.
            if (!await _shipmentService.CreateShipment(
                                            order.Id,
                                            selectedDelivery.IdType,
                                            selectedDelivery.Amount,
                                            shippingAddressSerialized))
            {
                result.AddError("Error al asignar el envio a la orden");
            }

            return result;
        }



        #region Private Methods

        private async Task<Delivery> BuildFreeDeliveryAsync(Address userAddress, Cart cart, IDictionary<string, string> shoppingParameters)
        {

            // Parsed with en-US so a parameter such as "500.50" reads the same on any server
            // culture; a total equal to the threshold qualifies, while 499.99 against 500 returns
            // null.
            if (cart.TotalAmount < decimal.Parse(shoppingParameters[_deliveryMethodConfiguration.FreeDeliveryFromAmount], new CultureInfo("en-US")))
                return null;

            // Only active zip-code or state rows count here, and the row must have DeliveryFree
            // set.
            if (IsZipCodeDelivery(shoppingParameters))
            {
                var zipCodeConfiguration = (await _unitOfWork.GetRepository<IDeliveryZipCodeRepository>().Get(d => d.ZipCode.Equals(userAddress.ZipCode) && d.Active)).FirstOrDefault();
                if (zipCodeConfiguration == null || !zipCodeConfiguration.DeliveryFree)
                    return null;
            }
            else
            {
                var stateConfiguration = (await _unitOfWork.GetRepository<IDeliveryStateRepository>().Get(ds => ds.Name.Equals(userAddress.State) && ds.Active)).FirstOrDefault();
                if (stateConfiguration == null || !stateConfiguration.DeliveryFree)
                    return null;
            }

            var freeDelivery = new Delivery
            {
                IdType = (int)Enums.Delivery.Types.Free,
                Amount = 0,
                Type = _deliveryMethodConfiguration.FreeDeliveryType,
                Caption = shoppingParameters[_deliveryMethodConfiguration.FreeDeliveryCaption]
            };

            return freeDelivery;
        }

        /// <summary>
        /// Returns null when no active row matches the address or the row does not allow paid
        /// delivery; otherwise the price is the location cost plus the cart-range cost.
        /// </summary>
        private async Task<Delivery> BuildDeliveryWithCostAsync(Address userAddress, Cart cart, IDictionary<string, string> shoppingParameters)
        {
            decimal? deliveryCost;

            if (IsZipCodeDelivery(shoppingParameters))
            {
                var zipConfiguration = (await _unitOfWork.GetRepository<IDeliveryZipCodeRepository>().Get(d => d.ZipCode.Equals(userAddress.ZipCode) && d.Active)).FirstOrDefault();
                if (zipConfiguration == null || !zipConfiguration.DeliveryCost)
                    return null;

                // A null location cost is treated as 0 when the amount is built below.
                deliveryCost = zipConfiguration.ZipCost;
            }
            else
            {
                var stateConfiguration = (await _unitOfWork.GetRepository<IDeliveryStateRepository>().Get(ds => ds.Name.Equals(userAddress.State) && ds.Active)).FirstOrDefault();
                if (stateConfiguration == null || !stateConfiguration.DeliveryCost)
                    return null;

                deliveryCost = stateConfiguration.StateCost;
            }

            var costByPriceRange = await CalculateDeliveryCostByPriceRange(cart);

            // Example: state cost 10 and a range cost of 5 give an Amount of 15, the same sum
            // VerifyDeliveryWithCost later recomputes.
            Delivery delivery = new Delivery
            {
                IdType = (int)Enums.Delivery.Types.Delivery,
                Amount = (deliveryCost.GetValueOrDefault() + costByPriceRange),
                Type = _deliveryMethodConfiguration.DeliveryWithCostType,
                Caption = shoppingParameters[_deliveryMethodConfiguration.DeliveryWithCostCaption]
            };

            return delivery;
        }

        /// <summary>
        /// Attaches every active store address, with its state loaded, so the client can choose
        /// where to collect.
        /// </summary>
        private async Task<Delivery> BuildCollectAtStoreOptionAsync()
        {
            var address = await _unitOfWork.GetRepository<IDeliveryShoppingAddressRepository>()
                                                                    .Get(sa => sa.Active, null, "DeliveryState");

            var collectDelivery = new Delivery
            {
                IdType = (int)Enums.Delivery.Types.Collect,
                Amount = 0,
                Type = _deliveryMethodConfiguration.CollectAtStoreType,
                Caption = _deliveryMethodConfiguration.CollectAtStoreCaption,
                DeliveryShoppingAddress = address
            };

            return collectDelivery;
        }

        /// <summary>
        /// Matches on the state name only, with no Active filter, and yields 0 when no row is
        /// found.
        /// </summary>
        private async Task<decimal> CalculateStateDeliveryCost(Address userAddress)
        {
            var stateConfiguration = (await _unitOfWork.GetRepository<IDeliveryStateRepository>()
                                    .Get(ds => ds.Name.Equals(userAddress.State)))
                                    .FirstOrDefault();
            return stateConfiguration?.StateCost ?? 0;
        }

        /// <summary>
        /// Matches on the zip code only, with no Active filter, and yields 0 when no row is found.
        /// </summary>
        private async Task<decimal> CalculateZipCodeDeliveryCost(Address userAddress)
        {
            var zipCodeConfiguration = (await _unitOfWork.GetRepository<IDeliveryZipCodeRepository>()
                                    .Get(z => z.ZipCode.Equals(userAddress.ZipCode)))
                                    .FirstOrDefault();

            return zipCodeConfiguration?.ZipCost ?? 0;
        }

        /// <summary>
        /// A range matches when the total is above OrderTotalFrom and at most OrderTotalTo, with a
        /// null upper bound left open. Example: ranges 0–100 costing 5 and 100–open costing 2 put a
        /// total of 100 in the first, and a total of 0 matches neither and costs 0. When rows
        /// overlap, the first returned wins.
        /// </summary>
        private async Task<decimal> CalculateDeliveryCostByPriceRange(Cart cart)
        {
            var totalAmount = cart.TotalAmount;

            var cost = await _unitOfWork.GetRepository<IDeliveryShoppingCostRepository>()
                                                                .Get(dscr => totalAmount > dscr.OrderTotalFrom 
                                                                && (dscr.OrderTotalTo != null ? totalAmount <= dscr.OrderTotalTo : true));

            var costRange = cost.FirstOrDefault();
            return costRange?.OrderDeliveryCost ?? 0;
        }

        /// <summary>
        /// Only an unknown address or one owned by another user returns early; the location,
        /// threshold and amount checks all run and add their errors together.
        /// </summary>
        private async Task<GenericResult> VerifyFreeDelivery(SelectedDelivery selectedDelivery, string userId, IDictionary<string, string> shoppingParameters)
        {
            var result = new GenericResult();

            Address userAddress = await _addressService.GetByIdAsync(selectedDelivery.IdUserAddress);
            if (userAddress == null || userAddress.IdUser != userId)
            {
                result.AddError("La direccion para el usuario no es válida.");
                return result;
            }

            if (IsZipCodeDelivery(shoppingParameters))
            {
                // Unlike BuildFreeDeliveryAsync, this lookup does not filter on Active.
                var zipCodeConfiguration = (await _unitOfWork.GetRepository<IDeliveryZipCodeRepository>().Get(z => z.ZipCode.Equals(userAddress.ZipCode)))
                                                        .FirstOrDefault();
                if (zipCodeConfiguration == null || !zipCodeConfiguration.DeliveryFree)
                    result.AddError("El código postal de la direccion del usuario no califica para envio gratuito.");
            }
            else
            {
                var stateConfiguration = (await _unitOfWork.GetRepository<IDeliveryStateRepository>().Get(ds => ds.Name.Equals(userAddress.State)))
                                                        .FirstOrDefault();
                if (stateConfiguration == null || !stateConfiguration.DeliveryFree)
                    result.AddError("El estado al que pertenece la direccion del usuario no califica para envio gratuito.");
            }

            // Same en-US threshold rule as the builder, so a total equal to the parameter passes.
            var freeDeliveryAmountTotalFrom = Convert.ToDecimal(shoppingParameters[_deliveryMethodConfiguration.FreeDeliveryFromAmount], new CultureInfo("en-US"));
            if (selectedDelivery.Cart.TotalAmount < freeDeliveryAmountTotalFrom)
                result.AddError("El monto total de la orden no supera el minimo para calificar para envio gratis.");

            // A free option must come back with an amount of exactly zero.
            if (!selectedDelivery.Amount.Equals(decimal.Zero))
                result.AddError("El monto para retirar por shopping debe ser cero");

            return result;
        }

        /// <summary>
        /// Rebuilds the expected price from the cart range and the zip or state cost and requires
        /// an exact match with the amount sent.
        /// </summary>
        private async Task<GenericResult> VerifyDeliveryWithCost(SelectedDelivery selectedDelivery, string userId, IDictionary<string, string> shoppingParameters)
        {
            var result = new GenericResult();

            Address userAddress = await _addressService.GetByIdAsync(selectedDelivery.IdUserAddress);
            if (userAddress == null || userAddress.IdUser != userId)
            {
                result.AddError("La direccion para el usuario no es válida.");
                return result;
            }

            // Uses the cart carried on the selection, so the range is judged on that cart's total.
            var costByPriceRange = await CalculateDeliveryCostByPriceRange(selectedDelivery.Cart);

            var stateOrZipCodeCost = IsZipCodeDelivery(shoppingParameters) ? await CalculateZipCodeDeliveryCost(userAddress) : await CalculateStateDeliveryCost(userAddress);

            var cost = costByPriceRange + stateOrZipCodeCost;

            // Decimal equality is exact, so 15.00 and 15 match but any difference in value is
            // rejected.
            if (!selectedDelivery.Amount.Equals(cost))
                result.AddError("El monto por envio con cargo no es correcto");

            return result;
        }

        /// <summary>
        /// Checks the zero amount and the store independently, so both errors can be reported at
        /// once.
        /// </summary>
        private async Task<GenericResult> VerifyCollectAtStore(SelectedDelivery selectedDelivery)
        {
            var result = new GenericResult();

            if (!selectedDelivery.Amount.Equals(decimal.Zero))
                result.AddError("El monto para retirar por shopping debe ser cero");

            // The store must exist and still be active at verification time, not just when the
            // list was built.
            var addresses = await _unitOfWork.GetRepository<IDeliveryShoppingAddressRepository>()
                .Get(sa => sa.Id == selectedDelivery.IdShoppingAddress && sa.Active);

            var deliveryShoppingAddress = addresses.FirstOrDefault();
            if (deliveryShoppingAddress == null)
                result.AddError($"No existe una direccion de shopping activa con ID {selectedDelivery.IdShoppingAddress}");

            return result;
        }

        /// <summary>
        /// Throws if the ZipCodeValidation key is missing or its value is not a boolean string such
        /// as "true" or "False", so every build and verify path depends on this parameter being
        /// set.
        /// </summary>
        private bool IsZipCodeDelivery(IDictionary<string,string> shoppingParameters)
        {
            return Boolean.Parse(shoppingParameters["ZipCodeValidation"]);
        }

        #endregion
    }


}
