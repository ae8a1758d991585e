/*
 * Backs a manual booking form with a "Von" side and an "An" side, each selected through search
 * results, plus amount, Soll/Haben, Menge, date, Belegnummer and Buchungstext on the An side.
 * SetMaske fills the form from an existing SolmerexBuchung, or clears it for a new one, while
 * IsSettingMaske holds back balance loading and the Menge check; its finally block then runs both
 * once for the final state and moves focus. Changing a Von or An selection asks the owning
 * SolmeRexBuchhaltungManuellModel to load that side's balance and writes it back through a
 * callback, counting pending loads in a busy counter. The Buchen, Loeschen and Leeren commands
 * turn the form into a booking with GetBuchung, validate it, save or remove it through the owning
 * model and reset the form. FocusField carries the name of the property whose control should take
 * focus and raises its notification 100 ms later on the window's dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Vallalia.BusinessObjects.Rechnungswesen;
using Vallalia.Common.Ui;
using Vallalia.Common.Ui.Controls;
using Vallalia.Common.Ui.Utils;
using Vallalia.Data;
using Vallalia.Rechnungswesen.Kostenstellen.Provider;
using DrariRia.UI;

namespace Vallalia.Rechnungswesen.Kostenstellen.ViewModels
{
    /// <summary>
    /// Built around exactly one owning SolmeRexBuchhaltungManuellModel, which supplies the Mandant,
    /// the Wirtschaftsjahr, the window, balance loading, validation and persistence.
    /// </summary>
    internal class SolmeRexBuchhaltungManuellMaskeModel : IFocusHandlerFocusModel, INotifyPropertyChanged
    {
        #region Fields

        /// <summary>
        /// The six selections for both sides; each setter re-queries the balance of its own side,
        /// and the two Konto setters also re-check whether Menge is enabled.
        /// </summary>
        private ISearchResult vonKostenstelle;
        private ISearchResult vonKostentraeger;
        private ISearchResult vonKonto;
        private ISearchResult anKostenstelle;
        private ISearchResult anKostentraeger;
        private ISearchResult anKonto;
        private decimal? anBetragBuchen;
        private BetragTextBox.SollHabenKennzeichen anSollHaben;
        private decimal? anMenge;
        private bool anMengeEnabled;
        private DateTime? anDatum;
        private string anBelegnummer;
        private string anBuchungstext;
        private decimal? vonBetragAktuell;
        /// <summary>
        /// A counter rather than a flag, so overlapping balance loads keep the busy indicator on
        /// until every started load has reported back.
        /// </summary>
        private int vonIsBusyWerte;
        private decimal? anBetragAktuell;
        private int anIsBusyWerte;
        private string validateBuchungError;

        /// <summary>
        /// True while SetMaske copies a booking into the fields; it stops CheckSetBetrag and
        /// CheckMengeEnabled from running for each single field and blanks AnSollHabenChangingInfo.
        /// </summary>
        private bool isSettingMaske;

        private bool isModusErfassenVortraege;
        private SolmerexBuchung editBuchung;
        /// <summary>
        /// The Soll/Haben value the form had right after SetMaske, used as the baseline for
        /// reporting a changed indicator.
        /// </summary>
        private BetragTextBox.SollHabenKennzeichen editSollHabenOrg;

        private string focusField;

        #endregion

        #region Constructor

        public SolmeRexBuchhaltungManuellMaskeModel(SolmeRexBuchhaltungManuellModel solmerexBuchhaltung)
        {
            // A null owner is rejected at once, because nearly every member dereferences it.
            SolmeRexBuchhaltung = solmerexBuchhaltung ?? throw new ArgumentNullException(nameof(solmerexBuchhaltung));

            BuchenCommand = new DelegateCommand(x => Buchen());
            LoeschenCommand = new DelegateCommand(x => Loeschen());
            LeerenCommand = new DelegateCommand(x => Leeren());

            // Both providers have the same type and differ only in the boolean flag; SetMaske also
            // uses them to turn stored ids back into search results.
            KostenstellenAutoCompleteProvider = new KostenstellenAutoCompleteProviderEx(SolmeRexBuchhaltung.Mandant.Id, false);
            KostentraegerAutoCompleteProvider = new KostenstellenAutoCompleteProviderEx(SolmeRexBuchhaltung.Mandant.Id, true);
            // Konto search is scoped by the Wirtschaftsjahr, while the two providers above are
            // scoped by the Mandant id.
            KontenAutoCompleteProvider = new KontoAutoCompleteProviderEx(SolmeRexBuchhaltung.Wirtschaftsjahr);

            // Holds one entry per month from GetMonate, formatting each tuple's Item2 as a short
            // date string in the current culture.
            AnDatumList = solmerexBuchhaltung.Wirtschaftsjahr.GetMonate().Select(x => x.Item2.ToString("d")).ToList().AsReadOnly();

            // Starts with an empty form, which also sets AnDatum to the Wirtschaftsjahr end date,
            // AnSollHaben to Soll and the first focus field.
            SetMaske(null);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Besides focus and the Buchungsart of new bookings, this mode is set by SetMaske itself
        /// when it loads a booking.
        /// </summary>
        public bool IsModusErfassenVortraege
        {
            get { return this.isModusErfassenVortraege; }
            set
            {
                if (this.isModusErfassenVortraege != value)
                {
                    this.isModusErfassenVortraege = value;

                    OnPropertyChanged(nameof(IsModusErfassenVortraege));

                    // Turning the mode on clears the form only when no booking is being edited;
                    // turning it off leaves the fields as they are. When SetMaske sets this
                    // property for a new form it keeps the current value, so this branch does not
                    // call SetMaske again.
                    if (value && this.EditBuchung == null)
                    {
                        SetMaske(null);
                    }
                }
            }
        }

        public bool IsSettingMaske
        {
            get { return this.isSettingMaske; }
            private set
            {
                if (this.isSettingMaske != value)
                {
                    this.isSettingMaske = value;
                    OnPropertyChanged(nameof(IsSettingMaske));
                }
            }
        }

        protected SolmeRexBuchhaltungManuellModel SolmeRexBuchhaltung { get; }

        public KostenstellenAutoCompleteProviderEx KostenstellenAutoCompleteProvider { get; private set; }

        public KostenstellenAutoCompleteProviderEx KostentraegerAutoCompleteProvider { get; private set; }

        public KontoAutoCompleteProviderEx KontenAutoCompleteProvider { get; private set; }

        /// <summary>
        /// Derived from EditBuchung; the EditBuchung setter raises its notification.
        /// </summary>
        public bool IsEditingBuchung => EditBuchung != null;

        /// <summary>
        /// The two titles and IsEditingBuchung depend on this value, so they are notified together
        /// with it.
        /// </summary>
        protected SolmerexBuchung EditBuchung
        {
            get { return this.editBuchung; }
            private set
            {
                if (this.editBuchung != value)
                {
                    this.editBuchung = value;
                    OnPropertyChanged(nameof(EditBuchung));
                    OnPropertyChanged(nameof(IsEditingBuchung));
                    OnPropertyChanged(nameof(AnTitle));
                    OnPropertyChanged(nameof(VonTitle));
                }
            }
        }

        /// <summary>
        /// Example: while booking Nummer 17 is edited this reads "von Kostenträger / Kostenstelle
        /// (Korrektur 17)"; without an edited booking the suffix is empty.
        /// </summary>
        public string VonTitle => $"von Kostenträger / Kostenstelle{(IsEditingBuchung ? $" (Korrektur {EditBuchung?.Nummer})" : string.Empty)}";

        /// <summary>
        /// Setting true adds one and setting false subtracts one, but only while the counter is
        /// above zero, so it never goes negative. Example: two loads start (2), the first callback
        /// ends (1), the getter still reports busy.
        /// </summary>
        public bool VonIsBusyWerte
        {
            get { return this.vonIsBusyWerte > 0; }
            set
            {
                if (value || this.vonIsBusyWerte > 0)
                {
                    this.vonIsBusyWerte += value ? 1 : -1;
                    OnPropertyChanged(nameof(VonIsBusyWerte));
                }
            }
        }

        /// <summary>
        /// The balance reload runs before the change notification; during SetMaske it returns at
        /// once.
        /// </summary>
        public ISearchResult VonKostenstelle
        {
            get { return this.vonKostenstelle; }
            set
            {
                if (this.vonKostenstelle != value)
                {
                    this.vonKostenstelle = value;
                    CheckSetBetrag(true);
                    OnPropertyChanged(nameof(VonKostenstelle));
                }
            }
        }

        public ISearchResult VonKostentraeger
        {
            get { return this.vonKostentraeger; }
            set
            {
                if (this.vonKostentraeger != value)
                {
                    this.vonKostentraeger = value;
                    CheckSetBetrag(true);
                    OnPropertyChanged(nameof(VonKostentraeger));
                }
            }
        }

        /// <summary>
        /// A Konto change can also change whether Menge is enabled, since that depends on the
        /// Konten of both sides.
        /// </summary>
        public ISearchResult VonKonto
        {
            get { return this.vonKonto; }
            set
            {
                if (this.vonKonto != value)
                {
                    this.vonKonto = value;
                    CheckSetBetrag(true);
                    CheckMengeEnabled();
                    OnPropertyChanged(nameof(VonKonto));
                }
            }
        }

        /// <summary>
        /// Only CheckSetBetrag writes this value, through the load callback or by clearing it.
        /// </summary>
        public decimal? VonBetragAktuell
        {
            get { return this.vonBetragAktuell; }
            private set
            {
                if (this.vonBetragAktuell != value)
                {
                    this.vonBetragAktuell = value;
                    OnPropertyChanged(nameof(VonBetragAktuell));
                }
            }
        }

        public string AnTitle => $"an Kostenträger / Kostenstelle{(IsEditingBuchung ? $" (Korrektur {EditBuchung?.Nummer})" : string.Empty)}";

        public bool AnIsBusyWerte
        {
            get { return this.anIsBusyWerte > 0; }
            set
            {
                if (value || this.anIsBusyWerte > 0)
                {
                    this.anIsBusyWerte += value ? 1 : -1;
                    OnPropertyChanged(nameof(AnIsBusyWerte));
                }
            }
        }

        public ISearchResult AnKostenstelle
        {
            get { return this.anKostenstelle; }
            set
            {
                if (this.anKostenstelle != value)
                {
                    this.anKostenstelle = value;
                    CheckSetBetrag(false);
                    OnPropertyChanged(nameof(AnKostenstelle));
                }
            }
        }

        public ISearchResult AnKostentraeger
        {
            get { return this.anKostentraeger; }
            set
            {
                if (this.anKostentraeger != value)
                {
                    this.anKostentraeger = value;
                    CheckSetBetrag(false);
                    OnPropertyChanged(nameof(AnKostentraeger));
                }
            }
        }

        public ISearchResult AnKonto
        {
            get { return this.anKonto; }
            set
            {
                if (this.anKonto != value)
                {
                    this.anKonto = value;
                    CheckSetBetrag(false);
                    CheckMengeEnabled();
                    OnPropertyChanged(nameof(AnKonto));
                }
            }
        }

        /// <summary>
        /// Cuts the amount to two decimals toward zero: 12.349 becomes 12.34 and -1.239 becomes
        /// -1.23. The change check uses the value before cutting, so entering 12.349 while 12.34 is
        /// stored still stores 12.34 and raises notifications.
        /// </summary>
        public decimal? AnBetragBuchen
        {
            get { return this.anBetragBuchen; }
            set
            {
                if (this.anBetragBuchen != value)
                {
                    if (value != null)
                    {
                        value = (Math.Truncate(value.Value * 100)) / 100;
                    }
                    this.anBetragBuchen = value;
                    OnPropertyChanged(nameof(AnBetragBuchen));
                    // The Soll/Haben hint also depends on whether the amount is zero.
                    OnPropertyChanged(nameof(AnSollHabenChangingInfo));
                }
            }
        }

        public BetragTextBox.SollHabenKennzeichen AnSollHaben
        {
            get { return this.anSollHaben; }
            set
            {
                if (this.anSollHaben != value)
                {
                    this.anSollHaben = value;
                    OnPropertyChanged(nameof(AnSollHaben));
                    OnPropertyChanged(nameof(AnSollHabenChangingInfo));
                }
            }
        }

        /// <summary>
        /// Only an edited booking that is already stored (Id not 0) and had a known Soll/Haben
        /// value shows a hint. Example: booking Id 5 loaded as Soll, amount 100, user switches to
        /// Haben, and the text reports the change from Soll to Haben; with amount 0 the hint stays
        /// empty.
        /// </summary>
        public string AnSollHabenChangingInfo
        {
            get
            {
                if (IsSettingMaske || this.editSollHabenOrg == BetragTextBox.SollHabenKennzeichen.Unbekannt || (EditBuchung?.Id ?? 0) == 0)
                {
                    return string.Empty;
                }

                if ((AnBetragBuchen ?? decimal.Zero) != decimal.Zero && AnSollHaben != this.editSollHabenOrg)
                {
                    return $"Soll/Haben Kennzeichen wird von {this.editSollHabenOrg} auf {AnSollHaben} geändert.";
                }
                return string.Empty;
            }
        }

        public decimal? AnMenge
        {
            get { return this.anMenge; }
            set
            {
                if (this.anMenge != value)
                {
                    this.anMenge = value;
                    OnPropertyChanged(nameof(AnMenge));
                }
            }
        }

        /// <summary>
        /// Written only by CheckMengeEnabled; when false, GetBuchung stores Menge 0 whatever
        /// AnMenge holds.
        /// </summary>
        public bool AnMengeEnabled
        {
            get { return this.anMengeEnabled; }
            private set
            {
                if (this.anMengeEnabled != value)
                {
                    this.anMengeEnabled = value;
                    OnPropertyChanged(nameof(AnMengeEnabled));
                }
            }
        }

        /// <summary>
        /// A null date is replaced by the Wirtschaftsjahr end date, and in that case the
        /// notification is raised even when the stored value did not change, so a cleared control
        /// shows the default again. If the owner or its Wirtschaftsjahr is null, the value stays
        /// null.
        /// </summary>
        public DateTime? AnDatum
        {
            get { return this.anDatum; }
            set
            {
                var standard = false;
                if (value == null)
                {
                    value = SolmeRexBuchhaltung?.Wirtschaftsjahr?.Endedatum;
                    standard = true;
                }
                if (this.anDatum != value)
                {
                    this.anDatum = value;
                    // The same flag also marks an ordinary change, so one notification covers both
                    // cases.
                    standard = true;
                }
                if (standard)
                {
                    OnPropertyChanged(nameof(AnDatum));
                }
            }
        }

        public ReadOnlyCollection<string> AnDatumList { get; }

        public string AnBelegnummer
        {
            get { return this.anBelegnummer; }
            set
            {
                if (this.anBelegnummer != value)
                {
                    this.anBelegnummer = value;
                    OnPropertyChanged(nameof(AnBelegnummer));
                }
            }
        }

        public string AnBuchungstext
        {
            get { return this.anBuchungstext; }
            set
            {
                if (this.anBuchungstext != value)
                {
                    this.anBuchungstext = value;
                    OnPropertyChanged(nameof(AnBuchungstext));
                }
            }
        }

        public decimal? AnBetragAktuell
        {
            get { return this.anBetragAktuell; }
            private set
            {
                if (this.anBetragAktuell != value)
                {
                    this.anBetragAktuell = value;
                    OnPropertyChanged(nameof(AnBetragAktuell));
                }
            }
        }

        /// <summary>
        /// Derived from ValidateBuchungError; the ValidateBuchungError setter raises both
        /// notifications.
        /// </summary>
        public bool HasValidateBuchungError => !string.IsNullOrEmpty(ValidateBuchungError);

        /// <summary>
        /// Filled by BuchenValidate with the joined messages and cleared by every SetMaske.
        /// </summary>
        public string ValidateBuchungError
        {
            get { return this.validateBuchungError; }
            set
            {
                if (this.validateBuchungError != value)
                {
                    this.validateBuchungError = value;
                    OnPropertyChanged(nameof(ValidateBuchungError));
                    OnPropertyChanged(nameof(HasValidateBuchungError));
                }
            }
        }

        /// <summary>
        /// Refreshes the balance of one side: true for Von, false for An. It returns at once after
        /// disposal or while SetMaske runs, and the finally block of SetMaske calls it for both
        /// sides afterwards.
        /// </summary>
        internal void CheckSetBetrag(bool forVonMaske)
        {
            if (SolmeRexBuchhaltung.IsDisposed)
            {
                return;
            }
            if (IsSettingMaske)
            {
                return;
            }

            if (forVonMaske)
            {
                // Without a Kostenstelle and a Kostentraeger nothing is loaded and the shown
                // balance is cleared; a Konto alone does not start a load.
                if (VonKostenstelle == null && VonKostentraeger == null)
                {
                    this.VonBetragAktuell = null;
                    return;
                }
                // The busy count goes up before the load starts and the callback lowers it again.
                // A missing Konto is passed as id 0, while missing Kostenstelle or Kostentraeger
                // ids are passed as null.
                VonIsBusyWerte = true;

                SolmeRexBuchhaltung.LoadWertKostenstelle(VonKonto?.Id ?? 0, VonKostenstelle?.Id, VonKostentraeger?.Id, () =>
                {
                    // The callback reads the selections again when it runs rather than reusing the
                    // ids passed to the load, so it always shows the value for the fields as they
                    // are at that moment.
                    this.VonBetragAktuell = SolmeRexBuchhaltung.GetWertKostenstelle(VonKonto?.Id ?? 0, VonKostenstelle?.Id, VonKostentraeger?.Id);
                    VonIsBusyWerte = false;
                });
            }
            else
            {
                if (AnKostenstelle == null && AnKostentraeger == null)
                {
                    this.AnBetragAktuell = null;
                    return;
                }
                AnIsBusyWerte = true;

                SolmeRexBuchhaltung.LoadWertKostenstelle(AnKonto?.Id ?? 0, AnKostenstelle?.Id, AnKostentraeger?.Id, () =>
                {
                    this.AnBetragAktuell = SolmeRexBuchhaltung.GetWertKostenstelle(AnKonto?.Id ?? 0, AnKostenstelle?.Id, AnKostentraeger?.Id);
                    AnIsBusyWerte = false;
                });
            }
        }

        /// <summary>
        /// Enables Menge when any Konto chosen on either side has Menge set. Ids of 0 (no
        /// selection) are dropped and duplicates merged. Example: Von Konto 12 and An Konto 12 give
        /// the list [12]; with no Konto on either side Menge is disabled without a lookup.
        /// </summary>
        private void CheckMengeEnabled()
        {
            if (SolmeRexBuchhaltung.IsDisposed)
            {
                return;
            }
            if (IsSettingMaske)
            {
                return;
            }

            var result = true;
            var kontoIds = (new[] { AnKonto?.Id ?? 0, VonKonto?.Id ?? 0 }).Where(x => x != 0).Distinct().ToList();
            if (kontoIds.Count == 0)
            {
                result = false;
            }
            else
            {
                result = SolmeRexBuchhaltung.Management.CheckLoadKonten(kontoIds, false).Values.Any(x => x.Menge);
            }

            AnMengeEnabled = result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Passing null clears the form for a new booking; passing a booking loads it for
        /// correction. The previous IsSettingMaske value is saved and restored instead of set to
        /// false, so a nested call does not end the outer call's suppression early.
        /// </summary>
        internal void SetMaske(SolmerexBuchung editBuchung)
        {
            var isSettingMaske = IsSettingMaske;
            IsSettingMaske = true;
            try
            {
                // Clears the selection in the owner's Bwa list whenever the form is reset or
                // loaded.
                if (SolmeRexBuchhaltung?.Bwa != null)
                {
                    SolmeRexBuchhaltung.Bwa.SelectedItem = null;
                }

                // EditBuchung is set before the fields so that the titles and IsEditingBuchung
                // already match the new booking.
                EditBuchung = editBuchung;

                // An id of 0 means the field was empty and becomes null; other ids are looked up
                // through the matching provider.
                VonKostenstelle = editBuchung == null || editBuchung.QuelleSolmeRexId == 0 ? null : KostenstellenAutoCompleteProvider.SearchById(editBuchung?.QuelleSolmeRexId ?? 0);
                VonKostentraeger = editBuchung == null || editBuchung.QuelleKTrId == 0 ? null : KostentraegerAutoCompleteProvider.SearchById(editBuchung?.QuelleKTrId ?? 0);
                VonKonto = editBuchung == null || editBuchung.QuelleKontoId == 0 ? null : KontenAutoCompleteProvider.SearchById(editBuchung?.QuelleKontoId ?? 0);

                AnKostenstelle = editBuchung == null || editBuchung.ZielSolmeRexId == 0 ? null : KostenstellenAutoCompleteProvider.SearchById(editBuchung?.ZielSolmeRexId ?? 0);
                AnKostentraeger = editBuchung == null || editBuchung.ZielKTrId == 0 ? null : KostentraegerAutoCompleteProvider.SearchById(editBuchung?.ZielKTrId ?? 0);
                AnKonto = editBuchung == null || editBuchung.ZielKontoId == 0 ? null : KontenAutoCompleteProvider.SearchById(editBuchung?.ZielKontoId ?? 0);

                // With a null booking every value below becomes null, so AnDatum falls back to the
                // Wirtschaftsjahr end date.
                AnBetragBuchen = editBuchung?.Betrag;
                AnMenge = editBuchung?.Menge;
                AnDatum = editBuchung?.Datum;
                AnBelegnummer = editBuchung?.Belegnummer;
                AnBuchungstext = editBuchung?.Buchungstext;

                // Turns the booking's Soll/Haben value into the BetragTextBox value; a new form
                // defaults to Soll, and values other than Soll and Haben become Unbekannt.
                switch (editBuchung?.SollHaben ?? SollHabenKennzeichen.Soll)
                {
                    case SollHabenKennzeichen.Soll:
                        AnSollHaben = BetragTextBox.SollHabenKennzeichen.Soll;
                        break;
                    case SollHabenKennzeichen.Haben:
                        AnSollHaben = BetragTextBox.SollHabenKennzeichen.Haben;
                        break;
                    default:
                        AnSollHaben = BetragTextBox.SollHabenKennzeichen.Unbekannt;
                        break;
                }
                // Taken after the switch so that AnSollHabenChangingInfo compares against what the
                // booking had when it was loaded.
                this.editSollHabenOrg = AnSollHaben;

                // An edited Vortragsbuchung without QuelleSolmeRexId turns the mode on, an edited
                // ManuelleUmbuchung turns it off, and a new form or any other Buchungsart keeps
                // the current mode.
                IsModusErfassenVortraege = (editBuchung != null && editBuchung.Buchungsart == KostenstellenBuchungArt.Vortragsbuchung && (editBuchung == null || editBuchung.QuelleSolmeRexId == 0)) || ((editBuchung == null || editBuchung.Buchungsart != KostenstellenBuchungArt.ManuelleUmbuchung) ? IsModusErfassenVortraege : false);
            }
            finally
            {
                // The flag must be restored before the checks below, because they return early
                // while it is set; in a nested call the outer flag is still set, so only the outer
                // call's finally actually runs them.
                IsSettingMaske = isSettingMaske;

                ValidateBuchungError = null;
                CheckSetBetrag(true);
                CheckSetBetrag(false);
                CheckMengeEnabled();
                FocusFirstControl();
            }
        }

        /// <summary>
        /// Writes the form into the edited booking object itself, or into a new one when nothing is
        /// being edited, and returns that object.
        /// </summary>
        internal SolmerexBuchung GetBuchung()
        {
            var result = EditBuchung ?? new SolmerexBuchung();
            result.MandantId = SolmeRexBuchhaltung.Mandant.Id;
            result.WirtschaftsjahrId = SolmeRexBuchhaltung.Wirtschaftsjahr.Id;
            result.QuelleSolmeRexId = VonKostenstelle?.Id ?? 0;
            result.QuelleKTrId = VonKostentraeger?.Id ?? 0;
            result.QuelleKontoId = VonKonto?.Id ?? 0;
            result.ZielSolmeRexId = AnKostenstelle?.Id ?? 0;
            result.ZielKTrId = AnKostentraeger?.Id ?? 0;
            result.ZielKontoId = AnKonto?.Id ?? 0;
            // Empty inputs become neutral values: amount 0, Menge 0 (also when Menge is disabled),
            // DateTime.MinValue for a missing date, and empty strings for the texts.
            result.Betrag = AnBetragBuchen ?? decimal.Zero;
            result.Menge = AnMengeEnabled ? (AnMenge ?? decimal.Zero) : decimal.Zero;
            result.Datum = AnDatum ?? DateTime.MinValue;
            result.Belegnummer = AnBelegnummer ?? string.Empty;
            result.Buchungstext = AnBuchungstext ?? string.Empty;
            switch (AnSollHaben)
            {
                case BetragTextBox.SollHabenKennzeichen.Soll:
                    result.SollHaben = SollHabenKennzeichen.Soll;
                    break;
                case BetragTextBox.SollHabenKennzeichen.Haben:
                    result.SollHaben = SollHabenKennzeichen.Haben;
                    break;
                default:
                    result.SollHaben = SollHabenKennzeichen.Unbekannt;
                    break;
            }

            // Quelle and Buchungsart are set only for new bookings (Id 0); an edited booking keeps
            // its own. Example: a new booking in Vortrag mode becomes a Vortragsbuchung, otherwise
            // a ManuelleUmbuchung.
            if (result.Id == 0)
            {
                // The Quelle depends on whether the owner's Management reports being online.
                result.Quelle = SolmeRexBuchhaltung.Management.IsOnline ? Buchungsquellen.MANUELL_WEB_SOLMEREX : Buchungsquellen.Dialogerfassung;
                result.Buchungsart = IsModusErfassenVortraege ? KostenstellenBuchungArt.Vortragsbuchung : KostenstellenBuchungArt.ManuelleUmbuchung;
            }

            return result;
        }

        /// <summary>
        /// Runs the owner's validation; on failure it shows all messages joined by line breaks and
        /// moves focus to the control of the first field name it recognises. Unrecognised names are
        /// skipped, and the result is false either way.
        /// </summary>
        private bool BuchenValidate(SolmerexBuchung buch)
        {
            if (SolmeRexBuchhaltung.ValidateBuchung(buch, out var errorMsgs, out var fields))
            {
                return true;
            }
            else
            {
                ValidateBuchungError = string.Join(Environment.NewLine, errorMsgs);
                foreach (var f in fields)
                {
                    switch (f)
                    {
                        case "QuelleSolmeRex":
                        case "QuelleSolmeRexId":
                            FocusField = nameof(VonKostenstelle);
                            return false;
                        case "QuelleKTr":
                        case "QuelleKTrId":
                            FocusField = nameof(VonKostentraeger);
                            return false;
                        case "QuelleKonto":
                        case "QuelleKontoId":
                            FocusField = nameof(VonKonto);
                            return false;
                        case "ZielSolmeRex":
                        case "ZielSolmeRexId":
                            FocusField = nameof(AnKostenstelle);
                            return false;
                        case "ZielKTr":
                        case "ZielKTrId":
                            FocusField = nameof(AnKostentraeger);
                            return false;
                        case "ZielKonto":
                        case "ZielKontoId":
                            FocusField = nameof(AnKonto);
                            return false;
                        case "Betrag":
                        case "SollHaben":
                            FocusField = nameof(AnBetragBuchen);
                            return false;
                        case "Menge":
                            FocusField = nameof(AnMenge);
                            return false;
                        case "Datum":
                            FocusField = nameof(AnDatum);
                            return false;
                        case "Belegnummer":
                            FocusField = nameof(AnBelegnummer);
                            return false;
                        case "Buchungstext":
                            FocusField = nameof(AnBuchungstext);
                            return false;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Nothing happens until the owner is initialized or after it is disposed. A booking that
        /// fails IsValidMaskenBuchung only gets a message box; one that fails BuchenValidate gets
        /// the error text and focus; only a booking that passes both is saved and the form reset.
        /// </summary>
        private void Buchen()
        {
            if (!SolmeRexBuchhaltung.IsInitialized || SolmeRexBuchhaltung.IsDisposed)
            {
                return;
            }
            try
            {
                var buch = GetBuchung();
                if (!SolmeRexBuchhaltung.IsValidMaskenBuchung(buch, out var err))
                {
                    MessageBoxExtensions.MsgBox(SolmeRexBuchhaltung.Window, err, _ => { });
                    return;
                }

                if (!BuchenValidate(buch))
                {
                    return;
                }
                SolmeRexBuchhaltung.SaveBuchung(buch);

                SetMaske(null);
            }
            catch (Exception ex)
            {
                // Any exception from building, validating or saving is shown in a message box and
                // the form keeps its values.
                MessageBoxExtensions.MsgBox(SolmeRexBuchhaltung.Window, ex);
            }
        }

        /// <summary>
        /// Only a stored booking (Id not 0) can be removed, and only after the Yes/No prompt, which
        /// defaults to Yes.
        /// </summary>
        private void Loeschen()
        {
            if (!SolmeRexBuchhaltung.IsInitialized || SolmeRexBuchhaltung.IsDisposed)
            {
                return;
            }
            try
            {
                var buch = GetBuchung();
                if (buch.Id == 0)
                {
                    return;
                }

                if (!SolmeRexBuchhaltung.IsValidMaskenBuchung(buch, out var err))
                {
                    MessageBoxExtensions.MsgBox(SolmeRexBuchhaltung.Window, err, _ => { });
                    return;
                }

                MessageBoxExtensions.MsgBox(SolmeRexBuchhaltung.Window, "Soll die Buchung gelöscht werden?",
                    button =>
                    {
                        if (button == MbButtons.Yes)
                        {
                            // The callback has its own try/catch, so errors from the removal or
                            // the reset are reported from inside the callback as well.
                            try
                            {
                                SolmeRexBuchhaltung.RemoveBuchungen(new[] { buch });
                                SetMaske(null);
                            }
                            catch (Exception ex)
                            {
                                MessageBoxExtensions.MsgBox(SolmeRexBuchhaltung.Window, ex);
                            }
                        }
                    },
                    "Löschen Buchung", MbButtons.YesNo, MbButtons.Yes, MbIcons.Question);
            }
            catch (Exception ex)
            {
                MessageBoxExtensions.MsgBox(SolmeRexBuchhaltung.Window, ex);
            }
        }

        /// <summary>
        /// Clears the form and ends any correction, under the same initialized/disposed guard as
        /// the other commands.
        /// </summary>
        private void Leeren()
        {
            if (!SolmeRexBuchhaltung.IsInitialized || SolmeRexBuchhaltung.IsDisposed)
            {
                return;
            }
            SetMaske(null);
        }

        /// <summary>
        /// In Vortrag mode input starts on the An side, because a Vortragsbuchung loaded by
        /// SetMaske has no Kostenstelle on the Von side.
        /// </summary>
        private void FocusFirstControl()
        {
            if (IsModusErfassenVortraege)
            {
                this.FocusField = nameof(AnKostentraeger);
            }
            else
            {
                this.FocusField = nameof(VonKostentraeger);
            }
        }

        #endregion

        #region Commands

        public ICommand BuchenCommand { get; private set; }

        public ICommand LoeschenCommand { get; private set; }

        public ICommand LeerenCommand { get; private set; }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged with the given property name for every listener subscribed at
        /// that moment.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region IFocusHandlerFocusModel

        /// <summary>
        /// The values are property names taken with nameof. The setter always stores the value and
        /// schedules the notification 100 ms later on the window's dispatcher, even when the name
        /// has not changed, so asking for the same field again still raises the notification.
        /// </summary>
        public string FocusField
        {
            get { return this.focusField; }
            set
            {
                this.focusField = value;
                SolmeRexBuchhaltung.Window.Dispatcher.Delay(TimeSpan.FromMilliseconds(100), () => OnPropertyChanged(nameof(FocusField)));
            }
        }
        #endregion
    }
}
