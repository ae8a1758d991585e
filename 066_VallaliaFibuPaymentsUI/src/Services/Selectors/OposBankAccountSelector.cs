/*
 * Shows a modal dialog for choosing an open item's bank account and returns the choice through an
 * out parameter.
 */
using System.Windows;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Vallalia.Fibu.Payments.UI.Views;

namespace Vallalia.Fibu.Payments.UI.Services.Selectors
{
    public static class OposBankAccountSelector
    {
        public static bool SelectBankAccount(Window owner, 
            long mandantId, 
            long persKontoId, 
            long? oposBelegId,
            out OposBankAccountModel selection,
            string selectorTitle = null)
        {
            // Cleared first, so callers always get null when the method returns false.
            selection = null;
            
            var vm = new OposBankAccountSelectorViewModel(mandantId, persKontoId, oposBelegId);
            var dialog = new OposBankAccountSelectorDialog
            {
                DataContext = vm,
                Owner = owner
            };

            // A null or whitespace title leaves the view model's own title as it was.
            if (!string.IsNullOrWhiteSpace(selectorTitle))
            {
                vm.Title = selectorTitle;
            }

            var result = dialog.ShowDialog();

            // ShowDialog returns a nullable bool, and closing or cancelling gives false or null.
            // Both of these return false.
            if (result == true)
            {
                selection = vm.SelectedBankAccount;
                return true;
            }

            return false;
        }
    }
}
