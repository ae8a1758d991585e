/*
 * Opens the open item documents of a mandant, either as a free-standing window or as a modal
 * dialog. Both forms use a new OposBelegViewModel.
 */
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    /// <summary>
    /// Offene-Posten-Belege anzeigen.
    /// </summary>
    public static partial class OposBelegStarter
    {
        public static System.Windows.Window ShowAsWindow(System.Windows.Window owner, long mandantId)
        {
            return ShowAsWindow(owner.ToWin32Window(), mandantId);
        }

        public static System.Windows.Window ShowAsWindow(System.Windows.Interop.IWin32Window owner, long mandantId)
        {
            var wnd = new OposBelegWindow() 
            { DataContext = new OposBelegViewModel(mandantId) };

            // Non-modal: the call returns at once, and the window is returned so the caller can
            // keep track of it.
            wnd.Show(owner);
            return wnd;
        }

        public static bool? ShowAsDialog(System.Windows.Window owner, long mandantId)
        {
            return ShowAsDialog(owner.ToWin32Window(), mandantId);
        }

        public static bool? ShowAsDialog(System.Windows.Interop.IWin32Window owner, long mandantId)
        {
            var wnd = new OposBelegWindow()
            { DataContext = new OposBelegViewModel(mandantId) };

            // Returns the dialog result as is, so it can be true, false or null.
            return OposStarter.ShowWindowAsDialog(wnd, owner);
        }
    }
}
