/*
 * Zip-code-level delivery settings: active and free flags, a cost flag and an optional cost
 * amount.
 */
namespace Core.Models.ApplicationModels
{
    public class DeliveryZipCode
    {
        public int Id { get; set; }
        public string ZipCode { get; set; }
        public bool Active { get; set; }
        public bool DeliveryFree { get; set; }
        public bool DeliveryCost { get; set; }
        public decimal? ZipCost { get; set; }
    }
}
