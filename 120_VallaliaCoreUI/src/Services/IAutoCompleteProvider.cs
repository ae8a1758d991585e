/*
 * Synchronous search that returns ISearchResult items; by default searchCaseSensitive is false and
 * maxEntries is 10.
 */
using System.Collections.Generic;

namespace Vallalia.Core.UI.Services
{
    public interface IAutoCompleteProvider
    {
        IReadOnlyCollection<ISearchResult> Search(string searchText, SearchOperator searchOperator, bool searchCaseSensitive = false, int maxEntries = 10);
    }
}
