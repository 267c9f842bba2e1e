/*
 * Links one store into a store group. IdGroupStoreHeader holds the header's key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class GroupStoreDetail
    {
        public int Id { get; set; }
        public int IdGroupStoreHeader { get; set; }
        public int IdStore { get; set; }

        [ForeignKey(nameof(IdStore))]
        public Store Store { get; set; }
    }
}
