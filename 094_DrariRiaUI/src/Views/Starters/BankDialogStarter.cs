using System.Windows;
using Vallalia.Common.Ui.Utils;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views.Starters
{
    /// <summary>
    /// Bank auswählen oder ändern oder anlegen
    /// </summary>
    public static class BankDialogStarter
    {
        /// <summary>
        /// Fragt die Bank nach dem Swift ab
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        public static BankSearchResult SelectBankDialog(Window owner, BankSearchResult selectedItem = null)
        {
            return SelectBankDialog(owner.ToWin32Window(), selectedItem);
        }

        /// <summary>
        /// Fragt die Bank nach dem Swift ab
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="selectedItem"></param>
        /// <returns></returns>
        public static BankSearchResult SelectBankDialog(System.Windows.Interop.IWin32Window owner,
            BankSearchResult selectedItem = null)
        {
            // The true argument is passed to the view model's constructor; what it switches is
            // decided there.
            var model = new BankenViewModel(true);

            return SelectBankDialog(owner, model, selectedItem);
        }

        static BankSearchResult SelectBankDialog(System.Windows.Interop.IWin32Window owner, BankenViewModel model,
            BankSearchResult selectedItem)
        {
            var dialog = new BankSelectDialog {DataContext = model};

            // On cancel or close the caller gets back the selectedItem it passed in (possibly
            // null), so a cancelled search never clears an existing choice.
            if (true != dialog.ShowDialog(owner)) return selectedItem;

            return model.SelectedItem;
        }
    }
}
