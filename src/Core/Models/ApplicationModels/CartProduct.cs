/*
 * One cart line for a product item. Quantity is a decimal, so fractional amounts fit.
 */
namespace Core.Models.ApplicationModels
{
    public class CartProduct
    {
        public int IdProduct { get; set; }
        public int IdProductItem { get; set; }
        public decimal Quantity { get; set; }
        public decimal Amount { get; set; }
    }
}
