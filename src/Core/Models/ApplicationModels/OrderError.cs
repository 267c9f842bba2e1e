/*
 * Order-level error code with its message.
 */
namespace Core.Models.ApplicationModels
{
    public class OrderError
    {
        public OrderErrorCodes ErrorCode { get; set; }
        public string ErrorMsg { get; set; }
    }
}
