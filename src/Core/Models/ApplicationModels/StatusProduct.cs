/*
 * Lookup entity pairing a product status id with its name.
 */
namespace Core.Models.ApplicationModels
{
    public class StatusProduct
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
