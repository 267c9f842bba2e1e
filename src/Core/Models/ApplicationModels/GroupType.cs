/*
 * Named type that each group header refers to through IdGroupType.
 */
namespace Core.Models.ApplicationModels
{
    public class GroupType
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
