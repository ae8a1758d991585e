/*
 * Account-sheet view model logic for key handling, docking and zoom, switching the booking type
 * (which reloads the bookings on a background thread), the counter-account filter, the interest
 * calculator, account autocomplete and deep links to helper applications. Whether the sheet is in
 * Abstimmung (reconciliation) mode, read from IsAbstimming, decides which pane keys go to and how
 * closing behaves. FilterBuchung is the per-row predicate behind the booking list. It reads the
 * shared filter properties (QuickFilter, the date range, the text filters, FilterGegenkonto,
 * FilterKostenstelle and FilterAbstimmkennzeichen) and ShowHauptBuchungen, and it may expand
 * HauptBuchungen as a side effect. Setters and commands here call UpdateFilter or ApplyFilter
 * after they change one of these properties.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.Common;
using Vallalia.Common.OsTools.Collections;
using Vallalia.Common.OsTools.Diagnostics;
using Vallalia.Common.OsTools.Drawing;
using Vallalia.Common.OsTools.IO;
using Vallalia.Common.OsTools.Text;
using Vallalia.Common.OsTools.Util;
using Vallalia.Common.Reporting;
using Vallalia.Common.Reporting.Pdf;
using Vallalia.Common.Reporting.Print;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Dialogs;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Drucken;
using Vallalia.Rechnungswesen.Kontenblatt.Lib.Utilities;
using Xceed.Wpf.AvalonDock.Layout;

using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using Settings = Vallalia.Rechnungswesen.Kontenblatt.Lib.Properties.Settings;
#endregion

namespace Vallalia.Rechnungswesen.Kontenblatt.Lib.Models
{
  internal sealed partial class KontoDisplayModel : KontoHistoryModel,
                                                    INotifyPropertyChanged,
                                                    IAmParsing,
                                                    ISortedBuchungenContainer,
                                                    IDigestKeyboard,
                                                    IAutoCompleteProvider
  {
    /// <summary>
    /// Column widths, listed in the same order as ColNames. Both arrays hold 22 entries, so adding
    /// or removing a column means changing both.
    /// </summary>
    private static readonly double[] ColWidthes =
    {
      25d, 85d, 75d, 35d, 80d, 35d, 75d, 65d, 35d, 100d, 100d, 100d, 70d, 70d, 35d, 35d, 35d, 85d, 55d, 105d, 100d, 200d
    };

    /// <summary>
    /// Header texts, index-aligned with ColWidthes. Some entries are single icon-font characters
    /// rather than words.
    /// </summary>
    private static readonly string[] ColNames =
    {
      "\uF196", "Erf.Nr.", "Datum", "\uF044", "Belegnr.", "\uF0E5", "Fällig", "G-Konto", "StS", "Betrag Soll",
      "Betrag Haben", "Saldo", "Menge", "SolmeRex.", "\uF046", "\uF27B", "\uF0C6", "Belegnr. 2", "OPOS",
      "Bankauszugsnr.", "WG-Nummer", "Erf.-Text"
    };

    /// <summary>
    /// The selectable booking views. Combined flag values make a balance view also include the Fibu
    /// entries, or the Fibu and Handelsbilanz entries. The first entry is the fallback when
    /// DisplayType is set to null.
    /// </summary>
    private static readonly List<DisplayType> DisplayTypesStatic = new List<DisplayType>
    {
      new DisplayType(Models.DisplayType.BuchungsTypen.Fibu, 1, 1, "Fibu", null),
      new DisplayType(Models.DisplayType.BuchungsTypen.HandelsBilanz, 0, 3, "Handelsbilanz", null),
      new DisplayType(Models.DisplayType.BuchungsTypen.Fibu | Models.DisplayType.BuchungsTypen.HandelsBilanz,
                      3, 3, "Handelsbilanz", "incl. Fibuerfassungen"),
      new DisplayType(Models.DisplayType.BuchungsTypen.SteuerBilanz, 0, 5, "Steuerbilanz", null),
      new DisplayType(Models.DisplayType.BuchungsTypen.Fibu | Models.DisplayType.BuchungsTypen.SteuerBilanz | Models.DisplayType.BuchungsTypen.HandelsBilanz,
                      5, 5, "Steuerbilanz", "incl. Fibu- und Handelsbilanz-Buchungen")
    };

    #region Public Methods

    public bool DigestUpCommand(KeyEventArgs e)
    {
      // Only key releases of a Ctrl key in Abstimmung mode are handled. Every other key returns
      // false so that other handlers can process it.
      if(!IsAbstimming || e.Key != Key.LeftCtrl && e.Key != Key.RightCtrl) {
        return false;
      }
      // Raises the change notification so that bindings re-read IsCtrlDown after Ctrl is released.
      OnPropertyChanged(nameof(IsCtrlDown));
      return true;
    }
    public bool DigestDownCommand(KeyEventArgs e)
    {
      int curr;
      // Outside Abstimmung mode: PageUp and PageDown (Key.Prior and Key.Next) switch accounts, F2
      // and F3 move focus through callbacks set by the view, F5 reloads the bookings, and arrow,
      // Home and End keys go to the list. Unlisted keys return false.
      if(!IsAbstimming)
      {
        switch(e.Key)
        {
          case Key.Prior:
            MoveToPrevKonto(null);
            return true;
          case Key.Next:
            MoveToNextKonto(null);
            return true;
          case Key.End:
          case Key.Home:
          case Key.Up:
          case Key.Down:
            return ProcessKey(e);
          case Key.F2:
            FocusOnKontobox?.Invoke(this);
            return true;
          case Key.F3:
            FocusOnSuchbox?.Invoke(this);
            return true;
          case Key.F5:
            // While the account search box has focus, F5 is left unhandled so that the box
            // receives it.
            if(KontoSuchBoxIsFocused) {
              return false;
            }
            RefreshBuchungen(null);
            return true;
        }
        return false;
      }
      // Pressing Ctrl in Abstimmung mode only refreshes IsCtrlDown, the same as releasing it in
      // DigestUpCommand.
      if(e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl) {
        OnPropertyChanged(nameof(IsCtrlDown));
        return true;
      }
      // The position of the current reconciliation circle, computed up front for the Prior and
      // Next cases below. IndexOf returns -1 if the circle is not in the list.
      curr = AbstimmModel.AbstimmKreise.IndexOf(AbstimmModel.CurrentAbstimmKreis);
      // SystemKey is filled when Alt is held, so Alt+Up and Alt+Down step the reconciliation to
      // the next or previous year.
      switch(e.SystemKey) {
        case Key.Up:
          AbstimmModel.GotoNextYear(null);
          return true;
        case Key.Down:
          AbstimmModel.GotoPrevYear(null);
          return true;
      }
      switch(e.Key)
      {
        // End moves focus to the reconciliation pane and Home moves it back to the booking list.
        // FocusAbstimmung also decides where the unhandled keys at the end are sent.
        case Key.End:
          FocusAbstimmung = true;
          AbstimmModel.EnsureRowSelected();
          return true;
        case Key.Home:
          FocusAbstimmung = false;
          EnsureRowSelected();
          return true;
        case Key.Prior:
          // Cycles backwards with wrap-around. With 3 circles and index 0, curr becomes -1 and is
          // set to 2, the last circle.
          curr--;
          if(curr < 0) {
            curr = AbstimmModel.AbstimmKreise.Count -1;
          }
          AbstimmModel.CurrentAbstimmKreis = AbstimmModel.AbstimmKreise[curr];
          return true;
        case Key.Next:
          // Cycles forwards with wrap-around. With 3 circles and index 2, curr becomes 3, which is
          // past the end, so it is set to 0.
          curr++;
          if(curr > AbstimmModel.AbstimmKreise.Count - 1) {
            curr = 0;
          }
          AbstimmModel.CurrentAbstimmKreis = AbstimmModel.AbstimmKreise[curr];
          return true;
        case Key.F12:
          AbstimmModel.NeuerAbstimmkreis(null);
          return true;
      }
      // Any other key goes to whichever pane currently has focus.
      return FocusAbstimmung ? AbstimmModel.ProcessKey(e): ProcessKey(e);
    }

    public KontoNode KontoNode { get; private set; }

    /// <summary>
    ///   Wenn das Konto als LayoutDocument gedockt-floated ist
    /// </summary>
    public bool IsFloating  => LayoutDocument?.IsFloating == true;

    /// <summary>
    /// Forwards the main window's zoom change as a Zoom change notification of this model.
    /// </summary>
    private void MainWindowOnZoomChanged(object sender, EventArgs eventArgs)
    {
       OnPropertyChanged(nameof(Zoom));
    }
    /// <summary>
    ///   Das LayoutDocument zum Konto
    /// </summary>
    public LayoutDocument LayoutDocument
    {
      private get => _layoutDocument;
      set
      {
        // The handler is removed before it is added again, so setting the document several times
        // leaves exactly one subscription.
        Kontoblatt.SystemModel.MainWindow.ZoomChanged -= MainWindowOnZoomChanged;
        _layoutDocument = value;
        OnPropertyChanged(nameof(IsFloating));
        OnPropertyChanged(nameof(CanFloat));
        OnPropertyChanged(nameof(Zoom));
        Kontoblatt.SystemModel.MainWindow.ZoomChanged += MainWindowOnZoomChanged;
      }
    }

    public DisplayType DisplayType
    {
      get => _displayType;
      set
      {
        // Null is replaced by the first display type. Setting the value the sheet already has
        // returns before the reload.
        if(value == null) {
          value = DisplayTypes.First();
        }
        if(Equals(value, _displayType)) {
          return;
        }

        _displayType = value;
        OnPropertyChanged(nameof(DisplayType));
        OnPropertyChanged(nameof(CanExport));
        // Marks the sheet as busy, then reloads the bookings for the new type on a background
        // thread.
        Kontoblatt.IsBusy = true;
        new Thread(p => LoadBuchungen(p, null, null, false)).StartInBackground(false);
        Kontoblatt.Buchungsart = _displayType.BuchungsArtNaus;
      }
    }

    /// <summary>
    ///   Kontenfunktion des Kontos
    /// </summary>
    public Kontenfunktionen Funktion => KontoNode?.KontoSearchResult?.Funktion ?? default(Kontenfunktionen);

    #endregion Public Methods

    public bool Closing()
    {
      // Returns false to veto closing. Otherwise the comments window is closed first.
      if(!CanClose) {
        return false;
      }
      if(_kommentareWindow != null) {
        _kommentareWindow.Close();
        _kommentareWindow = null;
      }
      if(!IsAbstimming) {
        return true;
      }
      // In Abstimmung mode the reconciliation is saved before closing. Its dialog is closed only
      // in the non-compact layout.
      AbstimmModel.Save(null);
      if (IsCompactAbstimming) {
        return true;
      }
      AbstimmModel.Dialog.Close();
      return true;
    }

    public void Notify(string propertyName)
    {
      OnPropertyChanged(propertyName);
    }

    public void Dock()
    {
      if(LayoutDocument?.IsFloating == true) {
        LayoutDocument.Dock();
      }
    }
    /// <summary>
    /// Built lazily from the loaded bookings and cached in _gegenKonten. It has one entry per
    /// counter-account id, leaves out bookings without a resolved counter account, and is sorted by
    /// account number.
    /// </summary>
    private List<KontoSearchResult> GegenKonten => _gegenKonten 
      ?? (_gegenKonten = BuchungenRaw
        .OfType<Buchung>()
        .Distinct(b => b.BuchungBilanz.GKontoId)
        .Where(b => b.GegenKonto!=null)
        .Select(k => k.GegenKonto)
        .OrderBy(k => k.Number)
        .ToList());

    public ICommand ChooseGegenKontoCommand
      => _chooseGegenKontoCommand
      ?? (_chooseGegenKontoCommand = new DelegateCommand(ChooseGegenKonto, CanChooseGegenKonto)); 

    /// <summary>
    /// Reads the backing field, not GegenKonten, so this check never builds the list. The command
    /// stays disabled until the list has been built and is non-empty.
    /// </summary>
    private bool CanChooseGegenKonto(object obj) => _gegenKonten?.Count > 0;

    private void ChooseGegenKonto(object obj)
    {
      // With this client option set, only an information box is shown and no dialog opens.
      if(Kontoblatt.Options.DebitorenKreditorenNichtVorladen) {
        Kontoblatt.SystemModel.MainWindow.MsgBox(
          "Für diesen Mandanten wurde die Option \"Debitoren- und Kreditorenkonten nicht vorladen\" gesetzt, vermutlich wegen der schieren Menge an Personenkonten. Dann ist aber auch die Auswahl über die F5-Taste nicht möglich - das Auswahlfenster müsste doch wieder alle Konten laden."+ Environment.NewLine +
          "Nutzen Sie statt dessen die Volltextsuche in der Kontoeingabe: Einfach Teil des Namens tippen und das gewünschte Konto auswählen (Pfeiltasten und Enter auf der Tastatur oder Mausklick",
          m => { },
          null,
          MbButtons.Ok,
          MbButtons.Ok,
          MbIcons.Info,
          null);
        return;
      }

      // The dialog gets the cached counter-account list. The first account matching
      // IsVorauswahlGegenKonto is pre-selected, or none if no account matches.
      var akdlg = new GegenKontoAuswahlDialog(b => GegenKonten, GegenKonten.FirstOrDefault(IsVorauswahlGegenKonto))
      {
        Owner = Kontoblatt.SystemModel.MainWindow
      };
      // Cancelling the dialog leaves the current filter unchanged.
      if(akdlg.ShowDialog() != true) {
        return;
      }
      // Confirming with no selection clears the counter-account filter.
      if(akdlg.SelectedItem == null) {
        FilterGegenkonto = null;
        FilterGegenKontoCommand?.Execute(null);
        return;
      }
      // The setter already calls UpdateFilter, and the command calls UpdateFilter again.
      FilterGegenkonto = akdlg.SelectedItem;
      FilterGegenKontoCommand?.Execute(akdlg.SelectedItem);
      // Simulates a Return key press and release through the preview keyboard events after the
      // filter is set.
      Vallalia.Common.Ui.Utils.Utilities.Send(Key.Return, Keyboard.PreviewKeyDownEvent);
      Vallalia.Common.Ui.Utils.Utilities.Send(Key.Return, Keyboard.PreviewKeyUpEvent);
    }

    public ICommand ZinsRechnerCommand
      => _zinsRechnerCommand
      ?? (_zinsRechnerCommand = new DelegateCommand(OpenZinsRechner));

    /// <summary>
    /// Opens the interest calculator over this account's bookings of the year, with the rates stored for the account.
    /// </summary>
    private void OpenZinsRechner(object obj)
    {
      // guess: the account's ZinsOptions are kept as JSON in the client option "ZinsOptions_<KontoId>"
      var json = Kontoblatt.DataModel.GetMandantOption<string>($"ZinsOptions_{Id}", null);
      // An empty or missing option falls back to default options for this account.
      var optionen = string.IsNullOrEmpty(json) ? new ZinsOptions(Id) : Newtonsoft.Json.JsonConvert.DeserializeObject<ZinsOptions>(json);
      // A GegenKontoId of 0 means that no counter account is stored.
      var gegenKonto = optionen.GegenKontoId == 0 ? null : Kontoblatt.DataModel.Konto(WirtschaftsJahr.Wirtschaftsjahr, optionen.GegenKontoId);
      var model = new ZinsRechnerModel(Kontoblatt, KontoNode, gegenKonto);
      // Calculates over the whole booking year's bookings, from Start to Ende, before the dialog
      // opens. A null booking list is treated as empty.
      model.Berechnen(optionen, (Allbuchungen ?? new List<Buchung>()).Select(b => b.BuchungBilanz), Start, Ende, 0m);
      new ZinsRechnerDialog(Kontoblatt.SystemModel.MainWindow, model).ShowDialog();
    }

    /// <summary>
    /// Ignores its parameter and has no CanExecute check. It only re-applies the filter, which then
    /// reads FilterGegenkonto.
    /// </summary>
    public ICommand FilterGegenKontoCommand
      => _filterGegenKontoCommand
      ?? (_filterGegenKontoCommand = new DelegateCommand(o =>
      {
        UpdateFilter();
      }, null));

    public KontoSearchResult FilterGegenkonto
    {
      get => _filterGegenkonto;
      set
      {
        // Setting an equal value does nothing, so the filter is not re-applied.
        if(Equals(value, _filterGegenkonto)) {
          return;
        }
        _filterGegenkonto = value;
        OnPropertyChanged(nameof(FilterGegenkonto));
        UpdateFilter();
      }
    }

    /// <summary>
    ///   Wird bei Aktivierung für die ganzen tätigkeiten gesetzt
    /// </summary>
    public bool IsActive
    {
      // Setting the same value does nothing, and activation causes no other change. Deactivation
      // closes an open comments window.
      get => _isActive;
      set
      {
        if(_isActive == value) {
          return;
        }
        _isActive = value;
        if(_isActive) {
          return;
        }
        if(_kommentareWindow == null) {
          return;
        }
        _kommentareWindow.Close();
        _kommentareWindow = null;
      }
    }

    /// <summary>
    /// Callbacks supplied by the view. DigestDownCommand invokes them for F2 and F3, and nothing
    /// happens when they are unset.
    /// </summary>
    public System.Action<object> FocusOnKontobox{ private get; set; }
    public System.Action<object> FocusOnSuchbox{ private get; set; }

    public bool KontoSuchBoxIsFocused
    {
      get => _kontoSuchBoxIsFocused;
      set {
        if(value == _kontoSuchBoxIsFocused) {
          return;
        }
        _kontoSuchBoxIsFocused = value;
        OnPropertyChanged(nameof(KontoSuchBoxIsFocused));
      }
    }

    public GliederungKontoKommentarCollection Kommentare(BuchungSearchDates buchungSearchDate, long[] buchungsIds)
    {
      // Collects the comments of the given bookings that have comments into a collection for this
      // booking year and date mode. A comment shared by several bookings is added once, by its Id.
      // If no id matches, the collection is empty.
      var col = new GliederungKontoKommentarCollection(WirtschaftsJahr.Wirtschaftsjahr, buchungSearchDate);
      foreach (var kk in Allbuchungen
        .Where(b => buchungsIds.Contains(b.Id) && b.HasKommentare)
        .SelectMany(b => b.Kommentare)
        .Distinct(k => k.Id)) {
        col.AddKommentar(kk.GliederungKontoKommentar);
      }

      return col;
    }

    #region Implementation of IAutocompleteProvider

    IList<ISearchResult> IAutoCompleteProvider.Search(string searchText, int maxResults)
    {
      // Account search is limited to this sheet's booking year and to maxResults hits.
      return Kontoblatt.SystemModel.DataModel.SearchKonto(WirtschaftsJahr.Wirtschaftsjahr,
                                                          searchText,
                                                          maxResults,
                                                          true,
                                                          true,
                                                          true);
    }

    public ISearchResult SearchById(long id)
    {
      return Kontoblatt.SystemModel.DataModel.SearchKontoById(WirtschaftsJahr.Wirtschaftsjahr,
                                                              id);
    }

    public ISearchResult SearchUnique(string searchText)
    {
      // Returns null instead of throwing when any part of the chain is null.
      return (Kontoblatt?.SystemModel?.DataModel?.SearchKontoUnique(WirtschaftsJahr?.Wirtschaftsjahr,
                                                                    searchText));
    }
    #endregion Implementation of IAutocompleteProvider

    #region KontoAuszugsmanager-Zeugs
    /// <summary>
    ///   Startet den KontoAuszugsmanager zur Extraktabstimmung
    /// </summary>
    /// <param name="erfassungKamBuchung"></param>
    public void StartKontoAuszugManager(KAMBuchung erfassungKamBuchung)
    {
      // ReSharper disable once StringLiteralTypo
      var deeplink = $"hmdkam://show?mid={WirtschaftsJahr.Wirtschaftsjahr.MandantId}&mode=2&kazid={erfassungKamBuchung.KontoauszugId}&kbid={erfassungKamBuchung.BuchungBilanzBaseId}&stich={WirtschaftsJahr.Ende:yyyyMMdd}";
      // Process.Start runs on a thread-pool thread so the UI is not blocked. A failed start is
      // only written to the trace log, and an empty link is skipped. The link carries the client,
      // mode 2, the statement and booking ids, and the year-end date as yyyyMMdd.
      ThreadPool.QueueUserWorkItem(state =>
                                   {
                                     var pfad = state as string;
                                     try
                                     {
                                       if(string.IsNullOrEmpty(pfad)) {
                                         return;
                                       }
                                       Process.Start(pfad);
                                     }
                                     catch(Exception ex)
                                     {
                                       Trace.TraceError("Kann vallalia.kontoauszugmanager mit "+pfad+" nicht starten: "+ex.Formatted());
                                     }
                                   }, 
                                   deeplink);
    }

    /// <summary>
    ///   Startet den KontoAuszugsmanager im "Suche die Kontoauszugsbuchungen"-Modus
    /// </summary>
    public void StartKontoAuszugManager()
    {
      // Mode 3 link with the client, this account's Id and the booking year's Id. It is started
      // the same way as above.
      var deeplink = $"hmdkam://show?mid={WirtschaftsJahr.Wirtschaftsjahr.MandantId}&mode=3&kid={Id}&wj={WirtschaftsJahr.Id}";

      ThreadPool.QueueUserWorkItem(state =>
                                   {
                                     var pfad = state as string;
                                     try
                                     {
                                       if(string.IsNullOrEmpty(pfad)) {
                                         return;
                                       }
                                       Process.Start(pfad);
                                     }
                                     catch(Exception ex)
                                     {
                                       Trace.TraceError("Kann vallalia.kontoauszugmanager mit "+pfad+" nicht starten: "+ex.Formatted());
                                     }
                                   },
                                   deeplink);
    }

    public void StartWorkflow(long buchungId)
    {
      // Opens a booking in the workflow application by client id and booking id, with the same
      // background start and error logging.
      var deeplink = $"hmdworkflow3://showitem?mid={Kontoblatt.DataModel.MandantId}&bid={buchungId}&archive=true";

      ThreadPool.QueueUserWorkItem(state =>
                                   {
                                     var pfad = state as string;
                                     try
                                     {
                                       if(string.IsNullOrEmpty(pfad)) {
                                         return;
                                       }
                                       Process.Start(pfad);
                                     }
                                     catch(Exception ex)
                                     {
                                       Trace.TraceError("Kann vallalia.workflow mit "+pfad+" nicht starten: "+ex.Formatted());
                                     }
                                   },
                                   deeplink);
    }

    #endregion

    public void ShowBuchung(
      long buchungsArt, long? erfassungsId, long? erfassungsNummer, DateTime? filterStart, DateTime? filterEnde)
    {
      // Bookings not loaded yet: the requested booking is stored in fields, the date filters are
      // applied, and the bookings are loaded directly instead of selecting the row now.
      if(BuchungenRaw == null) {
        Kontoblatt.IsBusy = true;
        _erfassungsId = erfassungsId;
        _erfassungsNummer = erfassungsNummer;
        if(filterStart.HasValue) {
          FilterStart = filterStart;
        }
        if(filterEnde.HasValue) {
          FilterEnde = filterEnde;
        }
        LoadBuchungen(false, null, null, false);
        return;
      }
      // The values are passed as dispatch arguments and handled at Background priority. The sheet
      // is brought to front, and the selection is cleared before a match is searched for.
      Kontoblatt.Dispatcher.Dispatch((erfId, erfNr, sD, eD) =>
      {
        Kontoblatt.SystemModel.BringToFront(this);
        AktuelleBuchung = null;
        // A non-zero Erfassungs-Id takes precedence; otherwise the row is looked up by
        // Erfassungsnummer.
        if((erfId ?? 0) != 0) {
          AktuelleBuchung = Buchungen.OfType<Buchung>().FirstOrDefault(b => b.Id       == erfId);
        }
        else if(erfNr != 0) {
          AktuelleBuchung = Buchungen.OfType<Buchung>().FirstOrDefault(b => b.ErfassungsNummer == erfNr);
        }
        if(sD.HasValue) {
          FilterStart = sD;
        }
        if(eD.HasValue) {
          FilterEnde = eD;
        }
      }, erfassungsId, erfassungsNummer, filterStart, filterEnde, DispatcherPriority.Background);
    }

    public void ExpandCollapseAllHauptDings(bool expand)
    {
      // Does nothing unless main bookings are shown.
      if(!ShowHauptBuchungen) {
        return;
      }
      foreach(var b in Buchungen.OfType<Buchung>().Where(b => b.HasTeilBuchung)) {
        b.IsExpanded = expand;
      }
      // Re-applies the filter because FilterBuchung hides the parts of collapsed main bookings.
      ApplyFilter();
    }

    /// <summary>
    ///   Berechnet die Summen der ausgewählten Buchungen
    /// </summary>
    /// <param name="dataGridSelectedItems"></param>
    public void CalcZwischenSumme(IList dataGridSelectedItems)
    {
      // Only Buchung rows are summed. Null amounts count as 0.
      var selBuchungen = dataGridSelectedItems.OfType<Buchung>().ToList();
      // Sums are shown only for two or more rows. Example: Soll 100 and 50 with Haben 30 gives
      // Soll 150, Haben 30 and Saldo 120. With one row or none, only HasMultiSelection is reset
      // and the last sums stay in place.
      if(selBuchungen.Count > 1) {
        var sumH = selBuchungen.Sum(b => b.BetragHaben ?? 0M);
        var sumS = selBuchungen.Sum(b => b.BetragSoll ?? 0M);
        UntenSummeHaben = sumH;
        UntenSummeSoll = sumS;
        UntenSummeSaldo = sumS - sumH;
        HasMultiSelection = true;
      }
      else {
        HasMultiSelection = false;
      }
    }

    public KontoSearchResult LazyKonto(long kontoId, Action<KontoSearchResult> setter)
    {
      return Kontoblatt.LazyKonto(WirtschaftsJahr, kontoId, setter);
    }

    private bool IsKorrekturBuchung(INotifyPropertyChanged o)
    {
      // Ignores its argument. It checks the current booking, and false is returned when no booking
      // is selected.
      var buchung = AktuelleBuchung;
      if(buchung == null) {
        return false;
      }
      return buchung.Korrektur > 0;
    }

    private bool IsVorjahr(WirtschaftsJahr wj)
    {
      // The previous year is one that ends the day before this booking year starts.
      return wj.Ende == WirtschaftsJahr.Start.AddDays(-1);
    }

    private bool IsFolgejahr(WirtschaftsJahr wj)
    {
      // The following year is one that starts the day after this booking year ends.
      return wj.Start == WirtschaftsJahr.Ende.AddDays(1);
    }

    /// <summary>
    ///   Filter für die Buchungsliste
    /// </summary>
    private bool FilterBuchung(object o)
    {
      // Rows that are not Buchung are always hidden. The checks run in this order, and some of
      // them can accept a row early, which skips all later checks.
      if(!(o is Buchung b)) {
        return false;
      }
      // The quick filter keeps a row if its text contains the input, or its Belegnummer starts
      // with it, or a non-zero amount formatted with two decimals in the current culture starts
      // with it. Example: 1234.5 becomes 1234,50 in a German culture, which "1234" matches.
      if(!string.IsNullOrEmpty(QuickFilter)) {
        if(string.IsNullOrEmpty(b.ErfassungsText) || !b.ErfassungsText.Contains(QuickFilter, StringComparison.CurrentCultureIgnoreCase)) {
          if(string.IsNullOrEmpty(b.BelegNummer) || !b.BelegNummer.StartsWith(QuickFilter, StringComparison.CurrentCultureIgnoreCase)) {
            if(b.Betrag == 0M || !b.Betrag.ToString("F2").StartsWith(QuickFilter, StringComparison.CurrentCultureIgnoreCase)) {
              return false;
            }
          }
        }
      }
      // A date bound is applied only when it narrows the account period. A bound equal to or
      // outside Start or Ende filters nothing.
      if(FilterStart.HasValue && FilterStart.Value.Date > Start.Date) {
        if(b.Datum.Date < FilterStart.Value.Date) {
          return false;
        }
      }
      if(FilterEnde.HasValue && FilterEnde.Value.Date < Ende.Date) {
        if(b.Datum.Date > FilterEnde.Value.Date) {
          return false;
        }
      }
      // When the main text is filtered out: if every part matches the filter text, the row is
      // expanded and accepted at once, skipping the later filters. If no part has a text different
      // from the main text, or there are no parts, the row is hidden. Otherwise it is expanded and
      // checking continues.
      if(IsTextFiltered(ErfassungstextFilterType, b.ErfassungsText, ErfassungstextFilterText)) {
        if(b.HasTeilBuchung && b.TeilBuchungen.All(tb => tb.ErfassungsText?.Contains(ErfassungstextFilterText, StringComparison.CurrentCultureIgnoreCase) == true)) {
          b.IsExpanded = true;
          return true;
        }
        if(!b.HasTeilBuchung || b.TeilBuchungen.All(tb => b.ErfassungsText != tb.ErfassungsText)) {
          return false;
        }
        if(b.HasTeilBuchung) {
          b.IsExpanded = true;
        }
      }
      // Same rules as the text filter above, applied to the Belegnummer.
      if(IsTextFiltered(BelegnummerFilterType, b.BelegNummer, BelegnummerFilterText)) {
        if(b.HasTeilBuchung && b.TeilBuchungen.All(tb => tb.BelegNummer?.Contains(BelegnummerFilterText, StringComparison.CurrentCultureIgnoreCase) == true)) {
          b.IsExpanded = true;
          return true;
        }
        if(!b.HasTeilBuchung || b.TeilBuchungen.All(tb => b.BelegNummer != tb.BelegNummer)) {
          return false;
        }
        if(b.HasTeilBuchung) {
          b.IsExpanded = true;
        }
      }
      // A main booking with a different counter account stays visible only if one of its parts has
      // the filtered counter account, and it is then expanded.
      if(FilterGegenkonto != null && FilterGegenkonto.Id != b.GegenKontoId) {
        if(!b.HasTeilBuchung || b.TeilBuchungen.All(tb => FilterGegenkonto.Id != tb.GegenKontoId)) {
          return false;
        }
        if(b.HasTeilBuchung) {
          b.IsExpanded = true;
        }
      }
      // A dummy entry means no filter. Id -1 accepts any booking with a cost centre (non-zero);
      // other ids need an exact match.
      if(FilterKostenstelle?.IsDummy == false) {
        if(FilterKostenstelle.Id == -1) {
          if(b.KostenstellenId == 0) {
            return false;
          }
        }
        else if(b.KostenstellenId != FilterKostenstelle.Id) {
          return false;
        }
      }
      // This block always returns, so the hierarchy checks at the end apply here only for Id -1.
      // With any other Id, a marked booking must carry that Id, and an unmarked one passes only
      // for Id 0.
      if(FilterAbstimmkennzeichen?.IsDummy == false) {
        if(FilterAbstimmkennzeichen.Id == -1) {
          // Id -1 in Abstimmung mode: bookings of the current circle are always shown, and other
          // marked bookings with AbstimmKreisEven are hidden. Outside that mode every marked
          // booking with AbstimmKreisEven is hidden.
          if(IsAbstimming) {
            if(b.AbstimmKennzeichen.HasValue) {
              if(AbstimmModel.CurrentAbstimmKreis.Nummer == b.AbstimmKennzeichen.Value) {
                return true;
              }
              if(b.AbstimmKreisEven) {
                return false;
              }
            }
          }
          else if(b.AbstimmKennzeichen.HasValue && b.AbstimmKreisEven) {
            return false;
          }
          if(ShowHauptBuchungen && b.IsTeilBuchung && b.HauptBuchung?.IsExpanded == false) {
            return false;
          }
          if(!ShowHauptBuchungen && b.HasTeilBuchung) {
            return false;
          }
        }
        else {
          if(b.AbstimmKennzeichen.HasValue && FilterAbstimmkennzeichen.Id != b.AbstimmKennzeichen.Value) {
            return false;
          }
          if(!b.AbstimmKennzeichen.HasValue && FilterAbstimmkennzeichen.Id != 0) {
            return false;
          }
        }
        return true;
      }
      // Without the main-booking view, main bookings are hidden. With it, parts are hidden while
      // their main booking is collapsed.
      if(!ShowHauptBuchungen && b.HasTeilBuchung) {
        return false;
      }
      if(ShowHauptBuchungen && b.IsTeilBuchung && b.HauptBuchung?.IsExpanded == false) {
        return false;
      }
      return true;
    }
  }
}
