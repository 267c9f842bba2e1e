/*
 * Newsletter service adding subscription by e-mail address, reporting the outcome as a bool.
 */
using System.Threading.Tasks;
using Core.Models.ApplicationModels;

namespace Core.Contracts.Services
{
    public interface INewsletterService : IGenericService<Newsletter>
    {
        Task<bool> SubscribeToNewsletterAsync(string email);
    }
}
