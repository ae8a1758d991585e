/*
 * Opens the list of payment plans for one open item as a modal dialog, optionally limited by a key
 * date, and reports whether anything was saved. Each overload without a key date passes null. The
 * WPF Window variants convert their owner and forward to the IWin32Window ones.
 */
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Vallalia.Fibu.Payments.UI.Views;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;
using System;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    /// <summary>
    /// OP-Zahlungspläne anzeigen.
    /// </summary>
    public static partial class OposBelegStarter
    {
        public static bool ShowListAsDialog(System.Windows.Window owner, long mandantId, long oposId)
        {
            return ShowListAsDialog(owner.ToWin32Window(), mandantId, oposId);
        }

        public static bool ShowListAsDialog(System.Windows.Window owner, long mandantId, long oposId, DateTime? stichtag)
        {
            return ShowListAsDialog(owner.ToWin32Window(), mandantId, oposId, stichtag);
        }

        public static bool ShowListAsDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long oposId)
        {
            // A null key date is passed on to OposBelegListViewModel unchanged.
            return ShowListAsDialog(owner, mandantId, oposId, null);
        }

        public static bool ShowListAsDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long oposId, DateTime? stichtag)
        {
            var vm = new OposBelegListViewModel(mandantId, oposId, stichtag);
            var wnd = new OposBelegListWindow() { DataContext = vm };

            OposStarter.ShowWindowAsDialog(wnd, owner);

            // The flag is read from the local view model after the dialog has been closed and
            // cleaned up.
            return vm.HasSavedChanges;
        }
    }
}
