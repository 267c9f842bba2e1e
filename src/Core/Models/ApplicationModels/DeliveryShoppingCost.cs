/*
 * Delivery cost for a range of order totals. The upper bound, OrderTotalTo, may be left empty.
 */
namespace Core.Models.ApplicationModels
{
    public class DeliveryShoppingCost
    {
        public int Id { get; set; }
        public decimal OrderTotalFrom { get; set; }
        public decimal? OrderTotalTo { get; set; }
        public decimal OrderDeliveryCost { get; set; }
    }
}
