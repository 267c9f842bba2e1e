/*
 * Links one product into a product group. IdGroupProductHeader holds the header's key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class GroupProductDetail
    {
        public int Id { get; set; }
        public int IdGroupProductHeader { get; set; }
        public int IdProduct { get; set; }

        [ForeignKey(nameof(IdProduct))]
        public Product Product { get; set; }
    }
}
