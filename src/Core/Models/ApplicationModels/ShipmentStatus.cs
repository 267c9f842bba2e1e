/*
 * Shipment status lookup. The constant is the id of the in-preparation status.
 */
namespace Core.Models.ApplicationModels
{
    public class ShipmentStatus
    {
        public const int InPreparation = 1;

        public int Id { get; set; }
        public string Description { get; set; }
    }
}
