using System.Collections.Generic;

namespace Vallalia.Data
{
    /// <summary>
    /// Finds records for an auto-completion field: by text, by id and by a text that names exactly one.
    /// </summary>
    public interface IAutoCompleteProvider
    {
        IList<ISearchResult> Search(string searchText, int maxResults = 10);

        ISearchResult SearchById(long id);

        /// <summary>
        /// The one record the text names, or null when it names none or several.
        /// </summary>
        ISearchResult SearchUnique(string searchText);
    }
}
