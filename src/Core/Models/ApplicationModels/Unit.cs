/*
 * Lookup entity pairing a unit id with its name.
 */
namespace Core.Models.ApplicationModels
{
    public class Unit
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
