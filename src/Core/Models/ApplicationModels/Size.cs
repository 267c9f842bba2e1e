/*
 * Lookup entity for a product size, referenced by ProductItem.IdSize.
 */
namespace Core.Models.ApplicationModels
{
    public class Size
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
