/*
 * Declares one awaitable operation that sends a given message.
 */
using System.Threading.Tasks;

namespace EmailService
{
    public interface IEmailSender
    {
        Task SendEmailAsync(Message message);
    }
}
