/*
 * Drives the window for manual cost-centre bookings. It keeps a list of bookings that is loaded in
 * the background through Management and narrowed by FilterBuchungsliste. It also holds an edit
 * mask (Maske) whose source and target cost centres and cost objects are pushed into Bwa, and an
 * overlay that lists Bwa entries with usage counts and opens a table dialog for the one picked.
 * Initializing must run first: it creates Maske and the filter, subscribes to them and to Bwa, and
 * starts the first load. Dispose removes those subscriptions again.
 */
namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Vallalia.Common.Ui;
    using Vallalia.Common.Ui.Controls;
    using Vallalia.Common.Ui.Utils;
    using Vallalia.Rechnungswesen.Kostenstellen.ViewModels.Filter;
    using Vallalia.Rechnungswesen.Kostenstellen.Views;

    /// <summary>
    /// Buchhaltungs-Maske Model
    /// </summary>
    internal class SolmeRexBuchhaltungManuellModel : SolmeRexBuchhaltungBaseModel
    {
        /// <summary>
        /// Backing field of OverlayAreaVisible. Its setter also raises change notices for the
        /// overlay title and its visibility flag, so writes must go through the property.
        /// </summary>
        SolmeRexOverlayAreasManuell overlayAreas;
        /// <summary>
        /// Starts false and is set to true by ShowManualMaskeCommand or EditBuchung. Nothing in
        /// this class sets it back to false.
        /// </summary>
        bool visibleManualMaske = false;

        /// <summary>
        /// Konstruktor
        /// </summary>
        /// <param name="window">WindowBase</param>
        public SolmeRexBuchhaltungManuellModel(WindowBaseExt window) : base(window)
        {
            // Both collections are created here and never replaced, so bindings made before
            // Initializing stay attached to the same instances.
            Buchungsliste = new ObservableCollection<SolmerexBuchung>();
            TabellenBearbeitenBildenListe = new ObservableCollection<SolmerexBwaSimple>();

            this.BuchunglisteActionEditCommand = new DelegateCommand<SolmerexBuchung>(this.BuchunglisteActionEdit, null);
            // Receives the grid selection untyped. BuchunglisteActionRemove later keeps only the
            // SolmerexBuchung items.
            this.BuchunglisteActionRemoveCommand = new DelegateCommand<System.Collections.IEnumerable>(this.BuchunglisteActionRemove, null);
            this.ShowManualMaskeCommand = new DelegateCommand((x) =>
            {
                this.VisibleManualMaske = true;
            }, null);
            // false opens the overlay for editing table master data, and true (next command) opens
            // it for generating bookings.
            this.ShowTabellenBearbeitenCommand = new DelegateCommand((x) =>
            {
                this.ShowTabellenBearbeitenBilden(false);
            }, null);
            this.ShowTabellenBildenCommand = new DelegateCommand((x) =>
            {
                this.ShowTabellenBearbeitenBilden(true);
            }, null);
            this.TabellenBearbeitenBildenCancelClickedCommand = new DelegateCommand((x) =>
            {
                this.TabellenBearbeitenBildenCancelClicked();
            }, null);
            this.TabellenBearbeitenBildenAnzeigenClickedCommand = new DelegateCommand<object>(
                this.TabellenBearbeitenBildenAnzeigenClicked,
                null);
            // Resets the filter but applies it only when no load is running (direct: false). A
            // load reapplies the filter itself.
            this.FilterResetCommand = new DelegateCommand((x) => this.FilterViewBuchungsliste(reset: true, direct: false), null);
        }

        /// <summary>
        /// Maske
        /// </summary>
        public SolmeRexBuchhaltungManuellMaskeModel? Maske { get; private set; } = null;

        /// <summary>
        /// Filter Buchungsliste
        /// </summary>
        public SolmeRexFilterBuchungsliste FilterBuchungsliste { get; private set; } = null!;

        /// <summary>
        /// true wenn die Buchungsliste gerade in Bearbeitung ist
        /// </summary>
        public bool IsBusyBuchungsliste {
            // Busy while the counter is above zero, so overlapping loads keep the flag true until
            // the last one finishes.
            get {
                return this.isBusyBuchungsliste > 0;
            }
            // true adds one and false subtracts one, but false at zero is ignored and raises
            // nothing. Example: two loads give 0→1→2, the first to finish gives 1 (still busy),
            // the second gives 0. The lock covers the counter because background tasks set it, and
            // the notice is raised after the lock is released.
            set {
                bool changed = false;
                lock (this.isBusyBuchungslisteLock) {
                    if (value || this.isBusyBuchungsliste > 0) {
                        this.isBusyBuchungsliste += value ? 1 : -1;
                        changed = true;
                    }
                }
                if (changed)
                    this.OnPropertyChanged("IsBusyBuchungsliste");
            }
        }
        /// <summary>
        /// Count of running Buchungsliste loads. Read and written only through IsBusyBuchungsliste.
        /// </summary>
        int isBusyBuchungsliste = 0;
        readonly object isBusyBuchungslisteLock = new object();

        /// <summary>
        /// ObservableCollection aller manuellen Buchungen
        /// </summary>
        public ObservableCollection<SolmerexBuchung> Buchungsliste { get; }

        /// <summary>
        /// WindowTitle
        /// </summary>
        public override string WindowTitle => $"vallalia.kostenstellen {(VisibleManualMaske ? "(manuelle Umbuchungen)" : "")} {Mandant?.Nummer} - {Mandant?.Bezeichnung} ({Wirtschaftsjahr?.Beginndatum:d} - {Wirtschaftsjahr?.Endedatum:d})";

        /// <summary>
        /// VisibleManualMaske
        /// </summary>
        public bool VisibleManualMaske {
            get {
                return this.visibleManualMaske;
            }
            set {
                // Also raises WindowTitle, because the title adds "(manuelle Umbuchungen)" only
                // while the mask is visible.
                if (this.visibleManualMaske != value) {
                    this.visibleManualMaske = value;
                    this.OnPropertyChanged("VisibleManualMaske");
                    this.OnPropertyChanged("WindowTitle");
                }
            }
        }

        /// <summary>
        /// OverlayAreaVisible
        /// </summary>
        protected SolmeRexOverlayAreasManuell OverlayAreaVisible {
            get {
                return this.overlayAreas;
            }
            set {
                // Notices are raised only on a real change. The dependent title and visibility
                // properties are recomputed from this value, so they are notified too.
                if (this.overlayAreas != value) {
                    this.overlayAreas = value;
                    this.OnPropertyChanged("OverlayAreaVisible");
                    this.OnPropertyChanged("TabellenBearbeitenBildenVisible");
                    this.OnPropertyChanged("TitleTabellenBearbeitenBilden");
                }
            }
        }

        /// <summary>
        /// TitleTabellenBearbeitenBilden
        /// </summary>
        public string TitleTabellenBearbeitenBilden {
            get {
                // Only the two table modes have a title. Any other area yields an empty string.
                switch (this.OverlayAreaVisible) {
                    case SolmeRexOverlayAreasManuell.TabellenBearbeiten:
                        return "Tabellenumbuchungen - Stammdaten";
                    case SolmeRexOverlayAreasManuell.TabellenBilden:
                        return "Tabellenumbuchungen - Bilden Buchungen";
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// TabellenBearbeitenBildenVisible
        /// </summary>
        public bool TabellenBearbeitenBildenVisible {
            get {
                // The overlay counts as open exactly in the two table modes.
                return this.OverlayAreaVisible == SolmeRexOverlayAreasManuell.TabellenBearbeiten ||
                    this.OverlayAreaVisible == SolmeRexOverlayAreasManuell.TabellenBilden;
            }
        }

        /// <summary>
        /// TabellenBearbeitenBildenListe
        /// </summary>
        public ObservableCollection<SolmerexBwaSimple> TabellenBearbeitenBildenListe { get; }

        /// <summary>
        /// TabellenBearbeitenBildenListeIncludesAnzahlTabellenBuchungen
        /// </summary>
        public bool TabellenBearbeitenBildenListeIncludesAnzahlTabellenBuchungen => this.TabellenBearbeitenBildenListe.Any(x => x.AnzahlTabellenBuchungenLoaded);

        /// <summary>
        /// true wenn die TabellenBearbeitenBildenListe gerade in Bearbeitung ist
        /// </summary>
        public bool IsBusyTabellenBearbeitenBildenListe {
            get {
                return this.isBusyTabellenBearbeitenBildenListe > 0;
            }
            // Same counting rule as IsBusyBuchungsliste, with true adding one and false never
            // going below zero, but without a lock. A notice is raised on each change.
            set {
                if (value || this.isBusyTabellenBearbeitenBildenListe > 0) {
                    this.isBusyTabellenBearbeitenBildenListe += value ? 1 : -1;
                    this.OnPropertyChanged("IsBusyTabellenBearbeitenBildenListe");
                }
            }
        }
        int isBusyTabellenBearbeitenBildenListe = 0;

        /// <summary>
        /// Initialisierung
        /// </summary>
        protected override void Initializing()
        {
            // Runs the base initialization first, then raises WindowTitle so the title is read
            // again with the state set up there.
            base.Initializing();
            this.OnPropertyChanged("WindowTitle");

            // The mask gets this model as its owner. Every change of it is forwarded through
            // Maske_PropertyChanged.
            this.Maske = new SolmeRexBuchhaltungManuellMaskeModel(this);
            this.Maske.PropertyChanged += this.Maske_PropertyChanged;

            this.FilterBuchungsliste = new SolmeRexFilterBuchungsliste(this.Window);
            this.FilterBuchungsliste.PropertyChanged += this.FilterBuchungsliste_PropertyChanged;

            // Bwa is used here without a null check, while Dispose checks it before unsubscribing.
            this.Bwa.PropertyChanged += this.Bwa_PropertyChanged;

            // First load. Without a triggering booking it always does a full reload.
            this.LoadBuchungsliste(optionalBuchungAusLoeser: null, isRemovedBuchung: false);
        }
        private void Bwa_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Reacts only to a change of the Bwa selection. Before Initializing, Maske is null and
            // nothing happens.
            if (e.PropertyName == nameof(SolmerexBwaModel.SelectedItem)) {
                if (this.Maske is not null) {
                    // Only account-type selections are copied. Both the source and the target
                    // account of the mask are set to the same item; other item types leave the
                    // mask as it is.
                    if (this.Bwa.SelectedItem is SolmerexBwaKontoSimple) {
                        this.Maske.VonKonto = this.Bwa.SelectedItem;
                        this.Maske.AnKonto = this.Bwa.SelectedItem;
                    }
                }
            }
        }
        /// <summary>
        /// PropertyChanged Maske
        /// </summary>
        private void Maske_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Any mask change re-raises Maske, so bindings that go through Maske are refreshed.
            this.OnPropertyChanged(nameof(this.Maske));
            // Skipped while the mask is being filled (IsSettingMaske true). IsSettingMaske itself
            // is in the list, so when it turns false the final source and target are pushed once.
            if (this.Bwa is not null && !this.Maske!.IsSettingMaske) {
                if (e.PropertyName == nameof(SolmeRexBuchhaltungManuellMaskeModel.IsSettingMaske) ||
                    e.PropertyName == nameof(SolmeRexBuchhaltungManuellMaskeModel.VonKostenstelle) ||
                    e.PropertyName == nameof(SolmeRexBuchhaltungManuellMaskeModel.VonKostentraeger) ||
                    e.PropertyName == nameof(SolmeRexBuchhaltungManuellMaskeModel.AnKostenstelle) ||
                    e.PropertyName == nameof(SolmeRexBuchhaltungManuellMaskeModel.AnKostentraeger)) {
                    // Ids are null where no cost centre or cost object is chosen.
                    this.Bwa.QuelleSettings = (this.Maske.VonKostenstelle?.Id, this.Maske.VonKostentraeger?.Id);
                    this.Bwa.ZielSettings = (this.Maske.AnKostenstelle?.Id, this.Maske.AnKostentraeger?.Id);
                }
            }
        }
        /// <summary>
        /// PropertyChanged FilterBuchungsliste
        /// </summary>
        private void FilterBuchungsliste_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // Every filter property change reapplies the filter in non-direct mode, which is
            // skipped while a load is running.
            FilterViewBuchungsliste(reset: false, direct: false);
        }
        /// <summary>
        /// FilterView
        /// </summary>
        private void FilterViewBuchungsliste(bool reset, bool direct)
        {
            // After disposal nothing is filtered. Dispose also sets FilterBuchungsliste to null,
            // which the next check handles.
            if (this.IsDisposed)
                return;
            if (FilterBuchungsliste is not null) {
                if (reset)
                    FilterBuchungsliste.Reset();
                // direct bypasses the busy check. LoadBuchungsliste uses it to filter while it is
                // itself marked busy.
                if (direct || !this.IsBusyBuchungsliste) {
                    FilterBuchungsliste.FilterView(Buchungsliste, direct);
                }
            }
        }

        /// <summary>
        /// PrüftSetztBetraege
        /// </summary>
        protected override void CheckSetBetraege()
        {
            // After the base recomputation the mask recalculates its amounts, once with true and
            // once with false. A null Maske, before Initializing or after Dispose, is skipped.
            base.CheckSetBetraege();

            this.Maske?.CheckSetBetrag(true);
            this.Maske?.CheckSetBetrag(false);
        }

        /// <summary>
        /// Prüft ob die Buchung vom Maskentyp ist (Vortragsbuchung, ManuelleUmbuchung)
        /// </summary>
        /// <param name="buchung">Buchung</param>
        /// <param name="errorText">errorText</param>
        /// <returns>bool</returns>
        internal bool IsValidMaskenBuchung(SolmerexBuchung buchung, out string? errorText)
        {
            if (buchung is null)
                throw new ArgumentNullException(nameof(buchung));
            // Only Vortragsbuchung and ManuelleUmbuchung pass. Every other booking type returns
            // false with a message for the user, and on success errorText is null.
            if (buchung.Buchungsart != Vallalia.KostenstellenBuchungArt.Vortragsbuchung &&
                buchung.Buchungsart != Vallalia.KostenstellenBuchungArt.ManuelleUmbuchung)
            {
                errorText = "Nur Vortragsbuchungen und manuelle Buchungen können bearbeitet werden.";
                return false;
            }
            errorText = null;
            return true;
        }

        /// <summary>
        /// Prüft die Buchung auf Korrektheit
        /// </summary>
        /// <param name="buchung">Buchung</param>
        /// <param name="errors">Errors</param>
        /// <param name="errorProperties">ErrorProperties</param>
        /// <returns>bool ob Validiert</returns>
        internal bool ValidateBuchung(SolmerexBuchung buchung, out List<string> errors, out List<string> errorProperties)
        {
            if (buchung is null)
                throw new ArgumentNullException(nameof(buchung));
            // Validation is done entirely by Management. The lists of messages and property names
            // come from there.
            return this.Management.ValidateBuchung(buchung, out errors, out errorProperties);
        }
        /// <summary>
        /// Speichert die Buchung
        /// </summary>
        /// <param name="buchung">Buchung</param>
        internal void SaveBuchung(SolmerexBuchung buchung)
        {
            if (buchung is null)
                throw new ArgumentNullException(nameof(buchung));
            // The instance returned by Management replaces the argument, so the list update below
            // works with the saved state.
            buchung = this.Management.SaveBuchung(buchung);
            // Cached amounts are cleared and recomputed before the list reload. The saved booking
            // is passed as trigger so the list can be patched in place instead of reloaded fully.
            this.ClearBetraege();
            this.CheckSetBetraege();
            LoadBuchungsliste(optionalBuchungAusLoeser: buchung, isRemovedBuchung: false);
        }
        /// <summary>
        /// Löscht die Buchungen
        /// </summary>
        /// <param name="buchungen">Buchungen</param>
        internal void RemoveBuchungen(IEnumerable<SolmerexBuchung> buchungen)
        {
            if (buchungen is null)
                throw new ArgumentNullException(nameof(buchungen));
            // An empty sequence skips Management but still refreshes the amounts and reloads the
            // list.
            if (buchungen.Count() > 0) {
                this.Management.RemoveBuchungen(buchungen);
            }
            this.ClearBetraege();
            this.CheckSetBetraege();
            // With exactly one booking, the list can drop just that entry. With more than one, the
            // trigger is null and a full reload follows.
            LoadBuchungsliste(optionalBuchungAusLoeser: buchungen.Count() == 1 ? buchungen.First() : null, isRemovedBuchung: true);
        }

        /// <summary>
        /// Buchung Editieren
        /// </summary>
        /// <param name="buchung">Buchung</param>
        internal void EditBuchung(SolmerexBuchung buchung)
        {
            if (buchung is null)
                throw new ArgumentNullException(nameof(buchung));
            // The booking is loaded again by Id, not taken from the list, so deletions or changes
            // made since the list was loaded are caught before editing.
            var b = Management.LoadBuchung(buchung.Id);
            if (b is null)
            {
                Window.MsgBox("Buchung konnte nicht geladen werden.");
                return;
            }
            if (b.Geloescht)
            {
                Window.MsgBox("Die Buchung wurde mittlerweile gelöscht.");
                return;
            }
            if (!this.IsValidMaskenBuchung(b, out var errorText))
            {
                Window.MsgBox(errorText!);
                return;
            }
            // The mask is made visible first and then filled from the freshly loaded booking.
            this.VisibleManualMaske = true;
            this.Maske!.SetMaske(b);
        }

        /// <summary>
        /// Lädt die Buchungsliste neu aus der DB
        /// </summary>
        internal void LoadBuchungsliste(SolmerexBuchung? optionalBuchungAusLoeser, bool isRemovedBuchung)
        {
            // Stamps this request. Only a load whose stamp still equals the field when its data
            // arrives may replace the list. Example: call A at t1, then call B at t2; when A's
            // data comes back, t1 ≠ t2 and A's result is dropped.
            DateTime checkDate = this.lastWantedDateForBuchungsListe = DateTime.Now;
            // The filter is reset and applied directly on the calling thread before the background
            // work starts.
            this.FilterViewBuchungsliste(reset: true, direct: true);
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // The old busy state is read before this task raises the counter. A targeted
                    // patch of the list is tried only when no other load was running.
                    bool isBusy = this.IsBusyBuchungsliste;
                    this.IsBusyBuchungsliste = true;

                    // A patch needs a non-empty list and a triggering booking. Otherwise the code
                    // falls through to the full load.
                    if (isBusy == false && this.Buchungsliste.Count > 0 && optionalBuchungAusLoeser is not null)
                    {
                        var existing = Buchungsliste.FirstOrDefault(x => x.Id == optionalBuchungAusLoeser.Id);
                        // A removed booking that is still in the list is taken out on the UI
                        // thread. The return skips the full load, and finally still lowers the
                        // busy counter.
                        if (existing is not null && isRemovedBuchung)
                        {
                            Window.Dispatcher.Invoke(() =>
                            {
                                this.Buchungsliste.Remove(existing);
                            });
                            return;
                        }
                        else if (existing is not null && !isRemovedBuchung)
                        {
                            // A saved booking already in the list replaces the old entry at the
                            // same index, which keeps the list order.
                            Window.Dispatcher.Invoke(() =>
                            {
                                this.Buchungsliste[this.Buchungsliste.IndexOf(existing)] = optionalBuchungAusLoeser;
                            });
                            return;
                        }
                        else if (existing is null && !isRemovedBuchung && this.Buchungsliste.Count > 0)
                        {
                            if (this.Buchungsliste[0].Nummer == optionalBuchungAusLoeser!.Nummer - 1L)
                            {
                                if (optionalBuchungAusLoeser is not null)
                                    Window.Dispatcher.Invoke(() => this.Buchungsliste.Insert(0, optionalBuchungAusLoeser));
                                return;
                            }
                            else if (this.Buchungsliste[this.Buchungsliste.Count - 1].Nummer == optionalBuchungAusLoeser!.Nummer - 1L)
                            {
                                if (optionalBuchungAusLoeser is not null)
                                    Window.Dispatcher.Invoke(() => this.Buchungsliste.Add(optionalBuchungAusLoeser));
                                return;
                            }
                        }
                    }

                    // Full load from Management, run on the background thread.
                    var buchungen = this.Management.LoadBuchungen();
                    // Results from a request that a newer call has overtaken are discarded, as
                    // shown at the stamp above.
                    if (checkDate == this.lastWantedDateForBuchungsListe) {
                        Window.Dispatcher.Invoke(() =>
                        {
                            // The window may have been closed while loading, so nothing is touched
                            // after disposal.
                            if (this.IsDisposed)
                                return;
                            this.FilterViewBuchungsliste(reset: true, direct: true);
                            this.Buchungsliste.Clear();
                            // Rebuilt in descending Nummer order, which the patch logic above
                            // depends on.
                            foreach (var b in buchungen.Values.OrderByDescending(x => x.Nummer)) {
                                this.Buchungsliste.Add(b);
                            }
                        });
                    }
                }
                catch (Exception ex)
                {
                    // Errors are shown on the UI thread unless the model is already disposed.
                    Window.Dispatcher.Invoke(() =>
                    {
                        if (this.IsDisposed)
                            return;
                        Window.MsgBox(ex);
                    });
                }
                finally
                {
                    // Runs on every path, including the early returns and errors, so each call
                    // raises and lowers the counter exactly once.
                    this.IsBusyBuchungsliste = false;
                }
            });
        }
        /// <summary>
        /// Stamp of the newest LoadBuchungsliste request. It is compared by each load before its
        /// result is applied.
        /// </summary>
        DateTime lastWantedDateForBuchungsListe;

        /// <summary>
        /// Buchungen bearbeiten
        /// </summary>
        /// <param name="buchung">Buchung</param>
        void BuchunglisteActionEdit(SolmerexBuchung buchung)
        {
            // A null parameter from the command is ignored without a message.
            if (buchung is null)
                return;
            this.EditBuchung(buchung);
        }
        /// <summary>
        /// Buchungen löschen
        /// </summary>
        /// <param name="list">Selected-Liste</param>
        void BuchunglisteActionRemove(System.Collections.IEnumerable list)
        {
            if (list is null)
                return;
            // The selection is sorted by Nummer so that the confirmation lists the numbers in
            // ascending order. Items that are not SolmerexBuchung are ignored.
            var l = list.OfType<SolmerexBuchung>().OrderBy(x => x.Nummer).ToList();
            // A selection with no bookings does nothing and shows no dialog.
            if (l.Count == 0)
                return;
            // Deletion happens only after Yes in the confirmation, which lists the booking numbers
            // joined by commas.
            Window.MsgBox($"Sollen die ausgewählten Buchungen gelöscht werden?\r\n\r\nBuchungen:\r\n{string.Join(", ", l.Select(x => x.Nummer))}", (button) =>
            {
                if (button == MbButtons.Yes)
                {
                    try
                    {
                        // After deleting, the mask is emptied with SetMaske(null). Errors from
                        // removal or clearing are shown instead of being thrown.
                        this.RemoveBuchungen(l);
                        this.Maske?.SetMaske(null);
                    }
                    catch (Exception ex)
                    {
                        Window.MsgBox(ex);
                    }
                }
            },
            "Löschen Buchungen", MbButtons.YesNo, MbButtons.Yes, MbIcons.Question);
        }

        /// <summary>
        /// Zeigt die OverlayArea an
        /// </summary>
        internal void ShowTabellenBearbeitenBilden(bool showBildung)
        {
            // A second open request while the overlay is visible is ignored. This also stops
            // parallel loads of the overlay list.
            if (this.TabellenBearbeitenBildenVisible)
                return;
            this.OverlayAreaVisible = showBildung ? SolmeRexOverlayAreasManuell.TabellenBilden : SolmeRexOverlayAreasManuell.TabellenBearbeiten;
            // Old entries are cleared at once so they are not shown while the new counts load. The
            // flag derived from the list is refreshed to match.
            this.TabellenBearbeitenBildenListe.Clear();
            this.OnPropertyChanged(nameof(TabellenBearbeitenBildenListeIncludesAnzahlTabellenBuchungen));
            Task.Factory.StartNew(() =>
            {
                // Set inside the UI callback when exactly one entry can be opened directly. It is
                // acted on in finally, after the busy flag is lowered.
                SolmerexBwaSimple? directStammShow = null;
                try
                {
                    this.IsBusyTabellenBearbeitenBildenListe = true;
                    // Table usage counts are always requested. Booking-generation counts are
                    // requested only in generation mode.
                    var bwas = this.Management.LoadBwaAnzahlverwendungen(anzahlTabellenVerwendungen: true, anzahlBuchungsbildungen: showBildung, bwaIds: null);
                    Window.Dispatcher.Invoke(() =>
                    {
                        if (this.IsDisposed)
                            return;
                        // Cleared again on the UI thread, then filled in ascending Nummer order.
                        this.TabellenBearbeitenBildenListe.Clear();
                        foreach (var b in bwas.Values.OrderBy(x => x.Nummer))
                        {
                            this.TabellenBearbeitenBildenListe.Add(b);
                        }
                        this.OnPropertyChanged(nameof(TabellenBearbeitenBildenListeIncludesAnzahlTabellenBuchungen));

                        // Focus and selection are handled only when the window is this type and
                        // its tree view exists.
                        if (this.Window is SolmeRexBuchhaltungManuellWindow win && win.TabellenBearbeitenBildenTreeView is not null)
                        {
                            win.TabellenBearbeitenBildenTreeView.Focus();
                            if (TabellenBearbeitenBildenListe.Count > 0)
                            {
                                // Focus priority: the first entry with any month count above zero,
                                // else the first with AnzahlVerwendung above zero, else the first
                                // entry.
                                var tofocus = TabellenBearbeitenBildenListe.FirstOrDefault(x => x.AnzahlTabellenBuchungen.Any(y => y.Count > 0)) ??
                                    TabellenBearbeitenBildenListe.FirstOrDefault(x => x.AnzahlVerwendung > 0) ??
                                    TabellenBearbeitenBildenListe[0];

                                // The container can be null if the tree has not generated it yet.
                                // In that case nothing is selected.
                                if (win.TabellenBearbeitenBildenTreeView.ItemContainerGenerator.ContainerFromItem(tofocus) is System.Windows.Controls.TreeViewItem tv)
                                {
                                    tv.IsSelected = true;
                                    tv.BringIntoView();
                                    // Only for an expanded node, the last month with a count above
                                    // zero is selected. UpdateLayout first makes the child
                                    // containers exist.
                                    if (tv.IsExpanded)
                                    {
                                        if (tofocus.AnzahlTabellenBuchungen.LastOrDefault(x => x.Count > 0) is SolmeRexJahrMonatAnzahl jahrMonat)
                                        {
                                            tv.UpdateLayout();
                                            tv.BringIntoView();
                                            if (tv.ItemContainerGenerator.ContainerFromItem(jahrMonat) is System.Windows.Controls.TreeViewItem jmtv)
                                            {
                                                jmtv.IsSelected = true;
                                            }
                                        }
                                    }
                                }
                            }
                            // In editing mode, a list with a single entry opens that entry
                            // directly without a click.
                            if (showBildung == false && TabellenBearbeitenBildenListe.Count == 1)
                            {
                                directStammShow = TabellenBearbeitenBildenListe[0];
                            }
                        }
                    });
                }
                catch (Exception ex)
                {
                    // After an error nothing is opened automatically.
                    directStammShow = null;
                    Window.Dispatcher.Invoke(() =>
                    {
                        if (this.IsDisposed)
                            return;
                        Window.MsgBox(ex);
                    });
                }
                finally
                {
                    // The busy flag is lowered before the dialog opens, because the dialog is
                    // modal and blocks the UI thread.
                    this.IsBusyTabellenBearbeitenBildenListe = false;
                    if (directStammShow is not null)
                        Window.Dispatcher.Invoke(() => this.TabellenBearbeitenBildenAnzeigenClicked(directStammShow));
                }
            });
        }
        /// <summary>
        /// Blendet die OverlayArea aus
        /// </summary>
        void TabellenBearbeitenBildenCancelClicked()
        {
            // Closing does nothing if the overlay is not open.
            if (this.TabellenBearbeitenBildenVisible == false)
                return;
            this.OverlayAreaVisible = SolmeRexOverlayAreasManuell.None;
        }
        /// <summary>
        /// TabellenBearbeitenBildenAnzeigenClicked
        /// </summary>
        void TabellenBearbeitenBildenAnzeigenClicked(object? selectedItem)
        {
            // Clicks are ignored when the overlay is closed or nothing is selected.
            if (this.TabellenBearbeitenBildenVisible == false)
                return;

            if (selectedItem is null)
                return;

            // The default start date is the end of the fiscal year. It is replaced only when a
            // month node was clicked.
            var from = this.Wirtschaftsjahr!.Endedatum;
            // The selection is either a Bwa entry or one of its month child nodes.
            var bwa = selectedItem as SolmerexBwaSimple;
            if (bwa is null)
            {
                if (selectedItem is SolmeRexJahrMonatAnzahl jahrMonat)
                {
                    // A month node has no back reference, so its owner is found as the entry whose
                    // month list contains it.
                    bwa = TabellenBearbeitenBildenListe.FirstOrDefault(x => x.AnzahlTabellenBuchungen.Contains(jahrMonat));
                    // Months are compared as one number, year times 100 plus month. The second
                    // date of the matching fiscal-year month becomes the start date.
                    from = this.Wirtschaftsjahr.GetMonate().Select(x => x.Item2).FirstOrDefault(x => ((x.Year * 100) + x.Month) == ((jahrMonat.Year * 100) + jahrMonat.Month));
                    // If no month matched, FirstOrDefault gives DateTime.MinValue and the
                    // fiscal-year end is used again.
                    if (from == DateTime.MinValue)
                        from = this.Wirtschaftsjahr.Endedatum;
                }
            }
            // A selection that cannot be traced back to a Bwa entry does nothing, and the overlay
            // stays open.
            if (bwa is null)
                return;

            try
            {
                switch (this.OverlayAreaVisible)
                {
                    case SolmeRexOverlayAreasManuell.TabellenBearbeiten:
                        // Opens the table master-data dialog modally for the chosen Bwa id. After
                        // it closes, the data and the full booking list are reloaded.
                        using (var win = new SolmeRexBuchhaltungTabelleWindow(this.Management, gliederungId: bwa.Id))
                        {
                            win.ShowInTaskbar = false;
                            win.ShowDialog(Window);
                            this.Refresh();
                            this.LoadBuchungsliste(optionalBuchungAusLoeser: null, isRemovedBuchung: false);
                        }
                        break;
                    case SolmeRexOverlayAreasManuell.TabellenBilden:
                        // The generation dialog also receives the start date worked out above. It
                        // is followed by the same reload.
                        using (var win = new SolmeRexBuchhaltungTabelleBildungWindow(this.Management, gliederungId: bwa.Id, from))
                        {
                            win.ShowInTaskbar = false;
                            win.ShowDialog(Window);
                            this.Refresh();
                            this.LoadBuchungsliste(optionalBuchungAusLoeser: null, isRemovedBuchung: false);
                        }
                        break;
                    default:
                        // Any other area shows a message whose callback also closes the overlay.
                        Window.MsgBox("Unbekannte Tabellenaktion !!!", (button) => this.OverlayAreaVisible = SolmeRexOverlayAreasManuell.None);
                        break;
                }
            }
            catch (Exception ex)
            {
                Window.MsgBox(ex);
            }
            finally
            {
                // The overlay is closed on every path, after a dialog, an unknown mode or an
                // error.
                this.OverlayAreaVisible = SolmeRexOverlayAreasManuell.None;
            }
        }
        /// <summary>
        /// Command: BuchunglisteActionEditCommand
        /// </summary>
        public ICommand BuchunglisteActionEditCommand { get; private set; }
        /// <summary>
        /// Command: BuchunglisteActionRemoveCommand
        /// </summary>
        public ICommand BuchunglisteActionRemoveCommand { get; private set; }
        /// <summary>
        /// Command: ShowManualMaskeCommand
        /// </summary>
        public ICommand ShowManualMaskeCommand { get; private set; }
        /// <summary>
        /// Command: ShowTabellenBearbeitenCommand
        /// </summary>
        public ICommand ShowTabellenBearbeitenCommand { get; private set; }
        /// <summary>
        /// Command: ShowTabellenBildenCommand
        /// </summary>
        public ICommand ShowTabellenBildenCommand { get; private set; }
        /// <summary>
        /// Command: TabellenBearbeitenBildenCancelClickedCommand
        /// </summary>
        public ICommand TabellenBearbeitenBildenCancelClickedCommand { get; private set; }
        /// <summary>
        /// Command: TabellenBearbeitenBildenAnzeigenClickedCommand
        /// </summary>
        public ICommand TabellenBearbeitenBildenAnzeigenClickedCommand { get; private set; }
        /// <summary>
        /// Command: FilterResetCommand
        /// </summary>
        public ICommand FilterResetCommand { get; private set; }

        /// <summary>
        /// Freigabe ressourcen
        /// </summary>
        /// <param name="disposing">bool</param>
        protected override void Dispose(bool disposing)
        {
            // Only managed cleanup: handlers are removed so this model no longer receives their
            // events.
            if (disposing)
            {
                if (this.Maske is not null) {
                    this.Maske.PropertyChanged -= this.Maske_PropertyChanged;
                    // Maske and FilterBuchungsliste are set to null. Handlers and background
                    // callbacks that check these for null then do nothing.
                    this.Maske = null;
                }
                if (FilterBuchungsliste is not null) {
                    this.FilterBuchungsliste.PropertyChanged -= this.FilterBuchungsliste_PropertyChanged;
                    this.FilterBuchungsliste = null!;
                }

                // Bwa is only unsubscribed, not released, since this model does not create it.
                if (Bwa is not null) {
                    this.Bwa.PropertyChanged -= this.Bwa_PropertyChanged;
                }
            }
            base.Dispose(disposing);
        }
    }
}
