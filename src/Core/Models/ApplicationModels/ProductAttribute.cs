/*
 * Entity holding one attribute value for a product. IdAttribute is the foreign key that loads the
 * linked Attribute.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class ProductAttribute
    {
        public int Id { get; set; }
        public int IdProduct { get; set; }
        public int IdAttribute { get; set; }
        public string Value { get; set; }

        [ForeignKey(nameof(IdAttribute))]
        public Attribute Attribute { get; set; }
    }
}
