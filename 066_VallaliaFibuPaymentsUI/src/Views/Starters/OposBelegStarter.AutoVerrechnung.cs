/*
 * Opens the automatic offsetting dialog for a fiscal year and key date as a modal window, and
 * reports whether it saved anything.
 */
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.ViewModels;
using DrariRia;
using System;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    public static partial class OposBelegStarter
    {
        public static bool ShowAutoVerrechnungDialog(System.Windows.Interop.IWin32Window owner, Wirtschaftsjahr wj, DateTime stichtag)
        {
            var vm = new OposAutoVerrechnungViewModel(wj, stichtag);

            var wnd = new OposAutoVerrechnungDialog() { DataContext = vm };

            OposStarter.ShowWindowAsDialog(wnd, owner);
            // The value is read after ShowWindowAsDialog has cleaned up the view model; the local
            // reference keeps it reachable.
            return vm.HasSavedChanges;
        }
    }
}
