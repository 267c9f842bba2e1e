using System.Linq;
using Core.Contracts;
using Core.Models.ApplicationModels;
using Microsoft.EntityFrameworkCore;

namespace Core.Data
{
    public class EmailRepository : GenericRepository<Email>, IEmailRepository
    {
        public EmailRepository(ApplicationDbContext context) : base(context)
        {
        }

        /// <summary>
        /// The template with its sub-templates in the order of their ids.
        /// </summary>
        public Email GetByName(string name)
        {
            return TableNoTracking
                .Include(e => e.SubContent.OrderBy(s => s.Id))
                .FirstOrDefault(e => e.Name == name);
        }
    }
}
