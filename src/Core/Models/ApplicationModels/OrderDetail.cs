/*
 * One ordered product item with its store, the chosen size and colour, its price and its quantity.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class OrderDetail
    {
        public int Id { get; set; }
        public int IdOrder { get; set; }
        public int IdProductItem { get; set; }
        public int? IdSize { get; set; }
        public int? IdColour { get; set; }
        public int IdStore { get; set; }
        /// <summary>
        /// Price and Quantity are both nullable, so working out a line total needs a null check.
        /// </summary>
        public decimal? Price { get; set; }
        public decimal? Quantity { get; set; }
        public DateTime? DateInsert { get; set; }

        [ForeignKey(nameof(IdProductItem))]
        public ProductItem ProductItem { get; set; }
    }
}
