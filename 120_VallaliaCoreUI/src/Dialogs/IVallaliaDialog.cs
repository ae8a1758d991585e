using System;
using System.Windows.Input;

namespace Vallalia.Core.UI.Dialogs
{
    /// <summary>
    /// Common surface of a dialog: identity, title bar appearance, icon and close command.
    /// </summary>
    public interface IVallaliaDialog
    {
        /// <summary>
        /// Id Eigenschaft gibt die Id der Vallalia-Dialog zurück
        /// </summary>
        Guid DialogId { get; }

        /// <summary>
        /// Can be used to display or hide the dialog title with its background and foreground
        /// </summary>
        bool ShowTitleBar { get; set; }

        /// <summary>
        /// Can be used to display or hide the applications icon on the dialog title
        /// </summary>
        bool ShowIconOnTitleBar { get; set; }

		/// <summary>
		/// The dialogs title background - the default is the VALLALIA branding background
		/// </summary>
		object TitleBackground { get; set; }

        /// <summary>
        /// The dialogs title foreground - the default is the VALLALIA branding foreground
        /// </summary>
        object TitleForeground { get; set; }

        /// <summary>
        /// Icon of the dialog
        /// </summary>
        object Icon { get; set; }

        /// <summary>
        /// Gets or sets the close command for the dialog
        /// </summary>
        ICommand CloseCommand { get; set; }
    }
}
