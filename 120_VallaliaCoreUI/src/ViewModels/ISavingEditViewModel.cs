using System.Threading;
using System.Threading.Tasks;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that will be used within a VallaliaDialog.
    /// It supports a edit mode and a create mode.
    /// <remarks>
    /// The user can save or abort changes.
    /// Every Save/Reset operation must be implemented by the Developer and is not bundled within the service.
    /// </remarks>
    /// </summary>
    public interface ISavingEditViewModel : IEditViewModel
    {
        /// <summary>
        /// Saves changes that were done on a ViewModel.
        /// This method should be overriden and implemented by every developer.
        /// </summary>
        /// <param name="tokenSource">a token source that needs to be checked/waited for cancellation</param>
        /// <param name="withClosing">determines if the VallaliaDialog will be closed after calling SaveAsync</param>
        Task SaveAsync(CancellationTokenSource tokenSource, bool withClosing);
    }
}
