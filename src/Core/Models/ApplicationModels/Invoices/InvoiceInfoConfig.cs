/*
 * One invoice field definition per country, with a display order and an active flag.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels.Invoices
{
    public class InvoiceInfoConfig
    {
        public int Id { get; set; }
        public int IdCountry { get; set; }
        public string Label { get; set; }
        public int Order { get; set; }
        public bool Active { get; set; }

        /// <summary>
        /// This value is not stored in the database.
        /// InvoiceInfoConfigRepository.GetWithUserPreviousValues fills it from the user's latest
        /// order that has a value.
        /// </summary>
        [NotMapped]
        public string UserPreviousValue { get; set; }
    }
}
