/*
 * Named product group of a given GroupType, holding its product links.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class GroupProductHeader
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IdGroupType { get; set; }

        [ForeignKey(nameof(IdGroupType))]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Detail rows join on their IdGroupProductHeader. The list starts empty, so links can be
        /// added without a null check.
        /// </summary>
        [ForeignKey(nameof(GroupProductDetail.IdGroupProductHeader))]
        public ICollection<GroupProductDetail> GroupProductDetails { get; set; } = new List<GroupProductDetail>();
    }
}
