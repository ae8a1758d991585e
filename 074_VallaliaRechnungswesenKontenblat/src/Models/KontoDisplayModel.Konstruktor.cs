/*
 * Builds one account-sheet view model and wires it to its surroundings. The column lists and grid
 * lengths describe the print, reconciliation and layout setups it switches between. The
 * constructor has two paths. A quickload instance only sets its filter dates and loads bookings
 * right away. A full instance also creates commands, context menus, a history entry, event
 * subscriptions and a 300 ms DispatcherTimer. That timer collects booking-change messages and
 * refreshes once the messages stop arriving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Vallalia.Common.Ui.Models;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models;

/// <summary>
/// Ein Datenmodell für ein angezeigtes Konto
/// </summary>
internal sealed partial class KontoDisplayModel : KontoHistoryModel, INotifyPropertyChanged, IAmParsing, ISortedBuchungenContainer, IDigestKeyboard, IAutoCompleteProvider {

    #region Buchungsdaten

    /// <summary>
    /// Each tuple pairs a binding name with a header text and a width. The 17 widths here add up to
    /// 1010, against 535 for the nine portrait columns below.
    /// </summary>
    internal readonly List<(string Binding, string Title, float Width)> ReportColumns = new List<(string Binding, string Title, float Width)> {
        ("ErfNr", "Erf.Nr.", 40),
        ("Datum", "Datum", 45),
        ("Korrektur", "Korr.", 20),
        ("Belegnr", "Belegnr.", 45),
        ("Faellig", "Fällig", 45),
        ("GKonto", "G-Konto", 45),
        ("StS", "StS", 20),
        ("BetragSoll", "Betrag Soll", 60),
        ("BetragHaben", "Betrag Haben", 60),
        ("Saldo", "Saldo", 60),
        ("Menge", "Menge", 20),
        ("SolmeRex", "SolmeRex", 20),
        ("Belegnr2", "Belegnr. 2", 45),
        ("OPOS", "OPOS", 25),
        ("Bankauszugsnr", "Bankauszugsnr.", 80),
        ("WgNummer", "WG-Nummer", 80),
        ("ErfText", "Erf.-Text", 300),
    };

    /// <summary>
    /// This is a reduced column set in a different order, with ErfText narrowed from 300 to 160.
    /// </summary>
    internal readonly List<(string Binding, string Title, float Width)> ReportColumnsPortrait = new List<(string Binding, string Title, float Width)>() {
        ("Datum", "Datum", 45),
        ("ErfNr", "Erf.Nr.", 40),
        ("GKonto", "G-Konto", 45),
        ("ErfText", "Erf.-Text", 160),
        ("Belegnr", "Belegnr.", 45),
        ("StS", "StS", 20),
        ("BetragSoll", "Betrag Soll", 60),
        ("BetragHaben", "Betrag Haben", 60),
        ("Saldo", "Saldo", 60),
    };

    /// <summary>
    /// This column set serves the reconciliation view. Its 13 widths add up to 705.
    /// </summary>
    internal readonly List<(string Binding, string Title, float Width)> ReportColumnsAbstimmung = new List<(string Binding, string Title, float Width)> {
        ("Abk", "Abk.", 20),
        ("ErfNr", "Erf.Nr.", 40),
        ("Soll", "Soll", 60),
        ("Haben", "Haben", 60),
        ("Saldo", "Saldo", 60),
        ("StS", "StS", 20),
        ("GKonto", "G-Konto", 45),
        ("Belegnr", "Belegnr.", 45),
        ("Datum", "Datum", 45),
        ("ErfText", "Erf.-Text", 160),
        ("Sachbearbeiter", "SB", 80),
        ("Bereich", "Ber.", 25),
        ("Zeitraum", "Zeitr.", 45),
        };

    /// <summary>
    /// These are mutable column indices, not positions in the report lists above. For example,
    /// Korrektur sits at index 2 in ReportColumns, but KorrekturSpalte is 3.
    /// </summary>
    internal int KorrekturSpalte = 3;
    internal int ErfassungskommentarSpalte = 5;
    internal int FaelligDatumSpalte = 6;
    internal int KostenstelleMengeSpalte = 12;
    internal int KostenstelleSpalte = 13;
    internal int AbstimmKennzeichenSpalte = 14;
    internal int AbstimmKommentarSpalte = 15;
    internal int Belegnummer2Spalte = 17;
    internal int OposSpalte = 18;
    internal int BankauszugsNrSpalte = 19;
    internal int WirtschaftsgutNrSpalte = 20;

    #endregion //Buchungsdaten

    #region Abstimmmodedaten
    /// <summary>
    /// In the normal layout, the main grid takes all star space, and the splitter and
    /// reconciliation rows collapse to zero height.
    /// </summary>
    private GridLength _mainGridHeight = new GridLength(1.0, GridUnitType.Star);
    private GridLength _splitterHeight = new GridLength(0.0);
    private GridLength _abstimmGridHeight = new GridLength(0.0);

    /// <summary>
    /// In reconciliation mode, the 24-unit splitter row is fixed. The remaining height is split
    /// 0.66 to 0.34 by star weight.
    /// </summary>
    private GridLength _abstimmMainGridHeight = new GridLength(0.66, GridUnitType.Star);
    private GridLength _abstimmSplitterHeight = new GridLength(24);
    private GridLength _abstimmAbstimmGridHeight = new GridLength(0.34, GridUnitType.Star);

    // Controll-Parameter für das Abstimmungs-Gridlayout:  
    // Statuszeile
    //  ------------------------------------------------
    // |  Beginn der Controllzeile                      |  Hier soll das Kontoblatt sichtbar sein, Schnitt etwa bei 2/3
    // |        Controll-Buchungen                      |  
    //  ========================  Gridsplitter ==========   
    // |  Ende der Controllzeile
    // |                                                |  Zonen darunter: für die Abstimmungsanzeige, etwa 1/3
    // |                                                |
    //  ------------------------------------------------

    private GridLength _kontoGridWidth1 = new GridLength(1.0, GridUnitType.Star);
    /// <summary>
    /// The ...1 and ...2 fields form two width layouts. With the ...1 values, the info column is a
    /// fixed 24-unit strip and the account grid takes the rest. With the ...2 values, 9 units go to
    /// the splitter and the remainder splits 75 to 25 between the account and info columns.
    /// </summary>
    private GridLength _kontoGridWidth2 = new GridLength(0.75, GridUnitType.Star);

    private GridLength _splitterWidth1 = new GridLength(0.0);
    private GridLength _splitterWidth2 = new GridLength(9);

    private GridLength _infoGridWidth1 = new GridLength(24);
    private GridLength _infoGridWidth2 = new GridLength(0.25, GridUnitType.Star);
    #endregion //Abstimmmodedaten

    private readonly List<KontoHistoryModel> _history = new List<KontoHistoryModel>();

    /// <summary>
    /// Sorting defaults to Datum ascending. The optional dates, ids and flags choose between the
    /// full constructor path and the short quickload path.
    /// </summary>
    internal KontoDisplayModel(KontoblattModel kontoblatt, KontoNode kontoNode, long buchungsArt, string sortColumn = nameof(Buchung.Datum), ListSortDirection sortDirection = ListSortDirection.Ascending, DateTime? filterStart = null, DateTime? filterEnde = null, DateTime? anzeigeMonat = null, long? erfassungsId = null, long? erfassungsNummer = null, bool quickload = false, bool ignoreThreading = false)
        : base(kontoNode, buchungsArt) {
        Kontoblatt = kontoblatt;
        KontoNode = kontoNode;
        SortColumn = sortColumn;
        SortDirection = sortDirection;
        _erfassungsId = erfassungsId;
        _erfassungsNummer = erfassungsNummer;
        // A node with Nummer 0 or a null node leaves GotoKonto unset.
        if (kontoNode != null && kontoNode.Nummer != 0) {
            GotoKonto = kontoNode;
        }

        // Quickload instances get no commands. Any command property read later on such an instance
        // is whatever its default is.
        if (!quickload) {
            this.ResetFiltersCommand = new DelegateCommand(o => ResetFilters(true));
            this.ResetTimesCommand = new DelegateCommand(ResetTimes);
            // ResetFilters runs before the caller's FilterStart, FilterEnde and AnzeigeMonat are
            // assigned further down. This order lets the passed-in values win over the reset.
            ResetFilters(false);
            
            #region Commands

            #region navigation-commands

            this.PrevKontoCommand = new DelegateCommand(MoveToPrevKonto, CanMoveToPrevKonto);
            this.NextKontoCommand = new DelegateCommand(MoveToNextKonto, CanMoveToNextKonto);
            this.ChooseKontoCommand = new DelegateCommand(ChooseKonto, CanChooseKonto);
            this.GotoKontoCommand = new DelegateCommand(MoveToKonto, CanMoveToKonto);

            #endregion //navigation-commands

            #region history-commands

            this.PrevHistitemCommand = new DelegateCommand(PrevHistitem, CanPrevHistitem);
            this.NextHistitemCommand = new DelegateCommand(NextHistitem, CanNextHistitem);

            #endregion //history-commands

            this.RefreshBuchungenCommand = new DelegateCommand(RefreshBuchungen, CanRefreshBuchungen);
            // With exactly one open document, the button prints code 1. Otherwise it prints code
            // 0, the same code the "Einzelne Kontenblätter drucken" menu entry uses.
            this.PrintKontoCommand = new DelegateCommand(o => Print(Kontoblatt.TheDocuments.Count == 1 ? 1 : 0, false));
            this.ShowAttachementCommand = new DelegateCommand(ShowKontoAttachements, HasKontoAttachment);
            this.FilterAbstimmungCommand = new DelegateCommand(FilterAbstimmung);
            this.PrevYearCommand = new DelegateCommand(NavigatePrevYear, CanNavigatePrevYear);
            this.NextYearCommand = new DelegateCommand(NavigateNextYear, CanNavigateNextYear);
            this.PrevMonthCommand = new DelegateCommand(NavigatePrevMonth, CanNavigatePrevMonth);
            this.NextMonthCommand = new DelegateCommand(NavigateNextMonth, CanNavigateNextMonth);
            this.GotoVorjahrCommand = new DelegateCommand(GotoVorjahr);
            this.AddFavoriteCommand = new DelegateCommand(AddFavorite);
            this.RemoveFavoriteCommand = new DelegateCommand(RemoveFavorite);
            this.EditKontoCommand = new DelegateCommand(EditKonto, CanEditKonto);

            #endregion
        }
        // The list is built on both paths, so quickload instances have it too. The second argument
        // is true only for Abgestimmt and Abweichend.
        AbstimmStatusse = new List<AbstimmStatusModel>() {
            new AbstimmStatusModel(AbstimmStatus.Abgestimmt, true),
            new AbstimmStatusModel(AbstimmStatus.NichtAbgestimmt, false),
            new AbstimmStatusModel(AbstimmStatus.Abweichend, true),
            new AbstimmStatusModel(AbstimmStatus.Unvollstaendig, false)
        };

        // On the quickload path, IsBusy is left alone when ignoreThreading is set. AnzeigeMonat is
        // never assigned here. The early return skips history, event subscriptions and the refresh
        // timer.
        if (quickload) {
            if (!ignoreThreading) {
                Kontoblatt.IsBusy = true;
            }
            this.FilterStart = filterStart;
            this.FilterEnde = filterEnde;
            LoadBuchungen(true, ignoreThreading: ignoreThreading);
            return;
        }
        #region ContextMenuItems initilaizing
        this.TimeButtonContextMenuItems = new List<ContextMenuItem> {
                    new ContextMenuItem(this, "Ganzer Zeitraum", '\uF073', ContextRemoveTimeFilter, this, ContextPredicateRemoveTimeFilter)
                };
        this.FilterButtonContextMenuItems = new List<ContextMenuItem> {
                    new ContextMenuItem(this, "Alle aufheben", '\uF0B0', ContextRemoveFilter, this, ContextPredicateRemoveFilter)
                };
        // The Print codes follow the entry texts: 1 for this sheet, -1 for all open sheets, 0 for
        // individual sheets, -2 for a range selection. The null entries sit between groups. Take
        // two open documents where one has Id 0: the count is 1, so both multi-sheet entries are
        // disabled.
        this.PrintButtonContextMenuItems = new List<ContextMenuItem> {
                    new ContextMenuItem(this, "Dieses Kontenblatt drucken", '\uF016', o => Print(1,false), this, k => Id != 0),
                    new ContextMenuItem(this, "Alle geöffneten Kontenblätter drucken", '\uF0C5', o => Print(-1,false), Kontoblatt, k => Kontoblatt.TheDocuments.Count(d => d.Id != 0) > 1),
                    new ContextMenuItem(this, "Einzelne Kontenblätter drucken", '\uF046', o => Print(0,false), Kontoblatt, k => Kontoblatt.TheDocuments.Count(d => d.Id != 0) > 1),
                    new ContextMenuItem(this, "Bereichauswahl der zu druckenden Kontenblätter", '\uF002', o => Print(-2,false), Kontoblatt, null),
                    null,
                    new ContextMenuCheckboxItem(this, "Hochformat (Standardspalten)", () => Kontoblatt.PrintPortrait, b => Kontoblatt.PrintPortrait = b, null, null),
                    new ContextMenuCheckboxItem(this, "Querformat (Sichtbare Spalten)", () => Kontoblatt.PrintLandscape, b => Kontoblatt.PrintLandscape = b, null, null),
                    null,
                    new ContextMenuCheckboxItem(this, "Alle Teilbuchungen drucken", () => Kontoblatt.PrintAllTeilbuchungen, b => Kontoblatt.PrintAllTeilbuchungen = b, null, null),
                    new ContextMenuCheckboxItem(this, "Keine Teilbuchungen drucken", () => Kontoblatt.PrintNoTeilbuchungen, b => Kontoblatt.PrintNoTeilbuchungen = b, null, null),
                    new ContextMenuCheckboxItem(this, "Teilbuchungen wie angezeigt drucken", () => Kontoblatt.PrintVisibleTeilbuchungen, b => Kontoblatt.PrintVisibleTeilbuchungen = b, null, null),
                    null,
                    new ContextMenuItem(this, "Abstimmungen dieses Kontos drucken", '\uF016', o => Print(1, true), this, k => AbstimmModel?.AbstimmKreise?.Count > 0)
                };
        // Export uses the same codes and enable rules as the matching print entries.
        this.ExportButtonContextMenuItems = new List<ContextMenuItem> {
                    new ContextMenuItem(this, "Dieses Kontenblatt exportieren", '\uF016', o => Export(1), this, k => Id != 0),
                    new ContextMenuItem(this, "Alle geöffneten Kontenblätter exportieren", '\uF0C5', o => Export(-1), Kontoblatt, k => Kontoblatt.TheDocuments.Count(d => d.Id != 0) > 1),
                    new ContextMenuItem(this, "Einzelne Kontenblätter exportieren", '\uF046', o => Export(0), Kontoblatt, k => Kontoblatt.TheDocuments.Count(d => d.Id != 0) > 1),
                    new ContextMenuItem(this, "Bereichauswahl der zu exportierenden Kontenblätter", '\uF002', o => Export(-2), Kontoblatt, null)
                };

        this.AbstimmKennzeichenKommentarContextMenuItems = new List<ContextMenuItem> {
            new(this, "Kommentar bearbeiten", '\uF27B', AbstimmKennzeichenKommentieren, null, null)
        };

        // Removing bookings is offered only while reconciliation is running and CanAbstimmen
        // holds.
        this.AbstimmGridContextMenuItems = new List<ContextMenuItem> {
                    new ContextMenuItem(this, "Buchungen entfernen", '\uF27B', this.RemoveSelectedBuchungen, this, o => IsAbstimming && this.CanAbstimmen)
                };

        // Most entries route through CellDoubleClicked with a column name, so they behave like a
        // double click on that column of AktuelleBuchung. Korrektur is passed as a literal string
        // rather than through nameof. The two reconciliation entries exclude each other through
        // IsAbstimming.
        this.BuchungContextMenuItems = new List<ContextMenuItem> {
                        new ContextMenuItem(null, "Buchung korrigieren ...", '\uF141', o=>CellDoubleClicked(AktuelleBuchung, nameof(AktuelleBuchung.ErfassungsId)), null, null),
                        new ContextMenuItem(null, "Zum Gegenkonto ...", '\uF141', o=>CellDoubleClicked(AktuelleBuchung, nameof(AktuelleBuchung.GegenKontoNummer)), this, o=>AktuelleBuchung?.GegenKonto!=null),
                        new ContextMenuItem(null, "Erstellungsdaten anzeigen", '\uF129', ShowErfassungsdaten, this, o=>AktuelleBuchung!=null),
                        new ContextMenuItem(null, "Kommentare bearbeiten ...", '\uF0E5', o=>CellDoubleClicked(AktuelleBuchung, nameof(AktuelleBuchung.ErfassungsKommentar)), null, null),
                        new ContextMenuItem(null, "Korrekturen anzeigen ...", '\uF044', o=>CellDoubleClicked(AktuelleBuchung, "Korrektur"), this, CanShowKorrekturen),
                        new ContextMenuItem(null, "Dokumente anzeigen ...", '\uF0C6', o=>CellDoubleClicked(AktuelleBuchung, nameof(AktuelleBuchung.DokumentVorhanden)), this, o=>AktuelleBuchung?.DokumentVorhanden??false),
                        new ContextMenuItem(null, "Dokumente hinzufügen ...", '\uF115', o=>CellDoubleClicked(AktuelleBuchung, nameof(AktuelleBuchung.DokumentHinzufuegen)), this, o=>AktuelleBuchung?.DokumentHinzufuegen??false),
                        null,
                        new ContextMenuItem(this, "Konto abstimmen", '\uF046', Abstimmen, this, o=>!IsAbstimming&&this.CanAbstimmen),
                        new ContextMenuItem(this, "Gewählte Buchungen zum ABK hinzufügen", '\uF046', AddMultiBuchungenZuAbstimmkreis, this, o=>IsAbstimming&&this.CanAbstimmen),
                        null,
                        new ContextMenuItem(this, "Auf den Erfassungstext filtern", '\uF0B0', ContextActionSetErfTextFilter, this, ContextPredicateSetErfTextFilter),
                        new ContextMenuItem(this, "Textfilter aufheben", '\uF0B0', ContextRemoveErfTextFilter, this, ContextPredicateRemoveErfTextFilter)
                    };
        #endregion //ContextMenuItems initilaizing

        #region Sonstige Initialisierung

        // These assignments come after ResetFilters, so the constructor arguments override the
        // reset values.
        this.FilterStart = filterStart;
        this.FilterEnde = filterEnde;
        this.AnzeigeMonat = anzeigeMonat;
        AddToHistory(kontoNode, buchungsArt);

        // These subscriptions keep this model referenced by Kontoblatt and its DataModel for as
        // long as they stand.
        Kontoblatt.PropertyChanged += Kontoblatt_PropertyChanged;
        Kontoblatt.DataModel.DokumentsChanged += DataModel_DokumentsChanged;
        Kontoblatt.DataModel.BuchungenChanged += DataModel_BuchungenChanged;

        IsNotAbstimming = true;
        // The tooltip text depends on whether LeistungsdatumAktiv is set on the data model.
        this.ToolTipDatumsspalte = Kontoblatt.DataModel.LeistungsdatumAktiv ? "Leistungsdatum/Belegdatum" : "Belegdatum";
        UpdateCalNavButtons();

        // kontoToRefresh must exist before the first BuchungenChanged message, because the handler
        // appends to it.
        kontoToRefresh = new List<long>();
        _msgtimer = new DispatcherTimer {
            Interval = TimeSpan.FromMilliseconds(300)
        };
        // Each tick stops the timer first, so CheckRefresh runs once per quiet period and not
        // every 300 ms.
        _msgtimer.Tick += (os, oe) => {
            _msgtimer.Stop();
            CheckRefresh();
        };
        _msgtimer.Stop();
        #endregion
    }



    /// <summary>
    /// The handler restarts the timer on every message, including messages that need no refresh. A
    /// burst of messages less than 300 ms apart therefore leads to a single tick, 300 ms after the
    /// last message.
    /// </summary>
    private void DataModel_BuchungenChanged(object sender, BuchungenChangedEventArgs e) {
        this._msgtimer.Stop();
        this._msgtimer.Start();
        var refreshNeeded = false;
        if (Allbuchungen != null) {
            // Only added, changed or deleted bookings are matched, and only when bookings are
            // loaded. The break leaves just the scan over Allbuchungen. The remaining entries of
            // TypBuchungsIds are still checked.
            if (e.MessageType is Rechnungswesen.Messaging.ReweMessageType.BuchungenAddedOrChanged or Rechnungswesen.Messaging.ReweMessageType.BuchungenDeleted) {
                foreach (var typeBuchung in e.TypBuchungsIds) {
                    foreach (var buchung in Allbuchungen) {
                        if (typeBuchung.Value.Contains(buchung.Id)) {
                            refreshNeeded = true;
                            // On a hit, the id of the currently selected booking is stored in
                            // _erfassungsId.
                            _erfassungsId = AktuelleBuchung?.Id;
                            break;
                        }
                    }
                }
            }
        }
        // Changes to the account itself count only when the edited ids include the account of
        // this sheet.
        if(e.MessageType is Rechnungswesen.Messaging.ReweMessageType.Kontobearbeitet) {
            foreach (var kontobearbeitet in e.TypKontoIds) {
                if (kontobearbeitet.Value.Contains(Id)) {
                    refreshNeeded = true;
                    break;
                }
            }
        }
        // The id queued is the Kontoblatt's current account, not this model's Id. Repeated
        // messages can queue the same id several times, and CheckRefresh handles those duplicates.
        if (refreshNeeded) {
            // The main window is activated once after a correction started from here, and then the
            // flag is cleared.
            if(_hasStartetKorrektur) {
                Kontoblatt.SystemModel.MainWindow.Activate();
                _hasStartetKorrektur = false;
            }
            kontoToRefresh.Add(Kontoblatt.CurrentKonto.Id);
        }
    }
    /// <summary>
    /// Each queued id is compared against Kontoblatt.CurrentKonto.Id as recorded after each
    /// refresh. For example, with [5, 5] queued and current account 5, the first entry refreshes
    /// and records 5, so the second entry is skipped. RefreshBuchungen is called on this model
    /// without the id.
    /// </summary>
    void CheckRefresh() {
        List<long> toRefresh = new();
        foreach(long konto in kontoToRefresh) {
            if (!toRefresh.Contains(konto)) {
                RefreshBuchungen(null);
                toRefresh.Add(Kontoblatt.CurrentKonto.Id);
            }
        }
        // Clearing the queue means the next burst of messages starts with an empty list.
        _msgtimer.Stop();
        kontoToRefresh.Clear();
    }
}
