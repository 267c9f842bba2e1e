/*
 * Subcategory with a name and the id of its parent category.
 */
namespace Core.Models.ApplicationModels
{
    public class SubCategory
    {
        public int Id { get; set; }
        public int IdCategory { get; set; }
        public string Name { get; set; }
    }
}
