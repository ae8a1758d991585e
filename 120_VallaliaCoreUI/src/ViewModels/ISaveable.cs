using Vallalia.Core.UI.Commands;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents an interface for ViewModels that interacts with the VallaliaDialog.
    /// It adds commands for Saving/Aborting.
    /// </summary>
    public interface ISaveable : IBindable
    {
        /// <summary>
        /// Gets the command for a custom save function (no method is provided in the ISaveable interface).
        /// </summary>
        IDelegateCommandAsync SaveCommand { get; }

        /// <summary>
        /// Gets the command for cancelling changes when the ViewModel is displayed on a VallaliaDialog
        /// </summary>
        IDelegateCommand CancelCommand { get; }

        /// <summary>
        /// Gets the command that is bound when the user wants to close the view and save the settings.
        /// </summary>
        IDelegateCommand SaveRequestCloseAndSaveCommand { get; }

        /// <summary>
        /// Gets the command that is bound when the user wants to close the view without saving the settings.
        /// </summary>
        IDelegateCommand SaveRequestCloseWithoutSaveCommand { get; }

        /// <summary>
        /// Gets the command that is bound when the user wants to abort the close action.
        /// </summary>
        IDelegateCommand SaveRequestCancelCommand { get; }

        /// <summary>
        /// Gets the save button text
        /// </summary>
        string SaveButtonText { get; }

        /// <summary>
        /// Gets the abort/cancel button text
        /// </summary>
        string AbortButtonText { get; }

        /// <summary>
        /// Gets if the ViewModel hosts readonly data (in this case the Save buttons will disappear).
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Get if the ViewModel has saved changed to one of its data. If true, no dialogs asking for abort editing will be displayed.
        /// </summary>
        bool HasSavedChanges { get; }

        /// <summary>
        /// Performs a call to the ViewModels SaveRequest function (all closing procedures should call this method and not the DialogService.CloseDialog()).
        /// </summary>
        void SaveRequest();
    }
}
