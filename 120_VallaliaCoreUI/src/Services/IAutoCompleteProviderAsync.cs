/*
 * Task-based counterpart of the synchronous auto-complete search, with the same defaults plus an
 * optional CancellationToken that defaults to none.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Core.UI.Services
{
    public interface IAutoCompleteProviderAsync
    {
        Task<IReadOnlyCollection<ISearchResult>> SearchAsync(string searchText, SearchOperator searchOperator, bool searchCaseSensitive = false, int maxEntries = 10, CancellationToken cancellationToken = default(CancellationToken));
    }
}
