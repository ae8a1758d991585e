/*
 * Opens the search over open item payment documents. Depending on the overload, the search covers
 * a booking, a fiscal year or a mandant. The booking-based variants are modal pickers that return
 * the chosen document and a cash discount amount. The other variants only display the search and
 * return nothing.
 */
using Vallalia.Common.Ui.Utils;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Fibu.Payments.UI.ViewModels;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;
using DrariRia;
using System;
using System.Windows;

namespace Vallalia.Fibu.Payments.UI.Views.Starters
{
    public static class OposBelegSucheStarter
    {
        /// <summary>
        /// Kept for existing callers. It forwards with OposSearchRules.NoChangesAllowed as the
        /// search rules.
        /// </summary>
        [Obsolete("Überladung mit OposSearchRules verwenden. Aufruf verwendet OposSearchRules.NoChangesAllowed.")]
        public static OposZahlungsbeleg ShowBelegSucheDialog(Window owner, IBuchungBase buchung, out decimal skontoBetrag, ZahlungsbelegSearchParameters parameters = null)
        {
            return ShowBelegSucheDialog(owner, buchung, OposSearchRules.NoChangesAllowed, out skontoBetrag, parameters);
        }

        [Obsolete("Überladung mit OposSearchRules verwenden. Aufruf verwendet OposSearchRules.NoChangesAllowed.")]
        public static OposZahlungsbeleg ShowBelegSucheDialog(System.Windows.Interop.IWin32Window owner, IBuchungBase buchung, out decimal skontoBetrag, ZahlungsbelegSearchParameters parameters = null)
        {
            return ShowBelegSucheDialog(owner, buchung, OposSearchRules.NoChangesAllowed, out skontoBetrag, parameters);
        }

        public static OposZahlungsbeleg ShowBelegSucheDialog(Window owner, IBuchungBase buchung, OposSearchRules searchRules, out decimal skontoBetrag, ZahlungsbelegSearchParameters parameters = null)
        {
            return ShowBelegSucheDialog(owner.ToWin32Window(), buchung, searchRules, out skontoBetrag, parameters);
        }

        public static OposZahlungsbeleg ShowBelegSucheDialog(System.Windows.Interop.IWin32Window owner, IBuchungBase buchung, OposSearchRules searchRules, out decimal skontoBetrag, ZahlungsbelegSearchParameters parameters = null)
        {
            var vm = new OposBelegSearchViewModel(buchung, parameters, searchRules);
            var wnd = new OposBelegSearchWindow() { DataContext = vm };
                        
            // The out value is set before the dialog opens, so every return path leaves it at zero
            // unless a document was chosen.
            skontoBetrag = default(decimal);
            // False and null are both treated as cancelled. The caller gets null and a discount of
            // zero.
            if (OposStarter.ShowWindowAsDialog(wnd, owner) != true)
            {
                return null;
            }

            if (vm.SelectedItem != null)
            {
                // A missing discount becomes zero. For example, a confirmed dialog with a selected
                // item and UseSkontoBetrag null gives 0.
                skontoBetrag = vm.UseSkontoBetrag ?? default(decimal);
            }

            // Can still be null when the dialog was confirmed without a selection.
            return vm.SelectedItem;
        }

        /// <summary>
        /// Zeigt eine Suche in OP-Belegen des angegebenen Mandanten innerhalb des Wirtschaftsjahres an.
        /// </summary>
        public static void ShowBelegSucheDialog(Window owner, Wirtschaftsjahr wj, ZahlungsbelegSearchParameters parameters = null)
        {
            ShowBelegSucheDialog(owner.ToWin32Window(), wj, parameters);
        }

        /// <summary>
        /// A search limited to one fiscal year. The result of the dialog is not passed back.
        /// </summary>
        public static void ShowBelegSucheDialog(System.Windows.Interop.IWin32Window owner, Wirtschaftsjahr wj, ZahlungsbelegSearchParameters parameters = null)
        {
            var vm = new OposBelegSearchViewModel(wj, parameters);
            var wnd = new OposBelegSearchWindow() { DataContext = vm };

            OposStarter.ShowWindowAsDialog(wnd, owner);
        }

        /// <summary>
        /// The same browsing search, limited to a mandant id instead of a fiscal year.
        /// </summary>
        public static void ShowBelegSucheDialog(System.Windows.Interop.IWin32Window owner, long mandantId, ZahlungsbelegSearchParameters parameters = null)
        {
            var vm = new OposBelegSearchViewModel(mandantId, parameters);
            var wnd = new OposBelegSearchWindow() { DataContext = vm }; 

            OposStarter.ShowWindowAsDialog(wnd, owner);
        }
    }
}
