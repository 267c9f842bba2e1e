/*
 * Named store group of a given GroupType, holding its store links.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace Core.Models.ApplicationModels
{
    public class GroupStoreHeader
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int IdGroupType { get; set; }

        [ForeignKey(nameof(IdGroupType))]
        public GroupType GroupType { get; set; }

        /// <summary>
        /// Detail rows join on their IdGroupStoreHeader. The list starts empty, so links can be
        /// added without a null check.
        /// </summary>
        [ForeignKey(nameof(GroupStoreDetail.IdGroupStoreHeader))]
        public ICollection<GroupStoreDetail> GroupStoreDetails { get; set; } = new List<GroupStoreDetail>();
    }
}
