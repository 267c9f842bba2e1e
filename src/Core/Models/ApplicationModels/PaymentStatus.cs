/*
 * Payment states numbered 1 to 3, which leaves 0 without a name.
 */
namespace Core.Models.ApplicationModels
{
    public enum PaymentStatus
    {
        Pending = 1,
        Approved,
        Rejected
    }
}
