/*
 * Email template row holding a name, subject, sender and HTML body, plus its fragments.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class Email
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Subject { get; set; }
        public string EmailFrom { get; set; }
        public string Content { get; set; }

        /// <summary>
        /// Fragments join on their IdEmail column. ReferenceData seeds fragments for emails 4 to 6.
        /// </summary>
        [ForeignKey(nameof(EmailSubContent.IdEmail))]
        public ICollection<EmailSubContent> SubContent { get; set; } = new List<EmailSubContent>();
    }
}
