using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.ViewModels;
using DrariRia.UI.Views.SelectionDialogs;

namespace DrariRia.UI.Views.Starters
{
    /// <summary>
    /// Kostenstellen / Kostenträger / Gruppen auswählen oder ändern oder anlegen
    /// </summary>
    public static class KostenstellenDialogStarter
    {
        /// <summary>
        /// Wählt eine Kostenstellengruppe aus und liefert die Rückgabe (Funktionsergebnis) ob gewählt wurde.
        /// Die Auswahl befindet sich im Out-Parameter 'selection', kann aber auch NULL sein.
        ///
        /// Wird eine Auswahlart an die Eigenschaft übergeben, die nicht wählbar ist, dann erfolgt die Auswahl trotzdem
        /// Ausnahme: allowNoneSelection = false und keine Kostenstellen mit der angegeben Auswahlart
        /// 
        /// </summary>
        /// <param name="owner">Der Window der Aufrufer. Damit es bei ShowDialog bei modaler Nutzung nicht zu Fehlern kommt</param>
        /// <param name="mandantId"></param>
        /// <param name="selectedItem">(Optional) Selektiertes Item</param>
        /// <param name="selection">Ausgewähltes Item</param>
        /// <param name="allowNoneSelection">(Optional) Dieser Parameter erlaubt dem Benutzer keine Selektion zu treffen</param>
        /// <returns></returns>
        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostenstellengruppe(owner.ToWin32Window(), mandantId, selectedItem, out selection, allowNoneSelection);
        }

        /// <summary>
        /// Hier besteht die Möglichkeit die Gruppen zu übergeben (z.B. aus dem VM).
        /// 
        /// Wählt eine Kostenstellengruppe aus und liefert die Rückgabe (Funktionsergebnis) ob gewählt wurde.
        /// Die Auswahl befindet sich im Out-Parameter 'selection', kann aber auch NULL sein.
        ///
        /// Wird eine Auswahlart an die Eigenschaft übergeben, die nicht wählbar ist, dann erfolgt die Auswahl trotzdem
        /// Ausnahme: allowNoneSelection = false und keine Kostenstellen mit der angegeben Auswahlart
        /// </summary>
        /// <param name="owner">Der Window der Aufrufer. Damit es bei ShowDialog bei modaler Nutzung nicht zu Fehlern kommt</param>
        /// <param name="selectedItem">(Optional) Selektiertes Item</param>
        /// <param name="items">Die auswählbaren Gruppen</param>
        /// <param name="selection">Ausgewähltes Item</param>
        /// <param name="allowNoneSelection">(Optional) Dieser Parameter erlaubt dem Benutzer keine Selektion zu treffen</param>
        /// <returns></returns>
        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(Window owner, Kostenstellengruppe selectedItem,
            IList<Kostenstellengruppe> items, out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostenstellengruppe(owner.ToWin32Window(), selectedItem, items, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(System.Windows.Interop.IWin32Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            IList<Kostenstellengruppe> items;
            // The repository is disposed before the dialog opens; the groups are fully loaded into
            // the list first.
            using (var kostenstellenRepository = DataFactoryRegistrar.ResolveRepository<IKostenstelleRepository>())
            {
                items = kostenstellenRepository.GetKostenstellengruppen(mandantId);
            }

            return SelectKostenstellengruppe(owner, selectedItem, items, out selection, allowNoneSelection);
        }

        /// <summary>
        /// selection is set to null first so that it is defined on every return path. false means
        /// the dialog was cancelled. true with a null selection is possible when allowNoneSelection
        /// lets the user choose nothing.
        /// </summary>
        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(System.Windows.Interop.IWin32Window owner, Kostenstellengruppe selectedItem,
            IList<Kostenstellengruppe> items, out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            selection = null;

            // The loader ignores its argument and hands out a fresh copy of items on each call, so
            // the dialog never works on the caller's list.
            var dialog = new KostenstellengruppeAuswahlDialog(b => items.ToList(), selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };
            if (true != dialog.ShowDialog(owner)) return false;

            selection = dialog.SelectedItem;

            return true;
        }

        /// <summary>
        /// Obsolete
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="selectedItem"></param>
        /// <param name="selection"></param>
        /// <param name="allowNoneSelection"></param>
        /// <returns></returns>
        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostentraegergruppe(owner.ToWin32Window(), mandantId, selectedItem, out selection, allowNoneSelection);
        }

        /// <summary>
        /// Hier besteht die Möglichkeit die Gruppen zu übergeben (z.B. aus dem VM).
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="selectedItem"></param>
        /// <param name="items"></param>
        /// <param name="selection"></param>
        /// <param name="allowNoneSelection"></param>
        /// <returns></returns>
        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(Window owner, Kostenstellengruppe selectedItem, IList<Kostenstellengruppe> items,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostentraegergruppe(owner.ToWin32Window(), selectedItem, items, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(System.Windows.Interop.IWin32Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            IList<Kostenstellengruppe> items;
            // Same loading as for cost-centre groups, but it fetches the cost-unit groups. Both go
            // to the same group selection dialog.
            using (var kostenstellenRepository = DataFactoryRegistrar.ResolveRepository<IKostenstelleRepository>())
            {
                items = kostenstellenRepository.GetKostentraegergruppen(mandantId);
            }

            return SelectKostentraegergruppe(owner, selectedItem, items, out selection, allowNoneSelection);
        }

        /// <summary>
        /// Same as SelectKostenstellengruppe. Only the loaded items differ, not the dialog.
        /// </summary>
        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(System.Windows.Interop.IWin32Window owner, Kostenstellengruppe selectedItem,
            IList<Kostenstellengruppe> items, out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            selection = null;

            var dialog = new KostenstellengruppeAuswahlDialog(b => items.ToList(), selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };
            if (true != dialog.ShowDialog(owner)) return false;

            selection = dialog.SelectedItem;

            return true;
        }

        /// <summary>
        /// Wählt eine Kostenstelle aus und liefert die Rückgabe (Funktionsergebnis) die Wahl.
        /// </summary>
        /// <param name="owner">Der Window der Aufrufer. Damit es bei ShowDialog bei modaler Nutzung nicht zu Fehlern kommt</param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger">Sollen Kostenträger selektiert werden</param>
        /// <param name="options">Optionen für die Kostenstelle (z.B. Kostenträger/teile)</param>
        public static ISearchResult SelectKostenstelle(Window owner, long mandantId, bool isTraeger, KostenstellenDialogOptions options = null)
        {
            return SelectKostenstelle(owner.ToWin32Window(), mandantId, isTraeger, options);
        }

        /// <summary>
        /// Wählt eine Kostenstelle aus und liefert die Rückgabe (Funktionsergebnis) die Wahl.
        /// </summary>
        /// <param name="owner">Der Window der Aufrufer. Damit es bei ShowDialog bei modaler Nutzung nicht zu Fehlern kommt</param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger">Sollen Kostenträger selektiert werden</param>
        /// <param name="options">Optionen für die Kostenstelle (z.B. Kostenträger/teile)</param>
        public static ISearchResult SelectKostenstelle(System.Windows.Interop.IWin32Window owner, long mandantId, bool isTraeger, KostenstellenDialogOptions options = null)
        {
            // Third argument true: the list is opened for selection. ShowKostenstellenDialog
            // passes false to open it for management.
            var model = new KostenstellenViewModel(mandantId, isTraeger, true, options, false);
            return SelectKostenstelle(owner, model);
        }

        private static ISearchResult SelectKostenstelle(System.Windows.Interop.IWin32Window owner, KostenstellenViewModel model)
        {
            var dialog = new KostenstellenDialog { DataContext = model };

            // null means cancelled. A confirmed dialog may still yield null if the model has
            // nothing selected.
            if (true != dialog.ShowDialog(owner)) return null;

            return model.SelectedItem;
        }

        /// <summary>
        /// Wählt eine Kostenstellengruppe aus (nicht die Kostenstellen)
        /// </summary>
        /// <param name="owner">Der Window der Aufrufer. Damit es bei ShowDialog bei modaler Nutzung nicht zu Fehlern kommt</param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger">Sollen Kostenträger selektiert werden</param>
        public static ISearchResult SelectKostenstellenGruppe(Window owner, long mandantId, bool isTraeger)
        {
            return SelectKostenstellenGruppe(owner.ToWin32Window(), mandantId, isTraeger);
        }

        /// <summary>
        /// Wählt eine Kostenstellengruppe aus (nicht die Kostenstellen)
        /// </summary>
        /// <param name="owner">Der Window der Aufrufer. Damit es bei ShowDialog bei modaler Nutzung nicht zu Fehlern kommt</param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger">Sollen Kostenträger selektiert werden</param>
        public static ISearchResult SelectKostenstellenGruppe(System.Windows.Interop.IWin32Window owner, long mandantId, bool isTraeger)
        {
            // Group selection passes null options. Unlike SelectKostenstelle, no
            // KostenstellenDialogOptions can be given.
            var model = new KostenstellenGruppenViewModel(mandantId, isTraeger, true, null, false);
            return SelectKostenstellenGruppe(owner, model);
        }

        private static ISearchResult SelectKostenstellenGruppe(System.Windows.Interop.IWin32Window owner, KostenstellenGruppenViewModel model)
        {
            var dialog = new KostenstellenGruppenDialog { DataContext = model };

            if (true != dialog.ShowDialog(owner)) return null;

            return model.SelectedItem;
        }

        /// <summary>
        /// Zeigt den Kostenstellendialog 
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        /// <param name="asDialog"></param>
        /// <param name="showSolmerexAndKtr"></param>
        /// <returns></returns>
        public static bool ShowKostenstellenDialog(Window owner, long mandantId, bool isTraeger, bool asDialog = true, bool showSolmerexAndKtr = false)
        {
            return ShowKostenstellenDialog(owner.ToWin32Window(), mandantId, isTraeger, asDialog, showSolmerexAndKtr);
        }

        public static bool ShowKostenstellenDialog(System.Windows.Interop.IWin32Window owner, long mandantId, bool isTraeger, bool asDialog = true, bool showSolmerexAndKtr = false)
        {
            // showSolmerexAndKtr becomes CanShowStellenAndTraeger, which allows cost centres and cost
            // units to be shown together.
            var dialogOptions = new KostenstellenDialogOptions { CanShowStellenAndTraeger = showSolmerexAndKtr };
            var model = new KostenstellenViewModel(mandantId, isTraeger, false, dialogOptions, false);
            return ShowKostenstellenDialog(owner, model, asDialog);
        }

        private static bool ShowKostenstellenDialog(System.Windows.Interop.IWin32Window owner, KostenstellenViewModel model, bool asDialog = true)
        {
            var dialog = new KostenstellenDialog { DataContext = model };

            // Modeless Show returns at once, before the user has done anything.
            if (asDialog) dialog.ShowDialog(owner);
            else dialog.Show(owner);

            // Non-modal: always true, because changes are not yet known. Modal: true only if the
            // model reports changes.
            return !asDialog || model.HasChanges;
        }

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog 
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        /// <param name="asDialog"></param>
        /// <returns></returns>
        public static bool ShowKostenstellenGruppenDialog(Window owner, long mandantId, bool isTraeger, bool asDialog = true)
        {
            return ShowKostenstellenGruppenDialog(owner.ToWin32Window(), mandantId, isTraeger, asDialog);
        }

        public static bool ShowKostenstellenGruppenDialog(System.Windows.Interop.IWin32Window owner, long mandantId, bool isTraeger, bool asDialog = true)
        {
            var model = new KostenstellenGruppenViewModel(mandantId, isTraeger, false, null, false);
            return ShowKostenstellenGruppenDialog(owner, model, asDialog);
        }

        private static bool ShowKostenstellenGruppenDialog(System.Windows.Interop.IWin32Window owner, KostenstellenGruppenViewModel model, bool asDialog = true)
        {
            var dialog = new KostenstellenGruppenDialog { DataContext = model };

            if (asDialog) dialog.ShowDialog(owner);
            else dialog.Show(owner);

            // Same rule as ShowKostenstellenDialog: modeless always gives true, modal gives
            // HasChanges.
            return !asDialog || model.HasChanges;
        }

        /// <summary>
        /// Zeigt den KostenstelleEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr"></param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(Window owner, long mandantId, bool isKtr)
        {
            return ShowKostenstelleEditDialog(owner.ToWin32Window(), mandantId, isKtr);
        }

        /// <summary>
        /// Zeigt den KostenstelleEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(Window owner, long mandantId, long id)
        {
            return ShowKostenstelleEditDialog(owner.ToWin32Window(), mandantId, id);
        }

        /// <summary>
        /// Zeigt den KostenstelleEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr"></param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, bool isKtr)
        {
            // The bool overload (isKtr) creates a new entry of the chosen kind. The long overload
            // loads an existing one by id. Pay attention to the argument type when calling.
            return ShowKostenstelleEditDialog(owner, new KostenstelleEditViewModel(mandantId, isKtr));
        }

        /// <summary>
        /// Zeigt den KostenstelleEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long id)
        {
            return ShowKostenstelleEditDialog(owner, new KostenstelleEditViewModel(mandantId, id));
        }

        /// <summary>
        /// Unlike the bank dialogs, this returns the raw ShowDialog result, so null or false does
        /// not tell whether data was saved.
        /// </summary>
        private static bool? ShowKostenstelleEditDialog(System.Windows.Interop.IWin32Window owner, KostenstelleEditViewModel model)
        {
            var dialog = new KostenstelleEditDialog { DataContext = model };
            return dialog.ShowDialog(owner);
        }

        /// <summary>
        /// Zeigt den KostenstellengruppeEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr"></param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(Window owner, long mandantId, bool isKtr)
        {
            return ShowKostenstellengruppeEditDialog(owner.ToWin32Window(), mandantId, isKtr);
        }

        /// <summary>
        /// Zeigt den KostenstellengruppeEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(Window owner, long mandantId, long id)
        {
            return ShowKostenstellengruppeEditDialog(owner.ToWin32Window(), mandantId, id);
        }

        /// <summary>
        /// Zeigt den KostenstellengruppeEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr"></param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, bool isKtr)
        {
            // Same split as for cost centres: bool creates a new group, long edits the group with
            // that id.
            return ShowKostenstellengruppeEditDialog(owner, new KostenstellenGruppeEditViewModel(mandantId, isKtr));
        }

        /// <summary>
        /// Zeigt den KostenstellengruppeEditDialog an
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long id)
        {
            return ShowKostenstellengruppeEditDialog(owner, new KostenstellenGruppeEditViewModel(mandantId, id));
        }

        private static bool? ShowKostenstellengruppeEditDialog(System.Windows.Interop.IWin32Window owner, KostenstellenGruppeEditViewModel model)
        {
            var dialog = new KostenstellenGruppeEditDialog { DataContext = model };
            return dialog.ShowDialog(owner);
        }
    }
}
