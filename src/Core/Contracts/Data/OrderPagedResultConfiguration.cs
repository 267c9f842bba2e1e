/*
 * Order listing settings: fixed page size, order field, sort direction and a confirmed status
 * code, all optional.
 */
namespace Core.Contracts.Data
{
    public class OrderPagedResultConfiguration
    {
        public int? FixedPageSize { get; set; }
        public string FixedOrderBy { get; set; }
        public string FixedSortDirection { get; set; }
        public int? OrderConfirmedStatusCode { get; set; }
    }
}
