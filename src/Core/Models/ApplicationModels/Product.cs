/*
 * Store product with an optional category, subcategory, brand, unit and status, plus its items and
 * attributes.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class Product
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string ShortDescription { get; set; }
        public string Description { get; set; }
        public decimal? Price { get; set; }
        public bool Active { get; set; }
        public int IdStore { get; set; }
        /// <summary>
        /// The nullable keys make these links optional. IdStore alone is required, so every product
        /// belongs to a store.
        /// </summary>
        public int? IdCategory { get; set; }
        public int? IdSubCategory { get; set; }
        public int? IdBrand { get; set; }
        public int? IdUnit { get; set; }
        public int? IdStatusProduct { get; set; }

        [ForeignKey(nameof(IdStore))]
        public Store Store { get; set; }

        [ForeignKey(nameof(IdCategory))]
        public Category Category { get; set; }

        [ForeignKey(nameof(IdSubCategory))]
        public SubCategory SubCategory { get; set; }

        [ForeignKey(nameof(IdBrand))]
        public Brand Brand { get; set; }

        [ForeignKey(nameof(IdUnit))]
        public Unit Unit { get; set; }

        [ForeignKey(nameof(IdStatusProduct))]
        public StatusProduct StatusProduct { get; set; }

        /// <summary>
        /// This collection has no ForeignKey attribute, unlike ProductsAttributes. Both lists start
        /// empty.
        /// </summary>
        public ICollection<ProductItem> ProductsItems { get; set; } = new List<ProductItem>();

        /// <summary>
        /// nameof yields "IdProduct", which is the key column on each ProductAttribute row.
        /// </summary>
        [ForeignKey(nameof(ProductAttribute.IdProduct))]
        public ICollection<ProductAttribute> ProductsAttributes { get; set; } = new List<ProductAttribute>();
    }
}
