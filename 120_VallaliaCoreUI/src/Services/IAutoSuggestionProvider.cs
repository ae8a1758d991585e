/*
 * Returns plain string suggestions for a search text, with maxEntries defaulting to 10.
 */
using System.Collections.Generic;

namespace Vallalia.Core.UI.Services
{
    public interface IAutoSuggestionProvider
    {
        IList<string> Search(string searchText, int maxEntries = 10);
    }
}
