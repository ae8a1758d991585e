/*
 * Lets the user split one main booking into partial bookings, then edit, correct and delete those
 * parts until the incoming amount is fully distributed. The constructor wraps
 * management.BuchungHaupt in a DisplayableHauptbuchung, and that object becomes the bindingSource
 * data source behind the read-only summary fields at the top. The lower edit area is driven by
 * controlsManagement against currentMaske, a fresh mask management that DisplayAufteilungsbuchung
 * creates for whichever partial booking is being edited. Key and focus events write field values
 * into currentMaske. Return on the last editable field, or the Kurzbuchung key, runs
 * EndEditTeilbuchung, which validates the entry, stores it through AddOrAssign and shows a new
 * pre-filled entry. The list below shows the stored parts: double-click loads one for correction,
 * deletion goes through the asset-link and split-group checks, and Weiter only closes once nothing
 * is left over.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Common;
using Vallalia.Rechnungswesen.KontoAuszugManager.Data;
using Vallalia.Rechnungswesen.Lib;
using Vallalia.Rechnungswesen.Steuerabgrenzungen;

namespace Vallalia.Rechnungswesen.Maske
{
    /// <summary>
    /// Form für das aufteilen von Buchungen in ihre Teilbuchungen.
    /// </summary>
    internal partial class BuchungAufteilungForm : PositionedForm, System.Windows.Interop.IWin32Window
    {
        /// <summary>
        /// The caller's mask management for the main booking: its BuchungHaupt is the booking being
        /// split and its Management supplies the shared services. Dispose sets it to null, and the
        /// main-booking handlers return early once it is null.
        /// </summary>
        private IBuchungMaskeBaseManagement management; // = null
        /// <summary>
        /// Manages the edit controls of the lower "Aufteilung" area and also fills the read-only
        /// description boxes next to the number fields.
        /// </summary>
        private readonly ControlsExtendedManagement controlsManagement;
        /// <summary>
        /// Manages the controls of the main-booking section. The constructor registers only the
        /// Belegdatum field here.
        /// </summary>
        private readonly BuchungMaskeControlsManagement controlsManagementEingangsbuchung;
        /// <summary>
        /// Mask management for the partial booking currently shown in the edit area. It is replaced
        /// on every DisplayAufteilungsbuchung call that gets past the split-group check, and stays
        /// null until the constructor shows the first empty entry.
        /// </summary>
        private IBuchungMaskeBaseManagement currentMaske; // = null
        /// <summary>
        /// Key set passed to every mask created for the edit area. The main-booking key handler
        /// also compares against its SprungVor key.
        /// </summary>
        private BuchungMaskeKeys maskeKeys;
        /// <summary>
        /// Id of a partial booking to open for correction when the form is shown. Zero or a
        /// negative value means none is opened.
        /// </summary>
        private readonly long onStartSelectTeilbuchungId; // = 0
        /// <summary>
        /// Becomes true once EndEditTeilbuchung has stored a partial booking. While it is false,
        /// both Abbrechen and closing the window set DialogResult.OK. Once it is true, only Weiter
        /// sets OK explicitly.
        /// </summary>
        private bool bChanged; // = false

        /// <summary>
        /// Binding model around the main booking. It keeps a bindable working copy of the partial
        /// bookings, exposes display strings and amounts for the summary textboxes, and raises
        /// PropertyChanged so that the bound controls refresh after every add, assign or remove.
        /// </summary>
        private sealed class DisplayableHauptbuchung : INotifyPropertyChanged
        {
            /// <summary>
            /// Working list that mirrors Eingangsbuchung.Teilbuchungen. It is cleared and refilled
            /// whenever Eingangsbuchung is set to a different object, and its ListChanged event
            /// drives the amount notifications.
            /// </summary>
            private readonly Vallalia.Common.BindingListView<BuchungBilanzTeil> aufteilungsbuchungen = new Vallalia.Common.BindingListView<BuchungBilanzTeil>();
            /// <summary>
            /// Read-only view over the same list object, so callers see every change but can only
            /// modify the list through AddOrAssign and Remove.
            /// </summary>
            private readonly ReadOnlyCollection<BuchungBilanzTeil> aufteilungsbuchungenAsReadOnly;
            private BuchungBilanz eingangsbuchung;
            private IBuchungMaskeBaseManagement management;
            /// <summary>
            /// Fields copied between the edit booking and a list entry. The form passes the keys of
            /// controlsManagement.EntryControls, so these are exactly the fields registered for the
            /// edit area.
            /// </summary>
            private readonly ReadOnlyCollection<BuchungMaskeControlFields> copyableFields;

            /// <summary>
            /// The ListChanged handler is attached before any item is added, so the first fill
            /// through the Eingangsbuchung setter already raises the Aufteilung, Restbetrag and
            /// Aufteilungsbuchungen notifications.
            /// </summary>
            private DisplayableHauptbuchung() : base()
            {
                aufteilungsbuchungen.ListChanged += aufteilungsbuchungen_ListChanged;
                aufteilungsbuchungenAsReadOnly = new ReadOnlyCollection<BuchungBilanzTeil>(aufteilungsbuchungen);
            }

            /// <summary>
            /// Eingangsbuchung is assigned first so that the working list is filled before anything
            /// else runs. The display strings are then computed from the parameter values.
            /// </summary>
            public DisplayableHauptbuchung(BuchungBilanz eingangsbuchung, IBuchungMaskeBaseManagement management, IEnumerable<BuchungMaskeControlFields> copyableFields) : this()
            {
                this.Eingangsbuchung = eingangsbuchung;
                this.management = management;
                this.copyableFields = copyableFields.ToList().AsReadOnly();
                this.EingangKontoNr = management.Management.GetDisplayKonto(eingangsbuchung.KontoId, false);
                this.EingangKontoBez = management.Management.GetDisplayKonto(eingangsbuchung.KontoId, true);
                // Formats the amount with two decimals and group separators in the current culture
                // and appends the side. For example 1234.5 on the Soll side becomes "1,234.50 S"
                // under an English culture.
                this.EingangBetrag = this.Eingangsbuchung.Betrag.ToString("N2") + (this.Eingangsbuchung.SollHaben == SollHabenKennzeichen.Soll ? " S" : " H");
            }

            /// <summary>
            /// Get-only and set once in the constructor, so this value and the two below do not
            /// follow later reassignments of Eingangsbuchung in AddOrAssign.
            /// </summary>
            public string EingangKontoNr { get; }

            public string EingangKontoBez { get; }

            public string EingangBetrag { get; }

            /// <summary>
            /// Reads BetragTeilbuchungen from the booking itself rather than summing the working
            /// list, so the value follows whatever the booking reports after recalculation.
            /// </summary>
            public decimal Aufteilung
            {
                get { return this.Eingangsbuchung.BetragTeilbuchungen; }
            }

            /// <summary>
            /// Example: an incoming amount of 100.00 with 60.00 already split gives 40.00.
            /// Splitting 130.00 gives -30.00. WeiterBn_Click only closes when this is exactly zero
            /// while partial bookings exist.
            /// </summary>
            public decimal Restbetrag
            {
                get { return this.Eingangsbuchung.Betrag - this.Aufteilung; }
            }

            public ReadOnlyCollection<BuchungMaskeControlFields> CopyableFields
            {
                get { return this.copyableFields; }
            }

            /// <summary>
            /// Setter rules: null throws, and assigning the same reference does nothing at all (no
            /// refill, no events). A different object causes the list to be cleared and refilled
            /// from its Teilbuchungen, followed by the change notifications.
            /// </summary>
            public BuchungBilanz Eingangsbuchung
            {
                get
                {
                    return this.eingangsbuchung;
                }
                set
                {
                    if (value == null)
                        throw new ArgumentNullException(nameof(value));
                    if (this.eingangsbuchung != value)
                    {
                        this.eingangsbuchung = value;
                        this.aufteilungsbuchungen.Clear();
                        this.aufteilungsbuchungen.AddRange(this.eingangsbuchung.Teilbuchungen);
                        this.OnPropertyChanged(nameof(this.Eingangsbuchung));
                        this.RaisePropertChangedBetraege();
                    }
                }
            }

            public ReadOnlyCollection<BuchungBilanzTeil> Aufteilungsbuchungen
            {
                get { return this.aufteilungsbuchungenAsReadOnly; }
            }

            /// <summary>
            /// Builds a new unsaved partial booking for the edit area, pre-filled from the last
            /// stored entry (lastInView) or, for the very first entry, from the main booking. It
            /// then applies the mask settings that blank out fields.
            /// </summary>
            public BuchungsaufteilungTeilbuchung Create(BuchungsaufteilungTeilbuchung lastInView, BuchungMaskeSettings maskeSettings)
            {
                string belegnummer = string.Empty, zusatztext = string.Empty;
                long kostenstelleId = 0, kostentraegerId = 0;
                // The main booking's Belegnummer, cost ids and text are inherited only when
                // neither the working list nor the booking holds any partial booking yet. Later
                // entries start with empty or zero values unless lastInView supplies them.
                if (this.aufteilungsbuchungen.Count == 0 && this.Eingangsbuchung.Teilbuchungen.Count == 0)
                {
                    belegnummer = this.Eingangsbuchung.Belegnummer;
                    kostenstelleId = this.Eingangsbuchung.KostenstelleId;
                    kostentraegerId = this.Eingangsbuchung.KostentraegerId;
                    zusatztext = this.Eingangsbuchung.Zusatztext;
                }
                // The delegate lets the new entry see the OPOS items already used by its sibling
                // entries in this split.
                var buchung = new BuchungsaufteilungTeilbuchung(this.Eingangsbuchung) { GetPayedOposForKonto = this.GetPayedOposForKonto };
                // A null lastInView is the reset case used after deletes, cancels and the first
                // display. The Gegenkonto then always starts at 0.
                buchung.GKontoId = lastInView?.GKontoId ?? 0;
                buchung.KostenstelleId = lastInView?.KostenstelleId ?? kostenstelleId;
                buchung.KostentraegerId = lastInView?.KostentraegerId ?? kostentraegerId;
                buchung.Belegnummer = lastInView?.Belegnummer ?? belegnummer;
                buchung.Belegnummer2 = lastInView?.Belegnummer2 ?? string.Empty;
                buchung.Zusatztext = lastInView?.Zusatztext ?? zusatztext;
                // The suggestion takes the absolute remainder, so it is never negative; with an
                // incoming amount of 100.00 and 60.00 already split, the new entry proposes 40.00
                // on the incoming booking's debit/credit side; a negative remainder is proposed on
                // the opposite side.
                buchung.Betrag = Math.Abs(this.Restbetrag);
                // Example: on a Haben main booking of 100.00 with 130.00 already split, Restbetrag
                // is -30.00, so the proposal is 30.00 on the Soll side.
                buchung.SollHaben = this.Restbetrag < decimal.Zero
                    ? (this.Eingangsbuchung.SollHaben == SollHabenKennzeichen.Soll ? SollHabenKennzeichen.Haben : SollHabenKennzeichen.Soll)
                    : this.Eingangsbuchung.SollHaben;
                // The tax key is never carried over, so every new entry starts without one.
                buchung.SteuerschluesselId = 0;
                var result = buchung;
                // All reset paths call Create(null, null), so these removal settings only apply to
                // the entry proposed after EndEditTeilbuchung stores one.
                if (maskeSettings != null)
                {
                    // The settings are looked up separately for invoice splits (type Rechnung) and
                    // for all other types.
                    var isRechnungsaufteilung = result.Typ == BuchungBilanzTypen.Rechnung;
                    if (maskeSettings.GetRemoveBeleg2(isRechnungsaufteilung))
                    {
                        result.Belegnummer2 = string.Empty;
                    }
                    if (maskeSettings.GetRemoveKostenstelle(isRechnungsaufteilung))
                    {
                        // The Kostenstelle setting clears both the Kostenstelle and the
                        // Kostentraeger id.
                        result.KostenstelleId = result.KostentraegerId = 0L;
                    }
                    if (maskeSettings.GetRemoveText(isRechnungsaufteilung))
                    {
                        result.Zusatztext = string.Empty;
                    }
                }
                // For an account statement booking (BuchungBilanzModel) the main booking's
                // Zusatztext always wins. This overrides both lastInView and the remove-text
                // setting.
                if (this.Eingangsbuchung is Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel auszugEingang)
                {
                    result.Zusatztext = this.Eingangsbuchung.Zusatztext;
                }
                return result;
            }

            /// <summary>
            /// Lazy iterator that is evaluated when it is enumerated, so it reflects the list at
            /// that moment. It yields one pair per OPOS item of each entry whose GKontoId equals
            /// kontoId. The first element is the entry's Nummer, or its 1-based list position when
            /// Nummer is 0: an unsaved third entry reports 3.
            /// </summary>
            public IEnumerable<ValueTuple<long, BuchungZusatzinfoOpos>> GetPayedOposForKonto(long kontoId)
            {
                for (int i = 0; i < this.aufteilungsbuchungen.Count; i++)
                {
                    var bbt = this.aufteilungsbuchungen[i];
                    if (bbt.GKontoId == kontoId && bbt.ZusatzInfo.OposList.Any())
                    {
                        foreach (var opos in bbt.ZusatzInfo.OposList)
                        {
                            if (bbt.Nummer == 0)
                            {
                                yield return new ValueTuple<long, BuchungZusatzinfoOpos>(i+1, opos);
                            }
                            else
                            {
                                yield return new ValueTuple<long, BuchungZusatzinfoOpos>(bbt.Nummer, opos);
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Stores an edited booking. If its TemporaryGuid is not in the working list, a new
            /// partial booking is created from the main booking and added; otherwise the existing
            /// entry is overwritten. The copyable fields are then copied, the main mask
            /// recalculates, and the main booking is reassigned from management.BuchungHaupt.
            /// </summary>
            public void AddOrAssign(BuchungsaufteilungTeilbuchung buchung)
            {
                if (buchung == null)
                    throw new ArgumentNullException(nameof(buchung));
                BuchungBilanzTeil result;
                var i = this.FindIndex(buchung.TemporaryGuid);
                if (i < 0)
                {
                    result = this.Eingangsbuchung.CreateTeilbuchung();
                    this.aufteilungsbuchungen.Add(result);
                }
                else
                {
                    result = this.aufteilungsbuchungen[i];
                }
                Copy(this.management.Management, buchung, result, this.CopyableFields);
                this.management.CheckBerechnung();
                // If BuchungHaupt is still the same object, the setter does nothing, which is why
                // the amount notifications are raised explicitly afterwards.
                this.Eingangsbuchung = this.management.BuchungHaupt;
                this.RaisePropertChangedBetraege();
            }

            /// <summary>
            /// Removes the entry from the main booking's Teilbuchungen when a booking with that
            /// guid is found there, and always from the working list. It returns false and changes
            /// nothing when the guid is not in the working list.
            /// </summary>
            public bool Remove(Guid temporaryGuid)
            {
                var i = this.FindIndex(temporaryGuid);
                if (i > -1)
                {
                    var buchung = this.Eingangsbuchung.Teilbuchungen.FirstOrDefault(x => x.TemporaryGuid == temporaryGuid);
                    if (buchung != null)
                    {
                        this.Eingangsbuchung.RemoveTeilbuchung(buchung);
                    }
                    this.aufteilungsbuchungen.RemoveAt(i);
                    this.RaisePropertChangedBetraege();
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Returns -1 when the guid is not in the working list. The form uses this to tell a
            /// new entry from a correction of a stored one.
            /// </summary>
            public int FindIndex(Guid temporaryGuid)
            {
                return this.aufteilungsbuchungen.FindIndex(x => x.TemporaryGuid == temporaryGuid);
            }

            public event PropertyChangedEventHandler PropertyChanged;

            /// <summary>
            /// Every add, remove or reset of the working list may change the split sum, so all
            /// three dependent properties are announced.
            /// </summary>
            private void aufteilungsbuchungen_ListChanged(object sender, ListChangedEventArgs e)
            {
                this.OnPropertyChanged(nameof(this.Aufteilung));
                this.OnPropertyChanged(nameof(this.Restbetrag));
                this.OnPropertyChanged(nameof(this.Aufteilungsbuchungen));
            }

            /// <summary>
            /// Used where the amounts can change without a list change, for example after a
            /// recalculation or after a same-reference reassignment.
            /// </summary>
            private void RaisePropertChangedBetraege()
            {
                this.OnPropertyChanged(nameof(this.Restbetrag));
                this.OnPropertyChanged(nameof(this.Aufteilung));
            }

            private void OnPropertyChanged(string propertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// CreateBindings runs before Aufteilung is assigned, so the bindings are first attached to
        /// the type placeholder and then pick up the real object. The main-booking and edit
        /// controls must be fully registered before their Initialize calls.
        /// </summary>
        public BuchungAufteilungForm(IBuchungMaskeBaseManagement management, long selectTeilbuchungId)
        {
            this.InitializeComponent();
            this.CreateBindings();
            // Overrides the designer font with the system message-box font after the controls
            // exist.
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // Escape now triggers AbbrBn_Click, which applies the bChanged rule for the dialog
            // result.
            this.CancelButton = this.abbrBn;
            this.management = management;
            this.onStartSelectTeilbuchungId = selectTeilbuchungId;
            this.maskeKeys = new BuchungMaskeKeys();

            // eingangsbuchung
            this.controlsManagementEingangsbuchung = new BuchungMaskeControlsManagement();
            this.controlsManagementEingangsbuchung.EntryMouseDownFirst += controlsManagementEingangsbuchung_EntryMouseDownFirst;
            this.controlsManagementEingangsbuchung.EntryKeyPress += controlsManagementEingangsbuchung_EntryKeyPress;
            this.controlsManagementEingangsbuchung.EntryKeyUp += controlsManagementEingangsbuchung_EntryKeyUp;
            this.controlsManagementEingangsbuchung.EntryKeyDown += controlsManagementEingangsbuchung_EntryKeyDown;
            this.controlsManagementEingangsbuchung.EntryLeave += controlsManagementEingangsbuchung_EntryLeave;
            this.controlsManagementEingangsbuchung.EntryEnter += controlsManagementEingangsbuchung_EntryEnter;
            this.controlsManagementEingangsbuchung.AddEntry(BuchungMaskeControlFields.Belegdatum, this.eingangBelegdatumTxt, this.eingangBelegDatumLb);
            this.controlsManagementEingangsbuchung.Initialize();
            // The main booking's document date cannot be edited when the main booking is an
            // account statement booking.
            this.eingangBelegdatumTxt.ReadOnly = management.Buchung is BuchungBilanzModel;

            // aufteilung
            this.controlsManagement = new ControlsExtendedManagement();
            this.controlsManagement.EntryEnter += this.controlsManagement_EntryEnter;
            this.controlsManagement.EntryLeave += this.controlsManagement_EntryLeave;
            this.controlsManagement.EntryKeyDown += this.controlsManagement_EntryKeyDown;
            this.controlsManagement.EntryKeyUp += this.controlsManagement_EntryKeyUp;
            this.controlsManagement.EntryKeyPress += this.controlsManagement_EntryKeyPress;
            this.controlsManagement.EntryMouseDownFirst += this.controlsManagement_EntryMouseDownFirst;
            // Registers the edit fields. EntryControls.Keys later becomes the copyable field list
            // of DisplayableHauptbuchung, so a field left out here is also not copied between the
            // edit area and the list.
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Betrag, this.aufteilungBetragTxt, this.aufteilungBetragLb);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Steuerschluessel, this.aufteilungStSNrTxt, this.aufteilungStSLb);
            // Description boxes go into a separate dictionary. Initialize adds them to
            // CustomControls only on its first run, so they must be registered before the
            // Initialize call below.
            this.controlsManagement.EntryControlsExtendedCaptions.Add(BuchungMaskeControlFields.Steuerschluessel, this.aufteilungStSBezTxt);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.GKonto, this.aufteilungGegenkontoNrTxt, this.aufteilungGegenkontoLb);
            this.controlsManagement.EntryControlsExtendedCaptions.Add(BuchungMaskeControlFields.GKonto, this.aufteilungGegenkontoBezTxt);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Belegnummer, this.aufteilungBelegNr1Txt, this.aufteilungBelegNr1Lb);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Belegnummer2, this.aufteilungBelegNr2Txt, this.aufteilungBelegNr2Lb);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Kostenstelle, this.aufteilungKostenstelleNrTxt, this.aufteilungKostenstelleLb);
            this.controlsManagement.EntryControlsExtendedCaptions.Add(BuchungMaskeControlFields.Kostenstelle, this.aufteilungKostenstelleBezTxt);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Kostentraeger, this.aufteilungKostentraegerNrTxt, this.aufteilungKostentraegerLb);
            this.controlsManagement.EntryControlsExtendedCaptions.Add(BuchungMaskeControlFields.Kostentraeger, this.aufteilungKostentraegerBezTxt);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Menge, this.aufteilungMengeTxt, this.aufteilungMengeLb);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Faelligdatum, this.aufteilungFaelligkeitsdatumTxt, this.aufteilungFaelligkeitsdatumLb);
            this.controlsManagement.AddEntry(BuchungMaskeControlFields.Zusatztext, this.aufteilungTextTxt, this.aufteilungTextLb);
            this.controlsManagement.Initialize();

            // Liste
            this.buchungenListControl.Init(management.Management);

            // aufteilungsbuchungen mit bindingsource
            this.Aufteilung = new DisplayableHauptbuchung(management.BuchungHaupt, management, this.controlsManagement.EntryControls.Keys);
            // The first display creates currentMaske. Until then every handler that checks
            // CurrentMaske returns early, and OnShown relies on it already being set.
            this.DisplayAufteilungsbuchung(this.Aufteilung.Create(null, null));
            this.DisplayAufteilungsbuchungList();

            // Fills the main booking's Belegdatum control from the caller's booking.
            this.controlsManagementEingangsbuchung.ReadValues(management);

            // Evaluated once here. DelAllBn_Click checks the condition again when the button is
            // clicked.
            this.delAllBn.Enabled = this.CanRemoveAllTeilbuchungen;

        }

        private IBuchungMaskeBaseManagement CurrentMaske
        {
            get { return this.currentMaske; }
        }

        /// <summary>
        /// True only for a main booking that has not been saved yet (Id 0). A null model or a null
        /// main booking gives false, because null?.Id compares as not equal to 0.
        /// </summary>
        private bool CanRemoveAllTeilbuchungen
        {
            get
            {
                var result = false;
                if (this.Aufteilung != null)
                {
                    var hauptbuchung = this.Aufteilung.Eingangsbuchung;
                    if (hauptbuchung?.Id == 0)
                    {
                        result = true;
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// The model is stored only as the bindingSource data source. Assigning null puts the type
        /// back, so the bound controls keep a schema to bind against; Dispose relies on this.
        /// </summary>
        private DisplayableHauptbuchung Aufteilung
        {
            get { return this.bindingSource.DataSource as DisplayableHauptbuchung; }
            set { this.bindingSource.DataSource = (object)value ?? typeof(DisplayableHauptbuchung); }
        }

        /// <summary>
        /// Aufteilung and Restbetrag are bound with formatting enabled and the "N2" format, so 1500
        /// shows as "1,500.00" under an English culture. The three string properties are bound
        /// unformatted. BeginInit and EndInit batch the binding setup.
        /// </summary>
        private void CreateBindings()
        {
            ((ISupportInitialize)this.bindingSource).BeginInit();
            this.eingangKontoNrTxt.DataBindings.Add("Text", this.bindingSource, nameof(DisplayableHauptbuchung.EingangKontoNr), false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.eingangKontoBezTxt.DataBindings.Add("Text", this.bindingSource, nameof(DisplayableHauptbuchung.EingangKontoBez), false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.eingangBetragTxt.DataBindings.Add("Text", this.bindingSource, nameof(DisplayableHauptbuchung.EingangBetrag), false, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged);
            this.eingangAufteilungTxt.DataBindings.Add("Text", this.bindingSource, nameof(DisplayableHauptbuchung.Aufteilung), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, 0, "N2");
            this.eingangRestbetragTxt.DataBindings.Add("Text", this.bindingSource, nameof(DisplayableHauptbuchung.Restbetrag), true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged, 0, "N2");
            ((ISupportInitialize)this.bindingSource).EndInit();
        }

        /// <summary>
        /// Called from Dispose so that the textboxes drop their references to the binding source.
        /// </summary>
        private void RemoveBindings()
        {
            this.eingangKontoNrTxt.DataBindings.Clear();
            this.eingangKontoBezTxt.DataBindings.Clear();
            this.eingangBetragTxt.DataBindings.Clear();
            this.eingangAufteilungTxt.DataBindings.Clear();
            this.eingangRestbetragTxt.DataBindings.Clear();
        }

        /// <summary>
        /// Applies the rules that need the finished form: field lengths, cost field edit states,
        /// Menge and date edit states, and the required-field marker. It then either opens the
        /// requested partial booking for correction or puts focus on the main booking's date.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            var hasKostenstellen = this.management.Management.Wirtschaftsjahr?.Kostenstellen == true;
            var hasKostentraeger = this.management.Management.Wirtschaftsjahr?.Kostentraeger == true;
            // Field maximum lengths depend on IsFibuMaskeAktiv.
            this.controlsManagement.AdjustMaxLength(this.management.Management.IsFibuMaskeAktiv);
            this.controlsManagement.SetReadOnly(BuchungMaskeControlFields.Kostenstelle, !hasKostenstellen);
            // Kostentraeger needs both flags on the fiscal year. With Kostenstellen on and
            // Kostentraeger off, the Kostenstelle field is editable and the Kostentraeger field is
            // read-only.
            this.controlsManagement.SetReadOnly(BuchungMaskeControlFields.Kostentraeger, !hasKostenstellen || !hasKostentraeger);
            this.CheckReadOnlyMengeOrLeistRechDatum();
            this.AdjustMaskeSettings();
            // The form is repainted before EditSelected may show message boxes.
            this.Refresh();
            var eingangFocused = true;
            if (this.onStartSelectTeilbuchungId > 0)
            {
                this.buchungenListControl.GoToBuchung(this.onStartSelectTeilbuchungId);
                // GoToBuchung may not select the requested booking, so the selected id is compared
                // before editing. Without a match, the new empty entry stays in the edit area.
                if (this.buchungenListControl.SelectedTeilbuchung?.Id == this.onStartSelectTeilbuchungId)
                {
                    this.EditSelected(true);
                    eingangFocused = false;
                }
            }
            if (eingangFocused)
                this.eingangBelegdatumTxt.Focus();
        }

        /// <summary>
        /// Prefixes the Zusatztext label with "* " when the remove-text setting for this booking
        /// type is off, and strips the prefix when it is on. The StartsWith checks make repeated
        /// calls idempotent.
        /// </summary>
        private void AdjustMaskeSettings()
        {
            if (this.management?.Management?.MaskeSettings == null)
                return;
            // The Rechnung check selects the invoice variant of the settings. A missing model or
            // main booking counts as non-invoice.
            var isRG = this.Aufteilung?.Eingangsbuchung?.Typ == BuchungBilanzTypen.Rechnung;
            const string stern = "* ";
            foreach (var kvp in new KeyValuePair<Label, bool>[] {
                new KeyValuePair<Label, bool>(this.controlsManagement.GetLabel(BuchungMaskeControlFields.Zusatztext), !management.Management.MaskeSettings.GetRemoveText(isRG))
            })
            {
                var label = kvp.Key;
                if (label != null)
                {
                    if (kvp.Value && !label.Text.StartsWith(stern))
                        label.Text = $"{stern}{label.Text}";
                    else if (!kvp.Value && label.Text.StartsWith(stern))
                        label.Text = label.Text.Substring(stern.Length);
                }
            }
        }

        /// <summary>
        /// Decides from the booking in the edit area whether Menge and the AbgrStart and AbgrEnde
        /// dates can be edited. It runs on show, after every display and after leaving an account
        /// field.
        /// </summary>
        private void CheckReadOnlyMengeOrLeistRechDatum()
        {
            var isKontoauszug = this.CurrentMaske.Buchung is Vallalia.Rechnungswesen.KontoAuszugManager.Data.BuchungBilanzModel;
            var isRechnungsabgrenzung = this.CurrentMaske.Buchung is RechnungsabgrenzungBilanz;
            var isDauerbuchung = this.CurrentMaske.Buchung is DauerbuchungBilanz;
            var isRechnung = false;
            // Invoice dates are only considered for ordinary bookings (not accrual, recurring or
            // account statement bookings) of type Rechnung while IsFibuMaskeAktiv. Even then,
            // AbgrUtils must report the fiscal year as writable.
            if (!(isRechnungsabgrenzung || isDauerbuchung || isKontoauszug) && this.management.Management.IsFibuMaskeAktiv &&
                this.CurrentMaske.BuchungInterface?.Typ == BuchungBilanzTypen.Rechnung)
            {
                isRechnung = AbgrUtils.IsWritableWirtschaftsjahr(this.management.Management.Wirtschaftsjahr, DateTime.MinValue, out _);
            }

            // Starting point: Menge is read-only for accrual bookings and for fiscal years without
            // Kostenstellen.
            var menge_readOnly = isRechnungsabgrenzung || this.management.Management.Wirtschaftsjahr?.Kostenstellen != true;
            var leist_rechn_datum_readOnly = !isRechnung;
            // The accounts are only loaded when at least one of the two fields is still editable
            // after the first checks.
            if (!menge_readOnly || !leist_rechn_datum_readOnly)
            {
                if (this.CurrentMaske.BuchungInterface != null)
                {
                    // Collects the distinct non-zero account ids. For example Konto 4711 with
                    // GKonto 0 gives [4711], and 4711 with 4711 also gives [4711].
                    var konten = new[] { this.CurrentMaske.BuchungInterface.KontoId, this.CurrentMaske.BuchungInterface.GKontoId }.Where(x =>x!=0).Distinct().ToList();
                    if (konten.Count == 0)
                    {
                        // Without any account, neither Menge nor the dates can be edited.
                        menge_readOnly = leist_rechn_datum_readOnly = true;
                    }
                    else
                    {
                        // Menge und Leistungsdatum überschreibbar
                        var loadedKonten = this.management.Management.CheckLoadKonten(konten, false);
                        // A booking that already carries a quantity keeps Menge editable.
                        // Otherwise Menge is read-only if it was read-only from the start or if
                        // none of the loaded accounts allows a quantity.
                        menge_readOnly = this.CurrentMaske.Buchung.Menge == decimal.Zero && (menge_readOnly || loadedKonten.Values.All(x => !x.Menge));
                        // The dates stay editable if either date is already set or if AbgrUtils
                        // reports one of the loaded accounts as writable.
                        leist_rechn_datum_readOnly = this.CurrentMaske.BuchungInterface.Leistungsdatum == DateTime.MinValue && this.CurrentMaske.BuchungInterface.Rechnungseingang == DateTime.MinValue && !AbgrUtils.IsWritableKonten(loadedKonten.Values.ToArray(), out _);
                    }
                }
            }

            // check Steuerabgrenzung
            var showSteuerAbgrenzung = this.CurrentMaske?.Buchung?.Typ == BuchungBilanzTypen.Rechnung && this.CurrentMaske?.Buchung?.IsDauerbuchungOrRechnungsabgrenzung() == false &&
                                     this.CurrentMaske?.Management?.Mandant?.LeistungsdatumAktiv == true ||
                                     this.CurrentMaske?.BuchungInterface != null && (this.CurrentMaske.BuchungInterface.Leistungsdatum != DateTime.MinValue ||
                                     this.CurrentMaske.BuchungInterface.Rechnungseingang != DateTime.MinValue);
            // SetReadOnly
            this.controlsManagement.SetReadOnly(BuchungMaskeControlFields.Menge, menge_readOnly);
            // The && parts of showSteuerAbgrenzung bind tighter than ||. The date fields are
            // therefore shown either for a non-recurring, non-accrual invoice when the client has
            // Leistungsdatum active, or whenever one of the two dates is already set. Hidden date
            // fields are also made read-only.
            this.controlsManagement.SetReadOnly(BuchungMaskeControlFields.AbgrStart, leist_rechn_datum_readOnly || showSteuerAbgrenzung == false);
            this.controlsManagement.SetReadOnly(BuchungMaskeControlFields.AbgrEnde, leist_rechn_datum_readOnly || showSteuerAbgrenzung == false);
            // The ControlsExtendedManagement override also hides or shows the matching description
            // box.
            this.controlsManagement.SetVisible(BuchungMaskeControlFields.AbgrStart, showSteuerAbgrenzung);
            this.controlsManagement.SetVisible(BuchungMaskeControlFields.AbgrEnde, showSteuerAbgrenzung);
        }

        /// <summary>
        /// Löst das Ereignis <see cref="Form.Closing"/> aus.
        /// </summary>
        /// <param name="e">Ein <see cref="CancelEventArgs"/>, das die Ereignisdaten enthält.</param>
        protected override void OnClosing(CancelEventArgs e)
        {
            // The base implementation runs first, and only a close that nobody cancelled is
            // checked further.
            base.OnClosing(e);
            if (!e.Cancel)
            {
                // A guid found in the list means a stored entry is open for correction, so the
                // user is asked before those edits are lost. A new, unsaved entry is discarded
                // without a prompt.
                if (this.CurrentMaske?.BuchungInterface != null && this.Aufteilung.FindIndex(this.CurrentMaske.BuchungInterface.TemporaryGuid) > -1)
                {
                    if (MessageBox.Show(this, "Es ist gerade eine Teilbuchung in der Korrekturbearbeitung, Buchungsaufteilung dennoch schließen?", "Buchungsaufteilung schließen?",
                                         MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    {
                        e.Cancel = true;
                    }
                }
            }
            if (!e.Cancel)
            {
                // Closes the account info display opened during editing.
                BuchungUtils.ShowOrCloseKonteninfos(this, null, true, null);
                if (!this.bChanged)
                {
                    this.DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// Definiert den <see cref="ErrorProvider"/> eines Controls für den Entry der Maske mit dem angegebenen Text in den aufteilungsBuchung.
        /// </summary>
        /// <param name="entry">Die <see cref="BuchungMaskeControlFields"/>, bei dem die <see cref="ErrorProvider"/> gesetzt werden soll.</param>
        /// <param name="errorText">Der Text der bei <see cref="ErrorProvider"/> gesetzt werden soll.</param>
        public void SetError(BuchungMaskeControlFields entry, string errorText)
        {
            // Only fields registered in the edit area can carry an error. Any other entry is
            // silently ignored. The icon is placed to the left of the control.
            Control ctrl;
            if (this.controlsManagement.EntryControls.TryGetValue(entry, out ctrl))
            {
                this.errorProvider.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
                this.errorProvider.SetError(ctrl, errorText);
            }
        }

        /// <summary>
        /// Returns true when the entry is stored (Id != 0), is in the list and belongs to a split
        /// group according to Management.IsSplittVerbund; the caller must then not edit or remove
        /// it on its own. For the group's main entry the user is offered to delete the whole group.
        /// For a generated entry the user is only informed. The return is true whatever the user
        /// answers.
        /// </summary>
        private bool IsSplittVerbund(Guid temporaryGuid, bool removing)
        {
            var index = this.Aufteilung.FindIndex(temporaryGuid);
            var buchung = index < 0 ? null : this.Aufteilung.Aufteilungsbuchungen[index];
            // Gehört diese Buchung zu einem Buchungssatz, der durch eine Splittung erzeugt wurde?
            if (buchung != null && buchung.Id != 0 &&
                this.management.Management.IsSplittVerbund(buchung.MandantId, buchung.WirtschaftsjahrId, buchung.Typ, buchung.BetragTyp, new[] { buchung.Id }).TryGetValue(buchung.Id, out var splittInfos))
            {
                var hauptbuchungId = splittInfos.Key; // die Hauptbuchung erhält die AnlagenId und die BelNr vom Eingang
                var splittbuchungIds = splittInfos.Value; // Splittungen folgen der Hauptbuchung
                // is it the main buchung or is it a splitted buchung
                if (buchung.Id == hauptbuchungId)
                {
                    // it is the main buchung! warn that all belonging splitted buchungen are getting removed
                    var result = DialogResult.None;
                    if (removing)
                    {
                        result = MessageBox.Show(this, "Durch diese Buchung wurden " + splittbuchungIds.Count + 
                                                       " Buchungen erzeugt!\r\n\r\nDiese und die erzeugten Buchungen können nur zusammen gelöscht werden.\r\nSollen diese Buchungen gelöscht werden?", "Korrektur/Löschen Buchung",
                                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    else
                    {
                        result = MessageBox.Show(this, "Buchung " + buchung.Nummer + " kann nicht korrigiert werden!\r\nDurch diese Buchung wurden " + splittbuchungIds.Count + 
                                                       " Buchungen erzeugt!\r\n\r\nDiese und die erzeugten Buchungen können nur gelöscht werden.\r\nSollen diese Buchungen gelöscht werden?", "Korrektur/Löschen Buchung",
                                                 MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }
                    // The main id is added to the returned collection of generated ids. ToList
                    // takes a snapshot because Remove changes the list being filtered.
                    if (result == DialogResult.Yes)
                    {
                        // den Hauptsatz zum löschen mit angeben ...
                        splittbuchungIds.Add(hauptbuchungId);
                        // alle die zum Split gehören rauslöschen
                        foreach (var z in this.Aufteilung.Aufteilungsbuchungen.Where(x => splittbuchungIds.Contains(x.Id)).ToList())
                        {
                            this.Aufteilung.Remove(z.TemporaryGuid);
                        }
                        // The list is redrawn here. The caller resets the edit area itself.
                        this.DisplayAufteilungsbuchungList();
                    }
                }
                else
                {
                    // The group's main entry is looked up only to show its Nummer in the message.
                    var buchunghauptsatz = this.Aufteilung.Aufteilungsbuchungen.FirstOrDefault(x => x.Id == hauptbuchungId);
                    if (removing)
                    {
                        MessageBox.Show(this, "Buchung " + buchung.Nummer + " kann nicht gelöscht werden!\r\nDiese Buchung wurde durch die Buchung " + buchunghauptsatz.Nummer + " erzeugt!", "Löschen Buchung",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(this, "Buchung " + buchung.Nummer + " kann nicht korrigiert werden!\r\nDiese Buchung wurde durch die Buchung " + buchunghauptsatz.Nummer + " erzeugt!", "Korrektur Buchung",
                            MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads a booking into the edit area. An entry of a split group never reaches the edit
        /// area: it is swapped for a fresh Create(null, null) entry, which has Id 0, so the
        /// recursion stops after one level.
        /// </summary>
        private void DisplayAufteilungsbuchung(BuchungsaufteilungTeilbuchung buchung)
        {
            if (buchung == null)
                throw new ArgumentNullException(nameof(buchung));
            if (this.IsSplittVerbund(buchung.TemporaryGuid, false))
            {
                // reset
                this.DisplayAufteilungsbuchung(this.Aufteilung.Create(null, null));
                CheckReadOnlyMengeOrLeistRechDatum();
                return;
            }
            // A new mask management is created for each displayed booking, with this form as owner
            // and the form's key set.
            this.currentMaske = this.management.Management.CreateMaskeManagement(this, this.maskeKeys, buchung);
            this.controlsManagement.ReadValues(this.CurrentMaske);
            // The override focuses Betrag whenever that field exists.
            this.controlsManagement.FocusFirstNonReadonly(this.CurrentMaske);
            CheckReadOnlyMengeOrLeistRechDatum();
            // The title shows "Korrektur" in red when the guid is already in the list, meaning a
            // stored entry is being corrected. A new entry shows "Aufteilung" in black.
            if (this.Aufteilung.FindIndex(buchung.TemporaryGuid) > -1)
            {
                this.aufteilungTitleLb.Text = "Korrektur";
                this.aufteilungTitleLb.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                this.aufteilungTitleLb.Text = "Aufteilung";
                this.aufteilungTitleLb.ForeColor = System.Drawing.Color.Black;
            }
        }

        /// <summary>
        /// Zeigt die Aufteilungsbuchungen in der Buchungsliste an.
        /// </summary>
        private void DisplayAufteilungsbuchungList()
        {
            // The list shows the main booking's tree. The control then hides the main row itself.
            this.buchungenListControl.Display(this.Aufteilung.Eingangsbuchung.Typ, this.Aufteilung);
        }

        /// <summary>
        /// Behandelt das <see cref="Control.Click"/> Ereignis des <see cref="weiterBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void WeiterBn_Click(object sender, EventArgs e)
        {
            // A saved main booking (Id > 0) must keep at least one partial booking. A new main
            // booking without any partial booking passes both checks and closes with OK.
            if (this.Aufteilung.Eingangsbuchung.Id > 0 && this.Aufteilung.Eingangsbuchung.Teilbuchungen.Count == 0)
            {
                MessageBox.Show(this, "Sie haben alle Teilbuchungen der Eingangsbuchung entfernt.\r\nDies ist bei Buchungen mit Teilbuchungen nicht zulässig.",
                    "Keine Teilbuchungen angegeben.", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Example: 100.00 split into 60.00 and 30.00 leaves 10.00, and the form refuses to
            // close.
            if (this.Aufteilung.Eingangsbuchung.Teilbuchungen.Count > 0 && this.Aufteilung.Restbetrag != decimal.Zero)
            {
                MessageBox.Show(this, "Sie haben den Eingangsbetrag nicht vollständig verteilt.",
                    "Eingangsbetrag nicht vollständig verteilt", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            // Belegnummer der Eingangsbuchung soll die bel aller Teilbuchungen sein
            if(this.Aufteilung.Eingangsbuchung.Teilbuchungen.Count>0)
            {
                // alle Teilbuchungen haben die selbe Belegnr
                var bel = this.Aufteilung.Eingangsbuchung.Teilbuchungen[0].Belegnummer;
                // If every partial booking has the same non-empty document number, for example
                // "R-17", the main booking takes it. Any mismatch or an empty first number clears
                // the main booking's number.
                if(!string.IsNullOrEmpty(bel) && this.Aufteilung.Eingangsbuchung.Teilbuchungen.All(x=>x.Belegnummer == bel))
                {
                    this.Aufteilung.Eingangsbuchung.Belegnummer = bel;
                }
                else
                {
                    // frm 21968: wenn alle teilbuchungen leer, oder zumindest eine nicht leer ist, dann die bel setzen (LEER wird sonst wieder mit bel gefüllt)
                    if (string.IsNullOrEmpty(bel) || !this.Aufteilung.Eingangsbuchung.Teilbuchungen.All(x => x.Belegnummer == bel))
                        this.Aufteilung.Eingangsbuchung.Belegnummer = string.Empty;
                }
            }

            // Closing still passes through OnClosing, which may ask about a correction that is
            // still open.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Behandelt das <see cref="Control.Click"/> Ereignis des <see cref="abbrBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AbbrBn_Click(object sender, EventArgs e)
        {
            // Without stored changes, cancelling also reports OK. After changes the result is left
            // as it is.
            if (!this.bChanged)
            {
                this.DialogResult = DialogResult.OK;
            }
            this.Close();
        }

        /// <summary>
        /// Behandelt das <see cref="DelAllBn_Click"/> Ereignis des <see cref="delAllBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void DelAllBn_Click(object sender, EventArgs e)
        {
            // Only a main booking that has not been saved yet may lose all its parts.
            if (!this.CanRemoveAllTeilbuchungen)
            {
                MessageBox.Show(this, "Entfernen aller Teilbuchungen geht nur für neue Hauptbuchungen.", this.Text,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Runs backwards because every successful removal shrinks Teilbuchungen. Entries
            // refused by the asset-link or split-group checks stay in place, each with its own
            // message.
            for (int i = this.Aufteilung.Eingangsbuchung.Teilbuchungen.Count - 1; i >= 0; i--)
            {
                this.RemoveBuchung(this.Aufteilung.Eingangsbuchung.Teilbuchungen[i]);
            }
        }

        /// <summary>
        /// Behandelt das <see cref="AufteilungGegenkontoBn_Click"/> Ereignis des <see cref="aufteilungGegenkontoBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AufteilungGegenkontoBn_Click(object sender, EventArgs e)
        {
            // The button opens the account number selection. ShowDialogGKonto may still switch to
            // the description search for non-numeric input.
            this.ShowDialogGKonto(false);
        }

        /// <summary>
        /// Behandelt das <see cref="AufteilungStSBn_Click"/> Ereignis des <see cref="aufteilungStSBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AufteilungStSBn_Click(object sender, EventArgs e)
        {
            this.ShowDialogStS();
        }

        /// <summary>
        /// Behandelt das <see cref="AufteilungKostenstelleBn_Click"/> Ereignis des <see cref="aufteilungKostenstelleBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AufteilungKostenstelleBn_Click(object sender, EventArgs e)
        {
            // false selects the Kostenstelle field. The Kostentraeger button passes true.
            this.ShowDialogSolmeRexKTr(false);
        }

        /// <summary>
        /// Behandelt das <see cref="AufteilungKostentraegerBn_Click"/> Ereignis des <see cref="aufteilungKostentraegerBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AufteilungKostentraegerBn_Click(object sender, EventArgs e)
        {
            this.ShowDialogSolmeRexKTr(true);
        }

        /// <summary>
        /// Behandelt das <see cref="AufteilungTextAddBn_Click"/> Ereignis des <see cref="aufteilungTextAddBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AufteilungTextAddBn_Click(object sender, EventArgs e)
        {
            this.ShowDialogTextbausteine();
        }

        /// <summary>
        /// Behandelt das <see cref="AufteilungTextDelBn_Click"/> Ereignis des <see cref="aufteilungTextDelBn"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void AufteilungTextDelBn_Click(object sender, EventArgs e)
        {
            // Clears both the text and the linked Textbaustein id, then refreshes the controls
            // from the mask.
            if (this.CurrentMaske == null)
                return;
            this.CurrentMaske.Buchung.Zusatztext = string.Empty;
            this.CurrentMaske.Buchung.TextbausteinId = 0;
            this.controlsManagement.ReadValues(this.CurrentMaske);
        }

        /// <summary>
        /// Öffnet die Dialogansicht für die Anzeige der GKonten.
        /// </summary>
        /// <param name="searchBez">Gibt an ober anhand der Kontobezeichnung gesucht werden soll.</param>
        /// <returns>Wenn beim OK der Dialogansicht das Konto mit der Nummer oder anhand des Kontotextes ausgewählt wurde gibt es true zurück, andernfalls 
        /// wird false zurückgegeben.</returns>
        private bool ShowDialogGKonto(bool searchBez)
        {
            // Opens the Gegenkonto selection for the entry being edited and writes the chosen
            // account back. It returns true only when the dialog was confirmed, even if writing
            // the account was rejected.
            if (this.CurrentMaske == null)
                return false;
            var field = BuchungMaskeControlFields.GKonto;
            var text = (this.controlsManagement.GetEditControl(field)?.Text) ?? string.Empty;
            long id;
            // In an Alpha chart of accounts, non-numeric input switches to the description search.
            // For example "Bank" searches by description, while "1200" opens the number dialog.
            if (!searchBez && !string.IsNullOrEmpty(text) && !long.TryParse(text, out id) && this.management.Management.Wirtschaftsjahr.Kontenplan.Typ == KontenplanTypen.Alpha)
                searchBez = true;
            if (searchBez)
            {
                long gKontoIdResult;
                if (BuchungUtils.ShowDialogSearchKontoBezeichnung(this, this.management.Management, text, out gKontoIdResult))
                {
                    // The follow-up checks for due date, Textbaustein and cost fields run only
                    // when the account was actually written. The controls are refreshed in both
                    // cases.
                    if (this.CurrentMaske.WriteKontenId(field, gKontoIdResult, 0L))
                    {
                        this.controlsManagement.CheckFaelligkeitsdatum(this.CurrentMaske);

                        //frm 27607: Tbs suchen und einfügen (Es darf nur der soll_Kz 2 / HABEN einen GKonto Waehlen)
                        this.controlsManagement.CheckTextbaustein(this.CurrentMaske, false);
                        this.controlsManagement.CheckKostenstelleTraeger(this.CurrentMaske);
                    }
                    this.controlsManagement.ReadValues(this.CurrentMaske);
                    return true;
                }
            }
            else
            {
                long kontoId;
                long personenKontoId;
                BuchungMaskeSetIncompleteActions incompleteActions;
                // Converts the typed text into account ids that the dialog starts from. The dialog
                // returns the chosen ids through the same ref variables.
                this.CurrentMaske.WritableKonten(text, field, out kontoId, out personenKontoId, out incompleteActions);
                var result = this.CurrentMaske.ShowDialogKonten(BuchungUtils.GetPreSelectedKontentyp(this.management.Management.Wirtschaftsjahr.Kontenplan, text), false, null, ref kontoId, ref personenKontoId);
                if (result)
                {
                    if (this.CurrentMaske.WriteKontenId(field, kontoId, personenKontoId))
                    {
                        this.controlsManagement.CheckFaelligkeitsdatum(this.CurrentMaske);
                        this.controlsManagement.CheckTextbaustein(this.CurrentMaske, false);
                        this.controlsManagement.CheckKostenstelleTraeger(this.CurrentMaske);
                    }
                    this.controlsManagement.ReadValues(this.CurrentMaske);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Öffnet die Dialogansicht für die Anzeige der Steuerschlüssel.
        /// </summary>
        /// <returns>Wenn beim OK der Dialogansicht ein Steuerschlüssel ausgewählt wurde gibt es true zurück, andernfalls wird false zurückgegeben.</returns>
        private bool ShowDialogStS()
        {
            if (this.CurrentMaske == null)
                return false;
            var field = BuchungMaskeControlFields.Steuerschluessel;
            var text = (this.controlsManagement.GetEditControl(field)?.Text) ?? string.Empty;
            long steuerschluesselId;
            // Turns the typed key text into an internal id so that the dialog can preselect it.
            // The dialog uses the tax date of the booking and the chart of accounts of the fiscal
            // year.
            BuchungMaskeBaseManagement.WriteInternalSteuerschluessel(this.CurrentMaske.Management, text, out steuerschluesselId);
            int steuerschluesselResult;
            if (this.CurrentMaske.ShowDialogSteuerschluessel(BuchungBilanz.GetDatumBuchungSteuer(this.CurrentMaske.Buchung), this.CurrentMaske.Management.Wirtschaftsjahr.KontenplanId, ref steuerschluesselId, out steuerschluesselResult))
            {
                // The chosen key number is written back as text. A result of 0 or less writes an
                // empty string.
                this.CurrentMaske.WriteField(field, steuerschluesselResult > 0 ? steuerschluesselResult.ToString() : string.Empty);
                this.controlsManagement.ReadValues(this.CurrentMaske);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Öffnet die Dialogansicht für die Anzeige der SOLMEREX oder KTR
        /// </summary>
        /// <param name="isKostentraeger">Gibt an ob Kostentraeger angezeigt werden soll. Wenn der Wert true ist, soll Kostenträger angezeigt werden, andernfalls 
        /// wird die Kostenstelle angezeigt.</param>
        /// <returns>Wenn beim OK der Dialogansicht ein SOLMEREX oder KTR ausgewählt wurde gibt es true zurück, andernfalls wird false zurückgegeben.</returns>
        private bool ShowDialogSolmeRexKTr(bool isKostentraeger)
        {
            if (this.CurrentMaske == null)
                return false;
            // Without Kostenstellen on the fiscal year, no dialog opens, even for Kostentraeger.
            if (!this.management.Management.Wirtschaftsjahr.Kostenstellen)
                return false;
            var field = isKostentraeger ? BuchungMaskeControlFields.Kostentraeger : BuchungMaskeControlFields.Kostenstelle;
            var text = (this.controlsManagement.GetEditControl(field)?.Text) ?? string.Empty;
            long kostenstelleTraegerId;
            BuchungMaskeBaseManagement.WriteInternalKostenstelleTraeger(this.CurrentMaske.Management, text, isKostentraeger, out kostenstelleTraegerId);
            long kostenstelleTraegerResult;
            if (this.CurrentMaske.ShowDialogKostenstelleTraeger(isKostentraeger, ref kostenstelleTraegerId, out kostenstelleTraegerResult))
            {
                // As with the tax key, a positive result is written as text and anything else
                // clears the field.
                this.CurrentMaske.WriteField(field, kostenstelleTraegerResult > 0 ? kostenstelleTraegerResult.ToString() : string.Empty);
                this.controlsManagement.ReadValues(this.CurrentMaske);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Öffnet die Dialogansicht für die Anzeige der Textbausteine.
        /// </summary>
        /// <returns>Wenn beim OK der Dialogansicht ein Textbaustein ausgewählt wurde gibt es true zurück, andernfalls wird false zurückgegeben.</returns>
        private bool ShowDialogTextbausteine()
        {
            if (this.CurrentMaske == null)
                return false;
            // The dialog starts at the current Textbaustein. On OK, both the text and the id are
            // replaced.
            var id = this.CurrentMaske.Buchung.TextbausteinId;
            string text;
            if (this.CurrentMaske.ShowDialogTextbausteine(ref id, out text))
            {
                this.CurrentMaske.Buchung.Zusatztext = text;
                this.CurrentMaske.Buchung.TextbausteinId = id;
                this.controlsManagement.ReadValues(this.CurrentMaske);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Lädt für die aktuelle Teilbuchung die Werte neu.
        /// </summary>
        /// <param name="showDontMessage">Gibt an ob die Meldung "nicht geändert werden darf" angezeigt werden soll wenn eine Buchung nicht gelöscht werden darf.</param>
        private void EditSelected(bool showDontMessage)
        {
            if (this.buchungenListControl.SelectedTeilbuchung != null)
            {
                // Builds a detached copy of the selected entry with the same Id and TemporaryGuid.
                // Edits therefore do not touch the list until AddOrAssign stores them, and the
                // matching guid is what makes the title show "Korrektur".
                var bs = new BuchungsaufteilungTeilbuchung(this.Aufteilung.Eingangsbuchung, this.buchungenListControl.SelectedTeilbuchung.Id, this.buchungenListControl.SelectedTeilbuchung.TemporaryGuid);
                // The copy is filled between BeginInit and EndInit.
                bs.BeginInit();
                bs.GetPayedOposForKonto = this.Aufteilung.GetPayedOposForKonto;
                Copy(this.management.Management, this.buchungenListControl.SelectedTeilbuchung, bs, this.Aufteilung.CopyableFields);
                bs.EndInit();
                this.DisplayAufteilungsbuchung(bs);
                // Entries linked to assets are shown briefly and then replaced by a fresh entry.
                // Split-group entries are already handled inside DisplayAufteilungsbuchung.
                if (this.DontDelOrChange(this.CurrentMaske?.BuchungInterface, showDontMessage, false))
                {
                    this.DisplayAufteilungsbuchung(this.Aufteilung.Create(null, null));
                }
            }
        }

        /// <summary>
        /// Kopiert die Werte der <see cref="BuchungMaskeControlFields"/> aus dem <see cref="BuchungBilanzBase"/> der <see cref="IBuchungMaskeBaseManagement"/> in den buchungenBuchung 
        /// der <see cref="IBuchungMaskeBaseManagement"/> mit den möglichen Kopierfeldern.
        /// </summary>
        /// <param name="management">Das aktuelle <see cref="IBuchungBaseManagement"/>.</param>
        /// <param name="copyFrom">Die <see cref="BuchungBilanzBase"/> von der die Werte kopiert werden sollen.</param>
        /// <param name="copyTo">Die <see cref="BuchungBilanzBase"/> in die die Werte kopiert werden sollen.</param>
        /// <param name="copyableFields">Die <see cref="BuchungMaskeControlFields"/> mit den Werten die kopiert werden sollen.</param>
        private static void Copy(IBuchungBaseManagement management, BuchungBilanzBase copyFrom, BuchungBilanzBase copyTo, IEnumerable<BuchungMaskeControlFields> copyableFields)
        {
            // Copies the registered fields between two bookings by way of two temporary mask
            // managements without an owner, then copies the VAT-related properties and the
            // additional info that the field list does not cover.
            if (copyFrom == null)
                throw new ArgumentNullException(nameof(copyFrom));
            if (copyTo == null)
                throw new ArgumentNullException(nameof(copyTo));
            if (management == null)
                throw new ArgumentNullException(nameof(management));
            if (copyableFields == null)
                throw new ArgumentNullException(nameof(copyableFields));
            var maske1 = management.CreateMaskeManagement(null, new BuchungMaskeKeys(), copyFrom);
            var maske2 = management.CreateMaskeManagement(null, new BuchungMaskeKeys(), copyTo);
            // Recalculation is switched off on both masks so that writing one field does not
            // recompute the others halfway through the copy.
            maske1.DisableCheckBerechnung = maske2.DisableCheckBerechnung = true;
            foreach (var field in copyableFields)
            {
                maske2.WriteField(field, maske1.ReadField(field, true));
            }
            // These four properties are copied directly on the bookings instead of through the
            // field list.
            maske2.Buchung.IdNummerBinnenmarkt = maske1.Buchung.IdNummerBinnenmarkt;
            maske2.Buchung.UStVA13B = maske1.Buchung.UStVA13B;
            maske2.Buchung.UStVAKorrekturStatus = maske1.Buchung.UStVAKorrekturStatus;
            maske2.Buchung.UStVAZeitraum = maske1.Buchung.UStVAZeitraum;
            // Hands both ZusatzInfo objects, source first and target second, to
            // BuchungZusatzinfo.Assign. That info includes the OposList read by
            // GetPayedOposForKonto.
            BuchungZusatzinfo.Assign(maske1.BuchungInterface.ZusatzInfo, maske2.BuchungInterface.ZusatzInfo);
        }

        /// <summary>
        /// Empfängt das EntryKeyPress-Ereignis (= ein Taste gedrückt) von den <see cref="BuchungMaskeControlsManagement"/> für die eingangsbuchung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagementEingangsbuchung_EntryKeyPress(object sender, BuchungMaskeControlsKeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Empfängt das EntryKeyUp-Ereignis (= ein Taste losgelassen) von den <see cref="BuchungMaskeControlsManagement"/> für die eingangsbuchung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagementEingangsbuchung_EntryKeyUp(object sender, BuchungMaskeControlsKeyEventArgs e)
        {
        }

        /// <summary>
        /// Empfängt das EntryKeyDown-Ereignis (= eine Taste wird losgelassen) von den <see cref="BuchungMaskeControlsManagement"/> für die eingangsbuchung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagementEingangsbuchung_EntryKeyDown(object sender, BuchungMaskeControlsKeyEventArgs e)
        {
            if (e.Entry == BuchungMaskeControlFields.None || this.management == null)
                return;
            // Return or the SprungVor key moves focus to the next field of the main-booking
            // section.
            if (e.KeyEvent.KeyData == Keys.Return || e.KeyEvent.KeyData == this.maskeKeys.SprungVor)
            {
                this.controlsManagementEingangsbuchung.Jump(e.Control, true, true);
            }
        }

        /// <summary>
        /// Empfängt das EntryEnter-Ereignis (= ein Control bekommt den Fokus) von den <see cref="BuchungMaskeControlsManagement"/> für die eingangsbuchung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagementEingangsbuchung_EntryEnter(object sender, BuchungMaskeControlsEventArgs e)
        {
            if (this.management == null)
                return;
            // On entry, the field shows its unformatted value with all text selected.
            this.controlsManagementEingangsbuchung.ReadValue(this.management, e.Entry, false, true);
        }

        /// <summary>
        /// Empfängt das EntryLeave-Ereignis (= das Control verliert den Fokus) von den <see cref="BuchungMaskeControlsManagement"/> für die eingangsbuchung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagementEingangsbuchung_EntryLeave(object sender, BuchungMaskeControlsEventArgs e)
        {
            // Writes a left main-booking field into the caller's mask. Recalculation is disabled
            // or enabled for the write as CanDoBerechnung decides, the previous state is restored
            // afterwards, and the mask recalculates only when requested and still allowed.
            if (e.Entry == BuchungMaskeControlFields.None || this.management == null)
                return;
            if (!this.controlsManagementEingangsbuchung.IsReadOnly(e.Entry))
            {
                // Invalid date text is neither written nor re-read, so the typed text stays
                // visible for the user to correct.
                if ((e.Control as ExtendedDateTextBoxControl)?.IsTextValidDate(true) == false)
                    return;
                var canDoBerechnung = this.management.DisableCheckBerechnung;
                bool canDoBerechnung2, doBerechnung;
                e.CanDoBerechnung(this.management, out canDoBerechnung2, out doBerechnung);
                this.management.DisableCheckBerechnung = canDoBerechnung2;
                if (e.Entry == BuchungMaskeControlFields.Steuerschluessel)
                {
                    // The DontCheckOnSteuerberechnung flags apply only during this write. The
                    // inner finally block resets them to No even if the write throws.
                    this.management.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.SteuerschluesselKonto;
                }
                else if (e.Entry == BuchungMaskeControlFields.Konto || e.Entry == BuchungMaskeControlFields.GKonto)
                {
                    this.management.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.Konto;
                    if (this.management.BuchungInterface.SteuerschluesselId != 0)
                    {
                        // Example: leaving GKonto while KontoId is still 0 and a tax key is set
                        // results in Konto | SteuerschluesselKonto.
                        if ((e.Entry == BuchungMaskeControlFields.GKonto && this.management.BuchungInterface.KontoId == 0L) || (e.Entry == BuchungMaskeControlFields.Konto && this.management.BuchungInterface.GKontoId == 0L))
                        {
                            this.management.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung |= BuchungDontCheckOnSteuerberechnungTypes.SteuerschluesselKonto;
                        }
                    }
                }
                try
                {
                    this.controlsManagementEingangsbuchung.WriteValue(this.management, e.Entry, true);
                }
                finally
                {
                    try
                    {
                        this.management.DisableCheckBerechnung = canDoBerechnung;
                        if (doBerechnung && !this.management.DisableCheckBerechnung)
                        {
                            this.management.CheckBerechnung();
                            this.controlsManagementEingangsbuchung.ReadValues(this.management);
                        }
                    }
                    finally
                    {
                        this.management.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.No;
                    }
                }
            }
            // The controls are re-read after the write, and the left field is re-read formatted.
            this.controlsManagementEingangsbuchung.ReadValues(this.management);
            this.controlsManagementEingangsbuchung.ReadValue(this.management, e.Entry, true, false);
            // list update
            this.DisplayAufteilungsbuchungList();
            // A changed document date is passed on to the partial booking in the edit area, and
            // its due date is checked again.
            if (e.Entry == BuchungMaskeControlFields.Belegdatum)
            {
                if (this.CurrentMaske?.BuchungInterface != null)
                {
                    this.CurrentMaske.BuchungInterface.Belegdatum = this.management.BuchungInterface.Belegdatum;
                    this.controlsManagement.CheckFaelligkeitsdatum(this.CurrentMaske);
                }
            }
        }

        /// <summary>
        /// Empfängt das EntryMouseDownFirst-Ereignis (= die Maus wird geklickt und ein Control hatte noch keinen Fokus) von den <see cref="BuchungMaskeControlsManagement"/> für die eingangsbuchung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagementEingangsbuchung_EntryMouseDownFirst(object sender, BuchungMaskeControlsEventArgs e)
        {
            if (this.management == null)
                return;
            // A first mouse click on a field shows the unformatted value with all text selected,
            // just as focusing with the keyboard does.
            this.controlsManagementEingangsbuchung.ReadValue(this.management, e.Entry, false, true);
        }

        /// <summary>
        /// Empfängt das EntryKeyPress-Ereignis (= ein Taste gedrückt) von den <see cref="BuchungMaskeControlsManagement"/> für die aufteilung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagement_EntryKeyPress(object sender, BuchungMaskeControlsKeyPressEventArgs e)
        {
        }

        /// <summary>
        /// Empfängt das EntryKeyUp-Ereignis (= ein Taste losgelassen) von den <see cref="BuchungMaskeControlsManagement"/> für die aufteilung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagement_EntryKeyUp(object sender, BuchungMaskeControlsKeyEventArgs e)
        {
        }

        /// <summary>
        /// Trägt aus der <see cref="CurrentMaske"/> die <see cref="BuchungBilanz"/> in die Aufteilungsbuchung ein und macht eine <see cref="DisplayAufteilungsbuchung"/> und <see cref="DisplayAufteilungsbuchungList"/>.
        /// </summary>
        /// <returns>Wenn die Werte in die Buchung eingetragen wurden und die Maske geschlossen werden kann, wird true zurückgegeben, andernfalls wird false zurückgegeben.</returns>
        private bool EndEditTeilbuchung()
        {
            // Stores the entry in the edit area. The order is: Textbaustein check, OPOS check,
            // recalculation, validation, hints dialog, then AddOrAssign and a new pre-filled
            // entry. It returns false and stores nothing when any of these steps refuses.
            this.controlsManagement.CheckTextbaustein(this.CurrentMaske, true, false, true);
            // OposAusgleich
            if (this.CurrentMaske.BuchungInterface != null)
            {
                var oposResult = BuchungUtils.CheckShowDialogOposAusgleich(this, this.CurrentMaske, this.CurrentMaske.BuchungInterface, BuchungOposAusgleichBehaviour.OnlyShowOnValidationError, out _, out var errorMessage);
                // Only an explicit false from the OPOS check aborts. Its error message is shown
                // only when it is not empty.
                if (oposResult == false)
                {
                    if (!string.IsNullOrEmpty(errorMessage))
                    {
                        MessageBox.Show(this, errorMessage, "Fehler OPOS-Ausgleich", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return false;
                }
            }
            List<ValueTuple<bool, string>> hints;
            // CheckBerechnung returns the recalculated booking, which is cast back to the edit
            // area's type before it is validated and stored.
            var buchung = (BuchungsaufteilungTeilbuchung)this.CurrentMaske.CheckBerechnung(this.CurrentMaske.Buchung, out hints);
            // The OSS special message is suppressed for this validation only. The previous value,
            // or false when there are no settings, is restored in the finally block.
            var oldIgnoreSondermeldungOSS = this.management.Management.MaskeSettings?.IgnoreOnValidationSondermeldungOSS??false;
            if (this.management.Management.MaskeSettings != null)
                this.management.Management.MaskeSettings.IgnoreOnValidationSondermeldungOSS = true;
            try
            {
                List<string> list;
                BuchungMaskeControlFields? involvedField;
                // The fiscal year end date is passed to the validation.
                list = this.CurrentMaske.ValidateBuchung(buchung, this.management.Management.MaskeSettings, this.management.Management.Wirtschaftsjahr.Endedatum, false, out involvedField);
                if (list.Count > 0)
                {
                    string text = string.Empty;
                    foreach (string current in list)
                    {
                        // Puts each validation message on its own line, prefixed with " - ".
                        text = text.AppendText(Environment.NewLine) + " - " + current;
                    }
                    MessageBox.Show(this, text, "Bitte überprüfen Sie die Angaben", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    // When the validation names a field, focus moves to that field so that it can
                    // be corrected.
                    if (involvedField.HasValue)
                    {
                        var ctrl = this.controlsManagement.GetEditControl(involvedField.Value);
                        if (ctrl != null)
                        {
                            this.controlsManagement.Jump(ctrl, false, false);
                            ctrl.Focus();
                        }
                    }
                    return false;
                }
            }
            finally
            {
                if (this.management.Management.MaskeSettings != null)
                    this.management.Management.MaskeSettings.IgnoreOnValidationSondermeldungOSS = oldIgnoreSondermeldungOSS;
            }
            // A refused hints dialog aborts before anything is stored.
            if (!BuchungUtils.CheckShowDialogMaskeHinweise(this, this.CurrentMaske, buchung))
            {
                return false;
            }
            // Marked as changed before storing. From here on, only Weiter sets the OK result.
            this.bChanged = true;
            this.Aufteilung.AddOrAssign(buchung);
            this.controlsManagement.FocusFirstNonReadonly(this.CurrentMaske);
            // The new proposal takes its defaults from the entry just stored, and its amount is
            // the remainder left after it.
            var newBuchung = this.Aufteilung.Create(buchung, this.management?.Management?.MaskeSettings);
            this.DisplayAufteilungsbuchung(newBuchung);
            this.DisplayAufteilungsbuchungList();
            // Example: 100.00 split as 60.00 plus 40.00 proposes 0.00 next, so focus jumps to
            // Weiter. A main booking amount of 0 never triggers the jump.
            if (newBuchung.Betrag == decimal.Zero && this.Aufteilung.Eingangsbuchung.Betrag != decimal.Zero)
                this.weiterBn.Focus();
            return true;
        }

        /// <summary>
        /// Returns true when the entry is in the list and linked to an asset (WirtschaftsgutHbId or
        /// WirtschaftsgutSbId &gt; 0). It shows the delete or correct wording when asked to. A null
        /// booking or one not in the list gives false.
        /// </summary>
        private bool DontDelOrChange(IBuchung buchung, bool showMessage, bool removingMessage)
        {
            if (buchung == null)
                return false;
            var index = this.Aufteilung.FindIndex(buchung.TemporaryGuid);
            var buchungInAufteilungsliste = index < 0 ? null : this.Aufteilung.Aufteilungsbuchungen[index]; // die zum buchung gehört rausbekommen
            if (buchungInAufteilungsliste != null)
            {
                if (buchungInAufteilungsliste.WirtschaftsgutHbId > 0 || buchungInAufteilungsliste.WirtschaftsgutSbId > 0)
                {
                    if (showMessage)
                    {
                        MessageBox.Show(this, removingMessage ? "Das Löschen einer Teilbuchung mit Verknüpfung zu vallalia.anlag ist nicht möglich.\r\nUm Löschen zu können muss die Hauptbuchung gelöscht werden." : "Das Korrigieren einer Teilbuchung mit Verknüpfung zu vallalia.anlag ist nicht möglich.", "Korrektur/Löschen Buchung", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns false only for a null booking or an asset-linked one. Otherwise it either
        /// removes a split group as a whole (through IsSplittVerbund) or removes the single entry,
        /// then resets the edit area and the list and returns true, even when the user declined the
        /// group removal.
        /// </summary>
        private bool RemoveBuchung(IBuchung buchung)
        {
            if (buchung == null)
                return false;

            if (this.DontDelOrChange(buchung, true, true))
                return false;

            if (!this.IsSplittVerbund(buchung.TemporaryGuid, true))
            {
                this.Aufteilung.Remove(buchung.TemporaryGuid);
            }
            // reset
            this.DisplayAufteilungsbuchung(this.Aufteilung.Create(null, null));
            this.DisplayAufteilungsbuchungList();
            return true;
        }

        /// <summary>
        /// Empfängt das EntryKeyDown-Ereignis (= eine Taste wird losgelassen) von den <see cref="BuchungMaskeControlsManagement"/> für die aufteilung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagement_EntryKeyDown(object sender, BuchungMaskeControlsKeyEventArgs e)
        {
            // Key dispatcher for the edit area. Only the first matching branch runs, and most
            // branches set Handled and SuppressKeyPress so that the key gets no further default
            // handling.
            if (e.Entry == BuchungMaskeControlFields.None || this.CurrentMaske?.Buchung == null)
                return;
            // "shift-k" ist immer für kurzbuchung ...!
            var isShiftK = e.Entry != BuchungMaskeControlFields.Betrag && e.KeyEvent.KeyData == this.CurrentMaske.Keys.Kurzbuchung;
            // If the removal is refused, the key is left unhandled, and no other branch runs
            // because of the else-if chain.
            if (e.KeyEvent.KeyData == this.CurrentMaske.Keys.RemoveBuchung)
            {
                if (this.RemoveBuchung(this.CurrentMaske.BuchungInterface))
                {
                    e.KeyEvent.Handled = true;
                    e.KeyEvent.SuppressKeyPress = true;
                    return;
                }
            }
            else if (e.KeyEvent.KeyData == this.CurrentMaske.Keys.CancelBuchung)
            {
                // Discards the current edits by showing a fresh proposal. The list is not touched.
                this.DisplayAufteilungsbuchung(this.Aufteilung.Create(null, null));
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
                return;
            }
            else if (e.Entry == BuchungMaskeControlFields.Betrag && e.KeyEvent.KeyData == this.CurrentMaske.Keys.BetragKzSoll)
            {
                // The user is asked only when the side actually changes. Focus moves on whatever
                // the answer.
                if(this.CurrentMaske.Buchung.SollHaben != SollHabenKennzeichen.Soll)
                {
                    if (MessageBox.Show(this, "Wollen Sie das Kennzeichen Soll/Haben wirklich von HABEN auf SOLL ändern?", "Soll/Haben Kennzeichen ändern?",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this.CurrentMaske.Buchung.SollHaben = SollHabenKennzeichen.Soll;
                    }
                }
                this.ProcessTabKey(true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.Entry == BuchungMaskeControlFields.Betrag && e.KeyEvent.KeyData == this.CurrentMaske.Keys.BetragKzHaben)
            {
                if (this.CurrentMaske.Buchung.SollHaben != SollHabenKennzeichen.Haben)
                {
                    if (MessageBox.Show(this, "Wollen Sie das Kennzeichen Soll/Haben wirklich von SOLL auf HABEN ändern?", "Soll/Haben Kennzeichen ändern?",
                                        MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        this.CurrentMaske.Buchung.SollHaben = SollHabenKennzeichen.Haben;
                    }
                }
                this.ProcessTabKey(true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if ((e.Entry == BuchungMaskeControlFields.Betrag || e.Entry == BuchungMaskeControlFields.Steuerschluessel) && e.KeyEvent.KeyData == this.CurrentMaske.Keys.StSBruttoHochrechnung)
            {
                // Brutto calculation from the Betrag or tax key field. The key is consumed.
                this.controlsManagement.DoBruttoHochrechnung(this.CurrentMaske, e.Control, e.Entry);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.Entry == BuchungMaskeControlFields.Zusatztext && e.KeyEvent.KeyData == this.CurrentMaske.Keys.TextListeErfassungstexte)
            {
                // Only a confirmed dialog refreshes the controls. The key is not marked handled in
                // either case.
                if (BuchungUtils.ShowDialogListeErfassungstexte(this, this.management.Management, this.CurrentMaske.Buchung))
                {
                    this.controlsManagement.ReadValues(this.CurrentMaske);
                    return;
                }
            }
            else if (e.Entry == BuchungMaskeControlFields.Zusatztext && e.KeyEvent.KeyData == this.CurrentMaske.Keys.Selection)
            {
                this.ShowDialogTextbausteine();
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.Entry == BuchungMaskeControlFields.GKonto &&
                     (e.KeyEvent.KeyData == this.CurrentMaske.Keys.Selection || e.KeyEvent.KeyData == this.CurrentMaske.Keys.SearchKontoBez))
            {
                // The SearchKontoBez key forces the description search. Focus moves on only when
                // an account was picked.
                if (this.ShowDialogGKonto(e.KeyEvent.KeyData == this.CurrentMaske.Keys.SearchKontoBez))
                    this.ProcessTabKey(true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.Entry == BuchungMaskeControlFields.Betrag && e.KeyEvent.KeyData == (this.CurrentMaske.Keys.SearchOpos | Keys.Control) && this.management.Management.IsFibuMaskeAktiv)
            {
                // Ctrl with the SearchOpos key searches OPOS by the typed amount text. After a
                // hit, focus goes to Zusatztext, or to the next field when no text field exists.
                if (this.CurrentMaske.BuchungInterface != null && !string.IsNullOrEmpty(e.Control.Text))
                {
                    if (BuchungUtils.ShowDialogSearchOpos(this, this.CurrentMaske, this.CurrentMaske.BuchungInterface, e.Entry, e.Control.Text, true))
                    {
                        this.controlsManagement.ReadValues(this.CurrentMaske);
                        var ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Zusatztext);
                        if (ctrl != null)
                        { 
                            ctrl.Focus();
                        }
                        else
                        {
                            this.controlsManagement.Jump(e.Control, true, true);
                        }
                    }
                }
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if ((e.Entry == BuchungMaskeControlFields.Betrag || e.Entry == BuchungMaskeControlFields.GKonto) && 
                     e.KeyEvent.KeyData == this.CurrentMaske.Keys.SearchOpos && this.management.Management.IsFibuMaskeAktiv)
            {
                if (this.CurrentMaske.BuchungInterface != null)
                {
                    // For GKonto the value is written first only when OPOS items already exist.
                    // Betrag is always written before searching.
                    if (e.Entry != BuchungMaskeControlFields.GKonto || this.CurrentMaske.BuchungInterface.ZusatzInfo.OposListCount > 0)
                    {
                        this.controlsManagement.WriteValue(this.CurrentMaske, e.Entry, false);
                    }
                    // Existing OPOS items open the settlement dialog. Otherwise Betrag searches by
                    // amount and side, and GKonto searches by the typed text.
                    if (this.CurrentMaske.BuchungInterface.ZusatzInfo.OposListCount > 0 &&
                        null != BuchungUtils.CheckShowDialogOposAusgleich(this, this.CurrentMaske, this.CurrentMaske.BuchungInterface, BuchungOposAusgleichBehaviour.Show, out _, out _))
                    {
                        this.controlsManagement.ReadValues(this.CurrentMaske);
                    }
                    else if (e.Entry == BuchungMaskeControlFields.Betrag && BuchungUtils.ShowDialogSearchOpos(this, this.CurrentMaske, this.CurrentMaske.BuchungInterface, e.Entry, this.CurrentMaske.BuchungInterface.Betrag, this.CurrentMaske.BuchungInterface.SollHaben))
                    {
                        this.controlsManagement.ReadValues(this.CurrentMaske);
                        var ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Zusatztext);
                        if (ctrl != null)
                        {
                            ctrl.Focus();
                        }
                        else
                        {
                            this.controlsManagement.Jump(e.Control, true, true);
                        }
                    }
                    else if (e.Entry == BuchungMaskeControlFields.GKonto && BuchungUtils.ShowDialogSearchOpos(this, this.CurrentMaske, this.CurrentMaske.BuchungInterface, e.Entry, e.Control.Text))
                    {
                        this.controlsManagement.ReadValues(this.CurrentMaske);
                        this.controlsManagement.Jump(e.Control, true, true);
                    }
                }
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.Entry == BuchungMaskeControlFields.GKonto && e.KeyEvent.KeyData == Keys.Return && this.management.Management.IsFibuMaskeAktiv)
            {
                // Return on GKonto writes the account. If a non-empty entry came back empty after
                // writing (the account was rejected), focus stays in the field; otherwise the OPOS
                // settlement dialog may open and focus moves on.
                var writeResult = true;
                if (this.CurrentMaske.BuchungInterface != null)
                {
                    var oldValue = e.Control.Text;
                    this.controlsManagement.WriteValue(this.CurrentMaske, e.Entry, true);
                    if (!string.IsNullOrEmpty(oldValue) && string.IsNullOrEmpty(e.Control.Text))
                        writeResult = false;
                    else
                    {
                        BuchungUtils.CheckShowDialogOposAusgleich(this, this.CurrentMaske, this.CurrentMaske.BuchungInterface, BuchungOposAusgleichBehaviour.Show, out _, out _);
                    }
                }
                if (writeResult)
                {
                    this.controlsManagement.Jump(e.Control, true, true);
                }
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.Entry == BuchungMaskeControlFields.Steuerschluessel && e.KeyEvent.KeyData == this.CurrentMaske.Keys.Selection)
            {
                if (this.ShowDialogStS())
                    this.ProcessTabKey(true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if ((e.Entry == BuchungMaskeControlFields.Kostenstelle || e.Entry == BuchungMaskeControlFields.Kostentraeger) && e.KeyEvent.KeyData == this.CurrentMaske.Keys.Selection)
            {
                if (this.ShowDialogSolmeRexKTr(e.Entry == BuchungMaskeControlFields.Kostentraeger))
                    this.ProcessTabKey(true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (isShiftK || (e.KeyEvent.KeyData == Keys.Return && this.controlsManagement.IsEndingField(e.Entry)))
            {
                // The Kurzbuchung character is removed before the field is written. The entry is
                // then stored, and the key is consumed whether or not storing succeeded.
                if (isShiftK)
                    this.controlsManagement.RemoveCharKurzbuchung(this.CurrentMaske, e.Control, e.Entry);
                this.controlsManagement.WriteValue(this.CurrentMaske, e.Entry, true);
                // End TBwerte
                this.EndEditTeilbuchung();
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (!this.controlsManagement.IsEndingField(e.Entry) && (e.KeyEvent.KeyData == Keys.Return || e.KeyEvent.KeyData == this.CurrentMaske.Keys.SprungVor))
            {
                // ENTER wirkt hier wie SprungVor
                this.controlsManagement.Jump(e.Control, true, true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (!this.controlsManagement.IsStartingField(e.Entry) && (e.KeyEvent.KeyData == this.CurrentMaske.Keys.SprungZurueck || e.KeyEvent.KeyData == this.CurrentMaske.Keys.SprungZurueck2))
            {
                // Moving back is not available from Betrag, the first field.
                this.controlsManagement.Jump(e.Control, false, true);
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.KeyEvent.KeyData == this.CurrentMaske.Keys.SprungErfassungstext && e.Entry != BuchungMaskeControlFields.Zusatztext)
            {
                // Jumps to the text field from any other field. The key does nothing special
                // inside the text field itself.
                var ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Zusatztext);
                if (ctrl != null)
                    ctrl.Focus();
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
            else if (e.KeyEvent.KeyData == this.CurrentMaske.Keys.SprungKostenstelle && e.Entry != BuchungMaskeControlFields.Zusatztext)
            {
                // Jumps to the Kostenstelle field. Like the text jump, it is not available while
                // the focus is in Zusatztext.
                var ctrl = this.controlsManagement.GetEditControl(BuchungMaskeControlFields.Kostenstelle);
                if (ctrl != null)
                    ctrl.Focus();
                e.KeyEvent.Handled = true;
                e.KeyEvent.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Empfängt das EntryEnter-Ereignis (= ein Control bekommt den Fokus) von den <see cref="BuchungMaskeControlsManagement"/> für die aufteilung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagement_EntryEnter(object sender, BuchungMaskeControlsEventArgs e)
        {
            if (this.CurrentMaske == null)
                return;
            // On entry, the field shows its unformatted value with all text selected.
            this.controlsManagement.ReadValue(this.CurrentMaske, e.Entry, false, true);
        }

        /// <summary>
        /// Empfängt das EntryLeave-Ereignis (= das Control verliert den Fokus) von den <see cref="BuchungMaskeControlsManagement"/> für die aufteilung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagement_EntryLeave(object sender, BuchungMaskeControlsEventArgs e)
        {
            // Writes a left edit field into currentMaske with the same recalculation and flag
            // handling as the main-booking version. For account fields it then refocuses a
            // rejected entry and updates the cost, Menge, date and account-info state; for
            // Zusatztext it looks up a matching Textbaustein.
            if (e.Entry == BuchungMaskeControlFields.None || this.CurrentMaske?.Buchung == null)
                return;

            // The text is captured before WriteValue, which may replace it, so that a rejected
            // account can be detected.
            var oldValue = e.Control?.Text ?? string.Empty;

            if (!this.controlsManagement.IsReadOnly(e.Entry))
            {
                // Invalid date text returns without writing or re-reading, so the typed text
                // stays.
                if ((e.Control as ExtendedDateTextBoxControl)?.IsTextValidDate(true) == false)
                    return;
                var canDoBerechnung = this.CurrentMaske.DisableCheckBerechnung;
                bool canDoBerechnung2, doBerechnung;
                e.CanDoBerechnung(this.CurrentMaske, out canDoBerechnung2, out doBerechnung);
                this.CurrentMaske.DisableCheckBerechnung = canDoBerechnung2;
                if (e.Entry == BuchungMaskeControlFields.Steuerschluessel)
                {
                    this.CurrentMaske.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.SteuerschluesselKonto;
                }
                else if (e.Entry == BuchungMaskeControlFields.Konto || e.Entry == BuchungMaskeControlFields.GKonto)
                {
                    this.CurrentMaske.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.Konto;
                    if (this.CurrentMaske.BuchungInterface.SteuerschluesselId != 0)
                    {
                        if ((e.Entry == BuchungMaskeControlFields.GKonto && this.CurrentMaske.BuchungInterface.KontoId == 0L) || (e.Entry == BuchungMaskeControlFields.Konto && this.CurrentMaske.BuchungInterface.GKontoId == 0L))
                        {
                            this.CurrentMaske.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung |= BuchungDontCheckOnSteuerberechnungTypes.SteuerschluesselKonto;
                        }
                    }
                }
                try
                {
                    this.controlsManagement.WriteValue(this.CurrentMaske, e.Entry, true);
                }
                finally
                {
                    try
                    {
                        this.CurrentMaske.DisableCheckBerechnung = canDoBerechnung;
                        if (doBerechnung && !this.CurrentMaske.DisableCheckBerechnung)
                        {
                            this.CurrentMaske.CheckBerechnung();
                            this.controlsManagement.ReadValues(this.CurrentMaske);
                        }

                    }
                    finally
                    {
                        this.CurrentMaske.BuchungInterface.ZusatzInfo.DontCheckOnSteuerberechnung = BuchungDontCheckOnSteuerberechnungTypes.No;
                    }
                }
                if (e.Entry == BuchungMaskeControlFields.GKonto || e.Entry == BuchungMaskeControlFields.Konto)
                {
                    var newValue = e.Control?.Text ?? string.Empty;
                    // Example: "9999" typed, then rejected by the write and cleared, so focus
                    // returns to the field.
                    if (!string.IsNullOrEmpty(oldValue) && string.IsNullOrEmpty(newValue))
                    {
                        e.Control.Focus();
                    }

                    this.controlsManagement.CheckKostenstelleTraeger(this.CurrentMaske);

                    // die Menge kann nur eingegeben werden, wenn das Konto es zulässt
                    this.CheckReadOnlyMengeOrLeistRechDatum();

                    BuchungUtils.ShowOrCloseKonteninfos(this, this.CurrentMaske, false, e.Entry);
                }
                //frm 27607: Tbs suchen und einfügen
                if (e.Entry == BuchungMaskeControlFields.Zusatztext)
                {
                    this.controlsManagement.CheckTextbaustein(this.CurrentMaske, true, true, false);
                }

            }
            // The controls are re-read after the write, and the left field is re-read formatted.
            this.controlsManagement.ReadValues(this.CurrentMaske);
            this.controlsManagement.ReadValue(this.CurrentMaske, e.Entry, true, false);
        }

        /// <summary>
        /// Empfängt das EntryMouseDownFirst-Ereignis (= die Maus wird geklickt und ein Control hatte noch keinen Fokus) von den <see cref="BuchungMaskeControlsManagement"/> für die aufteilung.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void controlsManagement_EntryMouseDownFirst(object sender, BuchungMaskeControlsEventArgs e)
        {
            if (this.CurrentMaske == null)
                return;
            // A first mouse click on a field shows the unformatted value with all text selected,
            // just as focusing with the keyboard does.
            this.controlsManagement.ReadValue(this.CurrentMaske, e.Entry, false, true);
        }

        /// <summary>
        /// Behandelt das <see cref="ContextMenuStrip.Opening"/> Ereignis des <see cref="buchungenContextMenuStrip"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void buchungenContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // Without a selected partial booking, the context menu does not open at all.
            e.Cancel = this.buchungenListControl.SelectedTeilbuchung == null;
        }

        /// <summary>
        /// Behandelt das <see cref="ToolStripItem.Click"/> Ereignis des <see cref="buchungLoeschenStripMenu"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void buchungLoeschenStripMenu_Click(object sender, EventArgs e)
        {
            // Goes through the same asset-link and split-group checks as the RemoveBuchung key.
            if (this.buchungenListControl.SelectedTeilbuchung != null)
                this.RemoveBuchung(this.buchungenListControl.SelectedTeilbuchung);
        }

        /// <summary>
        /// Behandelt das <see cref="UserControl.DoubleClick"/> Ereignis des <see cref="BuchungenListExtendedControl"/>.
        /// </summary>
        /// <param name="sender">Der Auslöser des Ereignisses.</param>
        /// <param name="e">Die Ereignisdaten.</param>
        private void buchungenListControl_DoubleClick(object sender, EventArgs e)
        {
            // Passing true means a refusal (for example an asset link) is shown to the user.
            this.EditSelected(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            { // zyklischen Verweis auf management löschen, damit der GarbageCollector aufräumen kann
                this.management = null;
                // Setting Aufteilung to null puts the type placeholder back into the bindingSource
                // before the bindings are removed.
                this.Aufteilung = null;
                if (this.controlsManagement != null)
                {
                    this.controlsManagement.Dispose();
                }
                if (this.controlsManagementEingangsbuchung != null)
                {
                    this.controlsManagementEingangsbuchung.Dispose();
                }
                this.RemoveBindings();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Class for the Management of the Entry related controls.
        /// </summary>
        private sealed class ControlsExtendedManagement : BuchungMaskeControlsManagement
        {
            /// <summary>
            /// Ordered candidates for the last field of the edit area. IsEndingField depends on
            /// this order.
            /// </summary>
            private readonly ReadOnlyCollection<BuchungMaskeControlFields> endingFields = new ReadOnlyCollection<BuchungMaskeControlFields>(new List<BuchungMaskeControlFields>()
            {
                BuchungMaskeControlFields.Belegnummer2,
                BuchungMaskeControlFields.Faelligdatum,
                BuchungMaskeControlFields.AbgrStart,
                BuchungMaskeControlFields.AbgrEnde
            });

            /// <summary>
            /// Initialisiert eine neue Instanz der <see cref="ControlsExtendedManagement"/> Klasse.
            /// </summary>
            public ControlsExtendedManagement()
            {
                // Created in the constructor so that the form can register description boxes
                // before Initialize runs.
                this.EntryControlsExtendedCaptions = new Dictionary<BuchungMaskeControlFields, ExtendedTextBoxControl>();
            }

            /// <summary>
            /// Gets das Dictionary für die Verknüpfung der verschiedenen Controls der Maske zu <see cref="BuchungMaskeControlFields"/>.
            /// </summary>
            public Dictionary<BuchungMaskeControlFields, ExtendedTextBoxControl> EntryControlsExtendedCaptions { get; }

            /// <summary>
            /// Initialisiert das aktuelle <see cref="ControlsManagement"/>.
            /// </summary>
            public override void Initialize()
            {
                // The description boxes are added to CustomControls only on the first Initialize,
                // and before the base logic runs.
                if (!this.IsInitialized)
                {
                    foreach (var control in this.EntryControlsExtendedCaptions.Values)
                    {
                        this.CustomControls.Add(control);
                    }
                }
                base.Initialize();
            }

            public override void FocusFirstNonReadonly(IBuchungMaskeBaseManagement maskeManagement)
            {
                // Belegnummer gets focus first and Betrag second. When Betrag is registered it
                // ends up focused; otherwise Belegnummer does.
                this.GetEditControl(BuchungMaskeControlFields.Belegnummer)?.Focus();
                this.GetEditControl(BuchungMaskeControlFields.Betrag)?.Focus();
            }

            /// <summary>
            /// Setzt das <see cref="Control.Visible"/> Property des <see cref="Control"/>, welches für die angegebene <see cref="BuchungMaskeControlFields"/> steht, 
            /// und des zugehörigen Bezeichnungsfeldes.
            /// </summary>
            /// <param name="entry">Die <see cref="BuchungMaskeControlFields"/> definiert den Eingabenentry-Typ.</param>
            /// <param name="visible">Der Wert der zu setzen ist.</param>
            public override void SetVisible(BuchungMaskeControlFields entry, bool visible)
            {
                // Hides or shows the description box of the field together with the field and its
                // label.
                base.SetVisible(entry, visible);
                ExtendedTextBoxControl ctrl;
                if (this.EntryControlsExtendedCaptions.TryGetValue(entry, out ctrl))
                {
                    ctrl.Visible = visible;
                }
            }

            /// <summary>
            /// Schreibt den Wert der angegebenen <see cref="BuchungMaskeControlFields"/> aus dem Dialog in die Controls und zeigt die Bezeichnung im zugehörigen Bezeichnungsfeld an.
            /// </summary>
            /// <param name="maskeManagement">Die <see cref="IBuchungMaskeBaseManagement"/>.</param>
            /// <param name="uet">Die <see cref="BuchungMaskeControlFields"/> des zu schreibenden Wertes, welche auf die Controls abgebildet wird.</param>
            /// <param name="formatted">Gibt an, ob der Wert formatiert geschrieben werden soll.</param>
            /// <param name="selectAll">Ob der Text der Control im Fokus komplett markiert werden soll.</param>
            public override void ReadValue(IBuchungMaskeBaseManagement maskeManagement, BuchungMaskeControlFields uet, bool? formatted, bool selectAll)
            {
                // After the base fills the field, the matching description box is filled for the
                // four fields that have one. An id of 0, or a missing mask or booking, leaves it
                // empty.
                base.ReadValue(maskeManagement, uet, formatted, selectAll);
                ExtendedTextBoxControl ctrl;
                if (!this.EntryControlsExtendedCaptions.TryGetValue(uet, out ctrl))
                    return;
                switch (uet)
                {
                    case BuchungMaskeControlFields.Steuerschluessel:
                        var steuerschluesselId = maskeManagement?.Buchung?.SteuerschluesselId ?? 0;
                        ctrl.Text = steuerschluesselId == 0 ? string.Empty : maskeManagement.Management.GetDisplaySteuerschluessel(steuerschluesselId, true, BuchungBilanz.GetDatumBuchungSteuer(maskeManagement.Buchung), maskeManagement.Management.Wirtschaftsjahr.KontenplanId);
                        break;
                    case BuchungMaskeControlFields.GKonto:
                        var gKontoId = maskeManagement?.Buchung?.GKontoId ?? 0;
                        ctrl.Text = gKontoId == 0 ? string.Empty : maskeManagement.Management.GetDisplayKonto(gKontoId, true);
                        break;
                    case BuchungMaskeControlFields.Kostenstelle:
                        var kostenstelleId = maskeManagement?.Buchung?.KostenstelleId ?? 0;
                        ctrl.Text = kostenstelleId == 0 ? string.Empty : maskeManagement.Management.GetDisplayKostenstelleTraeger(kostenstelleId, true);
                        break;
                    case BuchungMaskeControlFields.Kostentraeger:
                        var kostentraegerId = maskeManagement?.Buchung?.KostentraegerId ?? 0;
                        ctrl.Text = kostentraegerId == 0 ? string.Empty : maskeManagement.Management.GetDisplayKostenstelleTraeger(kostentraegerId, true);
                        break;
                }
            }

            /// <summary>
            /// Gibt an ob die angegebene <see cref="BuchungMaskeControlFields"/> die Start-Entry ist.
            /// </summary>
            /// <param name="field">Die <see cref="BuchungMaskeControlFields"/> die überprüft werden soll.</param>
            public bool IsStartingField(BuchungMaskeControlFields field)
            {
                // Only Betrag counts as the first field, which is what disables SprungZurueck
                // there.
                return field == BuchungMaskeControlFields.Betrag;
            }

            /// <summary>
            /// Gibt an ob die angegebene <see cref="BuchungMaskeControlFields"/> die letzte Entry der Maske ist.
            /// </summary>
            /// <param name="field">Die <see cref="BuchungMaskeControlFields"/> die überprüft werden soll.</param>
            /// <returns>Wenn die angegeben <see cref="BuchungMaskeControlFields"/> die letzte Entry der Maske ist wird true zurückgegeben, andernfalls wird false zurückgegeben.</returns>
            public bool IsEndingField(BuchungMaskeControlFields field)
            {
                // A field is the last one if it appears in endingFields and no later field in that
                // list is both registered and editable. Example: with Faelligdatum registered and
                // editable, Belegnummer2 is not last; with Faelligdatum read-only, it is. Fields
                // outside the list, such as Betrag, are never last.
                var index = this.endingFields.IndexOf(field);
                if (index < 0)
                    return false;
                for (int i = index + 1; i < this.endingFields.Count; i++)
                {
                    if (!this.IsReadOnly(this.endingFields[i])
                        && this.EntryControls.ContainsKey(this.endingFields[i]))
                        return false;
                }
                return true;
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    // Clears the description-box map before the base disposes the controls it
                    // manages.
                    this.EntryControlsExtendedCaptions.Clear();
                }
                base.Dispose(disposing);
            }
        }

        private sealed class BuchungenListExtendedControl : BuchungenListControl
        {
            public BuchungenListExtendedControl()
            {
                // Shows only the list view, with both toolstrips hidden.
                this.OnlyListView = true;
                this.ToolStrip.Visible = false;
                this.ToolStripExtended.Visible = false;
                this.CheckColumns(false, false);
            }

            /// <summary>
            /// Gibt an welches <see cref="ContextMenuStrip"/> verwendet wird, wenn auf der <see cref="BuchungenListControl"/> die rechte Maustaste gedrückt wird.
            /// </summary>
            public override ContextMenuStrip ContextMenuStrip
            {
                // Redirects the context menu to the inner grid, so the designer's menu assignment
                // takes effect where the rows are.
                get { return this.ListGrid.ContextMenuStrip; }
                set { this.ListGrid.ContextMenuStrip = value; }
            }

            public override void Init(IBuchungBaseManagement management)
            {
                // Runs CheckColumns again once the base has the management, because several column
                // visibilities depend on its mask settings.
                base.Init(management, BuchungenListTyp.Bilanzbuchungen, false);
                this.CheckColumns(false, false);
            }

            private void CheckColumns(bool hasBelegNr2Values, bool hasFaelligdatum)
            {
                // BelegNr2 and Faelligdatum are shown only on demand. Display passes whether any
                // partial booking has values in them.
                this.colBelegNr2.Visible = hasBelegNr2Values;
                this.colFaelligdatum.Visible = hasFaelligdatum;
                this.colTree.Visible = false;
                this.colHasDokumente.Visible = false;
                this.colKommentar.Visible = false;
                this.colKonto.Visible = false;
                this.colUeberleitungsart.Visible = false;
                this.colSbExport.Visible = false;
                this.colWG.Visible = false;
                this.colPeriodendatum.Visible = false;
                this.colKorrekturZaehler.Visible = false;
                // spalten gem. maskeneinstellungen ein-/ausblenden
                this.colSondermeldungOSS.Visible = this.Management?.MaskeSettings?.HideSondermeldungOSSSpalte == false;
                this.colUStVAKorrektur.Visible = this.Management?.MaskeSettings?.HideUStVAKorrekturspalte == false;
                this.colUStVAMinderung.Visible = this.Management?.MaskeSettings?.HideUStVAMinderungspalte == false;
                this.colUStIdNummer.Visible = this.Management?.MaskeSettings?.HideUStIdNummerspalte == false;
                this.colUStVA13B.Visible = this.Management?.MaskeSettings?.HideUStVA13BSpalte == false;
                this.colLeistungsdatum.Visible = this.Management?.MaskeSettings?.HideLeistungsdatumspalte == false;
                this.colRechnungseingang.Visible = this.Management?.MaskeSettings?.HideRechnungseingangspalte == false;
            }

            /// <summary>
            /// Overridden with an empty body, so column visibility here comes only from
            /// CheckColumns.
            /// </summary>
            protected override void CheckDynamicColumns()
            {
            }

            public void Display(BuchungBilanzTypen buchungstyp, DisplayableHauptbuchung hauptbuchung)
            {
                if (hauptbuchung == null)
                    throw new ArgumentNullException(nameof(hauptbuchung));
                // Displays the main booking with its tree fully expanded.
                this.Display(buchungstyp, BuchungSearchDates.Default, false, new[] { hauptbuchung.Eingangsbuchung }, null, true, true);
                this.ListGrid.Tree.Show(this.ListGrid.Tree.MaximumLevel);
                foreach (C1.Win.C1FlexGrid.Row row in this.ListGrid.Rows)
                {
                    // Hides the row of the main booking itself, found by reference, so that only
                    // the partial bookings remain visible. The loop stops at the first match.
                    if (row.UserData == hauptbuchung.Eingangsbuchung)
                    {
                        row.Visible = false;
                        break;
                    }
                }
                // check dynamic col visibilities
                this.CheckColumns(hauptbuchung.Eingangsbuchung.Teilbuchungen.Any(x => !string.IsNullOrEmpty(x.Belegnummer2)), hauptbuchung.Eingangsbuchung.Teilbuchungen.Any(x => x.Faelligdatum > DateTime.MinValue));
            }
        }
    }
}
