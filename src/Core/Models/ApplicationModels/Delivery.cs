/*
 * Delivery option with a type, an amount, a caption and a list of shopping addresses.
 */
using System.Collections.Generic;

namespace Core.Models.ApplicationModels
{
    public class Delivery
    {
        public int IdType { get; set; }
        public decimal Amount { get; set; }
        public string Type { get; set; }
        public string Caption { get; set; }
        public IEnumerable<DeliveryShoppingAddress> DeliveryShoppingAddress { get; set; }
    }
}
