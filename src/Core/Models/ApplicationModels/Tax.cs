/*
 * Tax definition. Only Active taxes are applied, and Sign '-' marks a tax already included in the
 * price.
 */
namespace Core.Models.ApplicationModels
{
    public class Tax
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public char Sign { get; set; }
        public decimal Percentage { get; set; }
        public bool Active { get; set; }
    }
}
