using System.Threading.Tasks;

namespace Vallalia.Core.UI.ViewModels
{
    /// <summary>
    /// Represents a ViewModel that can show an own HelpView that is valid for all pages/tabs of the UserControl.
    /// </summary>
    public interface IHelpableViewModel
    {
        /// <summary>
        /// Opens the HelpView.
        /// </summary>
        /// <param name="optionalContent">
        /// Gets an optional Content that is displayed in the main area of the Help-Page.
        /// Instead of the Content that is left pane next to (usually the HelpContent.xaml).
        /// </param>
        Task StartHelpAsync(string optionalContent = null);
    }
}
