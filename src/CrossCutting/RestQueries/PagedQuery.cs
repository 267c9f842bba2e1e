/*
 * Paging and sorting request. Null fields fall back to the defaults in QueryBaseHelper.
 */
namespace CrossCutting.RestQueries
{
    public class PagedQuery
    {
        public int? Page { get; set; }
        public int? PageSize { get; set; }
        public string OrderBy { get; set; }
        public string SortDirection { get; set; }
        public string Include { get; set; }
    }
}
