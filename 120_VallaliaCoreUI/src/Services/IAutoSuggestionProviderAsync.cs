/*
 * Task-based string suggestion search; maxEntries defaults to 10 and the CancellationToken to
 * none.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Core.UI.Services
{
    public interface IAutoSuggestionProviderAsync
    {
        Task<IList<string>> SearchAsync(string searchText, int maxEntries = 10, CancellationToken cancellationToken = default(CancellationToken));
    }
}
