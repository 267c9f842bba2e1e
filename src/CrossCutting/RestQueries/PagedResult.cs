/*
 * One page of results plus the total row count across all pages.
 */
using System.Collections.Generic;

namespace CrossCutting.RestQueries
{
    public class PagedResult<T>
    {
        public List<T> Results { get; set; }
        public int TotalCount { get; set; }
        public int Page { get; set; }
        public int PageSize { get; set; }
    }
}
