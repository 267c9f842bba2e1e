/*
 * Active address with a required link to its DeliveryState, since IdDeliveryState is a
 * non-nullable int.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class DeliveryShoppingAddress
    {
        public int Id { get; set; }
        public string Address1 { get; set; }
        public string City { get; set; }
        public int IdDeliveryState { get; set; }
        public bool Active { get; set; }

        [ForeignKey(nameof(IdDeliveryState))]
        public DeliveryState DeliveryState { get; set; }
    }
}
