/*
 * Opens the Mandant picker and returns the selected MandantSearchResult, or null when the dialog
 * does not return true. Every public overload builds a MandantenViewModel with true as its first
 * argument and shares one private method.
 */
using System.Windows;
using System.Windows.Interop;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views.Starters
{
    public static class MandantDialogStarter
    {
        public static MandantSearchResult SelectMandantDialog(Window owner)
        {
            return SelectMandantDialog(owner.ToWin32Window());
        }

        public static MandantSearchResult SelectMandantDialog(IWin32Window owner)
        {
            var model = new MandantenViewModel(true);
            return SelectMandantDialog(owner, model);
        }

        /// <summary>
        /// A call with only an owner binds to the overload without options, because C# prefers a
        /// candidate that needs no default arguments. Both overloads end in the same private
        /// method.
        /// </summary>
        public static MandantSearchResult SelectMandantDialog(Window owner, MandantDialogOptions options = null)
        {
            return SelectMandantDialog(owner.ToWin32Window(), options);
        }

        public static MandantSearchResult SelectMandantDialog(IWin32Window owner, MandantDialogOptions options = null)
        {
            var model = new MandantenViewModel(true, options);
            return SelectMandantDialog(owner, model);
        }

        private static MandantSearchResult SelectMandantDialog(IWin32Window owner, MandantenViewModel model)
        {
            var dlg = new MandantenSelectDialog
            {
                DataContext = model
            };

            var result = dlg.ShowDialog(owner);
            if (result != true)
            {
                return null;
            }

            return model.SelectedItem;
        }
    }
}
