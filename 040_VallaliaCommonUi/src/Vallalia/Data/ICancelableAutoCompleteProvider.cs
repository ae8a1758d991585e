using System.Collections.Generic;
using System.Threading;

namespace Vallalia.Data
{
    /// <summary>
    /// A provider whose search stops when the field starts a newer one.
    /// </summary>
    public interface ICancelableAutoCompleteProvider : IAutoCompleteProvider
    {
        IList<ISearchResult> Search(string searchText, int maxResults, CancellationToken cancellationToken);
    }
}
