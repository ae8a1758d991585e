using System;

namespace Vallalia.Core.UI.Services
{
    public interface ISelectionDataProvider
    {
        /// <summary>
        /// Select a item by using <paramref name="selectedItem"/>.
        /// </summary>
        /// <returns>Selected item containing unique id and display text</returns>
        ISearchResult Select(IntPtr owner, ISearchResult selectedItem);
    }
}
