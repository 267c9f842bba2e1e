/*
 * Links one category into a category group. IdGroupCategoryHeader holds the header's key.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class GroupCategoryDetail
    {
        public int Id { get; set; }
        public int IdGroupCategoryHeader { get; set; }
        public int IdCategory { get; set; }

        [ForeignKey(nameof(IdCategory))]
        public Category Category { get; set; }
    }
}
