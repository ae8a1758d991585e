using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using DrariRia.UI.ViewModels;
using DrariRia.UI.Models;
using DrariRia.UI.Views.SelectionDialogs;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Data;
using Vallalia.BusinessObjects;
using Vallalia.Rechnungswesen;

namespace DrariRia.UI.Views.Starters
{
    /// <summary>
    /// Hilfsklasse zum Aufruf der Dialoge zu Kostenstellen/-trägergruppen und Kostenstelle/-träger.
    /// </summary>
    public static class KostenstellenDialogStarter
    {
        #region KostenstellengruppeAuswahlDialog

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostenstellengruppe(owner.ToWin32Window(), mandantId, selectedItem, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(Window owner, Kostenstellengruppe selectedItem, IList<Kostenstellengruppe> items,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostenstellengruppe(owner.ToWin32Window(), selectedItem, items, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(IWin32Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            IList<Kostenstellengruppe> items;

            // The repository is disposed right after loading, before the dialog opens, so no
            // connection stays held while the user picks.
            using (var repository = DataFactoryRegistrar.ResolveRepository<IKostenstelleRepository>())
            {
                items = repository.GetKostenstellengruppen(mandantId);
            }

            return SelectKostenstellengruppe(owner, selectedItem, items, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostenstellengruppe(IWin32Window owner, 
            Kostenstellengruppe selectedItem, IList<Kostenstellengruppe> items, 
            out Kostenstellengruppe selection,bool allowNoneSelection = false)
        {
            // selection is cleared first so a cancelled or closed dialog always leaves it null and
            // returns false.
            selection = null;
            // The item list is captured and copied on each load call, so the dialog works on a
            // snapshot; later changes to the caller's list are not seen once loaded.
            var dialog = new KostenstellengruppeAuswahlDialog(b => items.ToList(), selectedItem) { AllowNoneSelection = allowNoneSelection };

            // Only an explicit true from ShowDialog counts; false and null both mean cancelled.
            if (dialog.ShowDialog(owner) == true)
            {
                selection = dialog.SelectedItem;
                return true;
            }

            return false;
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(Window owner, long mandantId, Kostenstellengruppe selectedItem, out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostentraegergruppe(owner.ToWin32Window(), mandantId, selectedItem, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(Window owner, Kostenstellengruppe selectedItem, IList<Kostenstellengruppe> items,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            return SelectKostentraegergruppe(owner.ToWin32Window(), selectedItem, items, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(IWin32Window owner, long mandantId, Kostenstellengruppe selectedItem,
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            IList<Kostenstellengruppe> items;

            using (var repository = DataFactoryRegistrar.ResolveRepository<IKostenstelleRepository>())
            {
                // Loads cost-unit groups instead of cost-centre groups; otherwise identical to the
                // Kostenstellengruppe overload.
                items = repository.GetKostentraegergruppen(mandantId);
            }

            return SelectKostentraegergruppe(owner, selectedItem, items, out selection, allowNoneSelection);
        }

        [Obsolete("SelectKostenstellenGruppe stattdessen verwenden")]
        public static bool SelectKostentraegergruppe(IWin32Window owner, 
            Kostenstellengruppe selectedItem, IList<Kostenstellengruppe> items, 
            out Kostenstellengruppe selection, bool allowNoneSelection = false)
        {
            selection = null;
            // Cost-unit groups use the same selection dialog type as cost-centre groups; only the
            // loaded list differs.
            var dialog = new KostenstellengruppeAuswahlDialog(b => items.ToList(), selectedItem) { AllowNoneSelection = allowNoneSelection };

            if (dialog.ShowDialog(owner) == true)
            {
                selection = dialog.SelectedItem;
                return true;
            }

            return false;
        }

        #endregion

        #region KostenstellenDialog

        /// <summary>
        /// Zeigt den KostenstellenDialog zur Auswahl einer Kostenstelle/-träger mit den übergebenen Optionen an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        /// <param name="options"></param>
        public static ISearchResult SelectKostenstelle(Window owner, long mandantId, bool isTraeger, KostenstellenDialogOptions options = null)
        {
            return SelectKostenstelle(owner.ToWin32Window(), mandantId, isTraeger, options);
        }

        /// <summary>
        /// Zeigt den KostenstellenDialog zur Auswahl einer Kostenstelle/-träger mit den übergebenen Optionen an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        /// <param name="options"></param>
        public static ISearchResult SelectKostenstelle(IWin32Window owner, long mandantId, bool isTraeger, KostenstellenDialogOptions options = null)
        {
            // The third argument true puts the view model in selection mode; the management
            // overloads pass false.
            var model = new KostenstellenViewModel(mandantId, isTraeger, true, options);
            return SelectKostenstelle(owner, model);
        }

        /// <summary>
        /// Zeigt den KostenstellenDialog zur Auswahl einer Kostenstelle/-träger mi dem übergebenen ViewModel
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        private static ISearchResult SelectKostenstelle(IWin32Window owner, KostenstellenViewModel model)
        {
            var dialog = new KostenstellenDialog{DataContext = model};
            
            // A selection is returned only when the dialog closes with true; cancel or close gives
            // null, so callers must check for null.
            if (dialog.ShowDialog(owner) == true)
                return model.SelectedItem;

            return null;
        }

        #endregion

        #region KostenstellenGruppenDialog

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog zur Auswahl einer Kostenstellengruppe/-trägergruppe an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        public static ISearchResult SelectKostenstellenGruppe(Window owner, long mandantId, bool isTraeger)
        {
            return SelectKostenstellenGruppe(owner.ToWin32Window(), mandantId, isTraeger);
        }

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog zur Auswahl einer Kostenstellengruppe/-trägergruppe an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        public static ISearchResult SelectKostenstellenGruppe(IWin32Window owner, long mandantId, bool isTraeger)
        {
            // true marks selection mode, in contrast to the management dialog further down which
            // passes false.
            var model = new KostenstellenGruppenViewModel(mandantId, isTraeger, true);
            return SelectKostenstellenGruppe(owner, model);
        }

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog zur Auswahl einer Kostenstellengruppe/-trägergruppe im übergeben Modell an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        private static ISearchResult SelectKostenstellenGruppe(IWin32Window owner, KostenstellenGruppenViewModel model)
        {
            var dialog = new KostenstellenGruppenDialog { DataContext = model };

            // Null is returned unless the dialog is confirmed with true.
            if (dialog.ShowDialog(owner) == true)
                return model.SelectedItem;

            return null;
        }

        #endregion

        #region KostenstellenDialog

        /// <summary>
        /// Zeigt den KostenstellenDialog für Kostenstellen/- träger des Mandanten an.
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

        /// <summary>
        /// Zeigt den KostenstellenDialog für Kostenstellen/- träger des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        /// <param name="asDialog"></param>
        /// <param name="showSolmerexAndKtr"></param>
        /// <returns></returns>
        public static bool ShowKostenstellenDialog(IWin32Window owner, long mandantId, bool isTraeger, bool asDialog = true, bool showSolmerexAndKtr = false)
        {
            // Only CanShowStellenAndTraeger is set; all other options keep their defaults.
            var options = new KostenstellenDialogOptions
            {
                CanShowStellenAndTraeger = showSolmerexAndKtr
            };

            // false opens the view model in management mode rather than selection mode.
            var model = new KostenstellenViewModel(mandantId, isTraeger, false, options);
            return ShowKostenstellenDialog(owner, model, asDialog);
        }

        /// <summary>
        /// Zeigt den KostenstellenDialog mit dem übergebenen ViewModel an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        private static bool ShowKostenstellenDialog(IWin32Window owner, KostenstellenViewModel model, bool asDialog = true)
        {
            var dialog = new KostenstellenDialog { DataContext = model };
            // Show returns at once while ShowDialog blocks until the window closes, which is why
            // the result below depends on asDialog.
            if (asDialog)
                dialog.ShowDialog(owner);
            else
                dialog.Show(owner);

            // A modeless window returns immediately, so its changes cannot be known yet and true
            // is always reported; only a modal dialog reports HasChanges after closing.
            return !asDialog || model.HasChanges;
        }

        #endregion

        #region KostenstellenGruppenDialog

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog für Kostenstellengruppen/-trägergruppen dech Mandanten an.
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

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog für Kostenstellengruppen/-trägergruppen dech Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isTraeger"></param>
        /// <param name="asDialog"></param>
        /// <returns></returns>
        public static bool ShowKostenstellenGruppenDialog(IWin32Window owner, long mandantId, bool isTraeger, bool asDialog = true)
        {
            // false selects management mode, unlike the selection overloads which pass true.
            var model = new KostenstellenGruppenViewModel(mandantId, isTraeger, false);
            return ShowKostenstellenGruppenDialog(owner, model, asDialog);
        }

        /// <summary>
        /// Zeigt den KostenstellenGruppenDialog mit dem übergebenen ViewModel an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        private static bool ShowKostenstellenGruppenDialog(IWin32Window owner, KostenstellenGruppenViewModel model, bool asDialog = true)
        {
            var dialog = new KostenstellenGruppenDialog { DataContext = model };
            if (asDialog)
                dialog.ShowDialog(owner);
            else
                dialog.Show(owner);

            // Same rule as the cost-centre dialog: modeless always reports true, modal reports
            // HasChanges.
            return !asDialog || model.HasChanges;
        }

        #endregion

        #region KostenstelleEditDialog

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine Kostenstelle/-Träger des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr">Wenn true, dann wird der Dialog zur Bearbeitung eines Kostenträgers angezeigt;
        /// andernfalls der Dialog zur Bearbeitung einer Kostenstelle.</param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(Window owner, long mandantId, bool isKtr)
        {
            // Converts the Window owner and forwards; the overload chosen depends on isKtr being a
            // bool.
            return ShowKostenstelleEditDialog(owner.ToWin32Window(), mandantId, isKtr);
        }

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine vorhandene Kostenstelle/-Träger des Mandanten an.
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
        /// Zeigt den Bearbeitungsdialog für eine Kostenstelle/-Träger des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr">Wenn true, dann wird der Dialog zur Bearbeitung eines Kostenträgers angezeigt;
        /// andernfalls der Dialog zur Bearbeitung einer Kostenstelle.</param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(IWin32Window owner, long mandantId, bool isKtr)
        {
            // Without an id the view model creates a new cost centre or cost unit, chosen by
            // isKtr.
            return ShowKostenstelleEditDialog(owner, new KostenstelleEditViewModel(mandantId, isKtr));
        }

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine vorhandene Kostenstelle/-Träger des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowKostenstelleEditDialog(IWin32Window owner, long mandantId, long id)
        {
            // An id loads an existing record; the bool and long overloads are told apart only by
            // argument type, so passing a bool literal selects creation.
            return ShowKostenstelleEditDialog(owner, new KostenstelleEditViewModel(mandantId, id));
        }

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine Kostenstelle mit dem übergebenen ViewModel an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        private static bool? ShowKostenstelleEditDialog(IWin32Window owner, KostenstelleEditViewModel model)
        {
            var dialog = new KostenstelleEditDialog { DataContext = model };

            // Unlike the bank-account dialogs, the raw dialog result is returned, so null is
            // possible and true means confirmed rather than saved.
            return dialog.ShowDialog(owner);
        }

        #endregion

        #region KostenstellenGruppeEditDialog

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine Kostenstellengruppe/-trägergruppe des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr">Wenn true, dann wird der Dialog zur Bearbeitung eines Kostenträgergruppe angezeigt;
        /// andernfalls der Dialog zur Bearbeitung einer Kostenstellengruppe.</param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(Window owner, long mandantId, bool isKtr)
        {
            return ShowKostenstellengruppeEditDialog(owner.ToWin32Window(), mandantId, isKtr);
        }

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine vorhandene Kostenstellengruppe/-trägergruppe des Mandanten an.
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
        /// Zeigt den Bearbeitungsdialog für eine Kostenstellengruppe/-trägergruppe des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="isKtr">Wenn true, dann wird der Dialog zur Bearbeitung eines Kostenträergruppe angezeigt;
        /// andernfalls der Dialog zur Bearbeitung einer Kostenstellengruppe.</param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(IWin32Window owner, long mandantId, bool isKtr)
        {
            // Without an id a new group is created; isKtr chooses cost-unit group over cost-centre
            // group.
            return ShowKostenstellengruppeEditDialog(owner, new KostenstellenGruppeEditViewModel(mandantId, isKtr));
        }

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine vorhandene Kostenstellengruppe/-trägergruppe des Mandanten an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="mandantId"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static bool? ShowKostenstellengruppeEditDialog(IWin32Window owner, long mandantId, long id)
        {
            return ShowKostenstellengruppeEditDialog(owner, new KostenstellenGruppeEditViewModel(mandantId, id));
        }

        /// <summary>
        /// Zeigt den Bearbeitungsdialog für eine Kostenstellengruppe mit dem übergebenen ViewModel an.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        private static bool? ShowKostenstellengruppeEditDialog(IWin32Window owner, KostenstellenGruppeEditViewModel model)
        {
            var dialog = new KostenstellenGruppeEditDialog { DataContext = model };

            // Returns the dialog result as is, including null, not a saved-changes flag.
            return dialog.ShowDialog(owner);
        }

        #endregion
    }
}
