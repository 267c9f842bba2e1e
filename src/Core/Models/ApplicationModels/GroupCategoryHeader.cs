/*
 * Named category group of a given GroupType, holding its category links.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class GroupCategoryHeader
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IdGroupType { get; set; }

        [ForeignKey(nameof(IdGroupType))]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Detail rows join on their IdGroupCategoryHeader. The list starts empty, so links can be
        /// added without a null check.
        /// </summary>
        [ForeignKey(nameof(GroupCategoryDetail.IdGroupCategoryHeader))]
        public ICollection<GroupCategoryDetail> GroupCategoryDetails { get; set; } = new List<GroupCategoryDetail>();
    }
}
