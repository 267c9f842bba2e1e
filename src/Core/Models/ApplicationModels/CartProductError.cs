/*
 * Ties one cart line's product and item ids to an OrderItemsErrorCodes value and a message.
 */
namespace Core.Models.ApplicationModels
{
    public class CartProductError
    {
        public int IdProduct { get; set; }
        public int IdProductItem { get; set; }
        public OrderItemsErrorCodes ErrorCode { get; set; }
        public string ErrorMsg { get; set; }
    }
}
