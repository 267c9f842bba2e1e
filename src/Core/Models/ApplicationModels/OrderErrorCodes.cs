/*
 * Order-level failures. Numbering starts at 1, so TotalAmountMismatch is 2 and 0 has no name.
 */
namespace Core.Models.ApplicationModels
{
    public enum OrderErrorCodes
    {
        CartEmpty = 1,
        TotalAmountMismatch
    }
}
