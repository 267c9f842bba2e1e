/*
 * Join entity linking one store to one category. Both ids are foreign keys that load the Store and
 * Category navigations.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class StoreCategory
    {
        public int Id { get; set; }
        public int IdStore { get; set; }
        public int IdCategory { get; set; }

        [ForeignKey(nameof(IdStore))]
        public Store Store { get; set; }

        [ForeignKey(nameof(IdCategory))]
        public Category Category { get; set; }
    }
}
