using Vallalia.Core.UI.Commands;
using Vallalia.Core.UI.Dialogs;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that is displayed as a window (as opposed to a UserControl).
    /// </summary>
    public interface IWindowViewModel : IViewModel, IVallaliaDialogViewModel
    {
        /// <summary>
        /// Gets the close command that needs to be bound to the <see cref="MahApps.Metro.Controls"/>s Close handler.
        /// </summary>
        IDelegateCommand CloseCommand { get; }
        /// <summary>
        /// Gets/sets the window close command button text (by default only its tooltip text is changed by the VallaliaDialog.
        /// </summary>
        string CloseButtonText { get; }
    }
}
