/*
 * Subscribes an email address to the newsletter and reports the outcome as a bool rather than
 * throwing.
 */
using System.Threading.Tasks;
using Core.Contracts;
using Core.Contracts.Services;
using Core.Models.ApplicationModels;
using System.Linq;
using System;

namespace Core.Business.Services
{
    public class NewsletterService : GenericService<Newsletter>, INewsletterService
    {
        public NewsletterService(IUnitOfWork unitOfWork, IDataRepository dataRepository)
            : base(unitOfWork, unitOfWork.GetRepository<INewsletterRepository>(), dataRepository)
        {

        }

        public async Task<bool> SubscribeToNewsletterAsync(string email)
        {
            var newsletter = await _unitOfWork.GetRepository<INewsletterRepository>().Get(n => n.Email == email);

            // An existing row with this email counts as subscribed, whatever its Active flag is,
            // and nothing is written.
            if (newsletter.Any()) return true;

            var model = new Newsletter
            {
                Email = email,
                Active = true
            };

            // Only the create and save are guarded; an exception from the lookup above reaches the
            // caller.
            try
            {
                await CreateAsync(model);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
