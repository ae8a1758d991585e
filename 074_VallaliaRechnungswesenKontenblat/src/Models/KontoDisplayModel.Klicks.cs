/*
 * Handles the account sheet view's filter resets, column sorting, and single and double clicks on
 * cells and column headers. It also handles keyboard row navigation, and lets print templates read
 * the sheet's values by placeholder name. Most entry points change the filter state or the
 * selected booking and then run ApplyFilter, CalcBuchungen and the navigation-button refresh in a
 * fixed order, so the visible list and its totals agree. Splitter sizes are kept in separate
 * fields for each layout mode (compact reconciliation on or off, account info pane shown or
 * hidden), and each mode keeps its own sizes. Reconciliation mode switches run through the
 * dispatcher and may first wait for the reconciliation groups to load.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common.OsTools.Annotations;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Io;
using Vallalia.Common.Ui.Converters;
using Vallalia.Core.Wpf.Converters;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Abstimmen;
using Vallalia.Rechnungswesen.Kommentare;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;
using Xceed.Wpf.AvalonDock.Layout;
using KommentarDialog = Vallalia.Rechnungswesen.Kommentare.KommentareForm;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
    internal sealed partial class KontoDisplayModel : KontoHistoryModel, INotifyPropertyChanged, IAmParsing, ISortedBuchungenContainer, IDigestKeyboard, IAutoCompleteProvider
    {
        #region private Methoden

        /// <summary>
        /// Clears all text, contra-account, text block, cost centre and reconciliation-mark
        /// filters, then applies the result once at the end. The optional argument is parsed as a
        /// boolean through its string form; null or unparsable input counts as false.
        /// </summary>
        private void ResetFilters(object obj = null)
        {
            // The flag is held while each filter property is assigned and cleared before the
            // explicit ApplyFilter and CalcBuchungen calls below, so the reset ends in one filter
            // pass.
            _ignoreChange = true;
            ErfassungstextFilterType = TextFilterTypes.None;
            BelegnummerFilterType = TextFilterTypes.None;
            ErfassungstextFilterText = string.Empty;
            BelegnummerFilterText = string.Empty;
            FilterGegenkonto = null;
            // For the list-based filters, the reset value is the first entry, or null when the
            // list is null or empty.
            FilterTextbaustein = Textbausteine == null || Textbausteine.Count == 0 ? null : Textbausteine.FirstOrDefault();
            FilterKostenstelle = Kostenstellen == null || Kostenstellen.Count == 0 ? null : Kostenstellen.FirstOrDefault();
            FilterAbstimmkennzeichen = Abstimmkennzeichen == null || Abstimmkennzeichen.Count == 0 ? null : Abstimmkennzeichen.FirstOrDefault();
            bool b;
            // Example: obj = "True" gives b = true, so reconciled entries are shown and the stored
            // option is set to false. obj = null gives b = false, so the flag takes the stored
            // option value and the option is left unchanged.
            bool.TryParse(obj?.ToString(), out b);
            AbgestimmteErfassungenAusblenden = !b && Kontoblatt.Options.AbgestimmteErfassungenAusblenden;
            if (b)
            {
                Kontoblatt.Options.AbgestimmteErfassungenAusblenden = AbgestimmteErfassungenAusblenden;
            }
            _ignoreChange = false;
            // HasFilter is raised after the flag is cleared and before ApplyFilter runs.
            OnPropertyChanged(nameof(HasFilter));
            ApplyFilter();
            CalcBuchungen();
        }

        /// <summary>
        /// Restores the display range to the whole fiscal year (Start to Ende) and drops the month
        /// selection. It then refilters, recalculates and refreshes the calendar navigation
        /// buttons.
        /// </summary>
        private void ResetTimes(object obj = null)
        {
            _ignoreChange = true;
            FilterStart = Start;
            FilterEnde = Ende;
            AnzeigeMonat = null;
            _ignoreChange = false;
            ApplyFilter();
            OnPropertyChanged(nameof(HasTimeFilter));
            CalcBuchungen();
            UpdateCalNavButtons();
        }

        /// <summary>
        /// Shared refresh after a change that affects which rows are visible: filter, recalculate
        /// totals, notify both filter indicators, and update the navigation buttons.
        /// </summary>
        private void UpdateFilter()
        {
            ApplyFilter();
            CalcBuchungen();
            OnPropertyChanged(nameof(HasFilter));
            OnPropertyChanged(nameof(HasTimeFilter));
            UpdateCalNavButtons();
        }

        /// <summary>
        /// Cuts a name to i characters and appends " ...". Names shorter than i are returned as
        /// they are. A name of exactly i characters still gets the suffix, for example "Kasse" with
        /// i = 5 becomes "Kasse ...". Null or empty input gives an empty string.
        /// </summary>
        [PublicAPI]
        private object Shorten(string name, int i)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }
            if (name.Length < i)
            {
                return name;
            }
            return name.Substring(0, i) + " ...";
        }

        #endregion

        #region INotifyPropertyChanged

        /// <summary>
        /// Raises PropertyChanged for one property. The null-conditional call does nothing when no
        /// handler is attached.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region Sortierung und Klicks

        /// <summary>
        /// Called after the grid has sorted; only the totals are recalculated.
        /// </summary>
        public void OnSorted(string columnName, ListSortDirection direction)
        {
            CalcBuchungen();
        }

        /// <summary>
        /// Stores the requested sort column and direction on the model and in the application
        /// settings. The settings keep the direction as a boolean, so only ascending versus
        /// descending is recorded.
        /// </summary>
        public void Sorting(string columnName, ListSortDirection direction)
        {
            SortColumn = columnName;
            SortDirection = direction;
            Properties.Settings.Default.SortAscending = direction == ListSortDirection.Ascending;
            Properties.Settings.Default.SortColumn = columnName;
            using (new AutoStopwatch(this, 5, @"Sorting({0},{1})", columnName, direction))
            {
                if (BuchungenRaw != null)
                {
                    // A new comparer built on this model is assigned each time, so the raw view
                    // sorts with the SortColumn and SortDirection just stored. When the view is
                    // null, only the stored values change.
                    BuchungenRaw.CustomSort = new BuchungComparer(this);
                }
            }
        }

        /// <summary>
        /// Single click on the expand column toggles a booking's split lines. It returns true only
        /// when the click was handled, that is, when the booking has partial bookings. Any other
        /// column or a booking without splits returns false.
        /// </summary>
        internal bool CellClicked(Buchung buchung, string columnName)
        {
            if (columnName == nameof(Buchung.IsExpanded))
            {
                if (!buchung.HasTeilBuchung)
                {
                    return false;
                }
                buchung.IsExpanded = !buchung.IsExpanded;
                UpdateFilter();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clicking the expand column header toggles every parent booking at once. Returns true
        /// when handled, including when there is no list at all.
        /// </summary>
        internal bool CellHeaderClicked(string columnName)
        {
            if (Buchungen == null)
            {
                return true;
            }
            if (columnName == nameof(Buchung.IsExpanded))
            {
                // When main bookings are hidden there are no parent rows to toggle, so the click
                // is not handled.
                if (!ShowHauptBuchungen)
                {
                    return false;
                }
                // If at least one parent booking is collapsed, all collapsed ones are expanded;
                // only when none is collapsed are all expanded ones collapsed. ToList takes a
                // snapshot before IsExpanded is changed and supplies List.ForEach.
                if (Buchungen.OfType<Buchung>().Any(b => b.HasTeilBuchung && !b.IsExpanded))
                {
                    Buchungen.OfType<Buchung>().Where(b => b.HasTeilBuchung && !b.IsExpanded).ToList().ForEach(b => b.IsExpanded = true);
                }
                else
                {
                    Buchungen.OfType<Buchung>().Where(b => b.HasTeilBuchung && b.IsExpanded).ToList().ForEach(b => b.IsExpanded = false);
                }
                UpdateFilter();
                return true;
            }
            return false;
        }

        #endregion

        #region Doppelklick Events

        /// <summary>
        /// Dispatches a double click by column name. A true result means the click was consumed,
        /// and false means it was not handled here. Several columns refuse or redirect while an
        /// account reconciliation is running.
        /// </summary>
        internal bool CellDoubleClicked(Buchung buchung, string columnName)
        {
            switch (columnName)
            {
                case nameof(Buchung.ErfassungsId):
                    if (IsAbstimming)
                    {
                        return false;
                    }
                    // Opens the posting mask for the entry's fiscal year end, booking type and
                    // entry id. The last argument is true unless Ctrl is held. The flag set
                    // afterwards records that a correction was started from this sheet.
                    Kontoblatt.DataModel.CallFibuMaske(buchung.WirtschaftsJahr.Ende, buchung.BuchungsTyp, buchung.ErfassungsId, !Vallalia.Common.Ui.Utils.Utilities.IsCtrlDown);
                    _hasStartetKorrektur = true;
                    return true;
                case nameof(Buchung.GegenKontoNummer):
                    // Switching to the contra account is blocked during reconciliation and
                    // impossible without a contra account id. In both cases, and when the switch
                    // fails, an error is shown and the click still counts as handled.
                    if (IsAbstimming)
                    {
                        Kontoblatt.Error(@"Abstimmen", null, @"Solange ein Konto abgestimmt wird, kann nicht auf dessen Gegenkonto gewechselt werden.");
                    }
                    else if (buchung.GegenKontoId == null)
                    {
                        Kontoblatt.Error(@"Kein Gegenkonto", null, "Der Aufruf des Gegenkontos " + buchung.GegenKontoNummer + " " + buchung.GegenKontoName + " scheiterte.");
                    }
                    else
                    {
                        // The contra account opens with this sheet's sort order, display range,
                        // month and the booking id, so the new sheet can start with the same view.
                        if (!Kontoblatt.KontoClicked(WirtschaftsJahr, buchung.GegenKonto, SortColumn, SortDirection, FilterStart, FilterEnde, AnzeigeMonat, buchung.Id, null))
                        {
                            Kontoblatt.Error(@"Gegenkonto nicht gefunden", null, "Der Aufruf des Gegenkontos " + buchung.GegenKontoNummer + " " + buchung.GegenKontoName + " scheiterte.");
                        }
                    }
                    return true;
                case nameof(Buchung.Korrektur):
                    // The correction history opens only when the correction count is positive. The
                    // sheet is marked busy while the modal dialog is open.
                    if (buchung.Korrektur != null && buchung.Korrektur.Value > 0)
                    {
                        Kontoblatt.IsBusy = true;
                        new BuchungKorrekturDialog(Kontoblatt.SystemModel.MainWindow, new BuchungenKorrekturModel(Kontoblatt.SystemModel.MainWindow, Kontoblatt, buchung)).ShowDialog();
                        Kontoblatt.IsBusy = false;
                    }
                    return true;
                case nameof(Buchung.ErfassungsKommentar):
                    // The comment manager is created once per sheet, bound to this fiscal year and
                    // its end date. The comment window is reused while it stays open.
                    if (_kommentareManagement == null)
                    {
                        _kommentareManagement = new KommentareManagement(this) { KommentareWirtschaftsjahr = WirtschaftsJahr.Wirtschaftsjahr, KommentareStichtag = WirtschaftsJahr.Wirtschaftsjahr.Endedatum };
                    }
                    if (_kommentareWindow == null)
                    {
                        _kommentareWindow = new KommentarDialog(_kommentareManagement);
                        // Clearing the field when the window closes makes the next double click
                        // create and show a fresh window instead of using a closed one.
                        _kommentareWindow.Closed += (sender, args) => _kommentareWindow = null;
                        _kommentareWindow.Show(Kontoblatt.SystemModel.MainWindow.ToFormsWin32Window());
                    }
                    // Each double click loads the comments of the clicked booking into the window.
                    // The flag passed last is true for main bookings and false for partial
                    // bookings, and the title is set to the entry number.
                    _kommentareWindow.DisplayKommentare(GetKommentarBuchungSearchDate(buchung), GliederungKontoKommentar.ReweKommentarZuordnung.Buchung, buchung.Id, !buchung.IsTeilBuchung);
                    _kommentareWindow.Text = $@"Buchung {buchung.ErfassungsNummer}";
                    return true;
                // The open-item history dialog opens only for bookings that have open items.
                // Otherwise the click is still consumed.
                case nameof(Buchung.HasOpose):
                    if (!buchung.HasOpose)
                    {
                        return true;
                    }
                    new OposVerlaufDialog(Kontoblatt.SystemModel.MainWindow, new OposVerlaufModel(Kontoblatt.SystemModel.MainWindow, Kontoblatt, buchung)).ShowDialog();
                    return true;
                case nameof(Buchung.AbstimmKommentar):
                    // During reconciliation this edits the comment of the reconciliation mark and
                    // ignores the clicked row. Outside it, the booking's existing reconciliation
                    // comment is shown in a text dialog, if the booking allows one.
                    if (IsAbstimming)
                    {
                        AbstimmKennzeichenKommentieren(null);
                        return true;
                    }
                    if (buchung.CanAbstimmKommentar)
                    {
                        new SimpleTextDialog(Kontoblatt.SystemModel.MainWindow, $@"Abstimm-Kommentar zur Erfassung {buchung.ErfassungsNummer}", buchung.AbstimmKommentar).ShowDialog();
                    }
                    return true;
                case nameof(Buchung.DokumentVorhanden):
                    if (buchung.DokumentVorhanden)
                    {
                        ShowAttachement(buchung);
                    }

                    return true;
                case nameof(Buchung.DokumentHinzufuegen):
                    AddBuchungsAttachement(buchung);
                    return true;
                // During reconciliation a plain double click is left unhandled, and only Ctrl plus
                // double click reconciles here. Parent bookings with partial bookings are never
                // reconciled directly.
                case nameof(Buchung.AbstimmKennzeichen):
                    if (IsAbstimming && !Vallalia.Common.Ui.Utils.Utilities.IsCtrlDown)
                    {
                        return false;
                    }
                    if (buchung.HasTeilBuchung)
                    {
                        return false;
                    }
                    Abstimmen(buchung);
                    return true;
                // The result comes from the bank statement view itself, so a failed display is
                // reported as unhandled.
                case nameof(Buchung.BankauszugsNummer):
                    return buchung.ShowKamBuchung();
                case nameof(Buchung.Quelle):
                    // Only bookings from the statement manager or a workflow open their source.
                    // Other sources are consumed without action.
                    if (buchung.Quelle == Buchungsquellen.Kontoauszugsmanager)
                    {
                        return buchung.ShowKamBuchung();
                    }
                    if (buchung.Quelle == Buchungsquellen.Workflow)
                    {
                        return buchung.ShowWorkflowBuchung();
                    }
                    return true;
                // A row double click opens the account info pane outside reconciliation. During
                // reconciliation it toggles the booking's membership: bookings with a mark are
                // removed, and unmarked ones are added.
                case nameof(Buchung.Row):
                    if (IsNotAbstimming)
                    {
                        ShowKontoInfos = true;
                    }
                    else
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
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Chooses how comments are looked up. Bookings whose balance belongs to a different fiscal
        /// year than this sheet use the closing date, and everything else, including null, uses the
        /// default search.
        /// </summary>
        private BuchungSearchDates GetKommentarBuchungSearchDate(Buchung buchung)
        {
            if (buchung == null)
            {
                return BuchungSearchDates.Default;
            }
            if (buchung.BuchungBilanz.WirtschaftsjahrId != WirtschaftsJahr.Id)
            {
                return BuchungSearchDates.Stichtag;
            }
            return BuchungSearchDates.Default;
        }

        #endregion

        #region IsCompactAbstimming

        /// <summary>
        /// Switches the compact reconciliation layout on or off. The real change runs later on the
        /// dispatcher, so the getter returns the old value until that work has executed.
        /// </summary>
        public bool IsCompactAbstimming
        {
            get { return _isCompactAbstimming; }
            set
            {
                if (value.Equals(_isCompactAbstimming))
                {
                    return;
                }
                // Order matters inside the dispatched work. When switching on, the reconciliation
                // dialog owner and the current group are set before the field changes. The field
                // is then updated before the height notifications, because those getters read it.
                // The reconciliation is saved after the mode is left.
                void Action() => Kontoblatt.Dispatcher.Dispatch(() =>
                {
                    if (value)
                    {
                        AbstimmModel.Dialog = Kontoblatt.SystemModel.MainWindow;
                        AbstimmModel.SetAbstimmkreis(AktuelleBuchung?.AbstimmKennzeichen, AktuelleBuchung);
                    }
                    _isCompactAbstimming = value;
                    OnPropertyChanged(nameof(IsCompactAbstimming));
                    OnPropertyChanged(nameof(MainGridHeight));
                    OnPropertyChanged(nameof(SplitterHeight));
                    OnPropertyChanged(nameof(AbstimmGridHeight));
                    IsAbstimming = value;
                    if (!value)
                    {
                        AbstimmModel.Save(null);
                    }
                }, DispatcherPriority.Background);
                // When the reconciliation groups are not loaded yet, the switch is passed to the
                // loader as a callback; otherwise it is scheduled at once.
                if (!AbstimmModel.AbstimmKreiseLoaded)
                {
                    AbstimmModel.LoadAbstimmKreise(Action);
                }
                else
                {
                    Action();
                }
            }
        }

        #endregion

        #region ShowKontoInfos

        /// <summary>
        /// Shows or hides the account info pane. The three width properties are raised as well,
        /// because their getters choose their backing field by this flag.
        /// </summary>
        public bool ShowKontoInfos
        {
            get { return _showKontoInfos; }
            set
            {
                if (value.Equals(_showKontoInfos))
                {
                    return;
                }
                _showKontoInfos = value;
                OnPropertyChanged(nameof(ShowKontoInfos));
                OnPropertyChanged(nameof(KontoGridWidth));
                OnPropertyChanged(nameof(SplitterWidth));
                OnPropertyChanged(nameof(InfoGridWidth));
            }
        }

        #endregion

        #region Zoom

        /// <summary>
        /// Only a floating document follows the main window's zoom value; a docked document, or one
        /// without a layout document, uses 1.
        /// </summary>
        public double Zoom => LayoutDocument?.IsFloating == true ? Kontoblatt.SystemModel.MainWindow.ZoomValue : 1;

        #endregion

        #region GridHeight

        /// <summary>
        /// Each height property keeps one value for the compact reconciliation layout and one for
        /// the normal layout. The getter and setter both pick the field by the current mode, so
        /// dragging a splitter in one mode leaves the other mode's size unchanged. For example, a
        /// height set while compact mode is on is stored in the abstimm field and is returned again
        /// only when compact mode is next active.
        /// </summary>
        public GridLength MainGridHeight
        {
            get { return _isCompactAbstimming ? _abstimmMainGridHeight : _mainGridHeight; }
            set
            {
                // Setting the value the current mode already has raises no notification.
                if (value.Equals(_isCompactAbstimming ? _abstimmMainGridHeight : _mainGridHeight))
                {
                    return;
                }
                if (_isCompactAbstimming)
                {
                    _abstimmMainGridHeight = value;
                }
                else
                {
                    _mainGridHeight = value;
                }
                OnPropertyChanged(nameof(MainGridHeight));
            }
        }

        public GridLength SplitterHeight
        {
            get { return _isCompactAbstimming ? _abstimmSplitterHeight : _splitterHeight; }
            set
            {
                if (value.Equals(_isCompactAbstimming ? _abstimmSplitterHeight : _splitterHeight))
                {
                    return;
                }
                if (_isCompactAbstimming)
                {
                    _abstimmSplitterHeight = value;
                }
                else
                {
                    _splitterHeight = value;
                }
                OnPropertyChanged(nameof(SplitterHeight));
            }
        }

        public GridLength AbstimmGridHeight
        {
            get { return _isCompactAbstimming ? _abstimmAbstimmGridHeight : _abstimmGridHeight; }
            set
            {
                if (value.Equals(_isCompactAbstimming ? _abstimmAbstimmGridHeight : _abstimmGridHeight))
                {
                    return;
                }
                if (_isCompactAbstimming)
                {
                    _abstimmAbstimmGridHeight = value;
                }
                else
                {
                    _abstimmGridHeight = value;
                }
                OnPropertyChanged(nameof(AbstimmGridHeight));
            }
        }

        #endregion

        #region GridWidth

        /// <summary>
        /// The width properties follow the same scheme, keyed by ShowKontoInfos: the fields ending
        /// in 2 hold the sizes while the info pane is shown, and those ending in 1 hold them while
        /// it is hidden.
        /// </summary>
        public GridLength KontoGridWidth
        {
            get { return _showKontoInfos ? _kontoGridWidth2 : _kontoGridWidth1; }
            set
            {
                if (value.Equals(_showKontoInfos ? _kontoGridWidth2 : _kontoGridWidth1))
                {
                    return;
                }
                if (_showKontoInfos)
                {
                    _kontoGridWidth2 = value;
                }
                else
                {
                    _kontoGridWidth1 = value;
                }
                OnPropertyChanged(nameof(KontoGridWidth));
            }
        }

        public GridLength SplitterWidth
        {
            get { return _showKontoInfos ? _splitterWidth2 : _splitterWidth1; }
            set
            {
                if (value.Equals(_showKontoInfos ? _splitterWidth2 : _splitterWidth1))
                {
                    return;
                }
                if (_showKontoInfos)
                {
                    _splitterWidth2 = value;
                }
                else
                {
                    _splitterWidth1 = value;
                }
                OnPropertyChanged(nameof(SplitterWidth));
            }
        }

        public GridLength InfoGridWidth
        {
            get { return _showKontoInfos ? _infoGridWidth2 : _infoGridWidth1; }
            set
            {
                if (value.Equals(_showKontoInfos ? _infoGridWidth2 : _infoGridWidth1))
                {
                    return;
                }
                if (_showKontoInfos)
                {
                    _infoGridWidth2 = value;
                }
                else
                {
                    _infoGridWidth1 = value;
                }
                OnPropertyChanged(nameof(InfoGridWidth));
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// A sheet can close only when the sheet is not busy. It must also not be the single empty
        /// document that StartEmpty keeps open. For example, with StartEmpty on, exactly one open
        /// document and Id 0, closing is refused.
        /// </summary>
        public bool CanClose => (!Kontoblatt.IsBusy && (Id != 0 || Kontoblatt.TheDocuments.Count != 1 || !Kontoblatt.Options.StartEmpty));

        public List<AbstimmStatusModel> AbstimmStatusse { get; set; }

        /// <summary>
        /// The reconciliation status can only be changed while the account may be reconciled and a
        /// reconciliation is running.
        /// </summary>
        public bool CanChangeAbstimmStatus => CanAbstimmen && IsAbstimming;

        /// <summary>
        /// Raises PropertyChanged only when the value actually changes.
        /// </summary>
        public bool FocusAbstimmung
        {
            get { return _focusAbstimmung; }
            set
            {
                if (value == _focusAbstimmung)
                {
                    return;
                }

                _focusAbstimmung = value;
                OnPropertyChanged(nameof(FocusAbstimmung));
            }
        }

        #endregion

        #region Parse

        /// <summary>
        /// Resolves a print template placeholder for this sheet. The name is lowercased before
        /// matching. On success, formatted holds the text and type a hint of the value's kind;
        /// unknown names return false with type null. An empty format falls back to "d" for dates
        /// and "N2" for amounts, both in the current culture.
        /// </summary>
        public bool Parse(string variable, string format, int rowIndex, int colIndex, out string formatted, out Type type, out bool noEscape)
        {
            formatted = null;
            noEscape = false;
            double width;
            string tempFileName;
            switch (variable.ToLower())
            {
                case SpaltenBreiteS:
                    // An out-of-range column index is logged and fails without setting a value.
                    if (colIndex < 0 || colIndex >= ColWidth.Length)
                    {
                        Trace.TraceError($@"Spaltenbreite[{colIndex}] ist ungültig (Muss zwischen 0 und {ColWidthes.Length - 1} liegen)");
                        type = null;
                        return false;
                    }
                    // The printed width is the grid width less 10, floored at 0, in invariant
                    // culture. For example, ColWidth[2] = 85 with no format gives "75.00", while
                    // the last column is always "Auto".
                    width = Math.Max(ColWidth[colIndex] - 10, 0);
                    formatted = colIndex == ColWidth.Length - 1
                                    ? "Auto"
                                    : string.IsNullOrEmpty(format) ? width.ToString("F", CultureInfo.InvariantCulture) : width.ToString(format, CultureInfo.InvariantCulture);
                    type = null;
                    return true;
                case SpaltenTitelS:
                    if (colIndex < 0 || colIndex >= ColName.Length)
                    {
                        Trace.TraceError($@"Spaltentitel[{colIndex}] ist ungültig (Muss zwischen 0 und {ColName.Length - 1} liegen)");
                        type = typeof(string);
                        return false;
                    }
                    // Columns whose width is 0 or less get an empty title, so hidden columns print
                    // no header.
                    formatted = ColWidth[colIndex] > 0 ? ColName[colIndex] : "";
                    type = typeof(string);
                    return true;
                case WrapErfassungsTextS:
                    formatted = Kontoblatt.Options.MultilineErfassungstexte ? "Wrap" : "NoWrap";
                    type = typeof(string);
                    return true;
                case KontoNummerS:
                    // The type hint says int, although the text comes from the display number as
                    // it stands.
                    formatted = DisplayNummer;
                    type = typeof(int);
                    return true;
                case KontoNameS:
                    formatted = Name;
                    type = typeof(string);
                    return true;
                case AnzeigeStartS:
                    formatted = (FilterStart ?? Start).Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case AnzeigeEndeS:
                    formatted = (FilterEnde ?? Ende).Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case WirtschaftsjahrStartS:
                    formatted = Start.Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case WirtschaftsjahrEndeS:
                    formatted = Ende.Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case VorJahrS:
                    formatted = VorjahrEnde.Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case VorVorJahrS:
                    formatted = VorVorjahrEnde.Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case VorVorVorJahrS:
                    formatted = VorVorVorjahrEnde.Date.ToString(string.IsNullOrEmpty(format) ? "d" : format);
                    type = typeof(DateTime);
                    return true;
                case AnfangsEbWertS:
                    formatted = ObenEbWert.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case AnfangsBetragSollS:
                    formatted = ObenBetragSoll.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case AnfangsBetragHabenS:
                    formatted = ObenBetragHaben.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case SaldoAltS:
                    formatted = ObenSaldoAlt.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case VorJahrSaldoS:
                    // Prior-year balances may be missing; a null value prints as an empty string
                    // instead of a number.
                    formatted = ObenVorjahrEnde == null ? "" : ObenVorjahrEnde.Value.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case VorVorJahrSaldoS:
                    formatted = ObenVorVorjahrEnde == null ? "" : ObenVorVorjahrEnde.Value.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case VorVorVorJahrSaldoS:
                    formatted = ObenVorVorVorjahrEnde == null ? "" : ObenVorVorVorjahrEnde.Value.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case GebuchtBisS:
                    // An unset "booked until" date prints as an empty string.
                    formatted = UntenGebuchtBis?.ToString(string.IsNullOrEmpty(format) ? "d" : format) ?? "";
                    type = typeof(DateTime);
                    return true;
                case AbstimmStatusS:
                    // The status prints through its enum description, or as an empty string when
                    // no status exists.
                    formatted = UntenAbstimmStatus == null ? "" : EnumDescriptionConverter.Convert(UntenAbstimmStatus.Status);
                    type = typeof(string);
                    return true;
                case EndEbWertS:
                    formatted = UntenEbWert.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case EndBetragSollS:
                    formatted = UntenBetragSoll.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case EndBetragHabenS:
                    formatted = UntenBetragHaben.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case SaldoNeuS:
                    formatted = UntenSaldoNeu.ToString(string.IsNullOrEmpty(format) ? "N2" : format);
                    type = typeof(decimal);
                    return true;
                case TemplateImageS:
                    tempFileName = Kontoblatt.SystemModel.DataModel.LoadTemplate(format).SaveToTemp(format, true);
                    if (string.IsNullOrEmpty(tempFileName))
                    {
                        formatted = string.Empty;
                    }
                    else
                    {
                        formatted = @"file://" + tempFileName.Replace('\\', '/');
                        // The temporary file is registered with the sheet's temp file manager.
                        // When saving produced no path, the placeholder resolves to an empty
                        // string and nothing is registered.
                        Kontoblatt.TempFileManager.Add(tempFileName);
                    }
                    type = typeof(string);
                    return true;
                case DisplayTypeS:
                    formatted = DisplayType.PrintString;
                    type = typeof(string);
                    return true;
            }
            type = null;
            return false;
        }

        /// <summary>
        /// Resolves boolean template predicates for the date filter and the general filter state.
        /// Unknown predicates return false, with result false and type bool.
        /// </summary>
        public bool Parse(string predicate, out bool result, out Type type)
        {
            switch (predicate.ToLower())
            {
                case IsDateFilteredS:
                    result = HasTimeFilter;
                    type = typeof(bool);
                    return true;
                case IsFilteredS:
                    result = HasFilter;
                    type = typeof(bool);
                    return true;
            }
            result = false;
            type = typeof(bool);
            return false;
        }

        #endregion

        /// <summary>
        /// Selects the first visible booking when rows exist but none is selected. The assignment
        /// is deferred through the dispatcher by 10 ms.
        /// </summary>
        private void EnsureRowSelected()
        {
            if (Buchungen.IsEmpty)
            {
                return;
            }
            if (AktuelleBuchung == null)
            {
                Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, Buchungen.OfType<Buchung>().First());
            }
        }

        /// <summary>
        /// Keyboard navigation over the visible bookings. Selection changes are deferred through
        /// the dispatcher like EnsureRowSelected. A true result means the key was consumed.
        /// </summary>
        [SuppressMessage("ReSharper", "CyclomaticComplexity"), SuppressMessage("ReSharper", "StyleCop.SA1502")]
        private bool ProcessKey(KeyEventArgs eventArgs)
        {
            // Works on a snapshot list of the visible bookings. With no bookings, no key is
            // handled.
            if (!(Buchungen?.OfType<Buchung>().ToList() is {} buchungen && buchungen.Any()))
            {
                return false;
            }

            // IndexOf gives -1 when the current booking is not in the visible list; Up then jumps
            // to the last row and Down to the first.
            var index = buchungen.IndexOf(AktuelleBuchung);
            switch (eventArgs.Key)
            {
                case Key.Home:
                    Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, Buchungen.OfType<Buchung>().First());
                    return true;
                case Key.End:
                    Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, Buchungen.OfType<Buchung>().Last());
                    return true;
                case Key.Up:
                    if (Buchungen.IsEmpty)
                    {
                        return true;
                    }
                    if (AktuelleBuchung == null)
                    {
                        Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, Buchungen.OfType<Buchung>().Last());
                        return true;
                    }
                    // Up wraps around: from the first row (index 0) the index becomes -1 and moves
                    // to the last row.
                    if (--index < 0)
                    {
                        index = Math.Max(0, buchungen.Count - 1);
                    }
                    Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, buchungen[index]);
                    return true;
                case Key.Down:
                    if (Buchungen.IsEmpty)
                    {
                        return true;
                    }
                    if (AktuelleBuchung == null)
                    {
                        Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, Buchungen.OfType<Buchung>().First());
                        return true;
                    }
                    // Down wraps around: from the last of 5 rows (index 4) the index becomes 5,
                    // which is past the end, so it returns to 0.
                    if (++index > buchungen.Count - 1)
                    {
                        index = 0;
                    }
                    Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, buchungen[index]);
                    return true;
                // Insert adds the current booking to the running reconciliation and moves the
                // selection; outside reconciliation the key is not handled.
                case Key.Insert:
                    if (IsNotAbstimming)
                    {
                        return false;
                    }
                    AbstimmModel.AddBuchung(AktuelleBuchung);
                    // The list is read again because adding a booking can remove it from the
                    // visible rows when reconciled entries are hidden.
                    buchungen = Buchungen.OfType<Buchung>().ToList();
                    // When the booking stays visible, the selection moves to the next row. When it
                    // disappears, the same index already points to the row that followed it.
                    if (!AbgestimmteErfassungenAusblenden)
                    {
                        index++;
                    }
                    // Clamps to the last row. For example, with hiding on and the last of 5 rows
                    // added, 4 rows remain, so index 4 becomes 3. An index below 0 leaves the
                    // selection unchanged.
                    if (index > buchungen.Count - 1)
                    {
                        index--;
                    }
                    if (index >= 0)
                    {
                        Kontoblatt.Dispatcher.Delay(TimeSpan.FromMilliseconds(10), a => AktuelleBuchung = a, buchungen[index]);
                    }
                    return true;
                // Return is consumed without action so the grid does not handle it.
                case Key.Return:
                    return true;
            }
            // Every other key is left to the grid.
            return false;
        }
    }
}
