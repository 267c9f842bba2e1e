/*
 * HTML fragment that belongs to one Email through IdEmail.
 */
namespace Core.Models.ApplicationModels
{
    public class EmailSubContent
    {
        public int Id { get; set; }
        public int IdEmail { get; set; }
        public string Content { get; set; }
    }
}
