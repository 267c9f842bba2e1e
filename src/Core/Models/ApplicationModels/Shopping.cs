/*
 * Named string value stored under an integer id.
 */
namespace Core.Models.ApplicationModels
{
    public class Shopping
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }
}
