/*
 * Source of autocomplete entries. Search takes a text and a result limit, and Fetch builds an
 * entry for a given object.
 */
using System.Collections.Generic;

namespace Vallalia.Common.Ui.Interfaces
{
    public interface IAutoCompleteProvider
    {
        IList<IAutoCompleteItem> Search(string searchText, int maxResults);

        IAutoCompleteItem Fetch(object item);
    }
}
