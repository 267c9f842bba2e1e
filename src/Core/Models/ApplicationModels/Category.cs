/*
 * Category with its subcategories and its links to stores.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class Category
    {
        public int Id { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// nameof yields just "IdCategory", which is the foreign key on each SubCategory row.
        /// </summary>
        [ForeignKey(nameof(SubCategory.IdCategory))]
        public ICollection<SubCategory> SubCategories { get; set; } = new List<SubCategory>();

        public ICollection<StoreCategory> StoresCategories { get; set; } = new List<StoreCategory>();
    }
}
