/*
 * Payment method whose settings are held as one string, which is JSON in the seeded row.
 */
namespace Core.Models.ApplicationModels
{
    public class PaymentMethod
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Settings { get; set; }
        public bool Active { get; set; }
    }
}
