/*
 * Opens the account dialogs (Sachkonto and Personenkonto edit and create, the two account lists,
 * and the account pickers) and turns each dialog's outcome into a simple return value. The Window
 * overloads convert the owner with ToWin32Window and join the IWin32Window code path. That path
 * builds a view model and passes it to a private method, which creates the dialog, sets the view
 * model as DataContext, shows it, and then reads the result from the view model or the dialog.
 * Repositories come from DataFactoryRegistrar and are disposed by using blocks before any dialog
 * opens, and the class keeps no state between calls.
 */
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
    public static class KontoDialogStarter
    {
        public static bool? ShowKontoEditDialog(Window owner, long kontoId, long? mandantId)
        {
            return ShowKontoEditDialog(owner.ToWin32Window(), kontoId, mandantId);
        }

        /// <summary>
        /// Loads the account once to learn its type, then dispatches to the matching edit dialog.
        /// Returns null without showing anything when no account with kontoId exists, or when its
        /// type is none of SACHKONTO, DEBITOR or KREDITOR. Otherwise it returns the chosen dialog's
        /// result.
        /// </summary>
        public static bool? ShowKontoEditDialog(IWin32Window owner, long kontoId, long? mandantId)
        {
            Konto konto;
            // The repository is needed only for the type lookup, so it is disposed before any
            // dialog opens. The edit dialogs receive only kontoId, not the loaded Konto.
            using (var repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
            {
                konto = repo.GetKonto(kontoId);
            }

            if (konto == null)
            {
                return null;
            }

            switch (konto.Typ)
            {
                // Sachkonten accept a missing mandantId and pass it on as null.
                case KontenTypen.SACHKONTO:
                    return ShowSachkontoEditDialog(owner, kontoId, mandantId);
                case KontenTypen.DEBITOR:
                case KontenTypen.KREDITOR:
                    // Debitors and creditors need a Mandant. With mandantId null this throws
                    // ArgumentException after the lookup has already succeeded, instead of
                    // returning null.
                    if (!mandantId.HasValue)
                    {
                        throw new ArgumentException("Es muss zwingend eine MandantId übergeben werden",
                            nameof(mandantId));
                    }

                    return ShowPersonenkontoEditDialog(owner, mandantId.Value, kontoId);
                default:
                    return null;
            }
        }

        public static long ShowPersonenkontoCreateDialog(Window owner, long mandantId, bool isDebitor, string nummer = null)
        {
            return ShowPersonenkontoCreateDialog(owner.ToWin32Window(), mandantId, isDebitor, nummer);
        }


        /// <summary>
        /// Creates a Personenkonto, optionally prefilled with nummer. Returns the view model's Id
        /// only when the shared dialog method reports true. A dialog closed without saved changes
        /// yields 0, so callers must treat 0 as nothing created.
        /// </summary>
        public static long ShowPersonenkontoCreateDialog(IWin32Window owner, long mandantId, bool isDebitor, string nummer = null)
        {
            var viewModel = new PersonenkontoEditViewModel(mandantId, isDebitor, nummer);
            var resultPkt = ShowPersonenkontoEditDialog(owner, viewModel);
            // resultPkt is a bool?, so the != true test maps both false and null to 0.
            return resultPkt != true ? 0 : viewModel.Id;
        }
        
        public static bool? ShowPersonenkontoEditDialog(Window owner, long mandantId, long kontoId)
        {
            var viewModel = new PersonenkontoEditViewModel(mandantId, kontoId);
            return ShowPersonenkontoEditDialog(owner.ToWin32Window(), viewModel);
        }

        public static bool? ShowPersonenkontoEditDialog(IWin32Window owner, long mandantId, long kontoId)
        {
            var viewModel = new PersonenkontoEditViewModel(mandantId, kontoId);
            return ShowPersonenkontoEditDialog(owner, viewModel);
        }

        /// <summary>
        /// The windowLoaded callback runs from the dialog's Loaded event, so it executes while the
        /// dialog is being shown rather than before or after.
        /// </summary>
        public static bool? ShowPersonenkontoEditDialog(IWin32Window owner, long mandantId, long kontoId,
            Action windowLoaded)
        {
            var viewModel = new PersonenkontoEditViewModel(mandantId, kontoId);
            return ShowPersonenkontoEditDialog(owner, viewModel, windowLoaded);
        }

        /// <summary>
        /// Shared by every Personenkonto create and edit path. The outcome is the view model's
        /// HasSavedChanges read after ShowDialog returns; the dialog's own result is ignored.
        /// </summary>
        private static bool? ShowPersonenkontoEditDialog(IWin32Window owner, PersonenkontoEditViewModel model,
            Action windowLoaded = null)
        {
            var dlg = new PersonenkontoEditDialog
            {
                DataContext = model
            };

            if (windowLoaded != null)
            {
                // Subscribed before ShowDialog, because a handler added after the call would never
                // see the event. The sender and event arguments are ignored.
                dlg.Loaded += (os, oe) =>
                {
                    windowLoaded();
                };
            }

            dlg.ShowDialog(owner);

            return model.HasSavedChanges;
        }

        public static long ShowSachkontoCreateDialog(Window owner, long mandantId, SachkontoCreationOptionsModel options = null)
        {
            return ShowSachkontoCreateDialog(owner.ToWin32Window(), mandantId, options);
        }

        /// <summary>
        /// Same contract as ShowPersonenkontoCreateDialog: it returns viewModel.KontoId when the
        /// dialog path reports true, otherwise 0. options may be null and is passed on unchanged.
        /// </summary>
        public static long ShowSachkontoCreateDialog(IWin32Window owner, long mandantId, SachkontoCreationOptionsModel options = null)
        {
            var viewModel = new SachkontoEditViewModel(mandantId, options);
            var resultPkt = ShowSachkontoEditDialog(owner, viewModel);
            return resultPkt != true ? 0 : viewModel.KontoId;
        }

        /// <summary>
        /// Builds the view model itself and calls the private method directly, skipping the
        /// IWin32Window overload; both routes end in the same place.
        /// </summary>
        public static bool? ShowSachkontoEditDialog(Window owner, long kontoId, long? mandantId, SachkontoEditOptionsModel options = null)
        {
            return ShowSachkontoEditDialog(owner.ToWin32Window(), new SachkontoEditViewModel(kontoId, mandantId, options));
        }

        public static bool? ShowSachkontoEditDialog(IWin32Window owner, long kontoId, long? mandantId, SachkontoEditOptionsModel options = null)
        {
            return ShowSachkontoEditDialog(owner, new SachkontoEditViewModel(kontoId, mandantId, options));
        }

        public static bool? ShowSachkontoEditDialog(IWin32Window owner, long kontoId, long? mandantId,
            SachkontoEditOptionsModel options, Action windowLoaded)
        {
            return ShowSachkontoEditDialog(owner, new SachkontoEditViewModel(kontoId, mandantId, options), windowLoaded);
        }

        /// <summary>
        /// Sachkonto counterpart of the private Personenkonto method, with the same optional Loaded
        /// hook and the same HasSavedChanges result.
        /// </summary>
        private static bool? ShowSachkontoEditDialog(IWin32Window owner, SachkontoEditViewModel model,
            Action windowLoaded = null)
        {
            var dlg = new SachkontoEditDialog
            {
                DataContext = model
            };

            if (windowLoaded != null)
            {
                dlg.Loaded += (os, oe) =>
                {
                    windowLoaded();
                };
            }

            dlg.ShowDialog(owner);

            return model.HasSavedChanges;
        }

        public static bool ShowPersonenkontenDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideDebitoren = false, bool hideKreditoren = false, bool asDialog = true)
        {
            return ShowPersonenkontenDialog(owner.ToWin32Window(), mandantId, wj, hideDebitoren, hideKreditoren, asDialog);
        }

        public static bool ShowPersonenkontenDialog(IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideDebitoren = false, bool hideKreditoren = false, bool asDialog = true)
        {
            var model = new PersonenkontenViewModel(mandantId, hideDebitoren, hideKreditoren, wj);
            return ShowPersonenkontenDialog(owner, model, asDialog);
        }

        /// <summary>
        /// Shows the Personenkonten list either modally or with Show. HasChanges is consulted only
        /// on the modal path; when asDialog is false the method returns true whatever the view
        /// model holds.
        /// </summary>
        private static bool ShowPersonenkontenDialog(IWin32Window owner, PersonenkontenViewModel model, bool asDialog = true)
        {
            var dlg = new PersonenkontenDialog
            {
                DataContext = model
            };

            if (asDialog)
            {
                dlg.ShowDialog(owner);
            }
            else
            {
                dlg.Show(owner);
            }

            // Example: asDialog false gives true; asDialog true with HasChanges false gives false;
            // asDialog true with HasChanges true gives true.
            return !asDialog || model.HasChanges;
        }

        public static bool ShowMandantSachkontenDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideArchiv = false, bool asDialog = true)
        {
            return ShowMandantSachkontenDialog(owner.ToWin32Window(), mandantId, wj, hideArchiv, asDialog);
        }

        public static bool ShowMandantSachkontenDialog(IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideArchiv = false, bool asDialog = true)
        {
            // The positional arguments false (first) and true (last) are the reverse of the
            // true/false pair that SelectSachkontoDialog passes to the same constructor, and the
            // options slot is null here.
            var model = new SachkontenViewModel(false, mandantId, wj, hideArchiv, null, true);
            return ShowMandantSachkontenDialog(owner, model, asDialog);
        }

        /// <summary>
        /// Same modal/modeless rule as ShowPersonenkontenDialog: the modeless case always returns
        /// true.
        /// </summary>
        private static bool ShowMandantSachkontenDialog(IWin32Window owner, SachkontenViewModel model, bool asDialog = true)
        {
            var dlg = new SachkontenDialog
            {
                DataContext = model
            };

            if (asDialog)
            {
                dlg.ShowDialog(owner);
            }
            else
            {
                dlg.Show(owner);
            }

            return !asDialog || model.HasChanges;
        }

        public static KontoSearchResult SelectKontoDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, KontenDialogOptions options = null)
        {
            return SelectKontoDialog(owner.ToWin32Window(), mandantId, wj, options);
        }

        public static KontoSearchResult SelectKontoDialog(IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, KontenDialogOptions options = null)
        {
            // Rejects 0 and negative ids before any view model is built, and the value appears in
            // the message (for example, -5 gives "...: -5"). wj and options may be null and are
            // forwarded as they are.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine gültige Mandantenkennung übergeben: " + mandantId, nameof(mandantId));
            }

            var model = new KontenSelectViewModel(mandantId, options, wj);
            return SelectKontoDialog(owner, model);
        }

        /// <summary>
        /// Returns model.SelectedKonto only when the dialog result is exactly true; false or null
        /// gives null. A null return therefore means either a cancel or a confirmed dialog whose
        /// SelectedKonto was null.
        /// </summary>
        private static KontoSearchResult SelectKontoDialog(IWin32Window owner, KontenSelectViewModel model)
        {
            var dlg = new KontenSelectDialog
            {
                DataContext = model
            };

            var result = dlg.ShowDialog(owner);
            if (result != true)
            {
                return null;
            }

            return model.SelectedKonto;
        }

        public static KontoSearchResult SelectSachkontoDialog(Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideArchiv = false, SachkontenDialogOptions parameters = null)
        {
            return SelectSachkontoDialog(owner.ToWin32Window(), mandantId, wj, hideArchiv, parameters);
        }

        public static KontoSearchResult SelectSachkontoDialog(IWin32Window owner, long mandantId, Wirtschaftsjahr wj = null, bool hideArchiv = false, SachkontenDialogOptions parameters = null)
        {
            // Same mandantId check as SelectKontoDialog. Here SachkontenViewModel gets true first
            // and false last, and parameters is passed through unchanged.
            if (mandantId <= 0)
            {
                throw new ArgumentException("Keine gültige Mandantenkennung übergeben: " + mandantId, nameof(mandantId));
            }

            var model = new SachkontenViewModel(true, mandantId, wj, hideArchiv, parameters, false);
            return SelectSachkontoDialog(owner, model);
        }

        /// <summary>
        /// Same result rule as the Konto picker: null unless the dialog returns true.
        /// </summary>
        private static KontoSearchResult SelectSachkontoDialog(IWin32Window owner, SachkontenViewModel model)
        {
            var dlg = new SachkontenSelectDialog
            {
                DataContext = model
            };

            var result = dlg.ShowDialog(owner);
            if (result != true)
            {
                return null;
            }

            return model.SelectedKonto;
        }

        public static bool SelectPersonenkonto(Window owner, long mandantId, bool loadDebitoren, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), mandantId, loadDebitoren, selectedItem, out selection,
                allowNoneSelection);
        }

        public static bool SelectPersonenkonto(Window owner, bool loadDebitoren, IList<PersonenkontoSimple> personenkonten, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), loadDebitoren, personenkonten, selectedItem, out selection,
                allowNoneSelection);
        }

        public static bool SelectPersonenkonto(Window owner, long mandantId, bool loadDebitoren, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), mandantId, loadDebitoren, selectedItem, out selection,
                allowNoneSelection);
        }

        public static bool SelectPersonenkonto(Window owner, bool loadDebitoren, IList<Personenkonto> personenkonten, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            return SelectPersonenkonto(owner.ToWin32Window(), loadDebitoren, personenkonten, selectedItem, out selection,
                allowNoneSelection);
        }

        /// <summary>
        /// Loads the simple list for mandantId with the loadDebitoren flag and disposes the
        /// repository. It then hands that list to the list-based overload, which shows the picker.
        /// </summary>
        public static bool SelectPersonenkonto(IWin32Window owner, long mandantId, bool loadDebitoren, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            IList<PersonenkontoSimple> personenkonten;
            using (IKontoRepository repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
            {
                personenkonten = repo.GetPersonenkontenSimple(mandantId, loadDebitoren);
            }

            return SelectPersonenkonto(owner, loadDebitoren, personenkonten, selectedItem, out selection,
                allowNoneSelection);
        }

        /// <summary>
        /// Picker over a caller-supplied list. Returns true and sets selection to the dialog's
        /// SelectedItem only when the dialog returns true; otherwise it returns false and selection
        /// is null. A null list throws, while an empty list is passed on as it is.
        /// </summary>
        public static bool SelectPersonenkonto(IWin32Window owner, bool loadDebitoren, IList<PersonenkontoSimple> personenkonten, PersonenkontoSimple selectedItem, out PersonenkontoSimple selection, bool allowNoneSelection = false)
        {
            if (personenkonten == null)
            {
                throw new ArgumentNullException(nameof(personenkonten));
            }

            // Assigned before the dialog opens so that the out parameter is also set on the false
            // return path.
            selection = null;
            // The loader ignores its argument and returns a new List copy of personenkonten on
            // each call, so the dialog never receives the caller's list instance.
            var dlg = new PersonenkontoSimpleAuswahlDialog(loadDebitoren, b => personenkonten.ToList(), selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };

            if (dlg.ShowDialog(owner) != true)
            {
                return false;
            }

            selection = dlg.SelectedItem;
            return true;
        }

        /// <summary>
        /// Same flow as the simple variant, but it loads full Personenkonto records through
        /// GetPersonenkonten.
        /// </summary>
        public static bool SelectPersonenkonto(IWin32Window owner, long mandantId, bool loadDebitoren, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            IList<Personenkonto> personenkonten;
            using (IKontoRepository repo = DataFactoryRegistrar.ResolveRepository<IKontoRepository>())
            {
                personenkonten = repo.GetPersonenkonten(mandantId, loadDebitoren);
            }

            return SelectPersonenkonto(owner, loadDebitoren, personenkonten, selectedItem, out selection,
                allowNoneSelection);
        }

        /// <summary>
        /// Same contract as the PersonenkontoSimple overload, but with Personenkonto items and
        /// PersonenkontoAuswahlDialog.
        /// </summary>
        public static bool SelectPersonenkonto(IWin32Window owner, bool loadDebitoren, IList<Personenkonto> personenkonten, Personenkonto selectedItem, out Personenkonto selection, bool allowNoneSelection = false)
        {
            if (personenkonten == null)
            {
                throw new ArgumentNullException(nameof(personenkonten));
            }

            selection = null;
            var dlg = new PersonenkontoAuswahlDialog(loadDebitoren, b => personenkonten.ToList(), selectedItem)
            {
                AllowNoneSelection = allowNoneSelection
            };

            if (dlg.ShowDialog(owner) != true)
            {
                return false;
            }

            selection = dlg.SelectedItem;
            return true;
        }
    }
}
