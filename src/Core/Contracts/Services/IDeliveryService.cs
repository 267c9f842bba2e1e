/*
 * Delivery steps in the order checkout calls them: list the delivery methods for an address and
 * cart, verify a user's selected delivery, then assign it to an order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Core.Models.ApplicationModels;
using CrossCutting.Helpers;

namespace Core.Contracts.Services
{
    public interface IDeliveryService : IGenericService<Delivery>
    {
        Task<List<Delivery>> GetDeliveryMethods(Address userAddress, Cart cart);
        Task<GenericResult> VerifySelectedDelivery(SelectedDelivery selectedDelivery, string userId);
        Task<GenericResult> AssignDeliveryToOrder(Order order, SelectedDelivery selectedDelivery);
    }
}
