using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data.Bausteine;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Controls;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Interfaces;
using Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Properties;
using DrariRia;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Lib.Models
{
    /// <summary>
    /// The core of the statement manager's model (the first commit has only the two other pieces):
    /// construction, the accounts and their transactions loaded and matched through the data model
    /// (IDataModel.LoadKamData / LoadAuszuegeAndOrdneZu), the choice of an assignment, booking
    /// (directly through IDataModel.BookMany when the window runs on its own, else through the
    /// booking mask via KamEvent and Inform), busy state and the IApplicationModel members.
    /// Written from its callers: ApplicationModel(.Dispatching), KamControl, FormsControl, OptionsModel,
    /// EditDbtKrdKndNrPatternManager, CsvImportModel, MainWindow and Factory.
    /// </summary>
    public sealed partial class ApplicationModel
    {
        private readonly Dictionary<long, ISearchResult> _kostentraegerCache = new Dictionary<long, ISearchResult>();
        private readonly Dictionary<long, ISearchResult> _kostenstellenCache = new Dictionary<long, ISearchResult>();
        private readonly Dictionary<long, ISearchResult> _steuerschluesselCache = new Dictionary<long, ISearchResult>();
        private readonly Dictionary<long, ISearchResult> _searchKontoCache = new Dictionary<long, ISearchResult>();
        private readonly Dictionary<long, INamedKonto> _kontoCache = new Dictionary<long, INamedKonto>();
        private readonly ConcurrentDictionary<long, long> _lockedKonten = new ConcurrentDictionary<long, long>();
        private readonly Dictionary<long, OposBeleg> _oposBelegCache = new Dictionary<long, OposBeleg>();
        private readonly Dictionary<long, OposZahlungsplan> _oposZahlungsplanCache = new Dictionary<long, OposZahlungsplan>();

        private readonly bool _silent;
        private readonly bool _standalone;
        private readonly Func<System.Windows.Forms.IWin32Window> _formsOwner;

        private KamProgArgs _args;
        private KommentareForm _buchungKommentareWindow;
        private BankKonto _currentKonto;
        private AuszugBuchung _currentBeleg;
        private string _focusField;
        private string _snippet;
        private bool _isBusy;
        private bool _isBusyInfinite;
        private double _busyPercentage;
        private double _busyMaximum;
        private string _busyText;
        private GridLength _detailsWidth = new GridLength(1, GridUnitType.Star);
        private bool _disposed;

        private ICommand _copyUrlCommand;
        private ICommand _copyLinkCommand;
        private ICommand _reloadBelegeCommand;
        private ICommand _cancelCommand;
        private ICommand _showCsvImportCommand;
        private ICommand _showBuchungKommentareCommand;
        private ICommand _showBuchungDokumenteCommand;
        private ICommand _repositionCommand;
        private ICommand _helpCommand;

        /// <summary>
        /// Built by Factory.CreateApplicationModel. The window (null when hosted in a WinForms form)
        /// and its dispatcher, the data model, the info shown in the title, a provider of the WinForms
        /// owner for the booking dialogs, whether messages are suppressed, whether the window books on
        /// its own (no booking mask beside it) and the start arguments.
        /// </summary>
        internal ApplicationModel(WindowBaseExt mainWindow, Dispatcher dispatcher, IDataModel dataModel, InfoModel info,
            Func<System.Windows.Forms.IWin32Window> formsOwner, bool silent, bool standalone, KamProgArgs args)
        {
            DataModel = dataModel ?? throw new ArgumentNullException(nameof(dataModel));
            MainWindow = mainWindow;
            Dispatcher = dispatcher;
            Info = info;
            _formsOwner = formsOwner;
            _silent = silent;
            _standalone = standalone;
            _args = args ?? new KamProgArgs();

            KamSession = new KamSession(DataModel.Wirtschaftsjahr, this);
            OptionsModel = new OptionsModel(this, DataModel);

            if (DataModel.DokumenteManagement != null)
            {
                DataModel.DokumenteManagement.AssignedDocumentsChanged += DokumenteManagement_AssignedDocumentsChanged;
                DataModel.DokumenteManagement.SetFocusToExternalWindow += DokumenteManagement_SetFocusToExternalWindow;
            }

            LoadKonten();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event EventHandler<KamEventArgs> KamEvent;

        internal IDataModel DataModel { get; }

        public KamSession KamSession { get; }

        public OptionsModel OptionsModel { get; }

        public WindowBaseExt MainWindow { get; }

        public Dispatcher Dispatcher { get; set; }

        public InfoModel Info { get; }

        /// <summary>
        /// The view (KamControl sets itself when it gets the model as DataContext).
        /// </summary>
        internal KamControl Control { get; set; }

        /// <summary>
        /// Number of synchronous dispatcher round trips (Sync in ApplicationModel.Dispatching).
        /// </summary>
        public int Syncs { get; private set; }

        public ObservableCollection<BankKonto> Konten { get; } = new ObservableCollection<BankKonto>();

        /// <summary>
        /// Statements are only shown, not booked: when started to show a statement (ZeigeAuszug/
        /// ZeigeAuszuege) or without the privilege to book bank transactions.
        /// </summary>
        public bool IsViewModeOnly => _args.KamBetriebsModus == KamBetriebsModi.ZeigeAuszug
                                      || _args.KamBetriebsModus == KamBetriebsModi.ZeigeAuszuege
                                      || !DataModel.HasBankbewegungenBuchenPrivilege;

        public BankKonto CurrentKonto
        {
            get => _currentKonto;
            set
            {
                if (_currentKonto == value) return;
                if (_currentKonto?.Konto != null)
                    Unlock(_currentKonto.Konto.Id);
                _currentKonto = value;
                CurrentBeleg = null;
                if (value != null)
                    LoadBelege(value);
                OnPropertyChanged();
                OnPropertyChanged(nameof(CsvImportVisible));
            }
        }

        public AuszugBuchung CurrentBeleg
        {
            get => _currentBeleg;
            set
            {
                if (_currentBeleg == value) return;
                _currentBeleg = value;
                Snippet = null;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanShowKonto));
                OnPropertyChanged(nameof(CurrentText));
                OnPropertyChanged(nameof(CanAddDokumente));
                OnPropertyChanged(nameof(CanRemoveDokumente));
                ShowBuchungKommentare(true, null);
                ShowBuchungDokumente(true);
            }
        }

        /// <summary>
        /// The account sheet can be opened for the bank account (view mode) or the chosen counter account.
        /// </summary>
        public bool CanShowKonto => IsViewModeOnly ? CurrentBeleg?.Konto?.Konto != null : CurrentBeleg?.GegenKonto?.Konto != null;

        /// <summary>
        /// Text picked from the purpose of payment (snippet box), the search text of a new reference.
        /// </summary>
        public string Snippet
        {
            get => _snippet;
            set
            {
                if (_snippet == value) return;
                _snippet = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set { if (_isBusy == value) return; _isBusy = value; OnPropertyChanged(); }
        }

        public bool IsBusyInfinite
        {
            get => _isBusyInfinite;
            set { if (_isBusyInfinite == value) return; _isBusyInfinite = value; OnPropertyChanged(); }
        }

        public double BusyPercentage
        {
            get => _busyPercentage;
            set { if (_busyPercentage.Equals(value)) return; _busyPercentage = value; OnPropertyChanged(); }
        }

        public string BusyText
        {
            get => _busyText;
            set { if (_busyText == value) return; _busyText = value; OnPropertyChanged(); }
        }

        public GridLength DetailsWidth
        {
            get => _detailsWidth;
            set { if (_detailsWidth == value) return; _detailsWidth = value; OnPropertyChanged(); }
        }

        public bool IsAdmin => DataModel.IsAdmin;

        public bool IsMandantAdmin => DataModel.IsMandantAdmin;

        public bool HasBankbewegungenLoeschenPrivilege => DataModel.HasBankbewegungenLoeschenPrivilege;

        public bool HasBankbewegungenBuchenPrivilege => DataModel.HasBankbewegungenBuchenPrivilege;

        // guess: the online settings (statement retrieval) exist in the online version only
        public bool HasOnlineSettings => DataModel.IsOnline;

        //
        // Loading and matching
        //

        /// <summary>
        /// Loads the bank accounts of the year (without their transactions) and selects the one
        /// named in the start arguments, else the first.
        /// </summary>
        private void LoadKonten()
        {
            RunBusy("Bankkonten werden geladen", () =>
            {
                var konten = DataModel.LoadKamData(0, t => BusyText = t, b => IsBusyInfinite = b, SetBusyMaximum, SetBusyValue,
                    true, OptionsModel.BuchungsDatumStattValuta);
                Konten.Clear();
                foreach (var k in konten)
                    Konten.Add(new BankKonto(k, NamedKonto(k.KamSachkonto.SachkontoId)));
            });
            CurrentKonto = Konten.FirstOrDefault(k => _args.KontoId != 0 && k.Konto?.Id == _args.KontoId) ?? Konten.FirstOrDefault();
        }

        /// <summary>
        /// Loads the transactions of the account's statements with the assignments the data model's
        /// matching found and the booking proposed for each, then chooses per transaction the best
        /// assignment the match scores allow (AuszugBuchung.Classify). An account whose lock is held
        /// elsewhere, or any account in view mode, is only shown.
        /// </summary>
        private void LoadBelege(BankKonto konto)
        {
            konto.ReadOnly = IsViewModeOnly || konto.Konto == null
                             || !_lockedKonten.ContainsKey(konto.Konto.Id) && !Lock(konto.Konto.Id, out _);
            konto.Belege.Clear();
            var byId = new Dictionary<long, AuszugBuchung>();
            var errors = RunBusy("Kontoauszüge werden geladen und zugeordnet", () => DataModel.LoadAuszuegeAndOrdneZu(
                konto.KamClearingKonto.KamSachkonto.Id,
                // guess: the clearing account is addressed by its ledger account's id
                konto.KamClearingKonto.KamSachkonto.SachkontoId,
                SetBusyMaximum,
                SetBusyValue,
                (pos, umsatz, gebucht) =>
                {
                    var beleg = new AuszugBuchung(konto, umsatz, konto.Belege.Count + 1);
                    byId[beleg.Id] = beleg;
                    konto.Belege.Add(beleg);
                },
                nk => _kontoCache[nk.Id] = nk,
                ob => _oposBelegCache[ob.Id] = ob,
                oz => _oposZahlungsplanCache[oz.Id] = oz,
                suche => { },
                (kamBuchungId, zuordnung) =>
                {
                    if (!byId.TryGetValue(kamBuchungId, out var beleg)) return;
                    (zuordnung as KamZuordnungOpos)?.OposBelegeFromCache(_oposBelegCache, _oposZahlungsplanCache);
                    beleg.Zuordnungen.Add(new MoeglicheZuordnung(beleg, zuordnung, NamedKonto(zuordnung.KontoId)));
                },
                (kamBuchungId, lfdNr, buchung, saveInfo, fehler) =>
                {
                    if (!byId.TryGetValue(kamBuchungId, out var beleg)) return;
                    var zuordnung = beleg.Zuordnungen.FirstOrDefault(z => z.LfdNr == lfdNr);
                    if (zuordnung == null) return;
                    zuordnung.Buchung = buchung;
                    zuordnung.SaveInfo = saveInfo;
                    zuordnung.Fehler = fehler ?? new List<string>();
                },
                konto.ReadOnly,
                OptionsModel.BuchungsDatumStattValuta));

            foreach (var beleg in konto.Belege)
                beleg.Classify(KamSession.MatchScore);
            konto.IsLoaded = true;

            if (errors != null && errors.Count > 0)
                ShowMessage(string.Join(Environment.NewLine, errors), "Kontoauszüge laden");

            CurrentBeleg = konto.Belege.FirstOrDefault(b => _args.BuchungId != 0 && b.BuchungId == _args.BuchungId)
                           ?? konto.Belege.FirstOrDefault(b => !b.IsGebucht)
                           ?? konto.Belege.FirstOrDefault();
        }

        public void ReloadCurrentKonto()
        {
            var konto = CurrentKonto;
            if (konto == null) return;
            var belegId = CurrentBeleg?.Id ?? 0;
            LoadBelege(konto);
            CurrentBeleg = konto.Belege.FirstOrDefault(b => b.Id == belegId) ?? CurrentBeleg;
        }

        /// <summary>
        /// Master data that the matching reads (references, text blocks, number patterns, options)
        /// changed: the current account is loaded and matched again.
        /// </summary>
        public void ReloadAfterStammdatenChanged(ReloadReason reason = ReloadReason.None)
        {
            Trace.TraceInformation($"KAM reload: {reason}");
            ReloadCurrentKonto();
        }

        private INamedKonto NamedKonto(long kontoId)
        {
            if (kontoId == 0) return null;
            if (!_kontoCache.TryGetValue(kontoId, out var konto))
            {
                konto = DataModel.Konto(kontoId);
                if (konto != null)
                    _kontoCache[kontoId] = konto;
            }
            return konto;
        }

        //
        // Choosing and booking
        //

        /// <summary>
        /// Chooses the assignment for its transaction by hand.
        /// </summary>
        private void Choose(MoeglicheZuordnung zuordnung)
        {
            if (IsViewModeOnly || zuordnung.Beleg.BankKonto.ReadOnly || zuordnung.Beleg.IsGebucht) return;
            zuordnung.Beleg.SelectedZuordnung = zuordnung;
            zuordnung.Beleg.Zuordnung = Zuordnung.Manuell;
            OnPropertyChanged(nameof(CanShowKonto));
        }

        /// <summary>
        /// Books the chosen assignment's proposal of each transaction. On its own the window books
        /// through the data model (BookMany, then each transaction is reloaded as booked); beside the
        /// booking mask the proposal goes to the mask (KamEvent KAMLoad), which reports the save back
        /// through Inform. Returns the number of transactions booked or handed on.
        /// </summary>
        public int Buchen(IEnumerable<AuszugBuchung> belege)
        {
            if (IsViewModeOnly) return 0;
            var offen = belege.Where(b => !b.IsGebucht && !b.BankKonto.ReadOnly && b.SelectedZuordnung?.Buchung != null
                                          && b.SelectedZuordnung.SaveInfo != SaveInfoType.Error).ToList();
            if (offen.Count == 0) return 0;

            if (!_standalone)
            {
                var beleg = offen[0];
                CurrentBeleg = beleg;
                KamEvent?.Invoke(this, new KamEventArgs(Vallalia.Global.FibuCommands.KAMLoad, beleg.SelectedZuordnung.Buchung));
                return 1;
            }

            foreach (var b in offen)
                DataModel.CheckShowDialogUStVA13b(_formsOwner?.Invoke(), b.SelectedZuordnung.Buchung);

            Dictionary<long, List<string>> fehler = null;
            var gebucht = RunBusy("Buchungen werden gespeichert", () => DataModel.BookMany(
                offen.ToDictionary(b => b.Id, b => b.SelectedZuordnung.Buchung),
                (text, infinite, max, current) =>
                {
                    BusyText = text;
                    IsBusyInfinite = infinite;
                    if (max.HasValue) SetBusyMaximum(max.Value);
                    if (current.HasValue) SetBusyValue(current.Value);
                },
                out fehler));

            CollectStatistics(1202010, gebucht?.Count ?? 0);
            if (fehler != null && fehler.Count > 0)
                ShowMessage(string.Join(Environment.NewLine, fehler.SelectMany(f => f.Value)), "Buchen nicht möglich");

            ReloadCurrentKonto();
            return gebucht?.Count ?? 0;
        }

        /// <summary>
        /// News of the booking mask beside the window about the booking it holds.
        /// </summary>
        public bool Inform(InformStatusse status, BuchungBilanz buchung)
        {
            switch (status)
            {
                case InformStatusse.BuchungGesichert:
                    // The mask saved the booking proposed for the current transaction: link the two.
                    if (CurrentBeleg == null || buchung == null || buchung.Id == 0) return false;
                    DataModel.FinishKamBuchung(CurrentBeleg.Id, buchung.Id);
                    ReloadCurrentKonto();
                    return true;
                case InformStatusse.Geaendert:
                    return CurrentBeleg != null;
                case InformStatusse.BuchungFastGesichert:
                    // guess: the mask asks whether to save at once (option "save from the mask at once")
                    return OptionsModel.SpeichernAusFibuSofortSpeichern;
                case InformStatusse.KommentarErfassen:
                    if (CurrentBeleg == null) return false;
                    ShowBuchungKommentare(false, true);
                    return true;
                default:
                    return false;
            }
        }

        public void InformNewZeitraum(Wirtschaftsjahr wirtschaftsjahr, DateTime? stichtag)
        {
            if (DataModel.DefineZeitraum(wirtschaftsjahr, stichtag))
                LoadKonten();
        }

        //
        // View callbacks (KamControl)
        //

        public bool KontenGridCellDoubleClicked(BankKonto konto, string cellName)
        {
            if (konto?.Konto == null) return false;
            ShowKonto(konto);
            return true;
        }

        /// <summary>
        /// Cell double clicks are left to the row (BuchungenGridRowDoubleClicked).
        /// </summary>
        public bool BuchungenGridCellDoubleClicked(AuszugBuchung buchung, string cellName) => false;

        /// <summary>
        /// A booked transaction opens its booking in the account sheet; an open one is booked.
        /// </summary>
        public bool BuchungenGridRowDoubleClicked(AuszugBuchung buchung)
        {
            if (buchung == null) return false;
            CurrentBeleg = buchung;
            if (buchung.IsGebucht)
            {
                OpenKontoblatt(null);
                return true;
            }
            return Buchen(new[] { buchung }) > 0;
        }

        /// <summary>
        /// Text selected in the purpose of payment becomes the snippet; with Ctrl it is added to it.
        /// Only the finished selection counts.
        /// </summary>
        public void VerwendungsZweckSnippetSelected(string text, bool add, bool selecting)
        {
            if (selecting || string.IsNullOrWhiteSpace(text)) return;
            Snippet = add && !string.IsNullOrEmpty(Snippet) ? Snippet + " " + text.Trim() : text.Trim();
        }

        public void SnippetSelectionChanged(int? selectionStart, int? selectionLength)
        {
            SnippetSelectionStart = selectionStart ?? 0;
            SnippetSelectionLength = selectionLength ?? 0;
        }

        /// <summary>
        /// The fields of the current transaction's structured purpose of payment (the detail
        /// panel's text list, whose lines TextListDoubleClicked takes into the snippet).
        /// </summary>
        public TextStrukturiert CurrentText => CurrentBeleg == null
            ? null
            : new TextStrukturiert(OptionsModel, CurrentBeleg.Umsatz.KamBuchung.Verwendungszweck ?? string.Empty);

        public int SnippetSelectionStart { get; private set; }

        public int SnippetSelectionLength { get; private set; }

        public void TextListDoubleClicked(object item, bool add)
        {
            var text = item is KeyValuePair<string, string> field ? field.Value : item?.ToString();
            VerwendungsZweckSnippetSelected(text, add, false);
        }

        /// <summary>
        /// Double click on an assignment chooses it and books it (with Ctrl only chooses).
        /// </summary>
        public void ZuordnungDoubleClicked(object item, bool onlyChoose)
        {
            if (!(item is MoeglicheZuordnung zuordnung)) return;
            Choose(zuordnung);
            if (!onlyChoose)
                Buchen(new[] { zuordnung.Beleg });
        }

        public bool ZuordnungClicked(object item, bool add)
        {
            if (!(item is MoeglicheZuordnung zuordnung)) return false;
            Choose(zuordnung);
            return true;
        }

        /// <summary>
        /// Shows why the assignment was found: its reasons, score and the proposal's messages.
        /// </summary>
        public void ShowVerweisSummary(MoeglicheZuordnung zuordnung)
        {
            if (zuordnung == null) return;
            var text = $"{zuordnung.Typ}: {zuordnung.Konto?.Nummer} {zuordnung.Konto?.Name}{Environment.NewLine}"
                       + $"Gründe: {zuordnung.Reason}{Environment.NewLine}Punkte: {zuordnung.Score}";
            if (zuordnung.Fehler.Count > 0)
                text += Environment.NewLine + string.Join(Environment.NewLine, zuordnung.Fehler);
            ShowMessage(text, "Zuordnung");
        }

        /// <summary>
        /// Saves the snippet as a reference (saved search) to the transaction's chosen counter
        /// account, so the matching finds it for later transactions; then matches again.
        /// </summary>
        private void ShowVerweise(AuszugBuchung beleg, string snippet, bool keepDocOpen)
        {
            if (IsViewModeOnly || beleg?.GegenKonto?.Konto == null || string.IsNullOrWhiteSpace(snippet)) return;
            // guess: a reference made from the snippet books to the chosen counter account, with the
            // snippet as booking text
            DataModel.SaveKamSuche(new KAMSuche
            {
                MandantId = DataModel.Mandant.Id,
                Suchtext = snippet.Trim(),
                Buchungstext = snippet.Trim(),
                Gegenkonto = beleg.GegenKonto.Konto
            });
            ReloadAfterStammdatenChanged(ReloadReason.VerweiseChanged);
        }

        private void ShowKontoblatt(Konto konto, long buchungId)
        {
            if (konto == null) return;
            DataModel.ShowKontoblatt(konto.Id, buchungId);
        }

        /// <summary>
        /// The score details are shown as a message (ShowVerweisSummary), which closes itself.
        /// </summary>
        public void CloseScoreDetails()
        {
        }

        //
        // Settings (OptionsModel and its dialogs)
        //

        public void UpdateMatchScoreModel(MatchScoreModel matchScoreModel, bool all)
        {
            DataModel.SaveMatchScore(matchScoreModel, all);
            if (!all)
                KamSession.SetMatchScoreMandant(matchScoreModel);
            Reclassify();
        }

        public void ClearMandantScoreSettings()
        {
            DataModel.ClearMandantScoreSettings();
            KamSession.SetMatchScoreMandant(null);
            Reclassify();
        }

        private void Reclassify()
        {
            foreach (var beleg in Konten.SelectMany(k => k.Belege))
                beleg.Classify(KamSession.MatchScore);
        }

        /// <summary>
        /// Saves the text blocks of one use for all clients or this client; the matching's proposals
        /// are built with them, so the account is loaded again.
        /// </summary>
        public void UpdateBausteineModel(BausteineVerwendung verwendung, BausteineModel sessionModel, BausteineModel value, bool everyOne = false)
        {
            DataModel.SaveBausteine(value.ToJson(), everyOne, verwendung.ToString());
            ReloadAfterStammdatenChanged(ReloadReason.BausteineChanged);
        }

        public void UpdateDbtKrdKndNrPatternModel(DbtKrdKndNrPatternsModel sessionModel, DbtKrdKndNrPatternsModel value, bool everyOne)
        {
            var json = value.ToJson();
            sessionModel.Update(json);
            DataModel.SaveDbtKrdKndNrPattern(json, everyOne);
            ReloadAfterStammdatenChanged(ReloadReason.NummernSuchMusterChanged);
        }

        // IMiniDatamodel (KamSession): client id 0 stands for all clients

        public MatchScoreModel LoadMatchScore(long mandantId) => DataModel.LoadMatchScore(mandantId == 0);

        public string LoadBausteine(long mandantId, string verwendung) => DataModel.LoadBausteine(mandantId == 0, verwendung);

        //
        // IApplicationModel
        //

        public void CollectStatistics(int feature, int count) => DataModel.CollectStatistics(feature, count);

        public void Activate(Window window = null)
        {
            var w = window ?? MainWindow;
            if (w == null) return;
            if (w.WindowState == WindowState.Minimized)
                w.WindowState = WindowState.Normal;
            w.Activate();
        }

        /// <summary>
        /// New start arguments for the open window (the booking mask or the menu opened it again):
        /// the account and transaction named are selected.
        /// </summary>
        public void SetArgs(KamProgArgs args)
        {
            if (args == null) return;
            _args = args;
            if (args.Stichtag.HasValue && DataModel.DefineZeitraum(null, args.Stichtag))
            {
                LoadKonten();
                return;
            }
            var konto = Konten.FirstOrDefault(k => args.KontoId != 0 && k.Konto?.Id == args.KontoId);
            if (konto != null)
                CurrentKonto = konto;
            var beleg = CurrentKonto?.Belege.FirstOrDefault(b => args.BuchungId != 0 && b.BuchungId == args.BuchungId);
            if (beleg != null)
                CurrentBeleg = beleg;
        }

        public void SaveSettings()
        {
            DataModel.SaveConfig(false, Environment.UserName, "KAM", "Settings", "DetailsWidth", DetailsWidth.Value);
            Settings.Default.Save();
        }

        public bool CanClose() => !IsBusy;

        public void RegainFocus()
        {
            Activate();
            FocusField = "DummyBox";
        }

        /// <summary>
        /// F5 loads the account again, Ctrl+Enter books the current transaction, Ctrl+O shows or
        /// hides the options, Escape hides them.
        /// </summary>
        public bool DigestCommand(KeyEventArgs keyEventArgs)
        {
            var ctrl = Keyboard.Modifiers == ModifierKeys.Control;
            switch (keyEventArgs.Key)
            {
                case Key.F5:
                    ReloadCurrentKonto();
                    return true;
                case Key.Enter when ctrl && CurrentBeleg != null:
                    Buchen(new[] { CurrentBeleg });
                    return true;
                // guess: the options page has no button in the first commit's view
                case Key.O when ctrl:
                    OptionsModel.IsVisible = !OptionsModel.IsVisible;
                    return true;
                case Key.Escape when OptionsModel.IsVisible:
                    OptionsModel.IsVisible = false;
                    return true;
                default:
                    return false;
            }
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            if (DataModel.DokumenteManagement != null)
            {
                DataModel.DokumenteManagement.AssignedDocumentsChanged -= DokumenteManagement_AssignedDocumentsChanged;
                DataModel.DokumenteManagement.SetFocusToExternalWindow -= DokumenteManagement_SetFocusToExternalWindow;
            }
            foreach (var kontoId in _lockedKonten.Keys.ToList())
                Unlock(kontoId);
            if (_buchungKommentareWindow != null && !_buchungKommentareWindow.IsDisposed)
                _buchungKommentareWindow.Close();
        }

        //
        // Helpers
        //

        private T RunBusy<T>(string text, Func<T> func)
        {
            var wasBusy = IsBusy;
            IsBusy = true;
            IsBusyInfinite = true;
            BusyText = text;
            try
            {
                return func();
            }
            finally
            {
                IsBusy = wasBusy;
            }
        }

        private void RunBusy(string text, Action action) => RunBusy(text, () => { action(); return true; });

        private void SetBusyMaximum(double max)
        {
            _busyMaximum = max;
            IsBusyInfinite = max <= 0;
        }

        private void SetBusyValue(double value)
        {
            BusyPercentage = _busyMaximum > 0 ? Math.Min(100, value * 100 / _busyMaximum) : 0;
        }

        private void ShowMessage(string text, string caption)
        {
            Trace.TraceInformation($"{caption}: {text}");
            if (_silent || MainWindow == null) return;
            MainWindow.MsgBox(text, caption);
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
