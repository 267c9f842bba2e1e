/*
 * Newsletter subscription: an email address with an active flag.
 */
namespace Core.Models.ApplicationModels
{
    public class Newsletter
    {
        public int Id { get; set; }
        public string Email { get; set; }
        public bool Active { get; set; }
    }
}
