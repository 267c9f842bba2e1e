namespace Core.Contracts.Data
{
    /// <summary>
    /// The delivery types and the collect caption, and the names of the mall's parameters that hold
    /// the free-delivery minimum and the other captions.
    /// </summary>
    public class DeliveryMethodConfiguration
    {
        public string CollectAtStoreType { get; set; }
        public string CollectAtStoreCaption { get; set; }
        public string DeliveryWithCostType { get; set; }
        public string DeliveryWithCostCaption { get; set; } = "DeliveryWithCostCaption";
        public string FreeDeliveryType { get; set; }
        public string FreeDeliveryCaption { get; set; } = "FreeDeliveryCaption";
        public string FreeDeliveryFromAmount { get; set; } = "FreeDeliveryFromAmount";
    }
}
