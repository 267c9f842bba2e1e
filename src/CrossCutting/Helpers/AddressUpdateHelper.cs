/*
 * Carries new address fields. Per the tests, AddressService changes only the fields that are set
 * here.
 */
namespace CrossCutting.Helpers
{
    public class AddressUpdateHelper
    {
        public string Street { get; set; }
        public string Neighborhood { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string ZipCode { get; set; }
    }
}
