/*
 * Order outcome carrying the order id, the items, and both order-level and item-level errors.
 */
using System.Collections.Generic;
using CrossCutting.Helpers;

namespace Core.Models.ApplicationModels
{
    public class OrderResult<T> : GenericResult
    {
        public int IdOrder { get; set; }
        public List<T> OrderItems { get; set; } = new List<T>();
        public List<OrderError> OrderErrors { get; set; } = new List<OrderError>();
        public List<CartProductError> OrderItemsErrors { get; set; } = new List<CartProductError>();

        /// <summary>
        /// Any listed error makes this false. For example, base success with one InsufficientStock
        /// item error still gives false.
        /// </summary>
        public override bool Success => base.Success && OrderErrors.Count == 0 && OrderItemsErrors.Count == 0;
    }
}
