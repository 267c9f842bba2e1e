/*
 * Cart lines plus a total that this class never computes from the lines.
 */
using System.Collections.Generic;

namespace Core.Models.ApplicationModels
{
    public class Cart
    {
        public List<CartProduct> Products { get; set; } = new List<CartProduct>();
        public decimal TotalAmount { get; set; }
    }
}
