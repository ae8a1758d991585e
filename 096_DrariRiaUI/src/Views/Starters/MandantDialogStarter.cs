/*
 * Opens the modal mandant picker. Every public overload ends in one helper that binds a
 * MandantenViewModel created with true as its first argument, and returns the item the model holds
 * as selected, or null if the dialog is not confirmed.
 */
using System.Windows;
using Vallalia.Common.Ui.Utils;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.ViewModels;
using DrariRia.UI.Views;

namespace DrariRia.UI.Views.Starters
{
    public static class MandantDialogStarter
    {
        #region Auswahldialog

        public static MandantSearchResult SelectMandantDialog(Window owner)
        {
            return SelectMandantDialog(owner.ToWin32Window());
        }

        public static MandantSearchResult SelectMandantDialog(System.Windows.Interop.IWin32Window owner)
        {
            var model = new MandantenViewModel(true);
            return SelectMandantDialog(owner, model);
        }

        /// <summary>
        /// A call that passes only an owner binds to the one-parameter overload above, because C#
        /// prefers the overload that needs no default arguments; this one is reached only when
        /// options is passed explicitly.
        /// </summary>
        public static MandantSearchResult SelectMandantDialog(Window owner, MandantDialogOptions options = null)
        {
            return SelectMandantDialog(owner.ToWin32Window(), options);
        }

        public static MandantSearchResult SelectMandantDialog(System.Windows.Interop.IWin32Window owner, MandantDialogOptions options = null)
        {
            var model = new MandantenViewModel(true, options);
            return SelectMandantDialog(owner, model);
        }

        /// <summary>
        /// The model is read only after ShowDialog returns true.
        /// </summary>
        static MandantSearchResult SelectMandantDialog(System.Windows.Interop.IWin32Window owner, MandantenViewModel model)
        {
            var dialog = new MandantenSelectDialog { DataContext = model };
            if (dialog.ShowDialog(owner) != true)
                return null;

            return model.SelectedItem;
        }

        #endregion
    }
}
