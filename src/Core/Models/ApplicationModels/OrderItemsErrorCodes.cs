/*
 * Per-item failures numbered 1 to 6. The default value, 0, has no name.
 */
namespace Core.Models.ApplicationModels
{
    public enum OrderItemsErrorCodes
    {
        NotFound = 1,
        Inactive,
        ProductItemNotFound,
        ProductItemInactive,
        InsufficientStock,
        PriceMissmatch
    }
}
