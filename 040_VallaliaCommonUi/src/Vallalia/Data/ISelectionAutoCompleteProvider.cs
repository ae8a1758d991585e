using System.Windows.Interop;

namespace Vallalia.Data
{
    /// <summary>
    /// A provider that also offers a selection dialog; it returns the chosen record, or null when
    /// the dialog is cancelled.
    /// </summary>
    public interface ISelectionAutoCompleteProvider : IAutoCompleteProvider
    {
        ISearchResult Select(IWin32Window owner, ISearchResult selectedItem);
    }
}
