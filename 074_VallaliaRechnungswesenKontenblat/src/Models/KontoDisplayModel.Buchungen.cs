using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Data;
using System.Windows.Input;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    /// <summary>
    /// The state and commands of an account sheet: the loaded postings of the account for the
    /// year, the filters, the running balance with the figures above and below the list, the
    /// navigation between accounts, months and years, and the history.
    /// </summary>
    internal sealed partial class KontoDisplayModel
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region Sortierung

        public int SortCount
        {
            get => _sortCount;
            set { _sortCount = value; OnPropertyChanged(nameof(SortCount)); }
        }

        public string SortColumn
        {
            get => _sortColumn;
            set { _sortColumn = value; OnPropertyChanged(nameof(SortColumn)); }
        }

        public ListSortDirection SortDirection { get; set; }

        #endregion

        #region Kontoblatt und Buchungen

        public KontoblattModel Kontoblatt { get; }

        public AbstimmModel AbstimmModel => _abstimmModel ?? (_abstimmModel = new AbstimmModel(this));

        public DateTime Start => WirtschaftsJahr.Start;

        public DateTime Ende => WirtschaftsJahr.Ende;

        public DateTime VorjahrEnde => Start.AddDays(-1);

        public DateTime VorVorjahrEnde => Start.AddYears(-1).AddDays(-1);

        public DateTime VorVorVorjahrEnde => Start.AddYears(-2).AddDays(-1);

        /// <summary>The filtered and sorted view of the postings that the grid shows.</summary>
        public ListCollectionView Buchungen => BuchungenRaw;

        public Buchung AktuelleBuchung
        {
            get => _aktuelleBuchung;
            set
            {
                if (Equals(value, _aktuelleBuchung))
                {
                    return;
                }
                _aktuelleBuchung = value;
                OnPropertyChanged(nameof(AktuelleBuchung));
            }
        }

        public IList SelectedItems
        {
            get => _selectedItems;
            set => _selectedItems = value;
        }

        public ISearchResult GotoKonto
        {
            get => _gotoKonto;
            set
            {
                _gotoKonto = value;
                OnPropertyChanged(nameof(GotoKonto));
            }
        }

        /// <summary>The postings of the account have cost centres.</summary>
        private bool HasKostenstelle => Allbuchungen?.Any(b => !string.IsNullOrEmpty(b.KostenstellenNr)) == true;

        public List<DisplayType> DisplayTypes => _displayTypes ?? (_displayTypes = DisplayTypesStatic.ToList());

        public double[] ColWidth => _colWidth ?? (_colWidth = (double[])ColWidthes.Clone());

        public string[] ColName => _colName ?? (_colName = (string[])ColNames.Clone());

        /// <summary>The open-item column is shown unless its width is set to 0.</summary>
        public bool IsOposSpalteVisible => ColWidth[OposSpalte] > 0;

        public bool CanFloat => LayoutDocument != null && !IsFloating;

        public bool CanExport => DisplayType?.BuchungsArt == 1
            ? _hasExportFibuPrivilege ?? (_hasExportFibuPrivilege = Kontoblatt.DataModel.HasExportFibuRight).Value
            : _hasExportAbschlussPrivilege ?? (_hasExportAbschlussPrivilege = Kontoblatt.DataModel.HasExportAbschlussRight).Value;

        public bool CanAbstimmen => _hasAbstimmenPrivilege ?? (_hasAbstimmenPrivilege = Kontoblatt.DataModel.HasAbstimmenPrivilege).Value;

        public bool IsCtrlDown => Vallalia.Common.Ui.Utils.Utilities.IsCtrlDown;

        public string ToolTipDatumsspalte
        {
            get => _toolTipDatumsspalte;
            set { _toolTipDatumsspalte = value; OnPropertyChanged(nameof(ToolTipDatumsspalte)); }
        }

        public KontenAbstimmStatusEx UntenAbstimmStatus => KontoNode?.AbstimmStatus;

        #endregion

        #region Laden

        /// <summary>
        /// Loads the postings of the account for the year (purgeCache: a bool, true drops the
        /// cached load first) and hands them to the view on the UI thread, or at once with
        /// ignoreThreading.
        /// </summary>
        private void LoadBuchungen(object purgeCache, DateTime? von = null, DateTime? bis = null, bool ignoreThreading = false)
        {
            if (_displayType == null)
            {
                _displayType = DisplayTypes.FirstOrDefault(d => d.BuchungsArtNaus == BuchungsArt) ?? DisplayTypes.First();
            }
            // A sheet of several kinds (trade balance incl. Fibu, tax balance incl. both) loads its
            // highest kind with the postings carried over from the lower ones.
            var typen = _displayType.Typen;
            var list = Kontoblatt.SystemModel.LoadBuchungen(this, WirtschaftsJahr, Id, BilanzTyp(typen),
                typen != DisplayType.BuchungsTypen.Fibu && typen != DisplayType.BuchungsTypen.HandelsBilanz && typen != DisplayType.BuchungsTypen.SteuerBilanz,
                purgeCache is bool purge && purge, von, bis);
            if (ignoreThreading)
            {
                Allbuchungen = list;
                LoadErfassungenIgnoreThread(list, true);
                return;
            }
            Kontoblatt.Dispatcher.Dispatch(l =>
            {
                Allbuchungen = l;
                LoadErfassungenIgnoreThread(l, false);
            }, list);
        }

        private void RefreshBuchungen(object obj)
        {
            _gegenKonten = null;
            Kontoblatt.IsBusy = true;
            new Thread(p => LoadBuchungen(p)).StartInBackground(true);
        }

        private bool CanRefreshBuchungen(object obj) => !Kontoblatt.IsBusy;

        /// <summary>
        /// The balance at the end of the year offset years back (-1 the year before), or null when
        /// that year is not kept.
        /// </summary>
        private decimal? LoadKontoWerteSaldo(int offset)
        {
            var jahr = WirtschaftsJahr;
            var jahre = Kontoblatt.SystemModel.Wirtschaftsjahre(Kontoblatt).OfType<WirtschaftsJahr>().ToList();
            for (var i = 0; i > offset && jahr != null; i--)
            {
                var vorjahr = jahr;
                jahr = jahre.FirstOrDefault(IsVorjahrVon(vorjahr));
            }
            if (jahr == null)
            {
                return null;
            }
            return Kontoblatt.DataModel.LoadKontenwert(Id, jahr.Wirtschaftsjahr, BilanzTyp(DisplayType?.Typen ?? DisplayType.BuchungsTypen.Fibu))?.Saldo;
        }

        /// <summary>The kind of postings a display type shows: its highest kind.</summary>
        private static BuchungBilanzTypen BilanzTyp(DisplayType.BuchungsTypen typen) =>
            typen.HasFlag(DisplayType.BuchungsTypen.SteuerBilanz) ? BuchungBilanzTypen.Steuerbilanz
            : typen.HasFlag(DisplayType.BuchungsTypen.HandelsBilanz) ? BuchungBilanzTypen.Handelsbilanz
            : BuchungBilanzTypen.Finanzbuchhaltung;

        private static Func<WirtschaftsJahr, bool> IsVorjahrVon(WirtschaftsJahr jahr) => wj => wj.Ende == jahr.Start.AddDays(-1);

        #endregion

        #region Filter

        public String QuickFilter
        {
            get => _quickFilter;
            set
            {
                if (value == _quickFilter)
                {
                    return;
                }
                _quickFilter = value;
                OnPropertyChanged(nameof(QuickFilter));
                UpdateFilterIfWanted();
            }
        }

        public DateTime? FilterStart
        {
            get => _filterStart;
            set
            {
                if (value == _filterStart)
                {
                    return;
                }
                _filterStart = value;
                OnPropertyChanged(nameof(FilterStart));
                UpdateFilterIfWanted();
            }
        }

        public DateTime? FilterEnde
        {
            get => _filterEnde;
            set
            {
                if (value == _filterEnde)
                {
                    return;
                }
                _filterEnde = value;
                OnPropertyChanged(nameof(FilterEnde));
                UpdateFilterIfWanted();
            }
        }

        /// <summary>
        /// The month shown; setting it narrows the time filter to that month.
        /// </summary>
        public DateTime? AnzeigeMonat
        {
            get => _anzeigeMonat;
            set
            {
                if (value == _anzeigeMonat)
                {
                    return;
                }
                _anzeigeMonat = value;
                OnPropertyChanged(nameof(AnzeigeMonat));
                if (_ignoreChange || value == null)
                {
                    return;
                }
                _ignoreChange = true;
                var monat = new DateTime(value.Value.Year, value.Value.Month, 1);
                FilterStart = monat < Start ? Start : monat;
                FilterEnde = monat.AddMonths(1).AddDays(-1) > Ende ? Ende : monat.AddMonths(1).AddDays(-1);
                _ignoreChange = false;
                UpdateFilter();
            }
        }

        public TextFilterTypes ErfassungstextFilterType
        {
            get => _erfassungstextFilterType;
            set { _erfassungstextFilterType = value; OnPropertyChanged(nameof(ErfassungstextFilterType)); UpdateFilterIfWanted(); }
        }

        public String ErfassungstextFilterText
        {
            get => _erfassungstextFilterText;
            set { _erfassungstextFilterText = value; OnPropertyChanged(nameof(ErfassungstextFilterText)); UpdateFilterIfWanted(); }
        }

        public TextFilterTypes BelegnummerFilterType
        {
            get => _belegnummerFilterType;
            set { _belegnummerFilterType = value; OnPropertyChanged(nameof(BelegnummerFilterType)); UpdateFilterIfWanted(); }
        }

        public String BelegnummerFilterText
        {
            get => _belegnummerFilterText;
            set { _belegnummerFilterText = value; OnPropertyChanged(nameof(BelegnummerFilterText)); UpdateFilterIfWanted(); }
        }

        public FilterContentItem FilterTextbaustein
        {
            get => _filterTextbaustein;
            set { _filterTextbaustein = value; OnPropertyChanged(nameof(FilterTextbaustein)); UpdateFilterIfWanted(); }
        }

        public FilterContentItem FilterKostenstelle
        {
            get => _filterKostenstelle;
            set { _filterKostenstelle = value; OnPropertyChanged(nameof(FilterKostenstelle)); UpdateFilterIfWanted(); }
        }

        public FilterContentItem FilterAbstimmkennzeichen
        {
            get => _filterAbstimmkennzeichen;
            set { _filterAbstimmkennzeichen = value; OnPropertyChanged(nameof(FilterAbstimmkennzeichen)); UpdateFilterIfWanted(); }
        }

        public List<FilterContentItem> Textbausteine
        {
            get => _textbausteine;
            set { _textbausteine = value; OnPropertyChanged(nameof(Textbausteine)); }
        }

        public List<FilterContentItem> Kostenstellen
        {
            get => _kostenstellen;
            set { _kostenstellen = value; OnPropertyChanged(nameof(Kostenstellen)); }
        }

        public ObservableCollection<FilterContentItem> Abstimmkennzeichen
        {
            get => _abstimmkennzeichen;
            set { _abstimmkennzeichen = value; OnPropertyChanged(nameof(Abstimmkennzeichen)); }
        }

        /// <summary>
        /// Hides the reconciled postings: the reconciliation-mark filter goes to its "not
        /// reconciled" entry (Id -1), or back to the first entry.
        /// </summary>
        public bool AbgestimmteErfassungenAusblenden
        {
            get => _abgestimmteErfassungenAusblenden;
            set
            {
                if (value == _abgestimmteErfassungenAusblenden)
                {
                    return;
                }
                _abgestimmteErfassungenAusblenden = value;
                OnPropertyChanged(nameof(AbgestimmteErfassungenAusblenden));
                if (_ignoreChange)
                {
                    return;
                }
                FilterAbstimmkennzeichen = value ? Abstimmkennzeichen?.FirstOrDefault(x => x.Id == -1) : Abstimmkennzeichen?.FirstOrDefault();
            }
        }

        /// <summary>Main postings are shown with their split parts below them (else the parts alone).</summary>
        public bool ShowHauptBuchungen
        {
            get => _showHauptBuchungen;
            set
            {
                if (value == _showHauptBuchungen)
                {
                    return;
                }
                _showHauptBuchungen = value;
                OnPropertyChanged(nameof(ShowHauptBuchungen));
                UpdateFilterIfWanted();
            }
        }

        public bool HasFilter =>
            !string.IsNullOrEmpty(QuickFilter)
            || IsTextFilterSet(ErfassungstextFilterType, ErfassungstextFilterText)
            || IsTextFilterSet(BelegnummerFilterType, BelegnummerFilterText)
            || FilterGegenkonto != null
            || FilterKostenstelle?.IsDummy == false
            || FilterAbstimmkennzeichen?.IsDummy == false;

        public bool HasTimeFilter =>
            (FilterStart.HasValue && FilterStart.Value.Date > Start.Date) || (FilterEnde.HasValue && FilterEnde.Value.Date < Ende.Date);

        private static bool IsTextFilterSet(TextFilterTypes type, string text) =>
            type == TextFilterTypes.IstLeer || type == TextFilterTypes.IstNichtLeer || (type != TextFilterTypes.None && !string.IsNullOrEmpty(text));

        /// <summary>
        /// True when the text filter is set and the value does not pass it (the posting is
        /// filtered out).
        /// </summary>
        private static bool IsTextFiltered(TextFilterTypes type, string value, string filterText)
        {
            if (!IsTextFilterSet(type, filterText))
            {
                return false;
            }
            value = value ?? string.Empty;
            switch (type)
            {
                case TextFilterTypes.IstGenau:
                    return !string.Equals(value, filterText, StringComparison.CurrentCultureIgnoreCase);
                case TextFilterTypes.BeginntMit:
                    return !value.StartsWith(filterText, StringComparison.CurrentCultureIgnoreCase);
                case TextFilterTypes.EndetMit:
                    return !value.EndsWith(filterText, StringComparison.CurrentCultureIgnoreCase);
                case TextFilterTypes.Enthaellt:
                    return value.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) < 0;
                case TextFilterTypes.IstLeer:
                    return value.Length > 0;
                case TextFilterTypes.IstNichtLeer:
                    return value.Length == 0;
                case TextFilterTypes.WildCardSuche:
                    var pattern = "^" + System.Text.RegularExpressions.Regex.Escape(filterText).Replace("\\*", ".*").Replace("\\?", ".") + "$";
                    return !System.Text.RegularExpressions.Regex.IsMatch(value, pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            return false;
        }

        private void UpdateFilterIfWanted()
        {
            if (!_ignoreChange)
            {
                UpdateFilter();
            }
        }

        private void ApplyFilter()
        {
            if (BuchungenRaw == null)
            {
                return;
            }
            if (BuchungenRaw.Filter == null)
            {
                BuchungenRaw.Filter = FilterBuchung;
            }
            else
            {
                BuchungenRaw.Refresh();
            }
        }

        private void FilterAbstimmung(object obj)
        {
            AbgestimmteErfassungenAusblenden = !AbgestimmteErfassungenAusblenden;
        }

        #endregion

        #region Salden

        /// <summary>
        /// The running balance: the opening value plus the postings before the time filter give the
        /// old balance, then each shown posting in the view's order adds debit and takes credit.
        /// A main posting and its split parts count once (the main posting when main postings are
        /// shown, else the parts).
        /// </summary>
        private void CalcBuchungen()
        {
            if (BuchungenRaw == null || Allbuchungen == null)
            {
                return;
            }
            bool Zaehlt(Buchung b) => ShowHauptBuchungen ? !b.IsTeilBuchung : !b.HasTeilBuchung;
            var start = (FilterStart ?? Start).Date;
            var vorher = Allbuchungen.Where(b => Zaehlt(b) && b.Datum.Date < start).ToList();
            ObenEbWert = KontoNode?.EbWert ?? 0M;
            ObenBetragSoll = vorher.Sum(b => b.BetragSoll ?? 0M);
            ObenBetragHaben = vorher.Sum(b => b.BetragHaben ?? 0M);
            ObenSaldoAlt = ObenEbWert + ObenBetragSoll - ObenBetragHaben;
            var saldo = ObenSaldoAlt;
            decimal soll = 0M, haben = 0M;
            foreach (var b in BuchungenRaw.OfType<Buchung>())
            {
                if (!Zaehlt(b))
                {
                    b.Saldo = null;
                    continue;
                }
                b.AltSaldo = saldo;
                soll += b.BetragSoll ?? 0M;
                haben += b.BetragHaben ?? 0M;
                saldo += (b.BetragSoll ?? 0M) - (b.BetragHaben ?? 0M);
                b.Saldo = saldo;
            }
            UntenEbWert = ObenEbWert;
            UntenBetragSoll = ObenBetragSoll + soll;
            UntenBetragHaben = ObenBetragHaben + haben;
            UntenSaldoNeu = saldo;
            UntenGebuchtBis = Allbuchungen.Count == 0 ? (DateTime?)null : Allbuchungen.Max(b => b.Datum);
        }

        public decimal ObenEbWert { get => _obenEbWert; private set { _obenEbWert = value; OnPropertyChanged(nameof(ObenEbWert)); } }
        public decimal ObenBetragSoll { get => _obenBetragSoll; private set { _obenBetragSoll = value; OnPropertyChanged(nameof(ObenBetragSoll)); } }
        public decimal ObenBetragHaben { get => _obenBetragHaben; private set { _obenBetragHaben = value; OnPropertyChanged(nameof(ObenBetragHaben)); } }
        public decimal ObenSaldoAlt { get => _obenSaldoAlt; private set { _obenSaldoAlt = value; OnPropertyChanged(nameof(ObenSaldoAlt)); } }
        public decimal? ObenVorjahrEnde { get => _obenVorjahrEnde; private set { _obenVorjahrEnde = value; OnPropertyChanged(nameof(ObenVorjahrEnde)); } }
        public decimal? ObenVorVorjahrEnde { get => _obenVorVorjahrEnde; private set { _obenVorVorjahrEnde = value; OnPropertyChanged(nameof(ObenVorVorjahrEnde)); } }
        public decimal? ObenVorVorVorjahrEnde { get => _obenVorVorVorjahrEnde; private set { _obenVorVorVorjahrEnde = value; OnPropertyChanged(nameof(ObenVorVorVorjahrEnde)); } }
        public decimal UntenEbWert { get => _untenEbWert; private set { _untenEbWert = value; OnPropertyChanged(nameof(UntenEbWert)); } }
        public decimal UntenBetragSoll { get => _untenBetragSoll; private set { _untenBetragSoll = value; OnPropertyChanged(nameof(UntenBetragSoll)); } }
        public decimal UntenBetragHaben { get => _untenBetragHaben; private set { _untenBetragHaben = value; OnPropertyChanged(nameof(UntenBetragHaben)); } }
        public decimal UntenSaldoNeu { get => _untenSaldoNeu; private set { _untenSaldoNeu = value; OnPropertyChanged(nameof(UntenSaldoNeu)); } }
        public DateTime? UntenGebuchtBis { get => _untenGebuchtBis; private set { _untenGebuchtBis = value; OnPropertyChanged(nameof(UntenGebuchtBis)); } }
        public decimal UntenSummeSoll { get => _untenSummeSoll; private set { _untenSummeSoll = value; OnPropertyChanged(nameof(UntenSummeSoll)); } }
        public decimal UntenSummeHaben { get => _untenSummeHaben; private set { _untenSummeHaben = value; OnPropertyChanged(nameof(UntenSummeHaben)); } }
        public decimal UntenSummeSaldo { get => _untenSummeSaldo; private set { _untenSummeSaldo = value; OnPropertyChanged(nameof(UntenSummeSaldo)); } }
        public bool HasMultiSelection { get => _hasMultiSelection; private set { _hasMultiSelection = value; OnPropertyChanged(nameof(HasMultiSelection)); } }

        #endregion

        #region Abstimmen

        public bool IsAbstimming
        {
            get => _isAbstimming;
            set
            {
                if (value == _isAbstimming)
                {
                    return;
                }
                _isAbstimming = value;
                _isNotAbstimming = !value;
                OnPropertyChanged(nameof(IsAbstimming));
                OnPropertyChanged(nameof(IsNotAbstimming));
                OnPropertyChanged(nameof(CanChangeAbstimmStatus));
            }
        }

        public bool IsNotAbstimming
        {
            get => _isNotAbstimming;
            set => IsAbstimming = !value;
        }

        /// <summary>
        /// Starts the reconciliation; with a posting while reconciling, the posting goes into the
        /// current reconciliation group or leaves its group.
        /// </summary>
        private void Abstimmen(object obj)
        {
            if (!IsAbstimming)
            {
                IsCompactAbstimming = true;
                return;
            }
            if (obj is Buchung buchung)
            {
                if (buchung.AbstimmKennzeichen != null)
                {
                    AbstimmModel.RemoveBuchung(buchung, true);
                }
                else
                {
                    AbstimmModel.AddBuchung(buchung);
                }
            }
        }

        private void AddMultiBuchungenZuAbstimmkreis(object obj)
        {
            foreach (var buchung in (SelectedItems ?? new List<object>()).OfType<Buchung>().Where(b => b.AbstimmKennzeichen == null && !b.HasTeilBuchung).ToList())
            {
                AbstimmModel.AddBuchung(buchung);
            }
        }

        private void RemoveSelectedBuchungen(object obj)
        {
            foreach (var buchung in (AbstimmModel.SelectedItems ?? new List<object>()).OfType<Buchung>().ToList())
            {
                AbstimmModel.RemoveBuchung(buchung, true);
            }
        }

        /// <summary>Edits the comment of the current reconciliation group.</summary>
        private void AbstimmKennzeichenKommentieren(object obj)
        {
            var kreis = AbstimmModel.CurrentAbstimmKreis;
            if (kreis == null)
            {
                return;
            }
            var dialog = new SimpleTextDialog(Kontoblatt.SystemModel.MainWindow, $@"Kommentar zum Abstimmkennzeichen {kreis.Nummer}", kreis.Kommentar) { IsReadOnly = false };
            if (dialog.ShowDialog() == true)
            {
                AbstimmModel.SetKommentar(kreis, dialog.Text);
            }
        }

        /// <summary>Called by the reconciliation model when postings joined or left a group.</summary>
        internal void AbstimmungChanged()
        {
            ApplyFilter();
            CalcBuchungen();
        }

        private bool CanShowKorrekturen(INotifyPropertyChanged o) => IsKorrekturBuchung(o);

        #endregion

        #region Navigation

        private List<KontoNode> KontenDesJahres => WirtschaftsJahr.ChildNodes?.OfType<KontoNode>().Where(k => k.KontoTyp == KontoNode.KontoTyp).ToList() ?? new List<KontoNode>();

        private KontoNode NachbarKonto(int richtung)
        {
            var konten = KontenDesJahres;
            var index = konten.FindIndex(k => k.Id == Id);
            if (index < 0)
            {
                return null;
            }
            index += richtung;
            return index >= 0 && index < konten.Count ? konten[index] : null;
        }

        private void ZeigeKonto(WirtschaftsJahr jahr, KontoNode konto, long buchungsArt)
        {
            if (konto != null)
            {
                Kontoblatt.KontoClicked(buchungsArt, jahr, konto, SortColumn, SortDirection);
            }
        }

        private void MoveToPrevKonto(object obj) => ZeigeKonto(WirtschaftsJahr, NachbarKonto(-1), BuchungsArt);
        private bool CanMoveToPrevKonto(object obj) => !IsAbstimming && NachbarKonto(-1) != null;
        private void MoveToNextKonto(object obj) => ZeigeKonto(WirtschaftsJahr, NachbarKonto(1), BuchungsArt);
        private bool CanMoveToNextKonto(object obj) => !IsAbstimming && NachbarKonto(1) != null;

        /// <summary>Picks another account of the year in the account choice dialog.</summary>
        private void ChooseKonto(object obj)
        {
            var dialog = new KontoAuswahlDialog(b => KontenDesJahres, KontoNode) { Owner = Kontoblatt.SystemModel.MainWindow };
            if (dialog.ShowDialog() == true && dialog.SelectedItem != null)
            {
                ZeigeKonto(WirtschaftsJahr, dialog.SelectedItem, BuchungsArt);
            }
        }
        private bool CanChooseKonto(object obj) => !IsAbstimming;

        private void MoveToKonto(object obj)
        {
            var ziel = obj as ISearchResult ?? GotoKonto;
            if (ziel == null || !WirtschaftsJahr.EnsureNodeLoaded(ziel))
            {
                return;
            }
            ZeigeKonto(WirtschaftsJahr, WirtschaftsJahr.ChildNodes.OfType<KontoNode>().FirstOrDefault(k => k.Id == ziel.Id), BuchungsArt);
        }

        private bool CanMoveToKonto(object obj) => !IsAbstimming && (obj as ISearchResult ?? GotoKonto) != null;

        private void AddToHistory(KontoNode kontoNode, long buchungsArt)
        {
            if (kontoNode == null)
            {
                return;
            }
            // Going somewhere new drops the entries after the current one.
            if (_history.Count > 0 && _historyIndex < _history.Count - 1)
            {
                _history.RemoveRange(_historyIndex + 1, _history.Count - _historyIndex - 1);
            }
            _history.Add(new KontoHistoryModel(kontoNode, buchungsArt));
            _historyIndex = _history.Count - 1;
        }

        private void GeheZuHistory(int index)
        {
            var eintrag = _history[index];
            _historyIndex = index;
            ZeigeKonto(eintrag.WirtschaftsJahr, eintrag.WirtschaftsJahr.LoadKontoByIdOrNummer(eintrag.Id, null), eintrag.BuchungsArt);
        }

        private void PrevHistitem(object obj) => GeheZuHistory(_historyIndex - 1);
        private bool CanPrevHistitem(object obj) => !IsAbstimming && _historyIndex > 0;
        private void NextHistitem(object obj) => GeheZuHistory(_historyIndex + 1);
        private bool CanNextHistitem(object obj) => !IsAbstimming && _historyIndex < _history.Count - 1;

        /// <summary>
        /// Works out the neighbouring months of the shown month and the neighbouring years, with
        /// the texts of the year buttons.
        /// </summary>
        private void UpdateCalNavButtons()
        {
            var monat = AnzeigeMonat;
            _prevMonth = monat.HasValue && monat.Value.AddMonths(-1) >= new DateTime(Start.Year, Start.Month, 1) ? monat.Value.AddMonths(-1) : (DateTime?)null;
            _nextMonth = monat.HasValue ? (monat.Value.AddMonths(1) <= Ende ? monat.Value.AddMonths(1) : (DateTime?)null) : new DateTime(Start.Year, Start.Month, 1);
            var jahre = Kontoblatt.SystemModel.Wirtschaftsjahre(Kontoblatt).OfType<WirtschaftsJahr>().ToList();
            _prevWirtschaftsjahr = jahre.FirstOrDefault(IsVorjahr);
            _nextWirtschaftsjahr = jahre.FirstOrDefault(IsFolgejahr);
            _currentYearButtonText = WirtschaftsJahr.ShortName;
            _prevYearButtonText = _prevWirtschaftsjahr?.ShortName ?? string.Empty;
            _nextYearButtonText = _nextWirtschaftsjahr?.ShortName ?? string.Empty;
            _prevYearTooltip = _prevWirtschaftsjahr == null ? "Kein Vorjahr" : $"Zum Wirtschaftsjahr {_prevWirtschaftsjahr.ShortName}";
            _nextYearTooltip = _nextWirtschaftsjahr == null ? "Kein Folgejahr" : $"Zum Wirtschaftsjahr {_nextWirtschaftsjahr.ShortName}";
            OnPropertyChanged(nameof(PrevYearButtonText));
            OnPropertyChanged(nameof(NextYearButtonText));
            OnPropertyChanged(nameof(CurrentYearButtonText));
            OnPropertyChanged(nameof(PrevYearTooltip));
            OnPropertyChanged(nameof(NextYearTooltip));
            CommandManager.InvalidateRequerySuggested();
        }

        public string PrevYearButtonText => _prevYearButtonText;
        public string NextYearButtonText => _nextYearButtonText;
        public string CurrentYearButtonText => _currentYearButtonText;
        public string PrevYearTooltip => _prevYearTooltip;
        public string NextYearTooltip => _nextYearTooltip;

        private void NavigateYear(WirtschaftsJahr jahr)
        {
            if (jahr != null)
            {
                ZeigeKonto(jahr, jahr.LoadKontoByIdOrNummer(null, Nummer), BuchungsArt);
            }
        }

        private void NavigatePrevYear(object obj) => NavigateYear(_prevWirtschaftsjahr);
        private bool CanNavigatePrevYear(object obj) => !IsAbstimming && _prevWirtschaftsjahr != null;
        private void NavigateNextYear(object obj) => NavigateYear(_nextWirtschaftsjahr);
        private bool CanNavigateNextYear(object obj) => !IsAbstimming && _nextWirtschaftsjahr != null;
        private void GotoVorjahr(object obj) => NavigateYear(_prevWirtschaftsjahr);

        private void NavigatePrevMonth(object obj)
        {
            AnzeigeMonat = _prevMonth;
            UpdateCalNavButtons();
        }

        private bool CanNavigatePrevMonth(object obj) => _prevMonth.HasValue;

        private void NavigateNextMonth(object obj)
        {
            AnzeigeMonat = _nextMonth;
            UpdateCalNavButtons();
        }

        private bool CanNavigateNextMonth(object obj) => _nextMonth.HasValue;

        private void AddFavorite(object obj) => Kontoblatt.AddFavorit(new KontoFavorit(Id, WirtschaftsJahr, DisplayNummer, Name));

        private void RemoveFavorite(object obj) => Kontoblatt.RemoveFavorit(Id, WirtschaftsJahr.Id);

        /// <summary>Opens the posting mask on the first posting of the sheet to edit the account's postings.</summary>
        private void EditKonto(object obj)
        {
            var buchung = AktuelleBuchung;
            if (buchung != null)
            {
                CellDoubleClicked(buchung, nameof(Buchung.ErfassungsId));
            }
        }

        private bool CanEditKonto(object obj) => !IsAbstimming && AktuelleBuchung != null;

        #endregion

        #region Dokumente

        private bool HasKontoAttachment(object obj) => KontoNode?.Dokumente?.Count > 0;

        private void ShowKontoAttachements(object obj)
        {
            var owner = Kontoblatt.SystemModel.MainWindow.ToFormsWin32Window();
            Kontoblatt.DataModel.UpdateDokumentViewerByDocuments(owner, KontoNode.GetKontenDokumente(), this, WirtschaftsJahr.Wirtschaftsjahr);
            Kontoblatt.DataModel.ShowDocumentViewer(owner);
        }

        private void ShowAttachement(Buchung buchung)
        {
            var owner = Kontoblatt.SystemModel.MainWindow.ToFormsWin32Window();
            Kontoblatt.DataModel.UpdateDokumentViewerByBuchung(owner, buchung.BuchungBilanz);
            Kontoblatt.DataModel.ShowDocumentViewer(owner);
        }

        private void AddBuchungsAttachement(Buchung buchung)
        {
            if (Kontoblatt.DataModel.AddBuchungsAttachement(buchung.BuchungBilanz))
            {
                RefreshBuchungen(null);
            }
        }

        private void DataModel_DokumentsChanged(object sender, DokumentsChangedEventArgs e)
        {
            if (IsActive)
            {
                RefreshBuchungen(null);
            }
        }

        private void Kontoblatt_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(KontoblattModel.IsBusy))
            {
                OnPropertyChanged(nameof(CanClose));
            }
        }

        private void ShowErfassungsdaten(object obj)
        {
            var b = AktuelleBuchung?.BuchungBilanz;
            if (b == null)
            {
                return;
            }
            var text = new StringBuilder();
            text.AppendLine($"Erfassung {AktuelleBuchung.ErfassungsNummer}");
            text.AppendLine($"Erstellt von {Kontoblatt.DataModel.UserNameFrom(b.ErstelltVon)} am {b.ErstelltAm:g}");
            if (!string.IsNullOrEmpty(b.GeaendertVon))
            {
                text.AppendLine($"Geändert von {Kontoblatt.DataModel.UserNameFrom(b.GeaendertVon)} am {b.GeaendertAm:g}");
            }
            Kontoblatt.SystemModel.MainWindow.MsgBox(text.ToString(), m => { }, "Erstellungsdaten", MbButtons.Ok, MbButtons.Ok, MbIcons.Info, null);
        }

        #endregion

        #region Anzeige

        /// <summary>The time settings popup is open.</summary>
        public bool ShowSettingTime
        {
            get => _showSettingTime;
            set { _showSettingTime = value; OnPropertyChanged(nameof(ShowSettingTime)); }
        }

        /// <summary>The filter settings popup is open.</summary>
        public bool ShowSettingFilter
        {
            get => _showSettingFilter;
            set { _showSettingFilter = value; OnPropertyChanged(nameof(ShowSettingFilter)); }
        }

        /// <summary>
        /// Shows another account of the tree in this sheet: the sheet takes the account's number,
        /// name and year, goes into the history and loads its postings.
        /// </summary>
        public void DisplayKontoNode(KontoNode kontoNode)
        {
            WirtschaftsJahr = kontoNode.WirtschaftsJahr;
            Id = kontoNode.Id;
            DisplayNummer = kontoNode.DisplayNummer;
            Nummer = kontoNode.Nummer;
            Name = kontoNode.Name;
            Typ = kontoNode.KontoTyp;
            KontoNode = kontoNode;
            _gegenKonten = null;
            _erfassungsId = null;
            _erfassungsNummer = null;
            AktuelleBuchung = null;
            AddToHistory(kontoNode, BuchungsArt);
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(DisplayNummer));
            UpdateCalNavButtons();
            Kontoblatt.IsBusy = true;
            new Thread(p => LoadBuchungen(p)).StartInBackground(false);
        }

        #endregion

        #region Kontextmenüs

        public List<ContextMenuItem> TimeButtonContextMenuItems { get; private set; }
        public List<ContextMenuItem> FilterButtonContextMenuItems { get; private set; }
        public List<ContextMenuItem> PrintButtonContextMenuItems { get; private set; }
        public List<ContextMenuItem> ExportButtonContextMenuItems { get; private set; }
        public List<ContextMenuItem> AbstimmKennzeichenKommentarContextMenuItems { get; private set; }
        public List<ContextMenuItem> AbstimmGridContextMenuItems { get; private set; }
        public List<ContextMenuItem> BuchungContextMenuItems { get; private set; }

        private void ContextRemoveTimeFilter(object obj) => ResetTimes();
        private bool ContextPredicateRemoveTimeFilter(INotifyPropertyChanged o) => HasTimeFilter;
        private void ContextRemoveFilter(object obj) => ResetFilters(true);
        private bool ContextPredicateRemoveFilter(INotifyPropertyChanged o) => HasFilter;

        private void ContextActionSetErfTextFilter(object obj)
        {
            _ignoreChange = true;
            ErfassungstextFilterType = TextFilterTypes.IstGenau;
            ErfassungstextFilterText = AktuelleBuchung?.ErfassungsText;
            _ignoreChange = false;
            UpdateFilter();
        }

        private bool ContextPredicateSetErfTextFilter(INotifyPropertyChanged o) => !string.IsNullOrEmpty(AktuelleBuchung?.ErfassungsText);

        private void ContextRemoveErfTextFilter(object obj)
        {
            _ignoreChange = true;
            ErfassungstextFilterType = TextFilterTypes.None;
            ErfassungstextFilterText = string.Empty;
            _ignoreChange = false;
            UpdateFilter();
        }

        private bool ContextPredicateRemoveErfTextFilter(INotifyPropertyChanged o) => IsTextFilterSet(ErfassungstextFilterType, ErfassungstextFilterText);

        private bool IsVorauswahlGegenKonto(KontoSearchResult konto) => FilterGegenkonto != null && konto.Id == FilterGegenkonto.Id;

        #endregion

        #region Drucken und Export

        /// <summary>
        /// Prints (or, with abstimmung, prints the reconciliations of) this sheet (mode 1), all open
        /// sheets (-1), chosen sheets (0) or a range (-2).
        /// </summary>
        private void Print(int mode, bool abstimmung) => Kontoblatt.Print(this, mode, abstimmung);

        private void Export(int mode) => Kontoblatt.Export(this, mode);

        #endregion

        #region Commands

        public ICommand ResetFiltersCommand { get; private set; }
        public ICommand ResetTimesCommand { get; private set; }
        public ICommand PrevKontoCommand { get; private set; }
        public ICommand NextKontoCommand { get; private set; }
        public ICommand ChooseKontoCommand { get; private set; }
        public ICommand GotoKontoCommand { get; private set; }
        public ICommand PrevHistitemCommand { get; private set; }
        public ICommand NextHistitemCommand { get; private set; }
        public ICommand RefreshBuchungenCommand { get; private set; }
        public ICommand PrintKontoCommand { get; private set; }
        public ICommand ShowAttachementCommand { get; private set; }
        public ICommand FilterAbstimmungCommand { get; private set; }
        public ICommand PrevYearCommand { get; private set; }
        public ICommand NextYearCommand { get; private set; }
        public ICommand PrevMonthCommand { get; private set; }
        public ICommand NextMonthCommand { get; private set; }
        public ICommand GotoVorjahrCommand { get; private set; }
        public ICommand AddFavoriteCommand { get; private set; }
        public ICommand RemoveFavoriteCommand { get; private set; }
        public ICommand EditKontoCommand { get; private set; }

        #endregion
    }
}
