/*
 * Entity for one sellable variant of a product, with an optional colour, size and price of its
 * own, plus stock and an active flag. The navigation properties load through their Id foreign
 * keys.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Core.Models.ApplicationModels.Taxes;

namespace Core.Models.ApplicationModels
{
    public class ProductItem
    {
        public int Id { get; set; }
        public int IdProduct { get; set; }
        public int? IdColour { get; set; }
        public int? IdSize { get; set; }
        /// <summary>
        /// Null means the product's own price applies. TaxService reads it as item price, then
        /// product price, then 0.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal Stock { get; set; }
        public bool Active { get; set; }
        public string Photo { get; set; }
        public string ProductPhotoGroup { get; set; }

        [ForeignKey(nameof(IdProduct))]
        public Product Product { get; set; }

        [ForeignKey(nameof(IdColour))]
        public Colour Colour { get; set; }

        [ForeignKey(nameof(IdSize))]
        public Size Size { get; set; }

        /// <summary>
        /// Not stored. It starts empty and is filled in code, not by the database mapping.
        /// </summary>
        [NotMapped]
        public ICollection<ProductPhoto> ProductPhotos { get; set; } = new List<ProductPhoto>();

        /// <summary>
        /// Not stored. TaxService.CalculateTaxes replaces it with one entry per active tax.
        /// </summary>
        [NotMapped]
        public List<ApplicableTax> ApplicableTaxes { get; set; } = new List<ApplicableTax>();
    }
}
