/*
 * Static entry points that open the edit, create, management and selection dialogs for Sachkonten
 * and Personenkonten. Most public methods come as a pair: a Window overload that converts its
 * owner with ToWin32Window, and an IWin32Window overload that builds the view model. A private
 * helper then sets that model as the DataContext and shows the dialog. Results are read back from
 * the same view model after the dialog closes, for example the new id, HasChanges or
 * SelectedKonto; 0, null or false comes back when the user does not confirm. Where data must be
 * loaded first, a repository is resolved through DataFactoryRegistrar and disposed right after the
 * single read, before any dialog opens.
 */
using System;
using System.Linq;
using System.Windows;
using Vallalia;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Models;
using DrariRia.UI.ViewModels;

namespace DrariRia.UI.Views.Starters
{
    public static class KontoDialogStarter
    {
        public static bool? ShowKontoEditDialog(Window owner, long kontoId, long? mandantId)
        {
            return ShowKontoEditDialog(owner.ToWin32Window(), kontoId, mandantId);
        }

        /// <summary>
        /// Loads the account only to pick the right dialog from its Typ. Returns null when no
        /// account is found, and also for any type other than Sachkonto, Debitor or Kreditor, so
        /// callers cannot tell those two cases apart.
        /// </summary>
        public static bool? ShowKontoEditDialog(System.Windows.Interop.IWin32Window owner, long kontoId, long? mandantId)
        {
            Konto kto;
            using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                kto = repo.GetKonto(kontoId);

            if (kto == null)
                return null;

            switch (kto.Typ)
            {
                case KontenTypen.Sachkonto:
                    // The Sachkonto overload takes (kontoId, mandantId) and accepts a null
                    // mandant, while the Personenkonto overload below takes (mandantId, kontoId),
                    // so the argument order differs between the two branches.
                    return ShowSachkontoEditDialog(owner, kontoId, mandantId);

                case KontenTypen.Debitor:
                case KontenTypen.Kreditor:
                    // Debitor and Kreditor accounts can only be edited within a mandant, so a
                    // missing mandantId fails here before any dialog opens.
                    if (!mandantId.HasValue)
                        throw new ArgumentException("Es muss zwingend eine MandantId übergeben werden", "mandantId");

                    return ShowPersonenkontoEditDialog(owner, mandantId.Value, kontoId);
            }

            return null;
        }

        #region CreateDialog

        public static long ShowPersonenkontoCreateDialog(Window owner, long mandantId, bool isDebitor, string nummer = null)
        {
            return ShowPersonenkontoCreateDialog(owner.ToWin32Window(), mandantId, isDebitor, nummer);
        }

        /// <summary>
        /// Creates a new Personenkonto, optionally with a preset number. Returns 0 when the dialog
        /// result is false or null, and otherwise the Id the view model holds after the dialog
        /// closes.
        /// </summary>
        public static long ShowPersonenkontoCreateDialog(System.Windows.Interop.IWin32Window owner, long mandantId, bool isDebitor, string nummer = null)
        {
            var model = new PersonenkontoEditViewModel(mandantId, isDebitor, nummer);

            var active = ShowPersonenkontoEditDialog(owner, model);
            if (active != true)
                return 0;

            return model.Id;
        }

        #endregion CreateDialog

        #region EditDialog

        public static bool? ShowPersonenkontoEditDialog(Window owner, long mandantId, long kontoId)
        {
            return ShowPersonenkontoEditDialog(owner.ToWin32Window(), new PersonenkontoEditViewModel(mandantId, kontoId));
        }

        public static bool? ShowPersonenkontoEditDialog(System.Windows.Interop.IWin32Window owner, long mandantId, long kontoId)
        {
            return ShowPersonenkontoEditDialog(owner, new PersonenkontoEditViewModel(mandantId, kontoId));
        }

        /// <summary>
        /// Shared by the create and edit paths; they differ only in how the view model was
        /// constructed.
        /// </summary>
        static bool? ShowPersonenkontoEditDialog(System.Windows.Interop.IWin32Window owner, PersonenkontoEditViewModel model)
        {
            var dialog = new PersonenkontoEditDialog { DataContext = model };
            return dialog.ShowDialog(owner);
        }

        public static long ShowSachkontoCreateDialog(Window owner, long mandantId, SachkontoCreationOptionsModel options = null)
        {
            return ShowSachkontoCreateDialog(owner.ToWin32Window(), mandantId, options);
        }

        /// <summary>
        /// Same pattern as the Personenkonto create path, except that the result comes from
        /// model.KontoId. 0 again means nothing was confirmed.
        /// </summary>
        public static long ShowSachkontoCreateDialog(System.Windows.Interop.IWin32Window owner, long mandantId, SachkontoCreationOptionsModel options = null)
        {
            var model = new SachkontoEditViewModel(mandantId, options);

            var active = ShowSachkontoEditDialog(owner, model);
            if (active != true)
                return 0;

            return model.KontoId;
        }

        public static bool? ShowSachkontoEditDialog(Window owner, long kontoId, long? mandantId, SachkontoEditOptionsModel options = null)
        {
            return ShowSachkontoEditDialog(owner.ToWin32Window(), new SachkontoEditViewModel(kontoId, mandantId, options));
        }

        /// <summary>
        /// Builds the view model from kontoId, mandantId and the optional edit options, then shows
        /// it modally.
        /// </summary>
        public static bool? ShowSachkontoEditDialog(System.Windows.Interop.IWin32Window owner, long kontoId, long? mandantId, SachkontoEditOptionsModel options = null)
        {
            return ShowSachkontoEditDialog(owner, new SachkontoEditViewModel(kontoId, mandantId, options));
        }

        static bool? ShowSachkontoEditDialog(System.Windows.Interop.IWin32Window owner, SachkontoEditViewModel model)
        {
            var dialog = new SachkontoEditDialog { DataContext = model };
            return dialog.ShowDialog(owner);
        }

        #endregion EditDialog

        #region SelectDialog

        public static bool ShowPersonenkontenDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideDebitoren = false, bool hideKreditoren = false
            , bool asDialog = true)
        {
            return ShowPersonenkontenDialog(owner.ToWin32Window(), mandantId, wj, hideDebitoren, hideKreditoren, asDialog);
        }

        public static bool ShowPersonenkontenDialog(System.Windows.Interop.IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideDebitoren = false, bool hideKreditoren = false
            , bool asDialog = true)
        {
            var model = new PersonenkontenViewModel(mandantId, hideDebitoren, hideKreditoren, wj);
            return ShowPersonenkontenDialog(owner, model, asDialog);
        }

        /// <summary>
        /// With asDialog the window is modal, its dialog result is ignored, and the view model's
        /// HasChanges is returned. Without asDialog the window opens modelessly and the method
        /// returns true at once, because the user has not worked in it yet.
        /// </summary>
        static bool ShowPersonenkontenDialog(System.Windows.Interop.IWin32Window owner, PersonenkontenViewModel model, bool asDialog = true)
        {
            var dialog = new PersonenkontenDialog { DataContext = model };
            if (asDialog)
            {
                dialog.ShowDialog(owner);
            }
            else
            {
                dialog.Show(owner);
            }
            return (asDialog) ? model.HasChanges : true;
        }

        public static bool ShowMandantSachkontenDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideArchiv = false
            , bool asDialog = true)
        {
            return ShowMandantSachkontenDialog(owner.ToWin32Window(), mandantId, wj, hideArchiv, asDialog);
        }

        public static bool ShowMandantSachkontenDialog(System.Windows.Interop.IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideArchiv = false
            , bool asDialog = true)
        {
            // Management view: selectMode is false and inactive accounts are shown, the reverse of
            // the settings used by SelectSachkontoDialog.
            const bool selectMode = false, showInactives = true;
            var model = new SachkontenViewModel(selectMode, mandantId, wj, hideArchiv, null, showInactives);
            return ShowMandantSachkontenDialog(owner, model, asDialog);
        }

        /// <summary>
        /// Same modal and modeless handling as the Personenkonten list: HasChanges is returned only
        /// when the window was shown modally.
        /// </summary>
        static bool ShowMandantSachkontenDialog(System.Windows.Interop.IWin32Window owner, SachkontenViewModel model, bool asDialog = true)
        {
            var dialog = new SachkontenDialog { DataContext = model };
            if (asDialog)
            {
                dialog.ShowDialog(owner);
            }
            else
            {
                dialog.Show(owner);
            }
            return (asDialog) ? model.HasChanges : true;
        }

        #endregion SelectDialog

        #region Auswahldialoge

        public static KontoSearchResult SelectKontoDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, KontenDialogOptions options = null)
        {
            return SelectKontoDialog(owner.ToWin32Window(), mandantId, wj, options);
        }

        public static KontoSearchResult SelectKontoDialog(System.Windows.Interop.IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, KontenDialogOptions options = null)
        {
            // A mandantId of 0 or below is rejected before any view model is built.
            if (mandantId <= 0L)
                throw new ArgumentException("Keine gültige Mandantenkennung übergeben: " + mandantId, "mandantId");

            var model = new KontenSelectViewModel(mandantId, options, wj);
            return SelectKontoDialog(owner, model);
        }

        static KontoSearchResult SelectKontoDialog(System.Windows.Interop.IWin32Window owner, KontenSelectViewModel model)
        {
            var dialog = new KontenSelectDialog { DataContext = model };
            // Returns null when the dialog is cancelled or closed; otherwise returns the account
            // the view model holds as selected.
            if (dialog.ShowDialog(owner) != true)
                return null;

            return model.SelectedKonto;
        }

        public static KontoSearchResult SelectSachkontoDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null
            , bool hideArchiv = false, SachkontenDialogOptions parameters = null)
        {
            return SelectSachkontoDialog(owner.ToWin32Window(), mandantId, wj, hideArchiv, parameters);
        }

        public static KontoSearchResult SelectSachkontoDialog(System.Windows.Interop.IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null
            , bool hideArchiv = false, SachkontenDialogOptions parameters = null)
        {
            if (mandantId <= 0L)
                throw new ArgumentException("Keine gültige Mandantenkennung übergeben: " + mandantId, "mandantId");

            // Pick mode: selectMode is true and inactive accounts are hidden; the caller's options
            // are passed through to the view model.
            const bool selectMode = true, showInactives = false;
            var model = new SachkontenViewModel(selectMode, mandantId, wj, hideArchiv, parameters, showInactives);
            return SelectSachkontoDialog(owner, model);
        }

        static KontoSearchResult SelectSachkontoDialog(System.Windows.Interop.IWin32Window owner, SachkontenViewModel model)
        {
            var dialog = new SachkontenSelectDialog { DataContext = model };
            if (dialog.ShowDialog(owner) != true)
                return null;

            return model.SelectedKonto;
        }

        #endregion Auswahldialoge

        #region Personenkonten

        public static bool SelectPersonenkonto(Window owner, long mandantId, bool loadDebitoren, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), mandantId, loadDebitoren, selectedItem, out selection, allowNoneSelection);
        }

        public static bool SelectPersonenkonto(Window owner, bool loadDebitoren, System.Collections.Generic.IList<PersonenkontoSimple> personenkonten, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), loadDebitoren, personenkonten, selectedItem, out selection, allowNoneSelection);
        }

        public static bool SelectPersonenkonto(Window owner, long mandantId, bool loadDebitoren, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), mandantId, loadDebitoren, selectedItem, out selection, allowNoneSelection);
        }

        public static bool SelectPersonenkonto(Window owner, bool loadDebitoren, System.Collections.Generic.IList<Personenkonto> personenkonten, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), loadDebitoren, personenkonten, selectedItem, out selection, allowNoneSelection);
        }

        /// <summary>
        /// Loads the simple Personenkonten of the mandant, either Debitoren or Kreditoren as
        /// loadDebitoren chooses, then hands the list to the list-based overload.
        /// </summary>
        public static bool SelectPersonenkonto(System.Windows.Interop.IWin32Window owner, long mandantId, bool loadDebitoren, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            System.Collections.Generic.IList<PersonenkontoSimple> personenkonten;
            using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                personenkonten = repo.GetPersonenkontenSimple(mandantId, loadDebitoren);

            return SelectPersonenkonto(owner, loadDebitoren, personenkonten, selectedItem, out selection, allowNoneSelection);
        }

        /// <summary>
        /// The list must not be null. The getter ignores the cleanupCache flag and returns a fresh
        /// copy of the given list on each call, so the dialog never reloads from the repository.
        /// selection is cleared first so the out parameter is set on every return path.
        /// </summary>
        public static bool SelectPersonenkonto(System.Windows.Interop.IWin32Window owner, bool loadDebitoren, System.Collections.Generic.IList<PersonenkontoSimple> personenkonten, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            if (personenkonten == null)
                throw new ArgumentNullException("personenkonten");

            selection = null;

            Func<bool, System.Collections.Generic.List<PersonenkontoSimple>> getter = b => personenkonten.ToList();
            var dialog = new SelectionDialogs.PersonenkontoSimpleAuswahlDialog(loadDebitoren, getter, selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };
            if (dialog.ShowDialog(owner) != true)
                return false;

            // Returns true with the dialog's SelectedItem only when the dialog result is true; any
            // other result yields false and a null selection.
            selection = dialog.SelectedItem;
            return true;
        }

        /// <summary>
        /// Same flow as the simple variant, but it loads full Personenkonto objects through
        /// GetPersonenkonten.
        /// </summary>
        public static bool SelectPersonenkonto(System.Windows.Interop.IWin32Window owner, long mandantId, bool loadDebitoren, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            System.Collections.Generic.IList<Personenkonto> personenkonten;
            using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
                personenkonten = repo.GetPersonenkonten(mandantId, loadDebitoren);

            return SelectPersonenkonto(owner, loadDebitoren, personenkonten, selectedItem, out selection, allowNoneSelection);
        }

        /// <summary>
        /// Mirrors the PersonenkontoSimple overload for full Personenkonto objects: the list is
        /// copied on each getter call, and the selection is set only on a true dialog result.
        /// </summary>
        public static bool SelectPersonenkonto(System.Windows.Interop.IWin32Window owner, bool loadDebitoren, System.Collections.Generic.IList<Personenkonto> personenkonten, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            if (personenkonten == null)
                throw new ArgumentNullException("personenkonten");

            selection = null;

            Func<bool, System.Collections.Generic.List<Personenkonto>> getter = b => personenkonten.ToList();
            var dialog = new SelectionDialogs.PersonenkontoAuswahlDialog(loadDebitoren, getter, selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };
            if (dialog.ShowDialog(owner) != true)
                return false;

            selection = dialog.SelectedItem;
            return true;
        }

        #endregion Personenkonten
    }
}
