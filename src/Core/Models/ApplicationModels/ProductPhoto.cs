/*
 * Photo record holding an id and the group it belongs to.
 */
namespace Core.Models.ApplicationModels
{
    public class ProductPhoto
    {
        public int Id { get; set; }
        public string Group { get; set; }
    }
}
