/*
 * Turns a client's paged query into a QueryBase, defaulting to page 1 with 10 rows. When OrderBy
 * names a public property of T, it builds a Queryable OrderBy or OrderByDescending call on that
 * property.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using CrossCutting.RestQueries;

namespace CrossCutting.Helpers
{
    public static class QueryBaseHelper<T>
    {
        public static QueryBase<T> BuildQuery(PagedQuery pagedQuery)
        {
            var query = new QueryBase<T>
            {
                Page = pagedQuery.Page ?? 1,
                PageSize = pagedQuery.PageSize ?? 10,
                IncludeProperties = pagedQuery.Include
            };

            // The name is matched case-insensitively, so "email" finds Email. An unknown name
            // leaves the query unordered instead of failing.
            var property = pagedQuery.OrderBy == null ? null : typeof(T).GetProperty(pagedQuery.OrderBy,
                BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);

            if (property != null)
            {
                var method = "desc".Equals(pagedQuery.SortDirection, StringComparison.OrdinalIgnoreCase) ? "OrderByDescending" : "OrderBy";
                var parameter = Expression.Parameter(typeof(T), "e");
                var keySelector = Expression.Lambda(Expression.Property(parameter, property), parameter);

                // The call is built as an expression tree through the source's provider, so a
                // database provider can translate the sort. For example: OrderBy(e => e.Email).
                query.OrderBy = source => (IOrderedQueryable<T>)source.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method,
                    new[] { typeof(T), property.PropertyType }, source.Expression, Expression.Quote(keySelector)));
            }

            return query;
        }
    }
}
