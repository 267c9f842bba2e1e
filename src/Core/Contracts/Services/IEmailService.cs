/*
 * E-mail service: template lookup by name, account e-mails for registration, password reset and
 * password change, and order confirmations for the customer, shopping and a store, each
 * confirmation also with a GetHtml variant returning an Email.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface IEmailService : IGenericService<Email>
    {
        Task<Email> GetByNameAsync(string name);
        Task SendRegistrationEmailAsync(AppUser user, string callbackUrl);
        Task SendPasswordResetTokenEmailAsync(AppUser user, string callbackUrl);
        Task SendPasswordChangeConfirmationEmailAsync(AppUser user);
        Task SendConfirmOrderCustomerEmailAsync(Order order);
        Task SendConfirmOrderShoppingEmailAsync(Order order);
        Task SendConfirmOrderStoreEmailAsync(Order order);
        Task<Email> GetHtmlConfirmOrderStoreEmailAsync(Order order, Store store);
        Task<Email> GetHtmlConfirmOrderCustomerEmailAsync(Order order);
        Task<Email> GetHtmlConfirmOrderShoppingEmailAsync(Order order);
    }
}
