using System.Windows.Input;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents the interface for a ViewModel that allows to set a busy state.
    /// </summary>
    public interface IBusy
    {
        /// <summary>
        /// Gets/sets if the ViewModel is busy.
        /// </summary>
        bool IsBusy { get; set; }
        /// <summary>
        /// Gets/sets the message that is displayed when the busy state is activated.
        /// </summary>
        string BusyMessage { get; set; }
        /// <summary>
        /// Gets/sets the tooltip of the cancel button.
        /// </summary>
        string BusyCancellationMessage { get; set; }
        /// <summary>
        /// Gets/sets the cancellation command.
        /// </summary>
        ICommand BusyCancellationCommand { get; set; }
        /// <summary>
        /// Gets/sets the keyboard shortcut of the cancel button.
        /// </summary>
        string BusyCancellationShortcut { get; set; }
    }
}
