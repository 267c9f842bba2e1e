/*
 * Identity user extended with a first and a last name.
 */
using Microsoft.AspNetCore.Identity;

namespace Core.Models.ApplicationModels
{
    public class AppUser : IdentityUser
    {
        public string FirstName { get; set; }
        public string LastName { get; set; }
    }
}
