/*
 * Status lookup row whose Ids ReferenceData seeds.
 */
namespace Core.Models.ApplicationModels
{
    public class OrderStatus
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
