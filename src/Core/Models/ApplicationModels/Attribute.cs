/*
 * Named product attribute with an integer key.
 */
namespace Core.Models.ApplicationModels
{
    public class Attribute
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
