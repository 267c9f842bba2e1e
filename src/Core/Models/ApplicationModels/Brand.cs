/*
 * Brand lookup row holding an id and a name.
 */
namespace Core.Models.ApplicationModels
{
    public class Brand
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
