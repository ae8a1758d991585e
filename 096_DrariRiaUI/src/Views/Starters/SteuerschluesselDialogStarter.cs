/*
 * Opens the tax key picker, an item selection dialog over SteuerschluesselSelectionModel entries.
 * Callers either pass their own list or let the method load one from the repository, filtered by
 * the archive flag and today's date. The list-based overload wraps the list in a getter, shows the
 * dialog modally, and returns the choice through an out parameter.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Vallalia;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Models;
using Vallalia.Data.Stammdaten.Repositories;
using DrariRia.UI.Views;
using DrariRia.UI.Views.SelectionDialogs;

namespace DrariRia.UI.Views.Starters
{
    public static class SteuerschluesselDialogStarter
    {
        public static bool SelectSteuerschluessel(Window owner, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, ArchivKennzeichnen archivKz = ArchivKennzeichnen.None, bool allowNoneSelection = false)
        {
            return SelectSteuerschluessel(owner.ToWin32Window(), selectedItem, out selection, archivKz, allowNoneSelection);
        }

        public static bool SelectSteuerschluessel(Window owner, IList<SteuerschluesselSelectionModel> steuerschluessels, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, bool allowNoneSelection = false)
        {
            return SelectSteuerschluessel(owner.ToWin32Window(), steuerschluessels, selectedItem, out selection, allowNoneSelection);
        }

        public static bool SelectSteuerschluessel(System.Windows.Interop.IWin32Window owner, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, ArchivKennzeichnen archivKz = ArchivKennzeichnen.None, bool allowNoneSelection = false)
        {
            IList<SteuerschluesselSelectionModel> steuerschluessels;
            // The repository is disposed before the dialog opens, and today's date is passed on
            // each call.
            using (var repo = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>())
                steuerschluessels = repo.GetSteuerschluesselsForSelection(archivKz, DateTime.Today, 0, false);

            return SelectSteuerschluessel(owner, steuerschluessels, selectedItem, out selection, allowNoneSelection);
        }

        public static bool SelectSteuerschluessel(System.Windows.Interop.IWin32Window owner, IList<SteuerschluesselSelectionModel> steuerschluessels, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, bool allowNoneSelection = false)
        {
            if (steuerschluessels == null)
                throw new ArgumentNullException("steuerschluessels");

            // The getter ignores the cleanupCache flag and returns the caller's list instance
            // itself, not a copy, so every fetch by the dialog sees that same list.
            Func<bool, IList<SteuerschluesselSelectionModel>> getter = (b) => steuerschluessels;

            var dialog = new SteuerschluesselAuswahlDialog(getter, selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };
            // selection is set before ShowDialog so the out parameter is assigned even when the
            // method returns false. It stays null unless the dialog result is true.
            selection = null;
            if (dialog.ShowDialog(owner) != true)
                return false;

            selection = dialog.SelectedItem;
            return true;
        }
    }
}
