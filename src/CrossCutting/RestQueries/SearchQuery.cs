/*
 * Paged query that adds a search term. The tests match it word by word.
 */
namespace CrossCutting.RestQueries
{
    public class SearchQuery : PagedQuery
    {
        public string Term { get; set; }
    }
}
