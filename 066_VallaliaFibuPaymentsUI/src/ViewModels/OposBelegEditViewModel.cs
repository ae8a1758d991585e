/*
 * Drives a dialog for creating or editing an Oposbeleg together with one OposZahlungsplan. Each
 * public constructor first goes through a shared constructor that creates the commands and the
 * direct-debit choices. It then starts a background task: InitializeNew for a new document, or
 * InitializeExisting, which loads the plan and copies its values into the bound properties.
 * Choosing a bank connection rebuilds the SEPA mandate list, and opening the booking tab loads the
 * document's bookings once so they can be inspected or reversed. Applying runs SavingBeleg, which
 * checks the document number, writes the edited values back into EditItem and persists them unless
 * only applying changes was requested.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;

using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Models;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Views;
using Vallalia.Linq;
using Vallalia.Rechnungswesen;
using DrariRia;
using DrariRia.UI.Views.Starters;

using static Vallalia.Common.OsTools.Text.StringExtensions;

namespace Vallalia.Fibu.Payments.UI.ViewModels {
    /// <summary>
    /// Dialog view model that reports its outcome through EditItem, FoundBeleg and QuickExit, and
    /// sets HasSavedChanges whenever data was written or changed.
    /// </summary>
    internal class OposBelegEditViewModel :
        DialogEditViewModelBase {

        /// <summary>
        /// Mandant scope for the repository calls made here: title, storno permission, booking
        /// queries and deleting manual settlements.
        /// </summary>
        private readonly long _mandantId;
        /// <summary>
        /// When true, SavingBeleg only copies the edited values into EditItem and does not call
        /// SaveZahlungsplan. The id constructor always passes false.
        /// </summary>
        private readonly bool _onlyApplyChanges;
        /// <summary>
        /// Decides what SavingBeleg does when storage already holds a document with the entered
        /// number: offer the found document instead of only rejecting the number.
        /// </summary>
        private readonly bool _reuseExistingBeleg;
        private int _tabIndex;
        /// <summary>
        /// Account of the document. It is set by the new-document constructor and replaced by the
        /// loaded document's KontoId in InitializeExisting; zero makes LoadErfassungDetails skip
        /// the query.
        /// </summary>
        private long _kontoId;
        private string _belegNumber;
        private string _remarks;
        private string _tag;
        private bool _isMahnsperre;
        private bool _isZahlungssperre;
        private KeyValuePair<LastschriftArten, string> _selectedLastschriftart;
        private IList<KeyValuePair<long, string>> _bankverbindungen;
        /// <summary>
        /// Written directly by InitializeBanken so that rebuilding the list does not go through the
        /// setter, which would reload the mandate list.
        /// </summary>
        private KeyValuePair<long, string> _selectedBankverbindung;
        private IList<KeyValuePair<long, string>> _mandate;
        private KeyValuePair<long, string> _selectedMandat;
        /// <summary>
        /// Dates are null when unset, while the plan stores DateTime.MinValue for that case;
        /// InitializeExisting and SavingBeleg convert between both forms.
        /// </summary>
        private DateTime? _rechnungsdatum;
        private DateTime? _faelligkeitsdatum;
        private DateTime? _zahlplandatum;
        private bool _ignoreSkonto;
        private DateTime? _skontodatum;
        private decimal _skontoInProzent;
        private bool _isZahlung;
        private decimal _betrag;
        /// <summary>
        /// Filled from the plan's SummeSkontoMaxBetrag for display; SavingBeleg does not copy it
        /// back.
        /// </summary>
        private decimal _skontobetrag;
        private short _mahnzaehler;
        private IList<OposErfassungDetail> _erfassungen;
        /// <summary>
        /// Set after the first successful load of Erfassungen, so switching tabs again does not
        /// query again; forced reloads ignore it.
        /// </summary>
        private bool _erfassungenLoaded;
        private bool _canStornoErfassung;
        private bool _isOnline;
        private OposErfassungDetail _selectedErfassung;
        /// <summary>
        /// Plans of the same session that may not be saved yet; SavingBeleg checks them for a
        /// clashing document number. The constructor replaces this initial list with the argument
        /// or with a new empty list.
        /// </summary>
        private readonly IList<OposZahlungsplan> _unsavedPlaene = new List<OposZahlungsplan>();

        #region Constructor

        /// <summary>
        /// Common setup for all public constructors. It runs, including Initialize, before their
        /// bodies, so the commands and LastschriftArten already exist when the background
        /// initialization starts.
        /// </summary>
        private OposBelegEditViewModel(long mandantId,
            IList<OposZahlungsplan> unsavedPlaene,
            bool onlyApplyChanges)
        {
            _mandantId = mandantId;
            // A null argument becomes an empty list, so the duplicate check in SavingBeleg can
            // enumerate it without a null test.
            _unsavedPlaene = unsavedPlaene ?? new List<OposZahlungsplan>();
            _onlyApplyChanges = onlyApplyChanges;
            Initialize();
        }

        /// <summary>
        /// Initialisiert eine Instanz der <see cref="OposBelegEditViewModel"/>-Klasse für einen neuen Beleg.
        /// </summary>
        /// <param name="mandantId">Der eindeutige Identifikator des Mandanten.</param>
        /// <param name="kontoId">Der eindeutige Identifikator des Personenkontos.</param>
        /// <param name="unsavedPlaene">Die für diese Erfassungssitzung angelegten, aber noch nicht gespeicherten Oposbelege.</param>
        /// <param name="belegNummer">Die Vorbelegung der Belegnummer.</param>
        /// <param name="belegDatum">Die Vorbelegung der Rechnungsdaten.</param>
        /// <param name="betrag">Der Belegbetrag.</param>
        /// <param name="allowBetragAuswahl">Ob der Belegbetrag für Rechnungs- oder Zahlungsbetrag verwendet werden soll.</param>
        /// <param name="reuseExistingBeleg">Ob ein bereits existierender Beleg evtl. mit einem neuen Zahlungsplan weiter verwendet werden soll.</param>
        public OposBelegEditViewModel(long mandantId,
            long kontoId,
            IList<OposZahlungsplan> unsavedPlaene,
            string belegNummer = null,
            DateTime? belegDatum = null,
            decimal? betrag = null,
            bool allowBetragAuswahl = false,
            bool reuseExistingBeleg = false,
            bool onlyApplyChanges = true)
            : this(mandantId, unsavedPlaene, onlyApplyChanges)
        {
            _kontoId = kontoId;
            _reuseExistingBeleg = reuseExistingBeleg;
            BelegNumber = belegNummer;
            Rechnungsdatum = belegDatum;
            Betrag = betrag ?? 0m;
            // The amount is editable only when the caller passed one, even zero. For example,
            // betrag = 0m gives Betrag 0 and AllowBetrag true, which then fails the Betrag
            // validation until an amount is entered.
            AllowBetrag = betrag.HasValue;
            // Choosing between invoice and payment amount needs both a passed amount and the flag;
            // without an amount the flag is ignored.
            AllowBetragAuswahl = betrag.HasValue && allowBetragAuswahl;

            // Started last because the background task reads _kontoId and AllowBetrag, which must
            // already be set.
            InitializeNew();
        }

        /// <summary>
        /// Initialisiert eine Instanz der <see cref="OposBelegEditViewModel"/>-Klasse für einen vorhandenen Beleg.
        /// </summary>
        /// <param name="mandantId">Der eindeutige Identifikator des Mandanten.</param>
        /// <param name="zahlungsplanId">Der eindeutige Identifikator des zu editierenden Zahlungsplans.</param>
        /// <param name="unsavedPlaene">Die für diese Erfassungssitzung angelegten, aber noch nicht gespeicherten Oposbelege.</param>
        public OposBelegEditViewModel(long mandantId, long zahlungsplanId, IList<OposZahlungsplan> unsavedPlaene)
            : this(mandantId, unsavedPlaene, false)
        {
            // A plan addressed by id already exists in storage, so its booking tab is always
            // offered.
            ShowErfassungenTab = true;
            InitializeExisting(zahlungsplanId);
        }

        /// <summary>
        /// Initialisiert eine Instanz der <see cref="OposBelegEditViewModel"/>-Klasse für einen vorhandenen Beleg.
        /// </summary>
        /// <param name="mandantId">Der eindeutige Identifikator des Mandanten.</param>
        /// <param name="zahlungsplan">Der zu editierende Zahlungsplan.</param>
        /// <param name="unsavedPlaene">Die für diese Erfassungssitzung angelegten, aber noch nicht gespeicherten Oposbelege.</param>
        public OposBelegEditViewModel(long mandantId, OposZahlungsplan zahlungsplan, bool onlyApplyChanges, IList<OposZahlungsplan> unsavedPlaene)
            : this(mandantId, unsavedPlaene, onlyApplyChanges)
        {
            EditItem = zahlungsplan ?? throw new ArgumentNullException(nameof(zahlungsplan));
            // A passed plan with Id 0 is not stored yet and has no bookings to list, so the tab
            // stays hidden.
            ShowErfassungenTab = zahlungsplan.Id > 0;
            // Passing null skips the repository fetch, because the lifted comparison null > 0 is
            // false, and keeps the plan assigned above.
            InitializeExisting(null);
        }

        #endregion
        #region Initialization

        /// <summary>
        /// Creates the commands and the direct-debit choices; shared by every constructor and run
        /// before any background loading.
        /// </summary>
        private void Initialize()
        {
            ShowAttachmentCommand = new DelegateCommand<OposErfassungDetail>(ShowAttachment);
            EditKontoCommand = new DelegateCommand(o => EditKonto());
            EditBankverbindungCommand = new DelegateCommand(o => EditBankverbindung());
            EditSepaMandatCommand = new DelegateCommand(o => EditSepaMandat());

            // CanExecute only checks for a selection. The handlers also require the booking tab
            // (TabIndex 1) and, for storno, the permission rule in CanStornoSelectedErfassung.
            ShowErfassungInfoCommand = new DelegateCommand(o => ShowSelectedErfassungInfo(), o => (SelectedErfassung != null));
            StornoErfassungCommand = new DelegateCommand(o => StornoSelectedErfassung(), o => (SelectedErfassung != null));

            // The first entry, with key Unbekannt, stands for the personal account's own setting.
            // It is the default here and the fallback when loading a document.
            LastschriftArten = new List<KeyValuePair<LastschriftArten, string>>
            {
                new KeyValuePair<LastschriftArten, string>(Vallalia.LastschriftArten.Unbekannt, "<laut Personenkonto>"),
                new KeyValuePair<LastschriftArten, string>(Vallalia.LastschriftArten.Keine, "Kein Lastschriftverfahren"),
                new KeyValuePair<LastschriftArten, string>(Vallalia.LastschriftArten.BasisLastschrift, "Einzug (Basislastschrift)"),
                new KeyValuePair<LastschriftArten, string>(Vallalia.LastschriftArten.FirmenLastschrift, "Abbuchung (Firmenlastschrift)")
            };
            // Set via the field, so no change notification is raised during construction.
            _selectedLastschriftart = LastschriftArten.FirstOrDefault();
        }

        /// <summary>
        /// Rebuilds the bank connection choices for an account and selects the entry whose key is
        /// bvId. Key 0 is the placeholder for the account's own setting, so the default bvId 0
        /// selects it. A bvId not in the list leaves the default pair (key 0, no text) selected.
        /// </summary>
        private void InitializeBanken(long kontoId, long bvId = 0)
        {
            var list = new List<KeyValuePair<long, string>>
            {
                new KeyValuePair<long, string>(0, "<laut Personenkonto>")
            };
            // Up to five connections from the account's current data are listed in slot order;
            // empty slots are skipped.
            using(var repo = ResolveRepository<IKontoRepository>()) {
                var konto = repo.GetPersonenkonto(kontoId);
                if (konto != null) {
                    if (konto.CurrentDaten.Bankverbindung1 != null)
                        AddBankverbindung(konto.CurrentDaten.Bankverbindung1);
                    if (konto.CurrentDaten.Bankverbindung2 != null)
                        AddBankverbindung(konto.CurrentDaten.Bankverbindung2);
                    if (konto.CurrentDaten.Bankverbindung3 != null)
                        AddBankverbindung(konto.CurrentDaten.Bankverbindung3);
                    if (konto.CurrentDaten.Bankverbindung4 != null)
                        AddBankverbindung(konto.CurrentDaten.Bankverbindung4);
                    if (konto.CurrentDaten.Bankverbindung5 != null)
                        AddBankverbindung(konto.CurrentDaten.Bankverbindung5);
                }
                else if (AllowBetrag) {
                    IsZahlung = true;
                }
            }
            // A new list object is created each time, so the setter's reference check always
            // raises the change.
            Bankverbindungen = list;
            // Assigning the field directly keeps the setter from reloading mandates, so the
            // binding is notified by hand.
            _selectedBankverbindung = list.SingleOrDefault(x => x.Key == bvId);
            OnPropertyChanged("SelectedBankverbindung");

            // The label is "IBAN, bank name" when the bank is loaded; otherwise it is the IBAN
            // alone.
            void AddBankverbindung(Bankverbindung bv)
            {
                string text = (bv.Bank != null)
                    ? bv.IBAN + ", " + bv.Bank.Name
                    : bv.IBAN;
                list.Add(new KeyValuePair<long, string>(bv.Id, text));
            }
        }

        /// <summary>
        /// Rebuilds the SEPA mandate choices for bank connection bvId and picks the selection.
        /// Without a real connection (bvId 0), only the standard-mandate placeholder is offered and
        /// selected.
        /// </summary>
        private void InitializeMandate(long bvId = 0, long mandatId = 0)
        {
            var list = new List<KeyValuePair<long, string>>
            {
                new KeyValuePair<long, string>(0, "<Standard-Sepamandat>")
            };
            var emptyItem = list.First();
            if (bvId > 0) {
                using(var repo = ResolveRepository<IBankRepository>()) {
                    var mandate = repo.GetSepaMandate(bvId, true);
                    // Each mandate of the connection is labelled with its mandate reference.
                    list.AddRange(mandate.Select(mandat => new KeyValuePair<long, string>(mandat.Id, "Mandatsreferenz: " + mandat.MandatsReferenz)));
                }
                // The document's deviating mandate id; it is 0 when there is no plan, no document,
                // or no mandate set.
                long id = EditItem?.OposBeleg?.AbwSepaMandatId ?? 0;
                // An explicit mandatId wins and must be in the loaded list, because First throws
                // otherwise. EditSepaMandat passes the current selection here after editing it.
                if (mandatId > 0) {
                    emptyItem = list.First(x => x.Key == mandatId);
                }
                else if (id > 0 && EditItem.OposBeleg.AbwSepaMandat?.BankverbindungId == bvId) {
                    if (list.All(x => x.Key != id)) {
                        list.Add(new KeyValuePair<long, string>(id, "Mandatsreferenz: " + (EditItem.OposBeleg.AbwSepaMandat?.MandatsReferenz ?? "[nicht geladen]")));
                        emptyItem = list.Last();
                    }
                    else {
                        emptyItem = list.First(x => x.Key == id);
                    }
                }
            }
            Mandate = list;
            // Field assignment plus manual notification, as with the bank selection.
            _selectedMandat = emptyItem;
            OnPropertyChanged("SelectedMandat");
        }

        /// <summary>
        /// Background initialization for a new document: the title from the mandant name, the
        /// storno permission, the account's bank connections and the bare mandate list. IsBusy is
        /// true during the work, any exception is traced and shown, and finally resets IsBusy.
        /// </summary>
        private void InitializeNew()
        {
            Task.Run(() => {
                try {
                    IsBusy = true;

                    IsOnline = DataFactoryRegistrar.Current.ApplicationScenario == Applications.ApplicationScenario.Online;
                    using(var repo = ResolveRepository<IMandantRepository>()) {
                        Title = "Oposbeleg anlegen: " + repo.GetName(_mandantId);
                    }
                    using(var repo = ResolveRepository<IFibuDatenRepository>()) {
                        // This permission decides CanStornoSelectedErfassung for bookings that are
                        // not manual settlements; the out value is discarded.
                        CanStornoErfassung = repo.CheckPermissionRewe(_mandantId, RewePermissionTypes.Stornieren_OP_Buchung, out _);
                    }
                    InitializeBanken(_kontoId);
                    // No connection is selected yet, so the list holds only the standard-mandate
                    // placeholder.
                    InitializeMandate();
                }
                catch (Exception e) {
                    Trace.TraceError("OposBelegEditViewModel.InitializeNew: " + e.Formatted());
                    ShowMessageBox(e);
                }
                finally {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Background load for an existing plan. It fetches the plan when an id is given and loads
        /// its document if only the document id is known. It then fills the title and choice lists
        /// and copies the document and plan values into the bound properties.
        /// </summary>
        private void InitializeExisting(long? zahlungsplanId)
        {
            Task.Run(() => {
                try {
                    IsBusy = true;

                    IsOnline = DataFactoryRegistrar.Current.ApplicationScenario == Applications.ApplicationScenario.Online;
                    using(var repo = ResolveRepository<IFibuDatenRepository>()) {
                        CanStornoErfassung = repo.CheckPermissionRewe(_mandantId, RewePermissionTypes.Stornieren_OP_Buchung, out _);
                    }

                    using(var repo = ResolveRepository<IOposBelegRepository>()) {
                        // Null and non-positive ids skip the fetch and keep the EditItem set by
                        // the constructor.
                        if (zahlungsplanId > 0) {
                            EditItem = repo.GetZahlungsplan(zahlungsplanId.Value);
                        }
                        // Lifted comparison: a null EditItem gives false here, and the next check
                        // reports it.
                        if (EditItem?.OposBelegId > 0 && EditItem.OposBeleg == null) {
                            EditItem.OposBeleg = repo.GetBeleg(EditItem.OposBelegId);
                        }

                        if (EditItem?.OposBeleg == null) {
                            // With no plan or document, the dialog closes with result false once
                            // the message is confirmed. The return below still runs the finally
                            // block that resets IsBusy.
                            ShowMessageBox("Der angeforderte Oposbeleg bzw. -zahlungsplan wurde nicht gefunden.", buttons => {
                                Close(null, false);
                            }, "Laden", MbButtons.Ok, MbButtons.Ok, MbIcons.Error);
                            return;
                        }

                        using(var kRepo = repo.ResolveRepository<IKontoRepository>()) {
                            Title = "Oposbeleg bearbeiten: " + (kRepo.GetKontoName(EditItem.OposBeleg.KontoId, true) ?? "[Konto konnte nicht geladen werden]");
                        }
                        // Banks are listed without a preselection and mandates with only the
                        // placeholder. The selection is set further down, so the setter loads the
                        // matching mandates.
                        InitializeBanken(EditItem.OposBeleg.KontoId);
                        InitializeMandate();
                        // A deviating connection that is not among the account's connections is
                        // appended, so the stored value can still be shown and saved. An id the
                        // repository cannot find gets the invalid marker as its label.
                        if (EditItem.OposBeleg.AbwBankverbindungId > 0) {
                            if (Bankverbindungen.All(x => x.Key != EditItem.OposBeleg.AbwBankverbindungId)) {
                                using(var bRepo = repo.ResolveRepository<IBankRepository>()) {
                                    var bvBank = bRepo.GetBankverbindung(EditItem.OposBeleg.AbwBankverbindungId);
                                    if (bvBank == null)
                                        Bankverbindungen.Add(new KeyValuePair<long, string>(EditItem.OposBeleg.AbwBankverbindungId, "[Ungültige Bankverbindung]"));
                                    else {
                                        var text = bvBank.Bank != null
                                                ? bvBank.IBAN + ", " + bvBank.Bank.Name
                                                : bvBank.IBAN;
                                        Bankverbindungen.Add(new KeyValuePair<long, string>(EditItem.OposBeleg.AbwBankverbindungId, text));
                                    }
                                    // The list object stays the same, so the setter would not
                                    // notify; the change is raised by hand.
                                    OnPropertyChanged("Bankverbindungen");
                                }
                            }
                        }
                    }

                    // From here on, the loaded document supplies the account used for the booking
                    // query and the account dialog.
                    _kontoId = EditItem.OposBeleg.KontoId;
                    BelegNumber = EditItem.OposBeleg.Belegnummer;
                    Remarks = EditItem.OposBeleg.Bemerkung;
                    Tag = EditItem.OposBeleg.Selektion;
                    IsMahnsperre = EditItem.OposBeleg.IsMahnsperre;
                    IsZahlungssperre = EditItem.OposBeleg.IsZahlungssperre;
                    // This goes through the setter: when the key differs from the placeholder 0,
                    // InitializeMandate runs for it and preselects the document's mandate. For
                    // example, AbwBankverbindungId 7 loads the mandates of connection 7.
                    SelectedBankverbindung = Bankverbindungen.SingleOrDefault(x => x.Key == EditItem.OposBeleg.AbwBankverbindungId);
                    SelectedLastschriftart = LastschriftArten.Where(x => x.Key == EditItem.OposBeleg.AbwLastschriftart).InsertItem(LastschriftArten.FirstOrDefault()).FirstOrDefault();
                    // DateTime.MinValue in the plan stands for "no date" and becomes null here;
                    // SavingBeleg converts null back to MinValue.
                    Rechnungsdatum = EditItem?.Rechnungsdatum == DateTime.MinValue ? (DateTime?)null : EditItem?.Rechnungsdatum;
                    Faelligkeitsdatum = EditItem?.Faelligkeitsdatum == DateTime.MinValue ? (DateTime?)null : EditItem?.Faelligkeitsdatum;
                    Zahlplandatum = EditItem?.Zahlplandatum == DateTime.MinValue ? (DateTime?)null : EditItem?.Zahlplandatum;
                    IgnoreSkonto = EditItem.IgnoreSkonto;
                    Skontodatum = EditItem?.Skontoziel == DateTime.MinValue ? (DateTime?)null : EditItem?.Skontoziel;
                    SkontoInProzent = EditItem.SkontoInProzent;
                    // Shown only; SavingBeleg does not copy Skontobetrag, Betrag or IsZahlung back
                    // into the plan.
                    Skontobetrag = EditItem.SummeSkontoMaxBetrag;
                    Mahnzaehler = EditItem.Mahnzaehler;
                }
                catch (Exception e) {
                    Trace.TraceError("OposBelegEditViewModel.InitializeExisting: " + e.Formatted());
                    ShowMessageBox(e);
                }
                finally {
                    IsBusy = false;
                }
            });
        }

        #endregion
        #region Properties

        /// <summary>
        /// Liefert den oder legt den zu bearbeitenden Zahlungsplan fest.
        /// </summary>
        public OposZahlungsplan EditItem { get; private set; }

        /// <summary>
        /// Liefert einen Wert der angibt, ob der Dialog abgeschlossen ist.
        /// </summary>
        public bool QuickExit { get; private set; }

        /// <summary>
        /// Liefert ggf. einen bereits vorhanden bzw. anderen als den verwendeten Beleg.
        /// </summary>
        public OposBeleg FoundBeleg { get; private set; }

        /// <summary>
        /// Liefert oder legt den <see cref="ICommand"/> zum Anzeigen eines Belegs fest.
        /// </summary>
        public ICommand ShowAttachmentCommand { get; private set; }

        /// <summary>
        /// Liefert oder legt den <see cref="ICommand"/> zum Editieren des Personenkontos fest.
        /// </summary>
        public ICommand EditKontoCommand { get; private set; }

        /// <summary>
        /// Liefert oder legt den <see cref="ICommand"/> zum Editieren der ausgewählten Personenkonto-Bankverbindung fest.
        /// </summary>
        public ICommand EditBankverbindungCommand { get; private set; }

        /// <summary>
        /// Liefert oder legt den <see cref="ICommand"/> zum Editieren des ausgewählten SEPA-Mandats fest.
        /// </summary>
        public ICommand EditSepaMandatCommand { get; private set; }

        /// <summary>
        /// Liefert oder legt den <see cref="ICommand"/> zum Anzeigen von Informationen über eine Erfassung fest.
        /// </summary>
        public ICommand ShowErfassungInfoCommand { get; private set; }

        /// <summary>
        /// Liefert oder legt den <see cref="ICommand"/> zum Stornieren der ausgewählten Erfassung fest.
        /// </summary>
        public ICommand StornoErfassungCommand { get; private set; }

        /// <summary>
        /// Liefert die mögliche Lastschriftart.
        /// </summary>
        public IList<KeyValuePair<LastschriftArten, string>> LastschriftArten { get; private set; }

        #endregion
        #region Observables

        /// <summary>
        /// Liefert den Index des aktiven Tabs.
        /// </summary>
        public int TabIndex {
            get => _tabIndex;
            set {
                if (_tabIndex != value) {
                    _tabIndex = value;
                    OnPropertyChanged();
                    // Both availability flags test TabIndex == 1, so they are re-announced with
                    // it.
                    OnPropertyChanged(nameof(CanShowSelectedErfassungInfo));
                    OnPropertyChanged(nameof(CanStornoSelectedErfassung));

                    // Switching to the booking tab starts the lazy load; for other tabs
                    // LoadErfassungDetails returns at once.
                    LoadErfassungDetails();
                }
            }
        }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob der Belegbetrag einstellbar ist.
        /// </summary>
        public bool AllowBetrag { get; }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob der Belegbetrag für den Rechnungs- oder Zahlungsbetrag verwendet werden soll.
        /// </summary>
        public bool AllowBetragAuswahl { get; }

        /// <summary>
        /// Liefert einen Wert, der angibt, ob der Erfassungstab sichtbar ist.
        /// </summary>
        public bool ShowErfassungenTab { get; }

        /// <summary>
        /// Liefert oder legt die Belegnummer fest.
        /// </summary>
        public string BelegNumber {
            get => _belegNumber;
            set {
                if (_belegNumber != value) {
                    _belegNumber = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgende Bemerkung fest.
        /// </summary>
        public string Remarks {
            get => _remarks;
            set {
                if (_remarks != value) {
                    _remarks = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgenden Selektionstext fest.
        /// </summary>
        public string Tag {
            get => _tag;
            set {
                if (_tag != value) {
                    _tag = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgende Mahnsperre fest.
        /// </summary>
        public bool IsMahnsperre {
            get => _isMahnsperre;
            set {
                if (_isMahnsperre != value) {
                    _isMahnsperre = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgende Zahlungssperre fest.
        /// </summary>
        public bool IsZahlungssperre {
            get => _isZahlungssperre;
            set {
                if (_isZahlungssperre != value) {
                    _isZahlungssperre = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgende Lastschriftart fest.
        /// </summary>
        public KeyValuePair<LastschriftArten, string> SelectedLastschriftart {
            get => _selectedLastschriftart;
            set {
                // Only the key is compared, so a pair with the same key but another label is not
                // taken over.
                if (_selectedLastschriftart.Key != value.Key) {
                    _selectedLastschriftart = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert die vorhandenen Bankverbindungen des gewählten Personenkontos oder legt solche fest.
        /// </summary>
        public IList<KeyValuePair<long, string>> Bankverbindungen
        {
            get => _bankverbindungen;
            set {
                if(!ReferenceEquals(_bankverbindungen, value)) {
                    _bankverbindungen = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert folgende gewählte Bankverbindung oder legt eine solche fest.
        /// </summary>
        public KeyValuePair<long, string> SelectedBankverbindung
        {
            get => _selectedBankverbindung;
            set {
                // Keys are compared because the pairs are recreated on every list rebuild.
                if (_selectedBankverbindung.Key != value.Key) {
                    _selectedBankverbindung = value;
                    OnPropertyChanged();

                    // Each new selection reloads the mandate choices for that connection and
                    // resets the mandate selection, preferring the document's own mandate when it
                    // belongs to the connection; key 0 leaves only the placeholder.
                    InitializeMandate(value.Key);
                }
            }
        }

        /// <summary>
        /// Liefert die vorhandenen SEPA-Mandate der gewählten Bankverbindung bzw. legt solche fest.
        /// </summary>
        public IList<KeyValuePair<long, string>> Mandate
        {
            get => _mandate;
            set {
                if (!ReferenceEquals(_mandate, value)) {
                    _mandate = value;
                    OnPropertyChanged(nameof(Mandate));
                }
            }
        }

        /// <summary>
        /// Liefert folgendes gewählte SEPA-Mandat bzw. legt ein solches fest.
        /// </summary>
        public KeyValuePair<long, string> SelectedMandat
        {
            get => _selectedMandat;
            set {
                // There is no equality check, so every assignment raises the change.
                _selectedMandat = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Liefert oder legt folgendes Rechnungsdatum fest.
        /// </summary>
        public DateTime? Rechnungsdatum {
            get => _rechnungsdatum;
            set {
                if(_rechnungsdatum != value) {
                    _rechnungsdatum = value;
                    OnPropertyChanged();
                    // Fälligkeitsdatum and Skontodatum are validated against Rechnungsdatum, so
                    // they are re-announced to refresh their errors.
                    OnPropertyChanged("Faelligkeitsdatum");
                    OnPropertyChanged("Skontodatum");
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgendes Fälligkeitsdatum fest.
        /// </summary>
        public DateTime? Faelligkeitsdatum {
            get => _faelligkeitsdatum;
            set {
                if(_faelligkeitsdatum != value) {
                    _faelligkeitsdatum = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgendes Zahlplandatum fest.
        /// </summary>
        public DateTime? Zahlplandatum {
            get => _zahlplandatum;
            set {
                if(_zahlplandatum != value) {
                    _zahlplandatum = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt fest, ob folgender Belegbetrag der Rechnungs- oder der Zahlungsbetrag ist.
        /// </summary>
        public bool IsZahlung {
            get => _isZahlung;
            set {
                if (_isZahlung != value) {
                    _isZahlung = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgenden Belegbetrag fest.
        /// </summary>
        public decimal Betrag {
            get => _betrag;
            set {
                if (_betrag != value) {
                    _betrag = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt fest, ob ein evtl. vorhandener Skontoabzug grundsätzlich ignoriert werden soll.
        /// </summary>
        public bool IgnoreSkonto {
            get => _ignoreSkonto;
            set {
                if (_ignoreSkonto != value) {
                    _ignoreSkonto = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt das Skontodatum fest.
        /// </summary>
        public DateTime? Skontodatum {
            get => _skontodatum;
            set {
                if (_skontodatum != value) {
                    _skontodatum = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgenden Skontoprozentsatz fest.
        /// </summary>
        public decimal SkontoInProzent {
            get => _skontoInProzent;
            set {
                if (_skontoInProzent != value) {
                    _skontoInProzent = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgenden Skontobetrag fest.
        /// </summary>
        public decimal Skontobetrag {
            get => _skontobetrag;
            set {
                if (_skontobetrag != value) {
                    _skontobetrag = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt folgenden Mahnzähler fest.
        /// </summary>
        public short Mahnzaehler {
            get => _mahnzaehler;
            set {
                if (_mahnzaehler != value) {
                    _mahnzaehler = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt die Verrechnungen fest.
        /// </summary>
        public IList<OposErfassungDetail> Erfassungen {
            get => _erfassungen;
            set {
                if(!ReferenceEquals(_erfassungen, value)) {
                    _erfassungen = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Liefert oder legt fest, ob der aktuelle Benutzer Erfassungen stornieren darf.
        /// </summary>
        public bool CanStornoErfassung {
            get => _canStornoErfassung;
            set {
                if(_canStornoErfassung != value) {
                    _canStornoErfassung = value;
                    OnPropertyChanged();
                    // The storno availability depends on this permission, so it is refreshed with
                    // it.
                    OnPropertyChanged("CanStornoSelectedErfassung");
                }
            }
        }

        /// <summary>
        /// Liefert oder legt die ausgewählte Erfassung fest.
        /// </summary>
        public OposErfassungDetail SelectedErfassung {
            get => _selectedErfassung;
            set {
                if(!ReferenceEquals(_selectedErfassung, value)) {
                    _selectedErfassung = value;
                    OnPropertyChanged();
                    // The selection feeds both availability flags.
                    OnPropertyChanged(nameof(CanShowSelectedErfassungInfo));
                    OnPropertyChanged(nameof(CanStornoSelectedErfassung));
                }
            }
        }

        /// <summary>
        /// Liefert oder legt fest, ob die Szenario Online aktiv ist.
        /// </summary>
        public bool IsOnline {
            get => _isOnline;
            set {
                if (_isOnline != value) {
                    _isOnline = value;
                    OnPropertyChanged();
                    OnPropertyChanged("CanStornoSelectedErfassung");
                }
            }
        }

        /// <summary>
        /// Liefert einen Wert, ob die weitere Information über die Erfassung (falls eine gewählt ist) angezeigt werden kann.
        /// </summary>
        public bool CanShowSelectedErfassungInfo => (TabIndex == 1 && SelectedErfassung != null);

        /// <summary>
        /// Liefert einen Wert, ob die Storno-Operation durchgeführt werden kann.
        /// </summary>
        public bool CanStornoSelectedErfassung => (TabIndex == 1 && SelectedErfassung != null && (CanStornoErfassung || SelectedErfassung.ManuelleVerrechnung != null));

        #endregion
        #region Erfassung handling

        /// <summary>
        /// Loads the document's bookings into Erfassungen on a background task. Without force, it
        /// runs only while the booking tab (index 1) is active and only once; with force, it
        /// reloads after a reversal or deletion. In both cases it does nothing while IsBusy is set,
        /// so a request during another background job is dropped.
        /// </summary>
        private void LoadErfassungDetails(bool force = false)
        {
            if (!force) {
                if (TabIndex != 1) return;
                if (_erfassungenLoaded) return;
            }
            if (IsBusy) return;

            Task.Run(() => {
                try {
                    IsBusy = true;

                    // Without an account there is nothing to query. The list stays as it is and
                    // _erfassungenLoaded stays false, so a later tab switch tries again.
                    if (_kontoId == 0) return;

                    IList<OposErfassungDetail> detail;
                    using(var repo = ResolveRepository<IOposBelegRepository>()) {
                        // Bookings are found by mandant, account and the current document number,
                        // so an unsaved change to the number queries the new number.
                        detail = repo.GetDetailedOposBookings(_mandantId, _kontoId, BelegNumber, true);
                    }
                    Erfassungen = detail;
                    // Set only after a successful query, so a failed load is retried on the next
                    // tab switch.
                    _erfassungenLoaded = true;
                }
                finally {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Opens the document preview modally over the owner window; null entries and entries
        /// without a document are ignored.
        /// </summary>
        private void ShowAttachment(OposErfassungDetail erfassung)
        {
            if (erfassung == null || !erfassung.HasDocument) return;

            var vModel = new DokumentPreviewViewModel(_mandantId, erfassung.ErfassungsNumber, erfassung.Dokumente);
            new DokumentPreviewDialog { DataContext = vModel }.ShowDialog(Owner);
        }

        private void EditKonto()
        {
            // Opens the account editor for the current _kontoId, which for existing plans comes
            // from the loaded document.
            KontoDialogStarter.ShowKontoEditDialog(Owner, _kontoId, _mandantId);
        }

        private void EditBankverbindung()
        {
            // Only real connections can be edited; the placeholder key 0 has nothing behind it.
            if(SelectedBankverbindung.Key > 0) {
                var result = BankAccountDialogStarter.ShowBankAccountEditDialog(Owner, SelectedBankverbindung.Key);
                if(result == true) {
                    // After a confirmed edit, the list is rebuilt so the label shows the new IBAN
                    // or bank. The same key is reselected via the field, so the mandate list is
                    // not reloaded.
                    InitializeBanken(_kontoId, SelectedBankverbindung.Key);
                }
            }
        }

        private void EditSepaMandat()
        {
            // Only a real mandate can be edited; the standard-mandate placeholder has key 0.
            if(SelectedMandat.Key > 0) {
                var result = BankAccountDialogStarter.ShowSepaMandatEditDialog(Owner, SelectedMandat.Key);
                if(result == true) {
                    // After a confirmed edit, the mandate list is rebuilt with the edited mandate
                    // still selected, through the explicit mandatId branch.
                    InitializeMandate(SelectedBankverbindung.Key, SelectedMandat.Key);
                }
            }
        }

        private void CheckDeleteOposBooking(OposErfassungDetail item)
        {
            if (item == null || item.Id == 0) return;
            if (item.BuchungId > 0 && !item.IsBuchungDeleted) return;

            ShowMessageBox("Soll die gewählte Oposbuchung tatsächlich gelöscht werden?", button => {
                    if ((button & MbButtons.Yes) != 0) DeleteOposBooking(item);
                }, "Oposbuchung löschen", MbButtons.YesNo, MbButtons.No, MbIcons.Warning);
        }

        /// <summary>
        /// Builds a text summary of the selected booking and shows it in a message box over the
        /// owner window.
        /// </summary>
        private void ShowSelectedErfassungInfo()
        {
            if (!CanShowSelectedErfassungInfo) return;

            var builder = new StringBuilder();
            if(SelectedErfassung.ManuelleVerrechnung != null) {
                builder.AppendLine("Typ: Manuelle Verrechnung");
                // GeaendertAm equal to MinValue means the settlement was never changed, so the
                // creation time is shown; otherwise the change time is. Format g is the culture's
                // short date and short time.
                if (SelectedErfassung.ManuelleVerrechnung.GeaendertAm == DateTime.MinValue) {
                    builder.AppendLine($"Erstellt am: {SelectedErfassung.ManuelleVerrechnung.ErstelltAm:g}");
                    builder.AppendLine($"Erstellt von: " + SelectedErfassung.ManuelleVerrechnung.ErstelltVon);
                }
                else {
                    builder.AppendLine($"Geändert am: {SelectedErfassung.ManuelleVerrechnung.GeaendertAm:g}");
                    builder.AppendLine("Erstellt von: " + SelectedErfassung.ManuelleVerrechnung.ErstelltVon);
                }
                // Lists all document numbers settled together, separated by commas.
                builder.AppendLine("Verrechnete Belege: " + string.Join(", ", SelectedErfassung.ManuelleVerrechnung.Belegnummern));
                builder.Append("Bemerkung: " + SelectedErfassung.ManuelleVerrechnung.Bemerkung);
            }
            else {
                // Other bookings show their type as the descriptive text of the OposBuchungType
                // value.
                builder.AppendLine("Typ: " + new DescriptiveEnumConverter(typeof(OposBuchungType)).ConvertToString(SelectedErfassung.Type));
                builder.AppendLine($"Erstellt am: {SelectedErfassung.ErstelltAm:g}");
                builder.Append("Erstellt von: " + SelectedErfassung.ErstelltVon);
            }

            this.Owner.MsgBox(builder.ToString(), "Buchungsdetails");
        }

        private void StornoSelectedErfassung()
        {
            // Rechecks the tab, selection and permission rule, since the command itself only
            // checks the selection.
            if (!CanStornoSelectedErfassung) return;

            if(SelectedErfassung.ManuelleVerrechnung != null) {
                // The Yes callback reads SelectedErfassung when pressed, not when the box is
                // built. The button text counts the rebookings through BuchungIds.Length.
                Owner.MsgBox("Möchten Sie die manuelle Verrechnung und alle damit erstellten Umbuchungen wirklich löschen?", "Manuelle Verrechnung löschen", MbIcons.Warning, 
                    null,
                    new MessageBoxButton(MbButtons.Yes, "Löschen", a => StornoErfassung(SelectedErfassung), $"Manuelle Verrechnung und {SelectedErfassung.ManuelleVerrechnung.BuchungIds.Length} Umbuchungen löschen", false),
                    new MessageBoxButton(MbButtons.Cancel, "Abbrechen", null, null, true)
                );
            }
            else {
                Owner.MsgBox("Möchten Sie diese Buchung wirklich stornieren?", "Buchung stornieren", MbIcons.Warning,
                    null,
                    new MessageBoxButton(MbButtons.Yes, "Stornieren", a => StornoErfassung(SelectedErfassung), "Manuelle Storno-Buchung erstellen", false),
                    new MessageBoxButton(MbButtons.Cancel, "Abbrechen", null, null, true)
                );
            }
        }

        /// <summary>
        /// Reverses one booking entry. A manual settlement is deleted through the repository; any
        /// other entry gets a counter booking. Afterwards the list is reloaded and HasSavedChanges
        /// records the change, and any exception is shown to the user.
        /// </summary>
        private void StornoErfassung(OposErfassungDetail erfassung)
        {
            try {
                var repo = ResolveRepository<IOposBelegRepository>();
                if (erfassung.ManuelleVerrechnung != null) {
                    repo.DeleteManuelleVerrechnung(_mandantId, erfassung.ManuelleVerrechnung.Id);
                }
                else {
                    // The counter booking negates both amounts of the entry on the same document
                    // date and is linked to this plan. Example: BelegAmount 120 and PaymentAmount
                    // null give Rechnungsbetrag -120 and Zahlungsbetrag 0.
                    var reVerbuch = new OposBuchung {
                        OposZahlungsplanId = EditItem.Id,
                        Belegdatum = erfassung.BelegDate,
                        Rechnungsbetrag = erfassung.BelegAmount == null || erfassung.BelegAmount == decimal.Zero
                            ? decimal.Zero
                            : -erfassung.BelegAmount.Value,
                        Zahlungsbetrag = erfassung.PaymentAmount == null || erfassung.PaymentAmount == decimal.Zero
                            ? decimal.Zero
                            : -erfassung.PaymentAmount.Value,
                        Type = OposBuchungType.OposRemoving
                    };
                    repo.SaveOposBookings(new OposBuchung[] { reVerbuch });
                }
                // force bypasses the tab check and the once-only flag, so the reversal shows up at
                // once.
                LoadErfassungDetails(true);
                HasSavedChanges = true;
            }
            catch (Exception e) {
                ShowMessageBox(e);
            }
        }

        private void DeleteOposBooking(OposErfassungDetail item)
        {
            if (item == null || item.Id == 0) return;
            if (item.BuchungId > 0 && !item.IsBuchungDeleted) return;

            try {
                var repo = ResolveRepository<IOposBelegRepository>();
                if(repo.DeleteOposBuchungWhenFibuBuchungNotExists(item.Id)) {
                    LoadErfassungDetails(true);
                    HasSavedChanges = true;
                }
            }
            catch (Exception e) {
                ShowMessageBox(e);
            }
        }

        #endregion
        #region Apply

        /// <summary>
        /// Wendet die Änderungen an und schließt den Dialog.
        /// </summary>
        public void ApplyAndQuit()
        {
            // Blocks until the background save ends, and closes the dialog only on success.
            // QuickExit is set after Aborting because Aborting resets it to false.
            if (SavingBeleg(true).AwaitedResult()) {
                Aborting();
                QuickExit = true;
            }
        }

        /// <summary>
        /// Schließt den Dialog.
        /// </summary>
        protected override void Aborting()
        {
            // The base class closes the dialog; QuickExit is false for plain closes, and
            // ApplyAndQuit and ApplyExistingBeleg set it afterwards.
            base.Aborting();
            QuickExit = false;
        }

        /// <summary>
        /// Wendet die Änderungen an.
        /// </summary>
        /// <returns>true, wenn die Änderungen gespeichert wurden; ansonsten false.</returns>
        protected override bool Applying()
        {
            // The base class's apply step waits for the save result without closing.
            return SavingBeleg(false).AwaitedResult();
        }

        /// <summary>
        /// Runs validation, the duplicate-number checks and the copying of edited values into
        /// EditItem on a background task. Returns false on validation errors, a missing document, a
        /// clashing number or an exception; otherwise true.
        /// </summary>
        private Task<bool> SavingBeleg(bool quickExit)
        {
            return Task.Run(() => {
                // Checked before IsBusy is set, so an invalid form returns without showing the
                // busy state.
                if (HasValidationErrors) {
                    return false;
                }
                try {
                    IsBusy = true;

                    using(var repo = ResolveRepository<IOposBelegRepository>()) {
                        // A new document has no plan yet, so one is created here for the mandant
                        // and account.
                        if (EditItem == null) {
                            EditItem = new OposZahlungsplan {
                                OposBeleg = new OposBeleg {
                                    MandantId = _mandantId,
                                    KontoId = _kontoId,
                                },
                            };
                        }
                        if(EditItem?.OposBeleg == null) {
                            ShowMessageBox("Der Zahlungsplan bzw. Oposbeleg konnte für das Speichern nicht ermittelt werden.",
                                title: "Speichern", icon: MbIcons.Error);
                            return false;
                        }

                        // Numbers are compared trimmed, so an unchanged number (" R-1 " against
                        // "R-1") skips both duplicate checks.
                        if (BelegNumber?.Trim() != EditItem.OposBeleg.Belegnummer?.Trim()) {
                            // Rejects a number already used by another unsaved document of the
                            // same account in this session, ignoring case. Plans whose OposBelegId
                            // is not 0 are left to the storage check below.
                            if(_unsavedPlaene.Any(x => x.OposBeleg != null && x.OposBelegId == 0 && x.OposBeleg.KontoId == EditItem.OposBeleg.KontoId && !ReferenceEquals(x.OposBeleg, EditItem.OposBeleg) && string.Equals(BelegNumber?.Trim(), x.OposBeleg.Belegnummer, StringComparison.OrdinalIgnoreCase))) {
                                ShowMessageBox("Die Belegnummer ist bereits für einen noch nicht gespeicherten Beleg in Verwendung. Es muss eine andere Belegnummer vergeben werden.",
                                    title: "Speichern", icon: MbIcons.Error);
                                return false;
                            }
                            // Asks storage for another document of the account with this number,
                            // excluding this document's own id.
                            var found = repo.ExistsOposBelegnummer(EditItem.OposBeleg.KontoId, EditItem.OposBelegId, BelegNumber?.Trim());
                            if (found != null) {
                                if (_reuseExistingBeleg) {
                                    // Open balance of the found document: invoice total minus
                                    // payments minus discount. For example, 500 - 450 - 50 = 0
                                    // adds "und ausgeglichen" to the question.
                                    var remainingAmount = found.SummeRechnungsbetrag - found.SummeZahlungsbetrag - found.SummeSkontobetrag;
                                    // Both buttons call ApplyExistingBeleg later: the first with
                                    // the found document, the second with null to refocus the
                                    // form.
                                    ShowMessageBox("Ein Beleg mit dieser Belegnummer ist bereits vorhanden" +
                                        (remainingAmount == decimal.Zero ? " und ausgeglichen" : string.Empty) +
                                        ". Soll der vorhandene Beleg weiter verwendet werden?",
                                        "Speichern", MbIcons.Error, null,
                                        new MessageBoxButton(MbButtons.Ok, "Vorhandenen Beleg verwenden", o => ApplyExistingBeleg(found, quickExit), "Beleg verwenden und Dialog schließen", true),
                                        new MessageBoxButton(MbButtons.Cancel, "Belegnummer anpassen", o => ApplyExistingBeleg(null, quickExit), null, false));
                                }
                                else {
                                    ShowMessageBox("Die Belegnummer ist bereits in Verwendung. Es muss eine andere Belegnummer vergeben werden.",
                                        title: "Speichern", icon: MbIcons.Error);
                                }
                                // Nothing is saved in any duplicate case; the user's decision
                                // arrives through the message box callbacks.
                                return false;
                            }
                        }

                        // The trimmed number is stored, matching the comparisons above.
                        EditItem.OposBeleg.Belegnummer = BelegNumber?.Trim();
                        EditItem.OposBeleg.Bemerkung = Remarks;
                        EditItem.OposBeleg.Selektion = Tag.NullSet();
                        EditItem.OposBeleg.IsMahnsperre = IsMahnsperre;
                        EditItem.OposBeleg.IsZahlungssperre = IsZahlungssperre;
                        EditItem.OposBeleg.AbwLastschriftart = SelectedLastschriftart.Key;
                        EditItem.OposBeleg.AbwBankverbindungId = SelectedBankverbindung.Key;
                        EditItem.OposBeleg.AbwSepaMandatId = SelectedMandat.Key;
                        // Missing dates are stored as DateTime.MinValue, the form
                        // InitializeExisting maps back to null.
                        EditItem.Rechnungsdatum = Rechnungsdatum ?? DateTime.MinValue;
                        EditItem.Faelligkeitsdatum = Faelligkeitsdatum ?? DateTime.MinValue;
                        EditItem.Zahlplandatum = Zahlplandatum ?? DateTime.MinValue;
                        EditItem.IgnoreSkonto = IgnoreSkonto;
                        EditItem.SkontoInProzent = SkontoInProzent;
                        EditItem.Skontoziel = Skontodatum ?? DateTime.MinValue;
                        EditItem.Mahnzaehler = Mahnzaehler;

                        // With _onlyApplyChanges, the plan is only filled in memory, yet
                        // HasSavedChanges is set in both cases.
                        if (!_onlyApplyChanges) repo.SaveZahlungsplan(EditItem);
                        HasSavedChanges = true;
                    }
                }
                catch (Exception e) {
                    Trace.TraceError("OposBelegEditViewModel.SavingBeleg: " + e.Formatted());
                    ShowMessageBox(e);
                    // The finally block resets IsBusy on every return path, including this one.
                    return false;
                }
                finally {
                    IsBusy = false;
                }
                return true;
            });
        }

        /// <summary>
        /// Completes the choice from the duplicate-number message. Because it may be invoked off
        /// the UI thread, it then reposts itself to the owner's dispatcher at idle priority and
        /// returns.
        /// </summary>
        private void ApplyExistingBeleg(OposBeleg existing, bool quickExit)
        {
            if (Owner.Dispatcher?.CheckAccess() == false) {
                Owner.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, new Action(() => ApplyExistingBeleg(existing, quickExit)));
                return;
            }
            // Using the found document: it becomes FoundBeleg, the dialog closes, and QuickExit
            // follows the flag from the save call.
            if (existing != null) {
                HasSavedChanges = true;
                FoundBeleg = existing;
                Aborting();
                QuickExit = quickExit;
            }
            else {
                // Declining: after 150 ms the owner's first input element gets focus, so the
                // number can be changed.
                Owner.Dispatcher.Delay(TimeSpan.FromMilliseconds(150), () => FocusHandler.FocusFirstElement(Owner, false));
            }
        }

        #endregion
        #region Validation

        /// <summary>
        /// Per-property validation: returns the error text for the named property, or null, and
        /// records it through SetValidationError. Unlisted properties always give null.
        /// </summary>
        public override string this[string columnName] {
            get {
                string result = null;
                switch (columnName)
                {
                    case nameof(BelegNumber):
                        // Required and at most 50 characters: whitespace-only counts as missing,
                        // and a 51-character number fails.
                        if(string.IsNullOrWhiteSpace(BelegNumber)) {
                            result = "Es muss zwingend eine Belegnummer angegeben werden";
                        }
                        else if(BelegNumber.Length > 50) {
                            result = "Die Belegnummer darf maximal 50 Zeichen lang sein";
                        }
                        break;
                    case nameof(Rechnungsdatum):
                        if (Rechnungsdatum == null) {
                            result = "Es muss zwingend ein Rechnungsdatum angegeben werden";
                        }
                        break;
                    case nameof(Faelligkeitsdatum):
                        // Compared only when both dates are set; equal dates pass.
                        if (Rechnungsdatum != null && Faelligkeitsdatum != null && Faelligkeitsdatum < Rechnungsdatum) {
                            result = "Das Fälligkeitsdatum darf nicht vor dem Rechnungsdatum liegen";
                        }
                        break;
                    case nameof(Skontodatum):
                        // Same rule as for the due date: checked only when both dates exist, and
                        // equal dates pass.
                        if (Rechnungsdatum != null && Skontodatum != null && Skontodatum < Rechnungsdatum) {
                            result = "Das Skontodatum darf nicht vor dem Rechnungsdatum liegen";
                        }
                        break;
                    case nameof(Mahnzaehler):
                        // The allowed range is 0 to 99 inclusive.
                        if(Mahnzaehler < 0 || Mahnzaehler > 99) {
                            result = "Der Mahnzähler darf nur zwischen 0 und 99 liegen";
                        }
                        break;
                    case nameof(Betrag):
                        // Required only when an amount was passed to the constructor; the message
                        // names both kinds of amount when AllowBetragAuswahl is set.
                        if (AllowBetrag && Betrag == 0) {
                            result = "Es muss zwingend ein " + (AllowBetragAuswahl ? "Rechnungs- oder Zahlungsbetrag" : "Betrag") + " angegeben werden";
                        }
                        break;
                }
                SetValidationError(columnName, result);
                return result;
            }
        }

        #endregion
    }
}
