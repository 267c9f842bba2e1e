/*
 * State-level delivery settings: active and free flags, a cost flag and an optional cost amount.
 */
namespace Core.Models.ApplicationModels
{
    public class DeliveryState
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool DeliveryFree { get; set; }
        public bool DeliveryCost { get; set; }
        public decimal? StateCost { get; set; }
    }
}
