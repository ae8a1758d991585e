using System.Windows;
using Vallalia.Common.Ui.Utils;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views.Starters
{
    /// <summary>
    /// Bankverbindung auswählen oder ändern oder anlegen
    /// </summary>
    public static class BankAccountDialogStarter
    {
        /// <summary>
        /// Zeigt den BankverbindungDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowBankAccountEditDialog(Window owner, long id)
        {
            return ShowBankAccountEditDialog(owner.ToWin32Window(), new BankAccountEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den BankverbindungDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool? ShowBankAccountEditDialog(Window owner, Bankverbindung item)
        {
            return ShowBankAccountEditDialog(owner.ToWin32Window(), new BankAccountEditViewModel(item));
        }
        
        /// <summary>
        /// Zeigt den BankverbindungDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowBankAccountEditDialog(System.Windows.Interop.IWin32Window owner, long id)
        {
            return ShowBankAccountEditDialog(owner, new BankAccountEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den BankverbindungDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool? ShowBankAccountEditDialog(System.Windows.Interop.IWin32Window owner, Bankverbindung item)
        {
            return ShowBankAccountEditDialog(owner, new BankAccountEditViewModel(item));
        }

        /// <summary>
        /// Returns the model's HasSavedChanges rather than the dialog result, so closing without OK
        /// still reports true if something was already saved. The public overloads widen this to
        /// bool? but never return null.
        /// </summary>
        private static bool ShowBankAccountEditDialog(System.Windows.Interop.IWin32Window owner,
            BankAccountEditViewModel model)
        {
            var dialog = new BankAccountEditDialog {DataContext = model};
            dialog.ShowDialog(owner);
            return model.HasSavedChanges;
        }

        /// <summary>
        /// Zeigt den SepaMandatEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowSepaMandatEditDialog(Window owner, long id)
        {
            return ShowSepaMandatEditDialog(owner.ToWin32Window(), new SepaMandatEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den SepaMandatEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool? ShowSepaMandatEditDialog(Window owner, SepaMandat item)
        {
            return ShowSepaMandatEditDialog(owner.ToWin32Window(), new SepaMandatEditViewModel(item));
        }

        /// <summary>
        /// Zeigt den SepaMandatEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowSepaMandatEditDialog(System.Windows.Interop.IWin32Window owner, long id)
        {
            return ShowSepaMandatEditDialog(owner, new SepaMandatEditViewModel(id));
        }

        /// <summary>
        /// Zeigt den SepaMandatEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static bool? ShowSepaMandatEditDialog(System.Windows.Interop.IWin32Window owner, SepaMandat item)
        {
            return ShowSepaMandatEditDialog(owner, new SepaMandatEditViewModel(item));
        }

        /// <summary>
        /// Same as for the bank account: the result comes from HasSavedChanges, not from
        /// ShowDialog.
        /// </summary>
        private static bool ShowSepaMandatEditDialog(System.Windows.Interop.IWin32Window owner,
            SepaMandatEditViewModel model)
        {
            var dialog = new SepaMandatEditDialog {DataContext = model};
            dialog.ShowDialog(owner);
            return model.HasSavedChanges;
        }
    }
}
