/*
 * Opens the Steuerschluessel picker, either over a caller-supplied list or over items loaded from
 * ISteuerschluesselRepository for archivKz, stichtag and kontenplanId. The loading overload
 * narrows that list before delegating to the list overload, which returns true and sets selection
 * only when the dialog returns true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Data.Stammdaten.Models;
using DrariRia.UI.Views.SelectionDialogs;

namespace DrariRia.UI.Views.Starters
{
    public static class SteuerschluesselDialogStarter
    {
        public static bool SelectSteuerschluessel(Window owner, DateTime stichtag, long kontenplanId, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, ArchivKennzeichnen archivKz = ArchivKennzeichnen.NichtArchiv, bool allowNoneSelection = false)
        {
            return SelectSteuerschluessel(owner.ToWin32Window(), stichtag, kontenplanId, selectedItem, out selection,
                archivKz, allowNoneSelection);
        }

        public static bool SelectSteuerschluessel(Window owner, IList<SteuerschluesselSelectionModel> steuerschluessels, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, bool allowNoneSelection = false)
        {
            return SelectSteuerschluessel(owner.ToWin32Window(), steuerschluessels, selectedItem, out selection,
                allowNoneSelection);
        }

        public static bool SelectSteuerschluessel(IWin32Window owner, DateTime stichtag, long kontenplanId, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, ArchivKennzeichnen archivKz = ArchivKennzeichnen.NichtArchiv, bool allowNoneSelection = false)
        {
            IList<SteuerschluesselSelectionModel> items;
            using (var repo = DataFactoryRegistrar.ResolveRepository<ISteuerschluesselRepository>())
            {
                items = repo.GetSteuerschluesselsForSelection(archivKz, stichtag, kontenplanId);
            }

            // Filtering happens only when every item has a non-null IsAllowedSts, so a single null
            // leaves the whole list unfiltered. It keeps the allowed items plus the one whose Id
            // matches selectedItem, so an existing choice stays listed. Example: A true, B false
            // and C false with C selected yields A and C; with selectedItem null, only A remains.
            if (items.All(x => x.IsAllowedSts != null))
            {
                items = items.Where(x => x.IsAllowedSts == true || (selectedItem?.Id == x.Id)).ToList();
            }

            return SelectSteuerschluessel(owner, items, selectedItem, out selection, allowNoneSelection);
        }

        public static bool SelectSteuerschluessel(IWin32Window owner, IList<SteuerschluesselSelectionModel> steuerschluessels, SteuerschluesselSelectionModel selectedItem, out SteuerschluesselSelectionModel selection, bool allowNoneSelection = false)
        {
            if (steuerschluessels == null)
            {
                throw new ArgumentNullException(nameof(steuerschluessels));
            }

            // Unlike the Personenkonto pickers, the loader returns the caller's list itself rather
            // than a copy.
            var dlg = new SteuerschluesselAuswahlDialog(loadItems: b => steuerschluessels, selectedItem: selectedItem)
                {AllowNoneSelection = allowNoneSelection};

            selection = null;
            if (dlg.ShowDialog(owner) != true)
            {
                return false;
            }

            selection = dlg.SelectedItem;
            return true;
        }
    }
}
