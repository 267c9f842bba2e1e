/*
 * Paging, ordering and include settings for a query over T. OrderBy stays null when no ordering
 * was requested.
 */
using System;
using System.Linq;

namespace CrossCutting.Helpers
{
    public class QueryBase<T>
    {
        public int Page { get; set; }
        public int PageSize { get; set; }
        public Func<IQueryable<T>, IOrderedQueryable<T>> OrderBy { get; set; }
        public string IncludeProperties { get; set; }
    }
}
