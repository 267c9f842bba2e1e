/*
 * A plain record pairing a numeric colour id with its name.
 */
namespace Core.Models.ApplicationModels
{
    public class Colour
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
