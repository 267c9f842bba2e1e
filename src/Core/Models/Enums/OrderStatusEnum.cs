/*
 * Order states. The values skip 2, so OrderFailed is 4 and OrderCancelled is 5.
 */
namespace Core.Models.Enums
{
    public enum OrderStatusEnum
    {
        PaymentPending = 1,
        OrderConfirmed = 3,
        OrderFailed,
        OrderCancelled
    }
}
