/*
 * Drives the dialog that lists the OposZahlungsbeleg entries of one account as of _stichtag, and
 * lets the user step to neighbouring accounts, open an entry, create a booking or start
 * ManuelleVerrechnung. Loading runs on background tasks: Initialize fetches the account name, the
 * FibuOposManuell permission and the entries, while ReloadZahlungsbelege refreshes the list alone;
 * both are followed by RaisePropertyChangedForSumValues because the four totals are computed from
 * the list on each read. _currentOposId is moved by navigation and read by loading, booking
 * creation and the account dialog.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;
using DrariRia.UI.Views.Starters;

namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    internal class OposBelegListViewModel : DialogEditViewModelBase
    {
        #region Fields

        private readonly long _mandantId;
        private readonly DateTime? _stichtag;
        /// <summary>
        /// _oposId keeps the constructor's account, while _currentOposId starts equal to it and is
        /// replaced by MovePreviousOpos and MoveNextOpos.
        /// </summary>
        private readonly long _oposId;

        private OposPaymentState _paymentState = OposPaymentState.OnlyOpen;
        private long _currentOposId;
        private string? _oposName;
        private IList<OposZahlungsbeleg>? _zahlungsbelege;
        private OposZahlungsbeleg? _selectedItem;
        private bool _canCreateOpos;
        /// <summary>
        /// Passed to GetKontoBefore and GetKontoAfter, so it decides which neighbouring accounts
        /// navigation may reach; changing it does not reload the current list.
        /// </summary>
        private bool _onlyWithSaldo = true;

        #endregion

        public OposBelegListViewModel(long mandantId, long oposId, DateTime? stichtag)
        {
            _mandantId = mandantId;
            _stichtag = stichtag;
            _currentOposId = _oposId = oposId;

            // Without a _stichtag the title shows today's date in the current culture's short date
            // pattern.
            Title = $"Liste der Oposbelege zum {stichtag ?? DateTime.Today:d}";
            SelectedItems = new List<OposZahlungsbeleg>();

            // Commands are assigned before Initialize starts its background load; Initialize
            // returns at once, so the constructor finishes before the account name and entries
            // arrive.
            InitializeOwnCommands();
            Initialize();
        }

        private void InitializeOwnCommands()
        {
            MovePreviousCommand = new DelegateCommand(o => { MovePreviousOpos(); });
            MoveNextCommand = new DelegateCommand(o => { MoveNextOpos(); });
            ShowBelegDetailCommand = new DelegateCommand(o => { ShowBelegDetail(); });
            EditPersonenkontoCommand = new DelegateCommand(o => { ShowPersonenkontoEditDialog(); });
            ManuelleVerrechnungCommand = new DelegateCommand(o => { ManuelleVerrechnung(); }, o => ManuelleVerrechnungEnabled);
            // The view passes its selection as a non-generic IList; SelectedItems is rebuilt from
            // its OposZahlungsbeleg elements only, and a null argument leaves it empty.
            // ManuelleVerrechnungEnabled is re-announced because it is computed from SelectedItems
            // and has no setter.
            SelectedItemsCommand = new DelegateCommand<System.Collections.IList?>(o =>
            {
                SelectedItems.Clear();
                if (o != null)
                    SelectedItems.AddRange(o.OfType<OposZahlungsbeleg>());

                OnPropertyChanged(nameof(ManuelleVerrechnungEnabled));
            });
            CreateBelegCommand = new DelegateCommand(o => { CreateBeleg(); });
        }

        /// <summary>
        /// Fire-and-forget task, run again after each navigation step. IsBusy is reset in finally
        /// even when a step throws; a failure is traced and shown, and the remaining steps are
        /// skipped.
        /// </summary>
        private void Initialize()
        {
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (var repo = ResolveRepository<IKontoRepository>())
                        OposName = repo.GetKontoName(_currentOposId, true) ?? "[Konto konnte nicht geladen werden]";

                    using (var repo = ResolveRepository<IFibuDatenRepository>())
                        CanCreateOpos = repo.CheckPermissionRewe(_mandantId, RewePermissionTypes.FibuOposManuell, out _);

                    ReloadZahlungsbelege();

                    RaisePropertyChangedForSumValues();
                }
                catch (Exception ex)
                {
                    Trace.TraceError("OposBelegListViewModel.Initialize: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }
        
        #region Commands

        public ICommand? MovePreviousCommand { get; private set; }
        public ICommand? MoveNextCommand { get; private set; }
        public ICommand? ShowBelegDetailCommand { get; private set; }
        public ICommand? EditPersonenkontoCommand { get; private set; }
        public ICommand? SelectedItemsCommand { get; private set; }
        public ICommand? ManuelleVerrechnungCommand { get; private set; }
        public ICommand? CreateBelegCommand { get; private set; }

        #endregion

        public string? OposName
        {
            get => _oposName;
            set
            {
                if (_oposName != value)
                {
                    _oposName = value;
                    OnPropertyChanged(nameof(OposName));
                }
            }
        }

        public OposPaymentState PaymentState
        {
            get => _paymentState;
            set
            {
                if (_paymentState != value)
                {
                    _paymentState = value;
                    OnPropertyChanged(nameof(PaymentState));

                    // Changing the state filter starts a background reload without waiting; the
                    // reload also raises the sum properties.
                    ReloadZahlungsbelegeAsTask();
                }
            }
        }

        public IList<OposZahlungsbeleg>? Zahlungsbelege
        {
            get => _zahlungsbelege;
            set
            {
                if (_zahlungsbelege != value)
                {
                    _zahlungsbelege = value;
                    OnPropertyChanged(nameof(Zahlungsbelege));
                }
            }
        }

        /// <summary>
        /// Summed from the current list on every read: null while no list is loaded, 0 for an empty
        /// list. Example: SummeOffen values 100.00 and -40.00 give 60.00. Replacing Zahlungsbelege
        /// notifies only that property, so RaisePropertyChangedForSumValues must follow each
        /// reload.
        /// </summary>
        public decimal? SummeFromOffenSum => Zahlungsbelege?.Sum(x => x.SummeOffen);
        public decimal? SummeFromRechnungsbetragSum => Zahlungsbelege?.Sum(x => x.SummeRechnungsbetrag);
        public decimal? SummeFromZahlungsbetragSum => Zahlungsbelege?.Sum(x => x.SummeZahlungsbetrag);
        public decimal? SummeFromSkontobetragSum => Zahlungsbelege?.Sum(x => x.SummeSkontobetrag);

        private void RaisePropertyChangedForSumValues()
        {
            OnPropertyChanged(nameof(SummeFromOffenSum));
            OnPropertyChanged(nameof(SummeFromRechnungsbetragSum));
            OnPropertyChanged(nameof(SummeFromZahlungsbetragSum));
            OnPropertyChanged(nameof(SummeFromSkontobetragSum));
        }

        public OposZahlungsbeleg? SelectedItem
        {
            get => _selectedItem;
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    OnPropertyChanged(nameof(SelectedItem));
                }
            }
        }

        public List<OposZahlungsbeleg> SelectedItems { get; }

        /// <summary>
        /// True only when more than one selected entry has a non-zero SummeOffen. Example: 50.00,
        /// 0.00 and -50.00 count two, so it is enabled; 20.00 plus 0.00 counts one, so it is not.
        /// </summary>
        public bool ManuelleVerrechnungEnabled => SelectedItems.Count(i => i.SummeOffen != 0.00m) > 1;

        public bool CanCreateOpos
        {
            get => _canCreateOpos;
            set
            {
                if (_canCreateOpos != value)
                {
                    _canCreateOpos = value;
                    OnPropertyChanged(nameof(CanCreateOpos));
                }
            }
        }

        public bool OnlyWithSaldo
        {
            get => _onlyWithSaldo;
            set
            {
                if (_onlyWithSaldo != value)
                {
                    _onlyWithSaldo = value;
                    OnPropertyChanged(nameof(OnlyWithSaldo));
                }
            }
        }

        /// <summary>
        /// Reports true without any further work.
        /// </summary>
        protected override bool Applying() => true;


        /// <summary>
        /// customState replaces PaymentState for this one load without changing the property;
        /// CreateBeleg uses it to view all entries for a moment and waits on the returned task.
        /// </summary>
        private Task ReloadZahlungsbelegeAsTask(OposPaymentState? customState = null) => Task.Run(() =>
        {
            try
            {
                IsBusy = true;
                ReloadZahlungsbelege(customState);
                RaisePropertyChangedForSumValues();
            }
            catch (Exception ex)
            {
                Trace.TraceError("OposBelegListViewModel.ReloadZahlungsbelegeAsTask: " + ex.Formatted());
                ShowMessageBox(ex);
            }
            finally
            {
                IsBusy = false;
            }
        });

        /// <summary>
        /// Runs synchronously on the calling thread; each shown caller already runs it inside
        /// Task.Run. The list is replaced as a whole, and SelectedItem and SelectedItems are not
        /// touched here.
        /// </summary>
        private void ReloadZahlungsbelege(OposPaymentState? customState = null)
        {
            using (var repo = ResolveRepository<IOposBelegRepository>())
            {
                var parms = new ZahlungsbelegSearchParameters
                {
                    KontoId = _currentOposId,
                    PaymentState = customState ?? PaymentState,
                    LoadErfassungsText = true,
                    LimitResultCount = -1,
                    Stichtag = _stichtag
                };

                Zahlungsbelege = repo.GetZahlungsbelege(_mandantId, 1, parms);
            }
        }
        
        /// <summary>
        /// Asks for the account before the current one, honouring OnlyWithSaldo; a null result or
        /// the same account changes nothing. Otherwise the id is replaced and Initialize reloads
        /// name, permission and list in the background, while this lookup itself runs on the
        /// calling thread.
        /// </summary>
        private void MovePreviousOpos()
        {
            try
            {
                Konto nextKonto;

                using (var repo = ResolveRepository<IKontoRepository>()!)
                    nextKonto = repo.GetKontoBefore(_currentOposId, true, OnlyWithSaldo);

                if (nextKonto != null && _currentOposId != nextKonto.Id)
                {
                    _currentOposId = nextKonto.Id;
                    Initialize();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("OposBelegListViewModel.MovePreviousOpos: " + ex.Formatted());
                ShowMessageBox(ex);
            }
        }

        /// <summary>
        /// Same as MovePreviousOpos but with GetKontoAfter, including the null and same-account
        /// checks.
        /// </summary>
        private void MoveNextOpos()
        {
            try
            {
                Konto nextKonto;

                using (var repo = ResolveRepository<IKontoRepository>()!)
                    nextKonto = repo.GetKontoAfter(_currentOposId, true, OnlyWithSaldo);

                if (nextKonto != null && _currentOposId != nextKonto.Id)
                {
                    _currentOposId = nextKonto.Id;
                    Initialize();
                }
            }
            catch (Exception ex)
            {
                Trace.TraceError("OposBelegListViewModel.MoveNextOpos: " + ex.Formatted());
                ShowMessageBox(ex);
            }
        }

        private void ShowBelegDetail()
        {
            // With no selected entry the command does nothing.
            if (SelectedItem is null)
                return;

            // Only a true dialog result counts as a saved change and triggers the background
            // reload.
            if (OposBelegStarter.ShowEditDialog(Owner, _mandantId, SelectedItem.ZahlungsplanId))
            {
                HasSavedChanges = true;
                ReloadZahlungsbelegeAsTask();
            }
        }

        private void ShowPersonenkontoEditDialog()
        {
            // The dialog's result is not used; neither OposName nor the list is reloaded here.
            KontoDialogStarter.ShowKontoEditDialog(Owner, _currentOposId, _mandantId);
        }

        private void CreateBeleg()
        {
            // Without the FibuOposManuell permission read in Initialize, the command does nothing.
            if (!CanCreateOpos)
                return;

            var model = new OposBelegEditViewModel(_mandantId, _currentOposId, null, null, null, 0.00m, true, true, false);
            var dlg = new Views.OposBelegEditDialog { DataContext = model };
            var dlgResult = dlg.ShowDialog(Owner);

            if (dlgResult != true)
                return;

            // HasSavedChanges is set before the booking is written; the save itself runs later on
            // a background task.
            HasSavedChanges = true;

            OposBuchung buchung;

            // For an existing document the matching entry must be found in Zahlungsbelege to get
            // its ZahlungsplanId. A list filtered by payment state may lack it, so it is first
            // reloaded with All, blocking until that load ends.
            if (model.FoundBeleg != null)
            {
                var reloadRequired = false;
                if (PaymentState != OposPaymentState.All)
                {
                    
                    reloadRequired = true;
                    TaskHelper.Await(ReloadZahlungsbelegeAsTask(OposPaymentState.All), true);
                }
                    
                var zb = Zahlungsbelege.FirstOrDefault(i => i.BelegId == model.FoundBeleg.Id);
                if (zb == null)
                {
                    ShowMessageBox("Die gefundene Beleg ist in dieser Liste noch nicht vorhanden. Bitte aktualisieren Sie diese Liste um fortzufahren.", "Beleg nicht vorhanden");
                    // When the list had been widened to All, it is reloaded with the user's
                    // PaymentState again, and no booking is created.
                    if (reloadRequired)
                        ReloadZahlungsbelegeAsTask();
                    return;
                }
                
                buchung = new OposBuchung { OposZahlungsplanId = zb.ZahlungsplanId };
            }
            else
            {
                // For a new document the booking is attached directly to the dialog's EditItem.
                buchung = new OposBuchung { OposZahlungsplanId = model.EditItem.Id };
            }

            // Rechnungsdatum must have been set by the dialog; .Value on null throws
            // InvalidOperationException.
            buchung.Belegdatum = model.Rechnungsdatum!.Value;
            // Betrag goes to one side only: with IsZahlung it is the Zahlungsbetrag and
            // Rechnungsbetrag is 0, otherwise the reverse. Example: Betrag 120.00 with IsZahlung
            // false gives Rechnungsbetrag 120.00, Zahlungsbetrag 0.
            buchung.Rechnungsbetrag = model.IsZahlung ? 0 : model.Betrag;
            buchung.Zahlungsbetrag = model.IsZahlung ? model.Betrag : 0;
            buchung.Type = OposBuchungType.Belegbuchung;

            // The reload after saving uses PaymentState, which also restores the normal filter
            // after a temporary All load above.
            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (var repo = ResolveRepository<IOposBelegRepository>()!)
                        repo.SaveOposBookings(new[] { buchung });

                    ReloadZahlungsbelege();
                    RaisePropertyChangedForSumValues();
                }
                catch (Exception ex)
                {
                    Trace.TraceError("OposBelegListViewModel.CreateBeleg: " + ex.Formatted());
                    ShowMessageBox(ex);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void ManuelleVerrechnung()
        {
            // The enable rule is repeated here, so the method has no effect unless at least two
            // selected entries have an open amount.
            if (!ManuelleVerrechnungEnabled)
                return;

            // Only entries with a non-zero SummeOffen are handed over, the same ones
            // ManuelleVerrechnungEnabled counts.
            var model = new OposManuelleVerrechnungViewModel(_mandantId, SelectedItems.Where(i => i.SummeOffen != 0.00m));
            var dlg = new Views.OposManuelleVerrechnungDialog { DataContext = model };
            var dlgResult = dlg.ShowDialog(Owner);

            if (dlgResult == true)
            {
                HasSavedChanges = true;
                ReloadZahlungsbelegeAsTask();
            }
        }

        /// <summary>
        /// Returns null for every column name, so no per-column message comes from here.
        /// </summary>
        public override string? this[string columnName] => null;
    }
}
