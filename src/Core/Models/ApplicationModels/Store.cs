/*
 * Store entity with contact details, a return policy and a small logo. StoresCategories links it
 * to categories through StoreCategory rows and starts as an empty list.
 */
using System.Collections.Generic;

namespace Core.Models.ApplicationModels
{
    public class Store
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string Phone2 { get; set; }
        public string ReturnPolicy { get; set; }
        public string LogoSmall { get; set; }

        public ICollection<StoreCategory> StoresCategories { get; set; } = new List<StoreCategory>();
    }
}
