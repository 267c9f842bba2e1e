/*
 * Value entered for one invoice field on one order. IdOrder ties it to Order.InvoiceValueDetails,
 * and IdInvoiceInfoConfig ties it to its field.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels.Invoices
{
    public class InvoiceValueDetail
    {
        public int Id { get; set; }
        public int IdOrder { get; set; }
        public int IdInvoiceInfoConfig { get; set; }
        public string Value { get; set; }

        [ForeignKey(nameof(IdInvoiceInfoConfig))]
        public InvoiceInfoConfig InvoiceInfoConfig { get; set; }
    }
}
