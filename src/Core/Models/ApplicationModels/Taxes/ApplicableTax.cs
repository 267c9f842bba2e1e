/*
 * A tax as applied to one item: its name, its sign and its unit amount rounded to cents.
 */
namespace Core.Models.ApplicationModels.Taxes
{
    public class ApplicableTax
    {
        public string Name { get; set; }
        public char Sign { get; set; }
        public decimal? Amount { get; set; }
    }
}
