using System.Collections.Generic;

namespace Vallalia.Data
{
    /// <summary>
    /// Suggests texts for a free-text field. The state object is the one the field carries, so one
    /// provider can serve several fields.
    /// </summary>
    public interface IAutoSuggestProvider
    {
        IList<string> Search(string searchText, object state, int maxEntries);

        /// <summary>
        /// Forgets a suggestion the user removed.
        /// </summary>
        void Remove(string text, object state);

        /// <summary>
        /// Records the text the user entered, so that it is suggested later.
        /// </summary>
        void Completed(string text, object state);
    }
}
