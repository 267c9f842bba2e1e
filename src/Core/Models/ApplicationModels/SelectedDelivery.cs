/*
 * A cart's delivery choice: type id, amount charged and the two address ids.
 */
namespace Core.Models.ApplicationModels
{
    public class SelectedDelivery
    {
        public int IdType { get; set; }
        public decimal Amount { get; set; }
        public int IdShoppingAddress { get; set; }
        public int IdUserAddress { get; set; }
        public Cart Cart { get; set; }
    }
}
