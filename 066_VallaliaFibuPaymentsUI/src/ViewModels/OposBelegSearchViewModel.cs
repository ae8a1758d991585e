/*
 * A view model for a window that searches open-item payment documents (OposZahlungsbeleg) of one
 * mandant, optionally letting the user pick one for a booking. SetWindow starts Initialize, which
 * first copies the incoming parameters into the bindable properties. On a background task it then
 * checks licences and permissions, resolves the Wirtschaftsjahr and its Kontenplan, builds the
 * account autocomplete and, if parameters were given, runs a first search. Afterwards the fast
 * Search (one free text field) or SearchAdvanced (all fields, through LoadingData) query the
 * repository into DataItems. In selection mode ApplySelection turns the chosen document into a
 * payment and discount amount and closes the window. Every search reads _wj, so it has to be
 * resolved before the first search, and _wasLastSearchFast decides which search is re-run after a
 * filter change or an edit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Core.UI;
using Vallalia.Data;
using Vallalia.Data.Repositories;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Fibu.Payments.UI.Helpers;
using Vallalia.Fibu.Payments.UI.Models;
using Vallalia.Fibu.Payments.UI.Properties;
using Vallalia.Fibu.Payments.UI.Services;
using Vallalia.Fibu.Payments.UI.Views;
using Vallalia.Fibu.Payments.UI.Views.Starters;
using Vallalia.Rechnungswesen;
using Vallalia.Security;
using DrariRia;
using DrariRia.UI.Providers;
using static System.Environment;
using EE = Vallalia.Common.OsTools.Diagnostics.DiagnosticsExtensions;
using SE = Vallalia.Core.UI.Controls.ControlFormattingExtensions;


namespace Vallalia.Fibu.Payments.UI.ViewModels
{
    #region class OposBelegSearchViewModel

    internal class OposBelegSearchViewModel : WindowViewModelBase
    {
        #region private field members

        /// <summary>
        /// Booking to be settled; only set by the selection-mode constructor and otherwise null.
        /// ApplySelection returns early when it is null.
        /// </summary>
        private readonly IBuchungBase _buchung;
        /// <summary>
        /// Parameters copied into the properties by Initialize; each constructor replaces null with
        /// a fresh, empty instance.
        /// </summary>
        private readonly ZahlungsbelegSearchParameters _parameters;
        private readonly long _mandantId;

        /// <summary>
        /// Fiscal year all searches run against. It is either passed in or resolved by Initialize
        /// from _buchung or as the current Fibu year, and its Kontenplan is loaded there if it is
        /// missing.
        /// </summary>
        private Wirtschaftsjahr _wj;

        /// <summary>
        /// Stays CanChangeAll unless the selection-mode constructor passes other rules.
        /// GetZahlungsbetrag tests its flags to decide where the sign and the amount come from.
        /// </summary>
        private readonly OposSearchRules _searchRules = OposSearchRules.CanChangeAll;

        /// <summary>
        /// Remembers whether the last search was Search (true) or SearchAdvanced (false), so
        /// PaymentState, ShowErfassungsText and the edit dialog re-run the same kind. Before any
        /// search it is false, so those triggers start SearchAdvanced.
        /// </summary>
        private bool _wasLastSearchFast;
        private IList<OposZahlungsbeleg> _dataItems;
        private OposZahlungsbeleg _selectedItem;
        private KontoAutoCompleteProvider _kontoAutoCompleteProvider;
        private string _searchText;
        private bool _isSearchExpanded;
        private string _belegnummer;
        private string _belegnummer2;
        private string _erfassungsText;
        private bool _showErfassungsText;

        private DateTime? _rechnungsdatum;
        private OposPaymentState _paymentState = OposPaymentState.OnlyOpen;
        private long? _kontoId;
        private string _kontoName;
        private string _kontoSelektion;
        private bool _useAbsoluteBetrag;

        private decimal? _betrag;
        private ZahlungsbelegSearchBetragType _betragType;
        /// <summary>
        /// Tolerance handed unchanged to the repository as BetragDiscrepancyInPercentage; it starts
        /// at 3 and nothing here changes it.
        /// </summary>
        private int _betragDiscrepancyInPercentage = 3;
        private decimal? _rechnungsbetrag;
        private decimal? _zahlungsbetrag;
        private decimal? _skontobetrag;

        /// <summary>
        /// Program and section keys of the per-user config entry for ShowErfassungsText;
        /// SaveSettings writes it and Initialize reads it with the same keys.
        /// </summary>
        public const string ConfigProgramm = "vallalia.rewe";
        public const string ConfigAbschnitt = "OPOS-Suche";

        #endregion

        #region Konstructors

        /// <summary>
        /// Initialisiert das ViewModel im SelectionMode.
        /// </summary>
        /// <param name="buchung">Die Buchung für die ein Zahlungsplan ausgewählt werden kann.</param>
        /// <param name="parameters">Die Suchparameter (initial oder zuletzt benutzt)</param>
        /// <param name="searchRules">Suchregeln.</param>
        /// <exception cref="ArgumentNullException"></exception>
        public OposBelegSearchViewModel(IBuchungBase buchung, ZahlungsbelegSearchParameters parameters, OposSearchRules searchRules)
        {
            // Selection mode: the mandant comes from the booking and _wj stays null, so Initialize
            // must resolve the year from the booking's Wirtschaftsjahr.
            _buchung = buchung ?? throw new ArgumentNullException(nameof(buchung));
            _mandantId = buchung.MandantId;
            _parameters = parameters ?? new ZahlungsbelegSearchParameters();
            _searchRules = searchRules;

            // Only this constructor enables selection mode, which ApplySelectionCommand and
            // ApplySelection both require.
            IsSelectionMode = true;
        }

        /// <summary>
        /// Initialisiert das ViewModel.
        /// </summary>
        /// <param name="wj">Das Wirtschaftsjahr</param>
        /// <param name="parameters">Die Suchparameter (initial oder zuletzt benutzt)</param>
        /// <exception cref="ArgumentNullException"></exception>
        public OposBelegSearchViewModel(Wirtschaftsjahr wj, ZahlungsbelegSearchParameters parameters)
        {
            // With a fiscal year given, Initialize skips the year lookup but still loads the
            // Kontenplan if it is missing.
            _wj = wj ?? throw new ArgumentNullException(nameof(wj));
            _mandantId = wj.MandantId;
            _parameters = parameters ?? new ZahlungsbelegSearchParameters();
        }

        /// <summary>
        /// Initialisiert das ViewMode.
        /// </summary>
        /// <param name="mandantId">Die Id des Mandanten.</param>
        /// <param name="parameters">Die Suchparameter (initial oder zuletzt benutzt)</param>
        /// <exception cref="ArgumentException"></exception>
        public OposBelegSearchViewModel(long mandantId, ZahlungsbelegSearchParameters parameters)
        {
            // Zero is rejected because it cannot identify a mandant. Initialize later looks up the
            // current Fibu year for this id and throws if none is found.
            if (mandantId == 0)
                throw new ArgumentException("Keine Mandant-Id übergeben.", nameof(mandantId));

            _mandantId = mandantId;
            _parameters = parameters ?? new ZahlungsbelegSearchParameters();
        }

        #endregion

        #region Public Properties & Commands

        /// <summary>
        /// Fixed at construction; true only when a booking was passed.
        /// </summary>
        public bool IsSelectionMode { get; }

        /// <summary>
        /// The commands stay null until SetWindow runs Initialize, so bindings see them only after
        /// the window is attached.
        /// </summary>
        public ICommand SearchCommand { get; private set; }
        public ICommand SearchAdvancedCommand { get; private set; }
        public ICommand RemoveSearchTextCommand { get; private set; }
        public ICommand EditSelectionCommand { get; private set; }
        public ICommand ShowHelpCommand { get; private set; }
        public ICommand ApplySelectionCommand { get; private set; }

        public KontoAutoCompleteProvider KontoAutoCompleteProvider
        {
            get => _kontoAutoCompleteProvider;
            set
            {
                if (_kontoAutoCompleteProvider != value)
                {
                    _kontoAutoCompleteProvider = value;
                    OnPropertyChanged(nameof(KontoAutoCompleteProvider));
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

                    // Changing the payment state re-runs the last kind of search right away, using
                    // the current field values.
                    if (_wasLastSearchFast)
                        Search();
                    else
                        SearchAdvanced();
                }
            }
        }

        public IList<OposZahlungsbeleg> DataItems
        {
            get => _dataItems;
            set
            {
                // Compared by reference for lists, so assigning a new result list always notifies
                // even if its contents are equal.
                if (!Equals(_dataItems, value))
                {
                    _dataItems = value;
                    OnPropertyChanged(nameof(DataItems));
                }
            }
        }

        public OposZahlungsbeleg SelectedItem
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

        /// <summary>
        /// Results for selection mode, filled by ApplySelection(decimal) just before the window
        /// closes with true; UseSkontoBetrag is reset to null at the start of each apply attempt.
        /// </summary>
        public decimal? UseZahlungsbetrag { get; private set; }
        public decimal? UseSkontoBetrag { get; private set; }

        public string SearchText
        {
            get => _searchText;
            set
            {
                if (_searchText != value)
                {
                    _searchText = value;
                    OnPropertyChanged(nameof(SearchText));
                }
            }
        }

        public bool IsSearchExpanded
        {
            get => _isSearchExpanded;
            set
            {
                if (_isSearchExpanded != value)
                {
                    _isSearchExpanded = value;
                    OnPropertyChanged(nameof(IsSearchExpanded));
                }
            }
        }

        public string Belegnummer
        {
            get => _belegnummer;
            set
            {
                if (_belegnummer != value)
                {
                    _belegnummer = value;
                    OnPropertyChanged(nameof(Belegnummer));
                }
            }
        }

        public string Belegnummer2
        {
            get => _belegnummer2;
            set
            {
                if (_belegnummer2 != value)
                {
                    _belegnummer2 = value;
                    OnPropertyChanged(nameof(Belegnummer2));
                }
            }
        }

        public string ErfassungsText
        {
            get => _erfassungsText;
            set
            {
                if (_erfassungsText != value)
                {
                    _erfassungsText = value;
                    OnPropertyChanged(nameof(ErfassungsText));
                }
            }
        }

        public bool ShowErfassungsText
        {
            get => _showErfassungsText;
            // The bound setter triggers a search; Initialize uses SetShowErfassungsText with
            // startSearch false instead.
            set => SetShowErfassungsText(value, startSearch: true);
        }

        /// <summary>
        /// Sets the flag and notifies, then optionally repeats the last kind of search, because
        /// LoadErfassungsText in the search parameters depends on this flag.
        /// </summary>
        private void SetShowErfassungsText(bool value, bool startSearch)
        {
            // An unchanged value does nothing, so setting the same value never starts a search.
            if (_showErfassungsText == value)
                return;

            _showErfassungsText = value;
            OnPropertyChanged(nameof(ShowErfassungsText));

            if (!startSearch)
                return;

            if (_wasLastSearchFast)
                Search();
            else
                SearchAdvanced();
        }

        public decimal? Betrag
        {
            get => _betrag;
            set
            {
                if (_betrag != value)
                {
                    // Zero is stored as null, so an entered 0 counts as no amount filter.
                    // GetZahlungsbetrag then falls back to the booking amount, for example Betrag
                    // 0 with booking amount 250 uses 250.
                    _betrag = value == 0m ? null : value;
                    OnPropertyChanged(nameof(Betrag));
                }
            }
        }

        public bool UseAbsoluteBetrag
        {
            get => _useAbsoluteBetrag;
            set
            {
                if (_useAbsoluteBetrag != value)
                {
                    _useAbsoluteBetrag = value;
                    OnPropertyChanged(nameof(UseAbsoluteBetrag));
                }
            }
        }

        public ZahlungsbelegSearchBetragType BetragType
        {
            get => _betragType;
            set
            {
                if (_betragType != value)
                {
                    _betragType = value;
                    OnPropertyChanged(nameof(BetragType));
                }
            }
        }

        public int BetragDiscrepancyInPercentage
        {
            get => _betragDiscrepancyInPercentage;
            set
            {
                if (_betragDiscrepancyInPercentage != value)
                {
                    _betragDiscrepancyInPercentage = value;
                    OnPropertyChanged(nameof(BetragDiscrepancyInPercentage));
                }
            }
        }

        public DateTime? Rechnungsdatum
        {
            get => _rechnungsdatum;
            set
            {
                if (_rechnungsdatum != value)
                {
                    _rechnungsdatum = value;
                    OnPropertyChanged(nameof(Rechnungsdatum));
                }
            }
        }

        public decimal? Rechnungsbetrag
        {
            get => _rechnungsbetrag;
            set
            {
                if (_rechnungsbetrag != value)
                {
                    // As with Betrag, 0 is stored as null so it is not sent as a filter value.
                    _rechnungsbetrag = value == 0m ? null : value;
                    OnPropertyChanged(nameof(Rechnungsbetrag));
                }
            }
        }

        public decimal? Zahlungsbetrag
        {
            get => _zahlungsbetrag;
            set
            {
                if (_zahlungsbetrag != value)
                {
                    // As with Betrag, 0 is stored as null so it is not sent as a filter value.
                    _zahlungsbetrag = value == 0m ? null : value;
                    OnPropertyChanged(nameof(Zahlungsbetrag));
                }
            }
        }

        public decimal? Skontobetrag
        {
            get => _skontobetrag;
            set
            {
                if (_skontobetrag != value)
                {
                    // As with Betrag, 0 is stored as null so it is not sent as a filter value.
                    _skontobetrag = value == 0m ? null : value;
                    OnPropertyChanged(nameof(Skontobetrag));
                }
            }
        }

        public long? KontoId
        {
            get => _kontoId;
            set
            {
                if (_kontoId != value)
                {
                    _kontoId = value;
                    OnPropertyChanged(nameof(KontoId));
                }
            }
        }

        public string KontoName
        {
            get => _kontoName;
            set
            {
                if (_kontoName != value)
                {
                    _kontoName = value;
                    OnPropertyChanged(nameof(KontoName));
                }
            }
        }

        public string KontoSelektion
        {
            get => _kontoSelektion;
            set
            {
                if (_kontoSelektion != value)
                {
                    _kontoSelektion = value;
                    OnPropertyChanged(nameof(KontoSelektion));
                }
            }
        }

        /// <summary>
        /// Set once by Initialize from the Rewe permission checks. They narrow the autocomplete
        /// and, unless all three are true, the KontoTypen of every search.
        /// </summary>
        public bool CanSearchDebitoren { get; private set; }
        public bool CanSearchKreditoren { get; private set; }
        public bool CanSearchSachkonten { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Persists ShowErfassungsText per authenticated user and mandant, writing only when the
        /// stored value (default false) differs.
        /// </summary>
        public void SaveSettings()
        {
            try
            {
                using (var repoM = ResolveRepository<IMandantRepository>())
                {
                    using (var repo = repoM.ResolveRepository<IConfigRepository>())
                    {
                        var readConfigValue = repo.ReadAuthenticatedUser(_mandantId, ConfigProgramm, ConfigAbschnitt, nameof(ShowErfassungsText), false);
                        if (readConfigValue != ShowErfassungsText)
                        {
                            repo.WriteAuthenticatedUser(_mandantId, ConfigProgramm, ConfigAbschnitt, nameof(ShowErfassungsText), ShowErfassungsText);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are only traced and not rethrown, so a failed save never blocks the
                // caller.
                Trace.TraceError("OposBelegSearchViewModel.Initialize: " + EE.Formatted(exp));
            }
        }

        #endregion

        #region IView Members

        /// <summary>
        /// The window has to be attached before Initialize, because Initialize shows message boxes,
        /// closes the window and uses Owner.
        /// </summary>
        public override void SetWindow(WindowBase window)
        {
            base.SetWindow(window);

            Initialize(_parameters);
        }

        #endregion

        #region private Methods

        /// <summary>
        /// Builds the commands synchronously, copies the search fields, then does all repository
        /// work on a background task with IsBusy set for its duration.
        /// </summary>
        private void Initialize(ZahlungsbelegSearchParameters parameters)
        {
            SearchCommand = new DelegateCommand(o => Search());
            SearchAdvancedCommand = new DelegateCommand(o => SearchAdvanced());
            RemoveSearchTextCommand = new DelegateCommand(o => SearchText = null);
            // The edit and apply commands are only enabled with a selection; apply also needs
            // selection mode.
            EditSelectionCommand = new DelegateCommand(o => ShowBelegEditDialog(), o => SelectedItem != null);
            ShowHelpCommand = new DelegateCommand(o => HelpHelper.ShowHelp(HelpNavigator.TopicId, "1263"));
            ApplySelectionCommand = new DelegateCommand(o => ApplySelection(), o => IsSelectionMode && SelectedItem != null);

            // Only these seven fields come from the incoming parameters; the other search fields
            // start empty.
            SearchText = parameters.BelegnummerContains;
            Belegnummer = parameters.BelegnummerExact;
            // Goes through the Betrag setter, so a stored 0 arrives as null.
            Betrag = parameters.Betrag;
            Rechnungsdatum = parameters.Rechnungsdatum;
            UseAbsoluteBetrag = parameters.UseAbsoluteBetrag;
            BetragType = parameters.BetragType;
            KontoId = parameters.KontoId;


            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (var repoM = ResolveRepository<IMandantRepository>())
                    {
                        using (var repoS = repoM.ResolveRepository<ISecurityRepository>())
                        {
                            // The window closes only when both licence checks fail. The message
                            // text comes from the first check, because the second one's message is
                            // discarded.
                            if (!repoS.CheckWebLizenz(_mandantId, (int)VallaliaWebLizenzen.RE, 0, out string msg) &&
                                !repoS.CheckWebLizenz(_mandantId, (int)VallaliaWebLizenzen.KR, 0, out _))
                            {
                                ShowMessageBox(
                                    $"{msg}{NewLine}Das Programm wird beendet.",
                                    _ => Close(),
                                    "Keine Lizenz vorhanden",
                                    MbButtons.Ok,
                                    MbButtons.Ok,
                                    MbIcons.Error);
                                // This return leaves the task early, but the finally block still
                                // clears IsBusy.
                                return;
                            }
                        }

                        using (var repoC = repoM.ResolveRepository<IConfigRepository>())
                        {
                            // Restores the saved flag without starting a search, because
                            // permissions and _wj, which every search needs, are not set up yet at
                            // this point.
                            SetShowErfassungsText(repoC.ReadAuthenticatedUser(_mandantId, ConfigProgramm, ConfigAbschnitt, nameof(ShowErfassungsText), false), startSearch: false);
                        }
                    }

                    using (var repoF = ResolveRepository<IFibuDatenRepository>())
                    {
                        CanSearchDebitoren = repoF.CheckPermissionRewe(_mandantId, RewePermissionTypes.OposSucheDebitoren, out string _);
                        CanSearchKreditoren = repoF.CheckPermissionRewe(_mandantId, RewePermissionTypes.OposSucheKreditoren, out string _);
                        CanSearchSachkonten = repoF.CheckPermissionRewe(_mandantId, RewePermissionTypes.OposSucheSachkonten, out string _);

                        // With none of the three account kinds permitted, the window is closed
                        // after the message.
                        if (!CanSearchDebitoren && !CanSearchKreditoren && !CanSearchSachkonten)
                        {
                            Owner.MsgBox(
                                $"{((Privilege)MandantPrivilege.OposSuche).GetAccessDeniedMessage(0)}{NewLine}Das Programm wird beendet.",
                                _ => Close(),
                                "Keine Berechtigung vorhanden",
                                MbButtons.Ok,
                                MbButtons.Ok,
                                MbIcons.Error);

                            return;
                        }
                    }

                    if (_wj == null)
                    {
                        using (var repoS = ResolveRepository<IFibuStammRepository>())
                        {
                            if (_buchung != null)
                            {
                                // The booking's year is loaded on demand and stored on the booking
                                // itself, so later users of the same booking find it filled.
                                if (_buchung.Wirtschaftsjahr == null)
                                    _buchung.Wirtschaftsjahr = repoS.GetWirtschaftsjahr(_buchung.MandantId, _buchung.WirtschaftsjahrId, true);

                                _wj = _buchung.Wirtschaftsjahr;
                            }
                            else
                                _wj = repoS.GetCurrentFibuWirtschaftsjahr(_mandantId, true, true);
                        }
                    }

                    // Reached when the repository returns no year. The exception lands in the
                    // catch below and is shown as a message box.
                    if (_wj == null)
                        throw new InvalidOperationException($"Für die Mandant-Id {_mandantId} konnte kein Wirtschaftsjahr ermittelt werden.");

                    if (_wj.Kontenplan == null)
                    {
                        using (var repoS = ResolveRepository<IFibuStammRepository>())
                        {
                            // The Kontenplan is loaded on demand and cached on the year object,
                            // because the autocomplete provider is built from _wj.
                            _wj.Kontenplan = repoS.GetKontenplan(_wj.KontenplanId);
                        }
                    }

                    // Autocomplete offers only the account kinds the user may search; Sachkonten
                    // are excluded when their permission is missing.
                    KontoAutoCompleteProvider = new KontoAutoCompleteProvider(_wj)
                    {
                        IncludeDebitoren = CanSearchDebitoren,
                        IncludeKreditoren = CanSearchKreditoren,
                        ExcludeSachkontenMandant = !CanSearchSachkonten,
                    };

                    using (var repoM = ResolveRepository<IMandantRepository>())
                    {
                        Title = $"Suche nach Oposbelegen: {repoM.GetName(_mandantId, true)}";
                    }

                    // The first search runs synchronously inside this task and only when the
                    // caller passed search parameters. It does not set _wasLastSearchFast, so
                    // later re-runs use SearchAdvanced.
                    if (parameters.HasSearchParameters)
                        LoadingData();

                    // The advanced search area is opened only after setup has finished, not on the
                    // early-return paths.
                    IsSearchExpanded = true;
                }
                catch (Exception exp)
                {
                    Trace.TraceError("OposBelegSearchViewModel.Initialize: " + EE.Formatted(exp));
                    ShowMessageBox(exp, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        private void ShowBelegEditDialog()
        {
            if (SelectedItem == null)
                return;

            // The list is refreshed only when the edit dialog reports true, using the same kind of
            // search as last time.
            if (OposBelegStarter.ShowEditDialog(Owner, _wj.MandantId, SelectedItem.ZahlungsplanId))
            {
                if (_wasLastSearchFast)
                    Search();
                else
                    SearchAdvanced();
            }
        }

        /// <summary>
        /// Builds the part shared by both searches: payment state, whether Erfassungstext is
        /// loaded, a LimitResultCount of 0, and the permitted account types.
        /// </summary>
        private ZahlungsbelegSearchParameters CreateBaseSearchParameters()
        {
            var searchParameters = new ZahlungsbelegSearchParameters
            {
                PaymentState = PaymentState,
                LoadErfassungsText = ShowErfassungsText,
                LimitResultCount = 0,
            };

            // KontoTypen is set only when at least one permission is missing. For example, with
            // Debitoren and Sachkonten permitted but not Kreditoren it becomes [Debitor,
            // Sachkonto]; with all three permitted it is left untouched.
            if (!CanSearchDebitoren || !CanSearchKreditoren || !CanSearchSachkonten)
            {
                var kontoTypen = new List<KontenTypen>(3);
                if (CanSearchDebitoren)
                    kontoTypen.Add(KontenTypen.Debitor);
                if (CanSearchKreditoren)
                    kontoTypen.Add(KontenTypen.Kreditor);
                if (CanSearchSachkonten)
                    kontoTypen.Add(KontenTypen.Sachkonto);

                searchParameters.KontoTypen = kontoTypen.ToArray();
            }

            return searchParameters;
        }

        /// <summary>
        /// Runs on the calling thread and is used by SearchAdvanced and by Initialize. It sends
        /// every advanced field to the repository in one query.
        /// </summary>
        private void LoadingData()
        {
            var searchParameters = CreateBaseSearchParameters();
            searchParameters.BelegnummerContains = SearchText;
            searchParameters.BelegnummerExact = Belegnummer;
            searchParameters.Belegnummer2 = Belegnummer2;
            searchParameters.ErfassungsText = ErfassungsText;
            searchParameters.Betrag = Betrag;
            searchParameters.BetragType = BetragType;
            searchParameters.BetragDiscrepancyInPercentage = BetragDiscrepancyInPercentage;
            searchParameters.Rechnungsdatum = Rechnungsdatum;
            searchParameters.Rechnungsbetrag = Rechnungsbetrag;
            searchParameters.Zahlungsbetrag = Zahlungsbetrag;
            searchParameters.Skontobetrag = Skontobetrag;
            searchParameters.KontoId = KontoId;
            searchParameters.KontoName = KontoName;
            searchParameters.Selektion = KontoSelektion;
            searchParameters.UseAbsoluteBetrag = UseAbsoluteBetrag;

            using (var repo = ResolveRepository<IOposBelegRepository>())
            {
                // The selection is cleared before new results arrive, so it never refers to an
                // item outside the new list.
                SelectedItem = null;
                DataItems = repo.GetZahlungsbelege(_wj.MandantId, _wj.KontenplanId, searchParameters);

                // A single hit is selected automatically, which enables the edit and apply
                // commands right away.
                if (DataItems.Count == 1)
                    SelectedItem = DataItems.FirstOrDefault();
            }
        }

        /// <summary>
        /// Searches with the one text field and sorts the text into exactly one filter: account
        /// number, amount, date, or document number. Unlike LoadingData it neither clears nor
        /// auto-selects the selection.
        /// </summary>
        private void Search()
        {
            _wasLastSearchFast = true;

            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;

                    using (var repo = ResolveRepository<IOposBelegRepository>())
                    {
                        // Empty or whitespace text runs the base search only, with no text filter.
                        if (string.IsNullOrWhiteSpace(SearchText))
                        {
                            DataItems = repo.GetZahlungsbelege(_wj.MandantId, _wj.KontenplanId, CreateBaseSearchParameters());
                            return;
                        }

                        long kontoId;
                        using (var repoK = repo.ResolveRepository<IKontoRepository>())
                        {
                            // Account number lookup comes first; a result greater than 0 counts as
                            // a match.
                            kontoId = repoK.GetKontoIdByNumber(_wj.MandantId, SearchText);
                        }

                        var searchParameters = CreateBaseSearchParameters();
                        // The checks run in order and the first match wins. For example, if "1200"
                        // is a known account number it filters by account. Otherwise, having no
                        // decimal separator, it goes on to the date parse and, if that fails too,
                        // to a document-number contains filter.
                        if (kontoId > 0)
                        {
                            BusyMessage = $"Filtere nach:{NewLine}Kontonummer";
                            searchParameters.KontoId = kontoId;
                        }
                        else if (SearchText.IndexOf(NumberFormatInfo.CurrentInfo.NumberDecimalSeparator) >= 0 && decimal.TryParse(SearchText, out decimal betrag))
                        {
                            BusyMessage = $"Filtere nach:{NewLine}Betrag";
                            searchParameters.Betrag = betrag;
                        }
                        else if (SE.TryParse(SearchText, out DateTime datum))
                        {
                            BusyMessage = $"Filtere nach:{NewLine}Rechnungsdatum";
                            // Only the date part is used as the Rechnungsdatum filter.
                            searchParameters.Rechnungsdatum = datum.Date;
                        }
                        else
                        {
                            BusyMessage = $"Filtere nach:{NewLine}Belegnummer";
                            searchParameters.BelegnummerContains = SearchText;
                        }

                        DataItems = repo.GetZahlungsbelege(_wj.MandantId, _wj.KontenplanId, searchParameters);
                    }
                }
                catch (Exception exp)
                {
                    Trace.TraceError("OposBelegSearchViewModel.Search: " + EE.Formatted(exp));
                    ShowMessageBox(exp, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Marks the search as advanced so later re-runs repeat it, then runs LoadingData on a
        /// background task with IsBusy set.
        /// </summary>
        private void SearchAdvanced()
        {
            _wasLastSearchFast = false;

            Task.Run(() =>
            {
                try
                {
                    IsBusy = true;
                    LoadingData();
                }
                catch (Exception exp)
                {
                    Trace.TraceError("OposBelegSearchViewModel.SearchAdvanced: " + EE.Formatted(exp));
                    ShowMessageBox(exp, false);
                }
                finally
                {
                    IsBusy = false;
                }
            });
        }

        /// <summary>
        /// Ermittelt anhand des zu bebuchenden Kontos welcher Wert verbucht werden soll.
        /// Propertie Zahlungsbetrag ist nicht zu verwenden da diese an die jeweiligen Options etc. gebunden ist.
        /// </summary>
        /// <param name="beleg">Der Zielbeleg auf welchem gebucht werden soll.</param>
        /// <exception cref="ArgumentNullException"></exception>
        private decimal GetZahlungsbetrag(OposZahlungsbeleg beleg)
        {
            if (beleg == null)
                throw new ArgumentNullException(nameof(beleg));

            // The sign rule comes either from the chosen document's Zahlungsplan or from the
            // booking, depending on the CanUseBetragFromZahlungsplan flag.
            var sollHaben = (_searchRules & OposSearchRules.CanUseBetragFromZahlungsplan) > 0 
                ? OposAusgleichService.GetSollHaben(beleg)
                : _buchung.SollHaben;
            // Without CanChangeBetrag the entered Betrag is ignored and the booking amount is
            // used. Its sign is set by IsGutschrift, so for example a booking of -120 gives 120,
            // or -120 for a credit note.
            if ((_searchRules & OposSearchRules.CanChangeBetrag) == 0)
            {
                return OposAusgleichService.IsGutschrift(sollHaben, beleg.KontoTyp, true) ? -Math.Abs(_buchung.Betrag) : Math.Abs(_buchung.Betrag);
            }

            // With CanChangeBetrag, a non-null Betrag replaces the booking amount before the sign
            // rule is applied.
            return OposAusgleichService.IsGutschrift(sollHaben, beleg.KontoTyp, true) ? -Math.Abs(Betrag ?? _buchung.Betrag) : Math.Abs(Betrag ?? _buchung.Betrag);
        }

        /// <summary>
        /// Works out the payment amount and the remaining open amount. It applies straight away
        /// without discount when no discount is possible, and otherwise asks the user what to do
        /// with the remainder.
        /// </summary>
        private void ApplySelection()
        {
            if (!IsSelectionMode)
                return;
            if (_buchung == null)
                return;
            if (SelectedItem == null)
                return;

            // Reset first so that cancelling the question below leaves no discount from an earlier
            // attempt.
            UseSkontoBetrag = null;

            var zahlungsbetrag = GetZahlungsbetrag(SelectedItem);
            // Example: SummeOffen 100 and a payment of 97 leave a rest of 3.
            var restBetrag = SelectedItem.SummeOffen - zahlungsbetrag;

            // Bei Minusabrechnung (negativer Zahlungsbetrag) oder bei Gutschriften ist der Rest nicht skontofähig
            // bei Rest in falscher Richtung
            if (zahlungsbetrag == 0 ||
                zahlungsbetrag < 0 && restBetrag > 0 || // bei Minusabrechnung = NettoStornoBetrag
                zahlungsbetrag > 0 && restBetrag < 0) // bei Rechnung = Rechnungsbetrag
            {
                ApplySelection(0m);
                return;
            }

            // A zero rest means the document is settled exactly, so no discount is needed.
            if (restBetrag == 0)
            {
                ApplySelection(0m);
                return;
            }

            // formel $SBetr = $RestBetr * 100 / ($ZahlBetr + $RestBetr);
            var skontoSatz = Math.Round(restBetrag * 100 / (zahlungsbetrag + restBetrag), 2, MidpointRounding.AwayFromZero);
            var skontoInfo = $"Der Restbetrag wird als Skonto in Höhe von {skontoSatz:N2}% verbucht.";

            // The cancel button does nothing, so the window stays open for another choice. The
            // other two buttons apply with the rest as discount or with no discount.
            ShowMessageBox($"Es steht noch ein Restbetrag von {restBetrag:N2} EUR der zugeordneten sowie skontierfähigen Belegen in Höhe von {zahlungsbetrag:N2} EUR zur Zahlung offen.\nWas soll damit passieren?",
                "Verwendung des Restbetrages",
                MbIcons.Question,
                null,
                new MessageBoxButton("\uF00D", "Abbrechen", b => {}, "Es soll ein anderer Beleg ausgewählt werden.", isDefault: false),
                new MessageBoxButton("\uF295", "Als Skonto verbuchen", b => ApplySelection(restBetrag), skontoInfo, isDefault: true),
                new MessageBoxButton("\uF153", "Als Zahlbetrag offen lassen", b => ApplySelection(0m), "Den Restbetrag als offenen Zahlbetrag stehen lassen.", isDefault: false));
        }

        /// <summary>
        /// Computes the payment amount again for the current selection, stores both results and
        /// closes the window with true.
        /// </summary>
        private void ApplySelection(decimal skontoBetrag)
        {
            if (SelectedItem == null)
                return;

            UseZahlungsbetrag = GetZahlungsbetrag(SelectedItem);
            UseSkontoBetrag = skontoBetrag;

            Close(true);
        }

        #endregion

        #region Implementation of IDataErrorInfo

        /// <summary>
        /// No property ever reports a validation error.
        /// </summary>
        public override string this[string columnName] => null;

        #endregion
    }

    #endregion
}
