/*
 * Edits the bookkeeping settings of one Mandant. General fields such as UStId, OSS begin and end
 * dates and Leistungsdatum sit beside per-Wirtschaftsjahr settings, and those are shown through a
 * BindingSource pointed at whichever year wjCb selects. On showing, the years are loaded through a
 * ManagerPool and each non-deleted year gets an OldWirtschaftsjahr snapshot. Cancelling, or
 * answering No when closing, writes those snapshots back. Saving validates the UStId and OSS dates
 * before writing the general fields to the Mandant, while UStVA rhythms, consolidation and booking
 * accounts are handled by static methods of a separate assembly called by reflection.
 */
using Vallalia;
namespace DrariRia.Design
{
    #region Usings

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Diagnostics;
    using System.Linq;
    using System.Windows.Forms;
    using System.Reflection;
    using System.IO;
    using System.Globalization;
    using Vallalia.BusinessObjects;
    using Vallalia.Common;
    using Vallalia.Rechnungswesen;
    using Vallalia.Rechnungswesen.Buchen;
    using Vallalia.Steuern;

    #endregion

    /// <summary>
    /// Modal form. DialogResult becomes OK only through a successful UeberBn_Click, whether clicked
    /// directly or run from the Yes answer in OnClosing.
    /// </summary>
    internal class MandantFibuDialog : Form {
        #region Nested types

        /// <summary>
        /// Snapshot of the editable settings of one year, taken when the dialog opens, so edits
        /// made through the bindings can be detected (IsChanged) and undone (ResetSettings).
        /// </summary>
        private struct OldWirtschaftsjahr {
            private readonly bool td;
            private readonly Wirtschaftsjahr wj;
            private readonly bool changed;

            private readonly bool fWBuchungen;
            private readonly bool periodenbuchhaltung;
            private readonly UStVAKorrektur uStVaKorrekturStandard;
            /// <summary>
            /// Key is the id and Value the loaded object at snapshot time, because the object may
            /// be null while an id is set; IsChanged compares only the Key.
            /// </summary>
            private readonly KeyValuePair<long, GliederungBase> gliederungBwa;
            private readonly KeyValuePair<long, Sachkonto> fWKontoKursgewinn;
            private readonly KeyValuePair<long, Sachkonto> fWKontoKursverlust;
            private readonly bool uStVAFristVerlaengerung;
            private readonly short kz13BStandard;
            private readonly bool ossTeilnahme;

            #region constructor

            /// <summary>
            /// hasPeriodenBuchungen tells whether the year already holds period bookings and is
            /// kept only to lock the Periodenbuchhaltung checkbox. A null year throws, since every
            /// later call reads from it.
            /// </summary>
            internal OldWirtschaftsjahr(Wirtschaftsjahr wj, bool hasPeriodenBuchungen) {
                if (wj == null) {
                    throw new ArgumentNullException(nameof(wj));
                }

                this.wj = wj;
                td = hasPeriodenBuchungen;
                // Captured so ResetSettings can put the Changed flag back last, after its
                // restoring assignments.
                changed = wj.Changed;

                fWBuchungen = wj.FWBuchungen;
                periodenbuchhaltung = wj.Periodenbuchhaltung;
                uStVaKorrekturStandard = wj.UStVaKorrekturStandard;
                gliederungBwa = new KeyValuePair<long, GliederungBase>(wj.GliederungBwaId, wj.GliederungBwa);
                fWKontoKursgewinn = new KeyValuePair<long, Sachkonto>(wj.FWKontoKursgewinnId, wj.FWKontoKursgewinn);
                fWKontoKursverlust = new KeyValuePair<long, Sachkonto>(wj.FWKontoKursverlustId, wj.FWKontoKursverlust);
                uStVAFristVerlaengerung = wj.UStVAFristVerlaengerung;
                kz13BStandard = wj.Kz13BStandard;
                ossTeilnahme = wj.OSSTeilnahme;
            }

            #endregion

            #region public properties
            /// <summary>
            /// Filled from the booking query in OnShown; ShowWj reads it to decide whether
            /// Periodenbuchhaltung may be edited.
            /// </summary>
            public readonly bool HasPeriodenBuchungen => td;

            #endregion

            #region methods
            /// <summary>
            /// Compares the live year with the snapshot. Reference settings count as changed only
            /// when their id differs, so another object with the same id is not a change.
            /// </summary>
            internal bool IsChanged() {
                if (wj.GliederungBwaId != gliederungBwa.Key) {
                    return true;
                }

                if (wj.FWBuchungen != fWBuchungen ||
                    wj.Periodenbuchhaltung != periodenbuchhaltung ||
                    wj.UStVaKorrekturStandard != uStVaKorrekturStandard ||
                    wj.FWKontoKursgewinnId != fWKontoKursgewinn.Key ||
                    wj.FWKontoKursverlustId != fWKontoKursverlust.Key ||
                    wj.UStVAFristVerlaengerung != uStVAFristVerlaengerung ||
                    wj.Kz13BStandard != kz13BStandard ||
                    wj.OSSTeilnahme != ossTeilnahme) {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Writes every snapshot value back onto the year. When an object was captured it is
            /// assigned; otherwise only the id is restored, which covers settings that had an id
            /// but no loaded object.
            /// </summary>
            internal void ResetSettings() {
                // Setze die Objektreferenz.
                if (gliederungBwa.Value != null) {
                    wj.GliederungBwa = gliederungBwa.Value;
                }
                else {
                    wj.GliederungBwaId = gliederungBwa.Key;
                }

                if (fWKontoKursgewinn.Value != null) {
                    wj.FWKontoKursgewinn = fWKontoKursgewinn.Value;
                }
                else {
                    wj.FWKontoKursgewinnId = fWKontoKursgewinn.Key;
                }

                if (fWKontoKursverlust.Value != null) {
                    wj.FWKontoKursverlust = fWKontoKursverlust.Value;
                }
                else {
                    wj.FWKontoKursverlustId = fWKontoKursverlust.Key;
                }

                // Setze die Basiswerte
                wj.FWBuchungen = fWBuchungen;
                wj.Periodenbuchhaltung = periodenbuchhaltung;
                wj.UStVaKorrekturStandard = uStVaKorrekturStandard;
                wj.UStVAFristVerlaengerung = uStVAFristVerlaengerung;
                wj.Kz13BStandard = kz13BStandard;
                wj.OSSTeilnahme = ossTeilnahme;
                // Restored last so the flag reflects the snapshot state rather than the effect of
                // the assignments above.
                wj.Changed = changed;
            }
            #endregion
        }

        #endregion

        /// <summary>
        /// File name of the tax library, looked up in the application's base directory on every
        /// reflective call.
        /// </summary>
        private const string UstvalibDll = "vallalia.ustvalib.dll";
        /// <summary>
        /// Full name of the type whose public methods are invoked by name.
        /// </summary>
        private const string UstvalibType = "vallalia.UStVALib.UStVA";

        private readonly Mandant mandant;
        private readonly string laufwerk;
        /// <summary>
        /// Year requested by the caller; 0 or less means no request, and OnShown falls back to the
        /// Mandant's current years.
        /// </summary>
        private readonly long firstSelectedWjId;
        /// <summary>
        /// Passed on unchanged to the OSS Niederlassungen/Warenlieferer form.
        /// </summary>
        private readonly bool hotlinemodusAktiv;
        /// <summary>
        /// Cached result of the Leistungsdatum licence check: null until first asked, then true or
        /// false for the dialog's lifetime.
        /// </summary>
        private bool? lizenzLeistungsdatum;
        /// <summary>
        /// Items of gliederungBwaCb: the 'Keine' dummy first, then the Mandant's BWA structures.
        /// </summary>
        private List<GliederungBase> gBwa;
        /// <summary>
        /// Id lookup over the same entries as gBwa. It turns the bound GliederungBwaId into an item
        /// and finds ids that must be reset.
        /// </summary>
        private Dictionary<long, GliederungBase> gAll;
        /// <summary>
        /// Set when a button closes the dialog after handling the changes itself, so OnClosing does
        /// not ask again.
        /// </summary>
        private bool isButtonClose;
        /// <summary>
        /// True while ShowWj rebinds; the OSS handler uses it to tell a year switch from a user
        /// click.
        /// </summary>
        private bool isShowingWj;
        /// <summary>
        /// Suppresses the OSS Teilnahme checks while code changes the checkbox, either by rebinding
        /// or by unticking it after a failed check.
        /// </summary>
        private bool dontCheckOSSTeilnahmeCheckedChanged;
        /// <summary>
        /// One snapshot per non-deleted year shown in wjCb. Its keys are also the years whose OSS
        /// flag is recomputed after a date change.
        /// </summary>
        private readonly Dictionary<Wirtschaftsjahr, OldWirtschaftsjahr> oldWirtschaftsjahre;

        /// <summary>
        /// InitializeComponent must run before CreateBindings because the bindings attach to its
        /// controls. Setting CancelButton makes Escape click abbrBn, so Escape also resets the
        /// years through AbbrBn_Click.
        /// </summary>
        public MandantFibuDialog(Mandant mandant, string laufwerk, long selectedWjId, bool hotlinemodusAktiv) {
            InitializeComponent();
            CreateBindings();

            Font = SystemFonts.MessageBoxFont;

            CancelButton = abbrBn;

            this.mandant = mandant;
            this.laufwerk = laufwerk;
            firstSelectedWjId = selectedWjId;
            this.hotlinemodusAktiv = hotlinemodusAktiv;
            oldWirtschaftsjahre = new Dictionary<Wirtschaftsjahr, OldWirtschaftsjahr>();

            // The combo shows each Sachverhalt's short text and stores its NummerPg, which is
            // bound to the year's Kz13BStandard.
            kz13BStandardCb.DataSource = UStVA13BSachverhalt.GetSachverhalte().ToList();
            kz13BStandardCb.DisplayMember = nameof(UStVA13BSachverhalt.ParagraphWithShortedTextSingleLine);
            kz13BStandardCb.ValueMember = nameof(UStVA13BSachverhalt.NummerPg);
        }

        /// <summary>
        /// Null when no year is selected or wjCb is empty; most handlers return early in that case.
        /// </summary>
        private Wirtschaftsjahr CurrentWirtschaftsjahr => wjCb.SelectedItem as Wirtschaftsjahr;

        /// <summary>
        /// Parses the begin date text anew on each access. It accepts 010721, 01072021, 01.07.2021
        /// or 01.07.21, all meaning 1 July 2021 with the default two-digit-year range. An empty
        /// field and text that does not parse both yield DateTime.MinValue, which the rest of the
        /// class treats as no date.
        /// </summary>
        private DateTime OSSBeginndatum {
            get {
                if (string.IsNullOrEmpty(ossBeginndatumTxt.Text)) {
                    return DateTime.MinValue;
                }

                DateTime dr;
                if (DateTime.TryParseExact(
                    ossBeginndatumTxt.Text,
                    new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy", "dd.MM.yy" },
                    null,
                    DateTimeStyles.None,
                    out dr)) {
                    
                    return dr;
                }

                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Same parsing rules as OSSBeginndatum, applied to the end date field.
        /// </summary>
        private DateTime OSSEndedatum {
            get {
                if (string.IsNullOrEmpty(ossEndedatumTxt.Text)) {
                    return DateTime.MinValue;
                }

                DateTime dr;
                if (DateTime.TryParseExact(
                    ossEndedatumTxt.Text,
                    new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy", "dd.MM.yy" },
                    null,
                    DateTimeStyles.None,
                    out dr)) {
                    
                    return dr;
                }

                return DateTime.MinValue;
            }
        }

        #region Methods

        /// <summary>
        /// Wires the controls to bindingSource, whose DataSource ShowWj later swaps to the selected
        /// year. BeginInit/EndInit defer the source's initialization until all bindings are added.
        /// </summary>
        private void CreateBindings() {
            bindingSource.BeginInit();

            var gliederungBindings = new List<Binding>();
            var uStVaKorrekturStandardBindings = new List<Binding>();

            // gliederung und fw-konten können mit null gesetzt werden
            // deshalb gibt's bei der id test um 0
            gliederungBindings.Add(gliederungBwaCb.DataBindings.Add(nameof(gliederungBwaCb.SelectedItem), bindingSource, nameof(Wirtschaftsjahr.GliederungBwaId), true, DataSourceUpdateMode.OnValidation));

            fWBuchungenChk.DataBindings.Add(nameof(fWBuchungenChk.Checked), bindingSource, nameof(Wirtschaftsjahr.FWBuchungen), false, DataSourceUpdateMode.OnPropertyChanged);
            // The account text boxes only display; their Format handler turns the bound Sachkonto
            // into number and name.
            fWKontoKursgewinnTxt.DataBindings.Add(nameof(fWKontoKursgewinnTxt.Text), bindingSource, nameof(Wirtschaftsjahr.FWKontoKursgewinn), true, DataSourceUpdateMode.OnPropertyChanged).Format += bindingKonto_Format;
            fWKontoKursverlustTxt.DataBindings.Add(nameof(fWKontoKursverlustTxt.Text), bindingSource, nameof(Wirtschaftsjahr.FWKontoKursverlust), true, DataSourceUpdateMode.OnPropertyChanged).Format += bindingKonto_Format;

            wjPeriodenbuchhaltungChk.DataBindings.Add(nameof(wjPeriodenbuchhaltungChk.Checked), bindingSource, nameof(Wirtschaftsjahr.Periodenbuchhaltung), false, DataSourceUpdateMode.OnPropertyChanged);
            wjUStVAFristVerlaengerungChk.DataBindings.Add(nameof(wjUStVAFristVerlaengerungChk.Checked), bindingSource, nameof(Wirtschaftsjahr.UStVAFristVerlaengerung), false, DataSourceUpdateMode.OnPropertyChanged);
            wjOSSTeilnahmeChk.DataBindings.Add(nameof(wjOSSTeilnahmeChk.Checked), bindingSource, nameof(Wirtschaftsjahr.OSSTeilnahme), false, DataSourceUpdateMode.OnPropertyChanged);
            
            // Bound without formatting, so the selected Sachverhalt's NummerPg is written to
            // Kz13BStandard as is.
            kz13BStandardCb.DataBindings.Add(nameof(kz13BStandardCb.SelectedValue), bindingSource, nameof(Wirtschaftsjahr.Kz13BStandard), false, DataSourceUpdateMode.OnPropertyChanged);
            
            // Both radio buttons bind to the same enum property; the Format/Parse handlers below
            // map it to and from each radio's Checked state.
            uStVaKorrekturStandardBindings.Add(ustvaKorrStdNaechsteMonatRadio.DataBindings.Add(nameof(ustvaKorrStdNaechsteMonatRadio.Checked), bindingSource, nameof(Wirtschaftsjahr.UStVaKorrekturStandard), true, DataSourceUpdateMode.OnPropertyChanged));
            uStVaKorrekturStandardBindings.Add(ustvaKorrStdOriginalMonatRadio.DataBindings.Add(nameof(ustvaKorrStdOriginalMonatRadio.Checked), bindingSource, nameof(Wirtschaftsjahr.UStVaKorrekturStandard), true, DataSourceUpdateMode.OnPropertyChanged));

            // gliederung und uStVaKorrekturStandard benötigen spezielle Parse und Format behandlung
            foreach (var gb in gliederungBindings) {
                gb.Parse += bindGliederung_Parse;
                gb.Format += bindGliederung_Format;
            }

            foreach (var gb in uStVaKorrekturStandardBindings) {
                gb.Parse += bindUStVaKorrekturStandard_Parse;
                gb.Format += bindUStVaKorrekturStandard_Format;
            }

            bindingSource.EndInit();
        }

        /// <summary>
        /// Loads everything once the form is visible: Refresh paints the empty form before the slow
        /// loading runs under a wait cursor. Any exception is shown and closes the dialog, so a
        /// failed load does not leave a half-filled form open.
        /// </summary>
        protected override void OnShown(EventArgs e) {
            base.OnShown(e);

            Refresh();

            try {
                Cursor = Cursors.WaitCursor;

                ustidTextBox.Text = mandant.UStId;

                // Dates not after the OLE automation zero date (30.12.1899) count as unset and
                // leave the field empty, such as a DateTime.MinValue stored after saving an empty
                // field.
                ossBeginndatumTxt.Text = mandant.OSSBeginndatum > DateTime.FromOADate(0)
                    ? mandant.OSSBeginndatum.ToString("dd.MM.yyyy")
                    : string.Empty;
                ossEndedatumTxt.Text = mandant.OSSEndedatum > DateTime.FromOADate(0)
                    ? mandant.OSSEndedatum.ToString("dd.MM.yyyy")
                    : string.Empty;
                // Assigning Checked raises LeistungsdatumChk_CheckedChanged when the value
                // changes, so the licence and Periodenbuchhaltung checks already run here.
                leistungsdatumChk.Checked = mandant.LeistungsdatumAktiv;

                var wjTdIds = new List<long>();
                using (var mp = new ManagerPool(laufwerk)) {
                    // Years are loaded only for a stored Mandant (Id above 0), and only once.
                    if (mandant.Id > 0 && !mandant.WirtschaftsjahreLoaded) {
                        mp.GetManager<MandantManager>().LoadWirtschaftsjahre(mandant);
                    }

                    if (mandant.Wirtschaftsjahre.Count > 0) {
                        var wirtschaftsjahrManager = mp.GetManager<WirtschaftsjahrManager>();
                        // Kontenplans and referenced accounts are loaded in bulk so
                        // bindingKonto_Format and the account buttons can read wj.Kontenplan and
                        // the FW accounts.
                        wirtschaftsjahrManager.LoadKontenplaene(mandant.Wirtschaftsjahre, false);
                        wirtschaftsjahrManager.LoadReferencedKonten(mandant.Wirtschaftsjahre, false);
                    }

                    if (mandant.Id > 0) {
                        // Collects the ids of years that already hold period bookings; a new
                        // Mandant has none.
                        wjTdIds.AddRange(mp.GetManager<BuchungBilanzBaseManager>().HasPeriodenBuchungen(mandant.Id, null));
                    }

                    // Must run before the loop below, which checks each year's GliederungBwaId
                    // against gAll.
                    LoadGliederungen(mp);

                    // The FW panel needs one of the two Kanzlei licences. The Perioden and
                    // Leistungsdatum panels also show without it when the setting is already in
                    // use, so an active setting stays visible and can be switched off.
                    var showFw = VallaliaLizenz.IstVallaliaKanzleiLizenz(laufwerk) || VallaliaLizenz.IsSolbelorKanzleiLizenz(laufwerk);
                    wjFwPanel.Visible = showFw;
                    
                    wjPeriodenPanel.Visible = showFw || mandant.Wirtschaftsjahre.Any(x => !x.Geloescht && x.Periodenbuchhaltung);
                    allgLeistungsdatumPanel.Visible = showFw || mandant.LeistungsdatumAktiv;
                    
                    // Passing null makes every non-deleted year count; the checkbox is not yet
                    // bound to a year at this point.
                    CheckOSSNiederlWarenlVisibility(null);
                    
                    LoadAndDisplayUstvaZmIntervall(mp);
                }

                mandantBindingSource.DataSource = mandant;
                gliederungBwaCb.DataSource = gBwa;

                // WjPanel
                var javarr = new List<Wirtschaftsjahr>();
                // Deleted years are neither listed nor snapshotted, so they are never compared or
                // reset.
                foreach (var wj in mandant.Wirtschaftsjahre) {
                    if (wj.Geloescht) {
                        continue;
                    }

                    // The snapshot is taken before an unknown GliederungBwaId is cleared to 0.
                    // Such a year therefore counts as changed, and a No on closing puts the old id
                    // back.
                    oldWirtschaftsjahre.Add(wj, new OldWirtschaftsjahr(wj, wjTdIds.Contains(wj.Id)));
                    if (!gAll.ContainsKey(wj.GliederungBwaId)) {
                        wj.GliederungBwaId = 0;
                    }
                    javarr.Add(wj);
                }

                // Sorts newest first by Endedatum, so a year ending 31.12.2023 comes before one
                // ending 31.12.2022, and javarr[0] below is the latest year.
                javarr.Sort(new Comparison<Wirtschaftsjahr>((x, y) => y.Endedatum.CompareTo(x.Endedatum)));

                wjCb.DataSource = javarr;
                wjCb.DisplayMember = nameof(Wirtschaftsjahr.DisplayText);

                // Picks the year to show: the requested id, else the current Fibu year, else the
                // current year, else the newest listed year. With none at all the year combo is
                // disabled.
                Wirtschaftsjahr activeWj = null;
                if (firstSelectedWjId > 0) {
                    activeWj = mandant.FindWirtschaftsjahr(firstSelectedWjId);
                }

                if (activeWj == null) {
                    activeWj = mandant.AktuellesWirtschaftsjahrFiBu;
                }

                if (activeWj == null) {
                    activeWj = mandant.AktuellesWirtschaftsjahr;
                }

                if (activeWj == null && javarr.Count > 0) {
                    activeWj = javarr[0];
                }

                if (activeWj != null) {
                    wjCb.SelectedItem = activeWj;
                }
                else {
                    wjCb.Enabled = false;
                }

                // Called directly because assigning an item that is already selected raises no
                // SelectedIndexChanged. With no year it rebinds to the bare type and blanks the
                // rhythm fields.
                ShowWj();

                // Both assignments raise their CheckedChanged handlers when they change the value,
                // and those call into the tax library.
                istHauptmandantUstvaKonsiCheckBox.Checked = mandant.UStVAKonsoHauptmandant;
                verbuchungUstvaSvzErgebnisCheckBox.Checked = mandant.UStVAVerbuchung;
            }
            catch (Exception ex) {
                Vallalia.Common.ExceptionHandler.Show(this, ex);
                Close();
            }
            finally {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs for every close, including the window's close box. Button-driven closes skip the
        /// prompt; otherwise, when any year snapshot differs, the user saves, discards or stays.
        /// Only year settings are compared, so edits to UStId, OSS dates or Leistungsdatum alone
        /// close without a prompt and are not written to the Mandant.
        /// </summary>
        protected override void OnClosing(CancelEventArgs e) {
            // The base call runs first so a Closing handler can cancel before anything is asked.
            base.OnClosing(e);
            if (e.Cancel) {
                return;
            }

            if (isButtonClose) {
                return;
            }

            var isChanged = false;
            foreach (var wjOld in oldWirtschaftsjahre.Values) {
                if (wjOld.IsChanged()) {
                    isChanged = true;
                    break;
                }
            }

            if (isChanged) {
                var dr = MessageBox.Show(
                    this,
                    "Sie haben Änderungen an den vallalia.fibu Einstellungen vorgenommen.\r\nMöchten Sie diese übernehmen?",
                    "Änderungen übernehmen?",
                    MessageBoxButtons.YesNoCancel,
                    MessageBoxIcon.Question);

                if (dr == DialogResult.Cancel) {
                    e.Cancel = true;
                    return;
                }

                if (dr == DialogResult.No) {
                    ResetSettings();
                }
                else if (dr == DialogResult.Yes) {
                    // Runs the full save with its validation. UeberBn_Click sets isButtonClose
                    // only after every check passes, so a false flag means a message was shown and
                    // the dialog stays open.
                    ueberBn.PerformClick();
                    if (!isButtonClose) {
                        e.Cancel = true;
                        return;
                    }
                    DialogResult = DialogResult.OK;
                }
            }
        }

        /// <summary>
        /// The OSS Niederlassungen/Warenlieferer panel is shown in three cases: the current year's
        /// checkbox is ticked, the Mandant already has such entries, or another non-deleted year
        /// takes part in OSS. ignoreWj is left out of the year test because its state is read from
        /// the checkbox instead.
        /// </summary>
        private void CheckOSSNiederlWarenlVisibility(Wirtschaftsjahr ignoreWj) {
            allgOssNiederLwarenlPanel.Visible = wjOSSTeilnahmeChk.Checked || (
                mandant != null && (
                    mandant.OSSNiederlWarenl.Count > 0
                    || mandant.Wirtschaftsjahre.Any(x => x != ignoreWj && !x.Geloescht && x.OSSTeilnahme)
                )
            );
        }

        /// <summary>
        /// Rebuilds both collections from scratch. A 'Keine' dummy comes first so a year without a
        /// BWA structure has an item to show. Only structures of type BWA are kept; gAll.Add throws
        /// on a duplicate id, which OnShown reports before closing.
        /// </summary>
        private void LoadGliederungen(ManagerPool mp) {
            gBwa = new List<GliederungBase>();
            gAll = new Dictionary<long, GliederungBase>();

            var dummyGliederung = new GliederungBase(); // Dummy Instanz für leere Gliederung
            dummyGliederung.Bezeichnung = "Keine";
            gBwa.Add(dummyGliederung);
            gAll.Add(dummyGliederung.Id, dummyGliederung);
            
            var guliederungManager = mp.GetManager<GliederungManager>();

            if (mandant.Id > 0) {
                var all = guliederungManager.LoadListMandant(mandant.Id, true, null);
                foreach (var gliederung in all.Values) {
                    switch (gliederung.Typ) {
                        case Gliederungstyp.BWA:
                            gBwa.Add(gliederung);
                            gAll.Add(gliederung.Id, gliederung);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Shared by wjCb and gliederungBwaCb.
        /// </summary>
        private void Cbs_SelectionChangeCommitted(object sender, EventArgs e) {
            // Hier wird der Fokus auf den ueberBn gesetzt, nur damit der
            // Fokus vom Control wegkommt. Sonst schlagen die databindings
            // ein bißchen übel zu.
            ueberBn.Focus();
            ((Control)sender).Focus();
            // After the forced validation the combo's value is in the year, so ShowWj redraws from
            // current data.
            ShowWj();
        }

        /// <summary>
        /// Also fires for selections made by code, such as setting wjCb's DataSource or
        /// SelectedItem in OnShown. ShowWj thus runs from both this handler and
        /// Cbs_SelectionChangeCommitted.
        /// </summary>
        private void WjCb_SelectedIndexChanged(object sender, EventArgs e) {
            ShowWj();
        }

        /// <summary>
        /// Rebinds the source to the bare type first, so the controls no longer read from or write
        /// to a year while every snapshot is put back. Mandant fields set directly by the checkbox
        /// handlers are not in the snapshots and stay as they are.
        /// </summary>
        private void ResetSettings() {
            bindingSource.DataSource = typeof(Wirtschaftsjahr);
            
            foreach (var wjOld in oldWirtschaftsjahre.Values) {
                wjOld.ResetSettings();
            }
        }

        /// <summary>
        /// isButtonClose is set before Close so OnClosing does not compare the just-restored years
        /// and ask again.
        /// </summary>
        private void AbbrBn_Click(object sender, EventArgs e) {
            ResetSettings();
            isButtonClose = true;
            Close();
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure shows a message and returns with the
        /// dialog open. The order is: UStId format, OSS date shape and lower limits, date order,
        /// conflicts with filed OSS returns, then the library's UStId check. Only when all pass are
        /// the general fields written and the dialog closed with OK. The year settings are already
        /// in the year objects through the bindings.
        /// </summary>
        private void UeberBn_Click(object sender, EventArgs e) {
            if (!ValidateUstId()) {
                return;
            }

            // Validierung OSSBeginn und -Ende
            // muss VOR der Überprüfung OSS-Voranmelden stehen!
            var ossBeginn = OSSBeginndatum;
            
            if (ossBeginn != DateTime.MinValue) {
                // Begin must be the first day of a quarter. The candidates are 1 January, April,
                // July and October of the entered year, and only month and day are compared. For
                // example, 15.04.2022 matches none, and the message lists 01.01.2022, 01.04.2022,
                // 01.07.2022 and 01.10.2022.
                var daten = new[] { 1, 4, 7, 10 }.Select(month => new DateTime(ossBeginn.Year, month, 1)).ToArray();
                if (!daten.Any(x => x.Month == ossBeginn.Month && x.Day == ossBeginn.Day)) {
                    MessageBox.Show(this,
                    "Bitte geben Sie für OSS Beginndatum den Beginn des Quartals an ab dem OSS gemeldet werden soll." + Environment.NewLine + "z.B.:" + Environment.NewLine + string.Join(Environment.NewLine, daten.Select(x => x.ToString("dd.MM.yyyy"))),
                    "Ungültige Angabe OSS Beginndatum",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                    return;
                }

                // A quarter start before 01.07.2021 is refused, e.g. 01.04.2021.
                var date2021 = new DateTime(2021, 7, 1);
                if (ossBeginn < date2021) {
                    MessageBox.Show(this,
                        "Das OSS Beginndatum kann nicht vor dem 01.07.2021 liegen.",
                        "Ungültige Angabe OSS Beginndatum",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return;
                }
            }
            
            var ossEnde = OSSEndedatum;
            if (ossEnde != DateTime.MinValue) {
                // End must be the last day of a quarter: one day before 1 January, April, July and
                // October gives 31.12 of the previous year, 31.03, 30.06 and 30.09. Since only
                // month and day are compared, 31.12.2023 matches through the candidate 31.12.2022.
                var daten = new[] { 1, 4, 7, 10 }.Select(month => new DateTime(ossEnde.Year, month, 1).AddDays(-1)).ToArray();
                if (!daten.Any(x => x.Month == ossEnde.Month && x.Day == ossEnde.Day)) {
                    MessageBox.Show(this,
                    "Bitte geben Sie für OSS Endedatum das Ende des Quartals an bis zu dem OSS gemeldet werden soll." + Environment.NewLine + "z.B.:" + Environment.NewLine + string.Join(Environment.NewLine, daten.Select(x => x.ToString("dd.MM.yyyy"))),
                    "Ungültige Angabe OSS Endedatum",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);

                    return;
                }
                
                // The lower limit is 30.06.2021, the day before the earliest allowed begin.
                var date2021 = new DateTime(2021, 7, 1).AddDays(-1);
                if (ossEnde < date2021) {
                    MessageBox.Show(this,
                        "Das OSS Endedatum kann nicht vor dem 30.06.2021 liegen.",
                        "Ungültige Angabe OSS Endedatum",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);
                    
                    return;
                }
            }
            
            // Only checked when both dates are set; an unset date never conflicts.
            if (ossBeginn != DateTime.MinValue && ossEnde != DateTime.MinValue && ossEnde < ossBeginn) {
                MessageBox.Show(this,
                    "Das OSS Endedatum kann nicht vor dem OSS Beginndatum liegen.",
                    "Ungültige Angabe OSS Endedatum",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                
                return;
            }

            // Filed returns are looked up only when at least one date is set.
            if (ossBeginn != DateTime.MinValue || ossEnde != DateTime.MinValue) {
                (DateTime beginn, string beginnMonat, DateTime ende, string endeMonat)? minmax = null;
                using (var pool = new ManagerPool(laufwerk)) {
                    // The tuple holds the start of the first and the end of the last filed OSS
                    // return, with display texts for their months; no value means nothing has been
                    // filed.
                    minmax = pool.GetManager<OssMeldungManager>().LoadFirstAndLastOssMeldungen(mandant.Id);
                }

                // Validierung ob die Datumsangaben nicht im Konflikt zu bereits abgegebenen Meldungen stehen
                if (minmax.HasValue && ossBeginn != DateTime.MinValue && ossBeginn > minmax.Value.beginn) {
                    MessageBox.Show(this,
                        "Eine OSS Meldung erfolgte bereits für " + minmax.Value.beginnMonat + ", das OSS Beginndatum darf deshalb nicht nach dieser Meldung liegen.",
                        "Ungültige Angabe OSS Beginndatum",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return;
                }
                
                if (minmax.HasValue && ossEnde != DateTime.MinValue && ossEnde < minmax.Value.ende) {
                    MessageBox.Show(this,
                        "Eine OSS Meldung erfolgte bereits für " + minmax.Value.endeMonat + ", das OSS Endedatum darf deshalb nicht vor dieser Meldung liegen.",
                        "Ungültige Angabe OSS Endedatum",
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk);

                    return;
                }
            }
            
            // The tax library is asked only when the UStId text differs from the stored value; it
            // gets the dialog as owner and the current time. Anything but a true result keeps the
            // old UStId and aborts the save, with a message only when reflection produced one.
            if (mandant.UStId != ustidTextBox.Text) {
                string errorMessage;
                var result = ExecuteUstvalibWithReflection("CheckIDNummerKonsolidierung", new object[] { laufwerk, this, mandant, ustidTextBox.Text, DateTime.Now }, out errorMessage);
                if (result is bool check && check) {
                    mandant.UStId = ustidTextBox.Text;
                }
                else {
                    if (!string.IsNullOrWhiteSpace(errorMessage)) {
                        MessageBox.Show(this, errorMessage, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return;
                }
            }

            // Empty or unparseable OSS date fields are stored as DateTime.MinValue, which OnShown
            // later shows as an empty field.
            mandant.LeistungsdatumAktiv = leistungsdatumChk.Checked;
            
            mandant.OSSBeginndatum = ossBeginn;
            mandant.OSSEndedatum = ossEnde;

            // Set before Close so OnClosing skips its prompt.
            isButtonClose = true;
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Decides from the dialog's OSS dates, not the stored ones, whether a year may take part
        /// in OSS. Only years ending after 01.07.2021 qualify, and at least one date must be set.
        /// The begin test passes when the begin is unset, the year starts on or after it, or the
        /// year contains it; the end test works the same way. Example: year 01.01.2022–31.12.2022
        /// with begin 01.07.2021 and no end gives true; with end 31.12.2021 it gives false.
        /// </summary>
        private bool IsOssTeilnahme(Wirtschaftsjahr wj) {
            // Settings von diesem Dialog
            var ossBeginn = OSSBeginndatum; // vallalia.fibu.OSSBeginndatum
            var ossEnde = OSSEndedatum; // vallalia.fibu.OSSEndedatum
            if (wj.Endedatum > new DateTime(2021, 7, 1)) {
                // WL ist 2021 oder später
                if (ossBeginn != DateTime.MinValue || ossEnde != DateTime.MinValue) {
                    if (ossBeginn == DateTime.MinValue || wj.Beginndatum >= ossBeginn || (wj.Beginndatum <= ossBeginn && wj.Endedatum >= ossBeginn)) { 
                        if (ossEnde == DateTime.MinValue || wj.Endedatum <= ossEnde || (wj.Beginndatum <= ossEnde && wj.Endedatum >= ossEnde)) { 
                            // WL ist von oder innerhalb von Voranmeldung
                            return true;
                        }
                    }
                }
            }
            
            return false;
        }

        /// <summary>
        /// Counts one use of a feature number. It records the user's SBNummer when an authenticated
        /// user with a positive number exists, else 0.
        /// </summary>
        private void SetStatistik(int featureNr) {
            var account = Vallalia.Security.AuthContext.GetAuthenticatedUser(laufwerk, false);
            if (account != null && account.SBNummer > 0) {
                AppStatWriter.Collect(laufwerk, featureNr, account.SBNummer, 1);
            }
            else {
                AppStatWriter.Collect(laufwerk, featureNr, 0, 1);
            }
        }

        /// <summary>
        /// Points the bindings at the selected year, or at the bare type when none is selected, and
        /// refreshes what the bindings do not cover. The previous isShowingWj value is restored in
        /// finally, so a nested call does not clear an outer one's flag.
        /// </summary>
        private void ShowWj() {
            var tmpIsShowingWj = isShowingWj;
            isShowingWj = true;

            try {
                var wj = CurrentWirtschaftsjahr;
                // Rebinding pushes the new year's OSS flag into the checkbox; the flag keeps that
                // from being checked as if the user had ticked it.
                dontCheckOSSTeilnahmeCheckedChanged = true;
                bindingSource.DataSource = wj ?? (object)typeof(Wirtschaftsjahr);
                dontCheckOSSTeilnahmeCheckedChanged = false;
                
                OldWirtschaftsjahr oldWj;
                if (wj != null && oldWirtschaftsjahre.TryGetValue(wj, out oldWj)) {
                    // Periodenbuchhaltung can only be switched while the year has no period
                    // bookings; unknown years and no selection leave it disabled.
                    wjPeriodenbuchhaltungChk.Enabled = !oldWj.HasPeriodenBuchungen;
                }
                else {
                    wjPeriodenbuchhaltungChk.Enabled = false;
                }

                // A fresh ManagerPool per call, because the rhythm texts depend on the selected
                // year.
                using (var pool = new ManagerPool(laufwerk)) {
                    LoadAndDisplayUstvaZmIntervall(pool);
                }
            }
            finally {
                isShowingWj = tmpIsShowingWj;
            }
        }

        /// <summary>
        /// Opens the account selector on the year's Kontenplan (0 when the year has none) with the
        /// current account preselected. Confirming with an emptied list clears the account;
        /// cancelling leaves it unchanged.
        /// </summary>
        private void FWKontoKursgewinnBn_Click(object sender, EventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            var kontenplanNr = wj.Kontenplan != null ? wj.Kontenplan.Nummer : 0;
            var curKonto = wj.FWKontoKursgewinn;
            Sachkonto sachkonto;
            if (SelectKonto(kontenplanNr, curKonto, null, out sachkonto)) {
                wj.FWKontoKursgewinn = sachkonto;
            }
        }

        /// <summary>
        /// Same flow as the Kursgewinn button, for the Kursverlust account.
        /// </summary>
        private void FWKontoKursverlustBn_Click(object sender, EventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            var kontenplanNr = wj.Kontenplan != null ? wj.Kontenplan.Nummer : 0;
            var curKonto = wj.FWKontoKursverlust;
            Sachkonto sachkonto;
            if (SelectKonto(kontenplanNr, curKonto, null, out sachkonto)) {
                wj.FWKontoKursverlust = sachkonto;
            }
        }

        /// <summary>
        /// The form gets the Mandant itself, so any changes it makes land on that object and are
        /// not covered by the year snapshots.
        /// </summary>
        private void ElsterSettingsBn_Click(object sender, EventArgs e) {
            using (var form = new MandantElsterForm(laufwerk, mandant)) {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs the account selector with the current account as the only preselected entry in the
        /// ref list. Returns whether the user confirmed. On confirm, sachkonto is the first
        /// returned account, or null for an empty list; on cancel it is null.
        /// </summary>
        private bool SelectKonto(long kontenplanNr, Sachkonto selectedKonto, IEnumerable<Kontenfunktionen> onlyFunktionen, out Sachkonto sachkonto) {
            var returnKonten = new List<Sachkonto>();
            if (selectedKonto != null) {
                returnKonten.Add(selectedKonto);
            }

            var selected = Selector.ShowDialogSachkonten(
                this,
                laufwerk,
                mandant.Id,
                false,
                true,
                kontenplanNr,
                null,
                onlyFunktionen,
                null,
                ref returnKonten);

            if (selected) {
                sachkonto = returnKonten.Count == 0 ? null : returnKonten[0];
            }
            else {
                sachkonto = null;
            }

            return selected;
        }

        /// <summary>
        /// Runs after the field has validated, and the result only shows through errorProvider, so
        /// leaving the field is never blocked.
        /// </summary>
        private void UstidTextBox_Validated(object sender, EventArgs e) {
            ValidateUstId();
        }

        /// <summary>
        /// An empty UStId is accepted; otherwise UstIdChecker decides, and its message appears next
        /// to the field. The error is cleared first so a corrected entry loses the old icon.
        /// </summary>
        private bool ValidateUstId() {
            errorProvider.SetError(ustidTextBox, string.Empty);

            if (string.IsNullOrEmpty(ustidTextBox.Text)) {
                return true;
            }

            string message;
            if (UstIdChecker.Check(ustidTextBox.Text, out message)) {
                return true;
            }

            errorProvider.SetError(ustidTextBox, message);
            return false;
        }

        /// <summary>
        /// Lets the tax library edit the UStVA rhythm as of the year's end date; a true result
        /// means a change, so the display is reloaded.
        /// </summary>
        private void UstvaRhythmusButton_Click(object sender, EventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            string message;
            var result = ExecuteUstvalibWithReflection("StartEinstellungUStVARhythmus", new object[] { this, laufwerk, mandant, wj.Endedatum }, out message);
            if (result is bool check && check) {
                using (var pool = new ManagerPool(laufwerk)) {
                    LoadAndDisplayUstvaZmIntervall(pool);
                }
            }
            else if (result != null && !string.IsNullOrWhiteSpace(message)) {
                MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Same flow as the UStVA rhythm button, for the ZM reporting interval.
        /// </summary>
        private void ZmIntervallButton_Click(object sender, EventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            string message;
            var result = ExecuteUstvalibWithReflection("StartEinstellungZMRhythmus", new object[] { this, laufwerk, mandant, wj.Endedatum }, out message);
            if (result is bool check && check) {
                using (var pool = new ManagerPool(laufwerk)) {
                    LoadAndDisplayUstvaZmIntervall(pool);
                }
            }
            else if (result != null && !string.IsNullOrWhiteSpace(message)) {
                MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }
        
        /// <summary>
        /// Fills the two read-only rhythm fields for the selected year through the tax library. A
        /// failed call yields null, and the 'as string' cast also gives null for any other type, so
        /// the field stays empty and the error text is dropped. Without a year both buttons are
        /// disabled and the fields cleared.
        /// </summary>
        private void LoadAndDisplayUstvaZmIntervall(ManagerPool pool) {
            if (pool == null) {
                throw new NullReferenceException(nameof(pool));
            }

            var wj = CurrentWirtschaftsjahr;
            ustvaRhythmusButton.Enabled = wj != null;
            zmIntervallButton.Enabled = wj != null;
            if (wj != null) {
                var message = default(string);
                ustvaRhythmusTextBox.Text = ExecuteUstvalibWithReflection("AnzeigenAktuellenUStVARhythmus", new object[] { pool, wj }, out message) as string;
                zmIntervallTextBox.Text = ExecuteUstvalibWithReflection("AnzeigenAktuellenZMRhythmus", new object[] { pool, wj }, out message) as string;
            }
            else {
                ustvaRhythmusTextBox.Text = null;
                zmIntervallTextBox.Text = null;
            }
        }

        /// <summary>
        /// Ticking asks whether this Mandant may be a main Mandant as of the year's begin. A
        /// returned Mandant means it is already a sub-Mandant there, so the flag stays false;
        /// otherwise the flag follows whether the call ran without error text. Unticking asks
        /// whether consolidated returns exist, and if so ticks the box again, re-entering this
        /// handler's ticking branch. Without a year the box is unticked, re-entering through the
        /// unticking branch.
        /// </summary>
        private void IstHauptmandantUstvaKonsiCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (istHauptmandantUstvaKonsiCheckBox.Checked) {
                var wj = CurrentWirtschaftsjahr;
                if (wj == null) {
                    istHauptmandantUstvaKonsiCheckBox.Checked = false;
                    return;
                }

                string message;
                var result = ExecuteUstvalibWithReflection("CheckAlsHauptmandantEx", new object[] { laufwerk, mandant, wj.Beginndatum }, out message);
                if (result is Mandant otherMandant) {
                    MessageBox.Show(this, string.Format("Der Mandant kann nicht als Hauptmandant verwendet werden, da dieser bereits Untermandant bei Mandant '{0} - {1}' ist.", otherMandant.Nummer, otherMandant.Bezeichnung), "Prüfen Mandant", MessageBoxButtons.OK, MessageBoxIcon.Error);   
                    mandant.UStVAKonsoHauptmandant = false;
                }
                else {
                    if (!string.IsNullOrWhiteSpace(message)) {
                        MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    mandant.UStVAKonsoHauptmandant = string.IsNullOrWhiteSpace(message);
                }
            }
            else {
                string message;
                var result = ExecuteUstvalibWithReflection("AlsHauptmandantAktiv", new object[] { laufwerk, mandant }, out message);
                if (result is bool addNebenmandanten) {
                    if (addNebenmandanten) {
                        MessageBox.Show(this, "Die Einstellung Hauptmandant USTVA Konsolidierung kann nicht entfernt werden, da über diesen Mandanten bereits konsolidierte UStVA bearbeitet und übertragen wurden.", "Prüfen Mandant", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        mandant.UStVAKonsoHauptmandant = true;
                        istHauptmandantUstvaKonsiCheckBox.Checked = true;
                        return;
                    }
                }

                if (result != null && !string.IsNullOrWhiteSpace(message)) {
                    MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                mandant.UStVAKonsoHauptmandant = false;
            }
        }

        /// <summary>
        /// Opens the library's editor for the sub-Mandants as of the year's begin; the designer
        /// binding enables the button only while the Mandant is a main Mandant.
        /// </summary>
        private void UstvaKonsiNebenmandantenButton_Click(object sender, EventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            string message;
            var result = ExecuteUstvalibWithReflection("AddNebenmandanten", new object[] { this, laufwerk, mandant, wj.Beginndatum }, out message);
            if (result != null && !string.IsNullOrWhiteSpace(message)) {
                MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Ticking requires booking accounts. When CheckKonten reports them missing, the account
        /// selection opens and the check runs again. Only a passing second check keeps the box
        /// ticked; otherwise it is unticked, which re-enters this handler and clears the flag. A
        /// failed first call leaves flag and box as they are.
        /// </summary>
        private void VerbuchungUstvaSvzErgebnisCheckBox_CheckedChanged(object sender, EventArgs e) {
            if (verbuchungUstvaSvzErgebnisCheckBox.Checked) {
                string message;
                var result = ExecuteUstvalibWithReflectionEx("CheckKonten", new[] { typeof(string), typeof(Mandant) }, new object[] { laufwerk, mandant }, out message);
                if (result is bool check) {
                    if (check) {
                        mandant.UStVAVerbuchung = true;
                    }
                    else {
                        var parameterTypes = new List<Type>() { typeof(IWin32Window), laufwerk.GetType(), mandant.GetType() };
                        string zzzNoMessageZzz;
                        ExecuteUstvalibWithReflectionEx("AuswahlUStVAVerbuchungskonten", parameterTypes.ToArray(), new object[] { this, laufwerk, mandant }, out zzzNoMessageZzz);
                        string checkMessage;
                        var isOk = ExecuteUstvalibWithReflectionEx("CheckKonten", new[] { typeof(string), typeof(Mandant) }, new object[] { laufwerk, mandant }, out checkMessage);
                        if (isOk is bool ok && ok) {
                            mandant.UStVAVerbuchung = true;
                        }
                        else {
                            mandant.UStVAVerbuchung = false;
                            verbuchungUstvaSvzErgebnisCheckBox.Checked = false;
                        }
                    }
                }
                else if (result != null && !string.IsNullOrWhiteSpace(message)) {
                    MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            else {
                mandant.UStVAVerbuchung = false;
            }
        }

        /// <summary>
        /// Opens the library's account selection on its own, whatever the checkbox state.
        /// </summary>
        private void KontenauswahlVerbuchenUstvabutton_Click(object sender, EventArgs e) {
            var parameterTypes = new List<Type>() { typeof(IWin32Window), laufwerk.GetType(), mandant.GetType() };
            string message;
            ExecuteUstvalibWithReflectionEx("AuswahlUStVAVerbuchungskonten", parameterTypes.ToArray(), new object[] { this, laufwerk, mandant }, out message);
            if (!string.IsNullOrWhiteSpace(message)) {
                MessageBox.Show(this, message, "Fehler beim Aufruf", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// Calls a public method of the tax type found by name only, loading the assembly from the
        /// application directory on each call. Returns the method's result, or null with a German
        /// message when loading, type lookup, method lookup or the call fails. A null result with
        /// no message comes from a method that returned null. An overloaded name makes GetMethod
        /// throw, which ends in the second catch. Invoke ignores its first argument for static
        /// methods.
        /// </summary>
        private object ExecuteUstvalibWithReflection(string methodName, object[] parameterObjects, out string message) {
            message = null;

            Assembly ustvalibAssembly;
            try {
                ustvalibAssembly = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UstvalibDll));
            }
            catch (Exception ex) {
                message = string.Format("Es ist ein Fehler beim Laden der Assembly {0} aufgetreten\n{1}: {2}", UstvalibDll, ex.GetType().Name, ex.Message);
                Trace.TraceError(ex.ToString());
                return null;
            }

            try {
                Type type = ustvalibAssembly.GetType(UstvalibType);
                if (type == null) {
                    message = string.Format("Es konnte der Typ {0} aus der Assembly {1} nicht ermittelt werden", UstvalibType, UstvalibDll);
                    return null;
                }

                var methodInfo = type.GetMethod(methodName);
                if (methodInfo == null) {
                    message = string.Format("Es konnte die Methode {0} für den Typ {1} aus der Assembly {2} nicht ermittelt werden", methodName, UstvalibType, UstvalibDll);
                    return null;
                }

                return methodInfo.Invoke(methodInfo, parameterObjects);
            }
            catch (Exception ex) {
                message = string.Format("Es ist ein Fehler beim Ausführen der Methode {0} für den Typ {1} aufgetreten\n{2}: {3}", methodName, UstvalibType, ex.GetType().Name, ex.Message);
                Trace.TraceError(ex.ToString());
            }

            return null;
        }
        
        /// <summary>
        /// Same as ExecuteUstvalibWithReflection, but looks up a public static method by exact
        /// parameter types, so overloads with the same name can be told apart.
        /// </summary>
        private object ExecuteUstvalibWithReflectionEx(string methodName, Type[] types, object[] parameterObjects, out string message) {
            message = null;

            Assembly ustvalibAssembly;
            try {
                ustvalibAssembly = Assembly.LoadFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, UstvalibDll));
            }
            catch (Exception ex) {
                message = string.Format("Es ist ein Fehler beim Laden der Assembly {0} aufgetreten\n{1}: {2}", UstvalibDll, ex.GetType().Name, ex.Message);
                Trace.TraceError(ex.ToString());
                return null;
            }

            try {
                Type type = ustvalibAssembly.GetType(UstvalibType);
                if (type == null) {
                    message = string.Format("Es konnte der Typ {0} aus der Assembly {1} nicht ermittelt werden", UstvalibType, UstvalibDll);
                    return null;
                }

                var methodInfo = type.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public, null, types, null);
                if (methodInfo == null) {
                    message = string.Format("Es konnte die Methode {0} für den Typ {1} aus der Assembly {2} nicht ermittelt werden", methodName, UstvalibType, UstvalibDll);
                    return null;
                }

                return methodInfo.Invoke(methodInfo, parameterObjects);
            }
            catch (Exception ex) {
                message = string.Format("Es ist ein Fehler beim Ausführen der Methode {0} für den Typ {1} aufgetreten\n{2}: {3}", methodName, UstvalibType, ex.GetType().Name, ex.Message);
                Trace.TraceError(ex.ToString());
            }

            return null;
        }

        /// <summary>
        /// Passes the UStId as currently typed, even before it is saved.
        /// </summary>
        private void OssNiederlWarenlLbBn_Click(object sender, EventArgs e) {
            using (var form = new MandantOssNiederlWarenlForm(laufwerk, mandant, ustidTextBox.Text, hotlinemodusAktiv)) {
                form.ShowDialog(this);
            }
        }

        /// <summary>
        /// Ticking enforces two rules: the Kanzlei licence for Leistungsdatum (asked once, then
        /// cached in lizenzLeistungsdatum), and no non-deleted year may use Periodenbuchhaltung.
        /// Either failure unticks the box, which re-enters this handler with nothing to check.
        /// </summary>
        private void LeistungsdatumChk_CheckedChanged(object sender, EventArgs e) {
            if (leistungsdatumChk.Checked && (lizenzLeistungsdatum ?? (lizenzLeistungsdatum = VallaliaLizenz.HasKanzleiLizenz(laufwerk, VallaliaLizenzKey.FibuLeistungsdatum))) == false) {
                MessageBox.Show(this, "Für die Aktivierung des Leistungsdatum ist eine separate Lizenz erforderlich.", "Fibu Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                leistungsdatumChk.Checked = false;
            }

            if (leistungsdatumChk.Checked && mandant.Wirtschaftsjahre.Any(x => !x.Geloescht && x.Periodenbuchhaltung)) {
                MessageBox.Show(this, "Leistungsdatum kann nicht verwendet werden, Sie verwenden bereits die Periodenbuchhaltung.", "Fibu Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                leistungsdatumChk.Checked = false;
            }
        }

        /// <summary>
        /// Mirror of the Leistungsdatum rule, since the two settings exclude each other. Unticking
        /// writes back to the year through the binding.
        /// </summary>
        private void WjPeriodenbuchhaltungChk_CheckedChanged(object sender, EventArgs e) {
            if (wjPeriodenbuchhaltungChk.Checked && leistungsdatumChk.Checked) {
                MessageBox.Show(this, "Periodenbuchhaltung kann nicht verwendet werden, Sie verwenden bereits Leistungsdatum.", "Fibu Einstellungen", MessageBoxButtons.OK, MessageBoxIcon.Information);
                wjPeriodenbuchhaltungChk.Checked = false;
            }
        }

        /// <summary>
        /// A user tick needs an OSS begin date and a year that IsOssTeilnahme accepts for the
        /// current dates. Otherwise the box is unticked with the flag set, so that change is not
        /// checked again.
        /// </summary>
        private void WjOSSTeilnahmeChk_CheckedChanged(object sender, EventArgs e) {
            if (!dontCheckOSSTeilnahmeCheckedChanged && wjOSSTeilnahmeChk.Checked) {
                if (OSSBeginndatum == DateTime.MinValue) {
                    MessageBox.Show(this, "Bitte geben Sie ein OSS Beginndatum an.", "OSS Teilnahme", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    dontCheckOSSTeilnahmeCheckedChanged = true;
                    wjOSSTeilnahmeChk.Checked = false;
                    dontCheckOSSTeilnahmeCheckedChanged = false;
                }
                else if (bindingSource.DataSource is Wirtschaftsjahr wj) {
                    if (!IsOssTeilnahme(wj)) {
                         MessageBox.Show(this, "Für das Wirtschaftsjahr kann die OSS Teilnahme nicht gesetzt werden, bitte überprüfen Sie OSS Beginn-/Endedatum.", "OSS Teilnahme", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        dontCheckOSSTeilnahmeCheckedChanged = true;
                        wjOSSTeilnahmeChk.Checked = false;
                        dontCheckOSSTeilnahmeCheckedChanged = false;
                    }
                }
            }
            
            // Runs for every change, rebinding included, so the panel follows the year just shown.
            CheckOSSNiederlWarenlVisibility(bindingSource.DataSource as Wirtschaftsjahr);
            
            // Statistik wird nur für das Wirtschaftsjahr raufgezählt
            if (!isShowingWj) {
                if (wjOSSTeilnahmeChk.Checked) {
                    SetStatistik(1210050);
                }
                else {
                    SetStatistik(1210051);
                }
            }
        }
        
        /// <summary>
        /// On leaving a date field, parsed input is reformatted to dd.MM.yyyy (010721 becomes
        /// 01.07.2021), and unparseable text stays as typed. An emptied field returns before the
        /// comparison, so clearing a date does not recompute flags. When the dialog's dates differ
        /// from the stored ones, each snapshotted year's OSS flag is recomputed with
        /// IsOssTeilnahme, overwriting flags set by hand.
        /// </summary>
        private void DateTxts_Leave(object sender, EventArgs e) {
            var tb = sender as TextBox;
            if (tb == null) {
                return;
            }

            if (string.IsNullOrEmpty(tb.Text)) {
                return;
            }

            DateTime dr;
            if (DateTime.TryParseExact(
                tb.Text,
                new[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy", "dd.MM.yy" },
                null,
                DateTimeStyles.None,
                out dr)) {
                tb.Text = dr.ToString("dd.MM.yyyy");
            }

            if (mandant.OSSBeginndatum != OSSBeginndatum || mandant.OSSEndedatum != OSSEndedatum) {
                // Update Flags auf den Wirtschaftsjahren
                foreach (Wirtschaftsjahr wj in oldWirtschaftsjahre.Keys) {
                    wj.OSSTeilnahme = IsOssTeilnahme(wj);
                }
                
                CheckOSSNiederlWarenlVisibility(bindingSource.DataSource as Wirtschaftsjahr);
            }
        }

        /// <summary>
        /// Turns the bound GliederungBwaId into the matching combo item, with null counting as id
        /// 0. An id not in gAll leaves the raw value in place.
        /// </summary>
        private void bindGliederung_Format(object sender, ConvertEventArgs e) {
            // nur die id ist belegt
            long id = 0;
            if (e.Value != null) {
                id = (long)e.Value;
            }

            GliederungBase gliederung;
            if (gAll.TryGetValue(id, out gliederung)) {
                e.Value = gliederung;
            }
        }

        /// <summary>
        /// Writes the selected item's id back; anything that is not a GliederungBase passes through
        /// unchanged.
        /// </summary>
        private void bindGliederung_Parse(object sender, ConvertEventArgs e) {
            var gliederung = e.Value as GliederungBase;
            if (gliederung != null) {
                e.Value = gliederung.Id;
            }
        }

        /// <summary>
        /// Sets each radio's Checked from the year's GetUStVAKorrekturStandard(false) rather than
        /// from the incoming value. Each radio is true only for its own enum member. Without a year
        /// the value is left as it came.
        /// </summary>
        private void bindUStVaKorrekturStandard_Format(object sender, ConvertEventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            var orgSource = (Binding)sender;

            if (orgSource.Control == ustvaKorrStdNaechsteMonatRadio) {
                e.Value = wj.GetUStVAKorrekturStandard(false) == UStVAKorrektur.NaechsterMonat;
            }
            else if (orgSource.Control == ustvaKorrStdOriginalMonatRadio) {
                e.Value = wj.GetUStVAKorrekturStandard(false) == UStVAKorrektur.OriginalMonat;
            }
        }

        /// <summary>
        /// Only a radio that becomes checked supplies its enum member; an unchecked radio or a
        /// missing year leaves e.Value as it came.
        /// </summary>
        private void bindUStVaKorrekturStandard_Parse(object sender, ConvertEventArgs e) {
            if (CurrentWirtschaftsjahr == null) {
                return;
            }

            if (!(e.Value is bool check) || !check) {
                return;
            }

            var orgSource = (Binding)sender;

            if (orgSource.Control == ustvaKorrStdNaechsteMonatRadio) {
                e.Value = UStVAKorrektur.NaechsterMonat;
            }
            else if (orgSource.Control == ustvaKorrStdOriginalMonatRadio) {
                e.Value = UStVAKorrektur.OriginalMonat;
            }
        }

        /// <summary>
        /// Shows an FW account as its number in the year's Kontenplan, a dash and BezeichnungFibu.
        /// Without a Kontenplan, or when that number is empty, the account's own Nummer appears in
        /// parentheses, e.g. '(1234) - name'. Null accounts and a missing year leave the value
        /// unchanged.
        /// </summary>
        private void bindingKonto_Format(object sender, ConvertEventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            var konto = e.Value as Sachkonto;
            if (konto != null) {
                var kontonummer = wj.Kontenplan != null ? konto.GetKontonummer(wj.Kontenplan.Nummer) : string.Empty;
                kontonummer = string.IsNullOrEmpty(kontonummer) ? $"({konto.Nummer})" : kontonummer;
                e.Value = kontonummer + " - " + konto.BezeichnungFibu;
            }
        }
        
        /// <summary>
        /// Inverts a boxed bool: true becomes false and false becomes true. Null and non-bool
        /// values, or no selected year, leave it unchanged.
        /// </summary>
        private void bindingPeriodenbuchhaltungEnabled_Format(object sender, ConvertEventArgs e) {
            var wj = CurrentWirtschaftsjahr;
            if (wj == null) {
                return;
            }

            if (e.Value is bool?) {
                e.Value = !((bool?)e.Value).GetValueOrDefault();
            }
        }

        #endregion

        #region disposing

        /// <summary>
        /// Disposes the components container, which owns the binding sources, error provider and
        /// tooltip, before the base form cleans up its controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            mandantBindingSource = new System.Windows.Forms.BindingSource(components);
            bindingSource = new System.Windows.Forms.BindingSource(components);
            errorProvider = new System.Windows.Forms.ErrorProvider(components);
            ustidTextBox = new System.Windows.Forms.TextBox();
            editBaseControl = new DrariRia.Controls.Edit.EditBaseControl();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            wjPanel = new Vallalia.Common.Controls.VisualStylePanel();
            wjUstvaPanel = new System.Windows.Forms.Panel();
            wjOSSTeilnahmeChk = new System.Windows.Forms.CheckBox();
            istHauptmandantUstvaKonsiCheckBox = new System.Windows.Forms.CheckBox();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            ustvaRhythmusLabel = new System.Windows.Forms.Label();
            kz13BStandardCb = new System.Windows.Forms.ComboBox();
            wjUStVAFristVerlaengerungChk = new System.Windows.Forms.CheckBox();
            label1 = new System.Windows.Forms.Label();
            ustvaKonsiNebenmandantenButton = new System.Windows.Forms.Button();
            zmIntervallButton = new System.Windows.Forms.Button();
            ustvaKorrStdOriginalMonatRadio = new System.Windows.Forms.RadioButton();
            ustvaRhythmusButton = new System.Windows.Forms.Button();
            ustvaKorrStdNaechsteMonatRadio = new System.Windows.Forms.RadioButton();
            zmIntervallTextBox = new System.Windows.Forms.TextBox();
            ustvaRhythmusTextBox = new System.Windows.Forms.TextBox();
            wjPeriodenPanel = new System.Windows.Forms.Panel();
            wjPeriodenbuchhaltungChk = new System.Windows.Forms.CheckBox();
            wjFwPanel = new System.Windows.Forms.Panel();
            fWKontoKursverlustLb = new System.Windows.Forms.Label();
            fWKontoKursgewinnLb = new System.Windows.Forms.Label();
            fWKontoKursverlustBn = new System.Windows.Forms.Button();
            fWKontoKursgewinnBn = new System.Windows.Forms.Button();
            fWKontoKursverlustTxt = new System.Windows.Forms.TextBox();
            fWKontoKursgewinnTxt = new System.Windows.Forms.TextBox();
            fWBuchungenChk = new System.Windows.Forms.CheckBox();
            wjGliederungBwaPanel = new System.Windows.Forms.Panel();
            gliederungBwaCb = new System.Windows.Forms.ComboBox();
            gliederungBwaLb = new System.Windows.Forms.Label();
            wjTitlePanel = new System.Windows.Forms.Panel();
            divider1 = new Vallalia.Common.Controls.Divider();
            wjCb = new System.Windows.Forms.ComboBox();
            wjLb = new System.Windows.Forms.Label();
            allgPanel = new Vallalia.Common.Controls.VisualStylePanel();
            allgLeistungsdatumPanel = new System.Windows.Forms.Panel();
            leistungsdatumChk = new System.Windows.Forms.CheckBox();
            allgOssNiederLwarenlPanel = new System.Windows.Forms.Panel();
            ossNiederlWarenlLbBn = new System.Windows.Forms.Button();
            ossNiederlWarenlLb = new System.Windows.Forms.Label();
            allgOssBeginnEndePanel = new System.Windows.Forms.Panel();
            ossEndedatumLb = new System.Windows.Forms.Label();
            ossEndedatumTxt = new System.Windows.Forms.TextBox();
            ossBeginndatumLb = new System.Windows.Forms.Label();
            ossBeginndatumTxt = new System.Windows.Forms.TextBox();
            allgAllgPanel = new System.Windows.Forms.Panel();
            elsterSettingsBn = new System.Windows.Forms.Button();
            elsterSettingsLb = new System.Windows.Forms.Label();
            verbuchungUstvaSvzErgebnisCheckBox = new System.Windows.Forms.CheckBox();
            ustidLabel = new System.Windows.Forms.Label();
            kontenauswahlVerbuchenUstvabutton = new System.Windows.Forms.Button();
            verbucheUstvaKontenauswahlLabel = new System.Windows.Forms.Label();
            allgTitlePanel = new System.Windows.Forms.Panel();
            label6 = new System.Windows.Forms.Label();
            divider2 = new Vallalia.Common.Controls.Divider();
            buttonPanel = new System.Windows.Forms.Panel();
            abbrBn = new System.Windows.Forms.Button();
            ueberBn = new System.Windows.Forms.Button();
            statusStrip1 = new System.Windows.Forms.StatusStrip();
            toolTip = new System.Windows.Forms.ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)mandantBindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource).BeginInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).BeginInit();
            editBaseControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            wjPanel.SuspendLayout();
            wjUstvaPanel.SuspendLayout();
            wjPeriodenPanel.SuspendLayout();
            wjFwPanel.SuspendLayout();
            wjGliederungBwaPanel.SuspendLayout();
            wjTitlePanel.SuspendLayout();
            allgPanel.SuspendLayout();
            allgLeistungsdatumPanel.SuspendLayout();
            allgOssNiederLwarenlPanel.SuspendLayout();
            allgOssBeginnEndePanel.SuspendLayout();
            allgAllgPanel.SuspendLayout();
            allgTitlePanel.SuspendLayout();
            buttonPanel.SuspendLayout();
            SuspendLayout();
            // 
            // mandantBindingSource
            // 
            mandantBindingSource.DataSource = typeof(Mandant);
            // 
            // bindingSource
            // 
            bindingSource.DataSource = typeof(Wirtschaftsjahr);
            // 
            // errorProvider
            // 
            errorProvider.ContainerControl = this;
            // 
            // ustidTextBox
            // 
            ustidTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            errorProvider.SetIconAlignment(ustidTextBox, System.Windows.Forms.ErrorIconAlignment.MiddleLeft);
            ustidTextBox.Location = new System.Drawing.Point(201, 33);
            ustidTextBox.MaxLength = 20;
            ustidTextBox.Name = "ustidTextBox";
            ustidTextBox.Size = new System.Drawing.Size(186, 20);
            ustidTextBox.TabIndex = 3;
            ustidTextBox.Validated += UstidTextBox_Validated;
            // 
            // editBaseControl
            // 
            editBaseControl.AutoScroll = true;
            editBaseControl.Controls.Add(splitContainer1);
            editBaseControl.Controls.Add(buttonPanel);
            editBaseControl.Controls.Add(statusStrip1);
            editBaseControl.Dock = System.Windows.Forms.DockStyle.Fill;
            editBaseControl.Headline = false;
            editBaseControl.KeyActionEnterLikeTab = true;
            editBaseControl.Location = new System.Drawing.Point(5, 5);
            editBaseControl.Name = "editBaseControl";
            editBaseControl.Size = new System.Drawing.Size(834, 471);
            editBaseControl.TabIndex = 0;
            editBaseControl.Text = "editBaseControl1";
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Top;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(wjPanel);
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(allgPanel);
            splitContainer1.Size = new System.Drawing.Size(834, 420);
            splitContainer1.SplitterDistance = 429;
            splitContainer1.TabIndex = 9;
            // 
            // wjPanel
            // 
            wjPanel.AutoSize = true;
            wjPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            wjPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            wjPanel.Controls.Add(wjUstvaPanel);
            wjPanel.Controls.Add(wjPeriodenPanel);
            wjPanel.Controls.Add(wjFwPanel);
            wjPanel.Controls.Add(wjGliederungBwaPanel);
            wjPanel.Controls.Add(wjTitlePanel);
            wjPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            wjPanel.Location = new System.Drawing.Point(0, 0);
            wjPanel.Name = "wjPanel";
            wjPanel.Size = new System.Drawing.Size(429, 420);
            wjPanel.TabIndex = 0;
            // 
            // wjUstvaPanel
            // 
            wjUstvaPanel.Controls.Add(wjOSSTeilnahmeChk);
            wjUstvaPanel.Controls.Add(istHauptmandantUstvaKonsiCheckBox);
            wjUstvaPanel.Controls.Add(label4);
            wjUstvaPanel.Controls.Add(label3);
            wjUstvaPanel.Controls.Add(label2);
            wjUstvaPanel.Controls.Add(ustvaRhythmusLabel);
            wjUstvaPanel.Controls.Add(kz13BStandardCb);
            wjUstvaPanel.Controls.Add(wjUStVAFristVerlaengerungChk);
            wjUstvaPanel.Controls.Add(label1);
            wjUstvaPanel.Controls.Add(ustvaKonsiNebenmandantenButton);
            wjUstvaPanel.Controls.Add(zmIntervallButton);
            wjUstvaPanel.Controls.Add(ustvaKorrStdOriginalMonatRadio);
            wjUstvaPanel.Controls.Add(ustvaRhythmusButton);
            wjUstvaPanel.Controls.Add(ustvaKorrStdNaechsteMonatRadio);
            wjUstvaPanel.Controls.Add(zmIntervallTextBox);
            wjUstvaPanel.Controls.Add(ustvaRhythmusTextBox);
            wjUstvaPanel.Dock = System.Windows.Forms.DockStyle.Top;
            wjUstvaPanel.Location = new System.Drawing.Point(1, 173);
            wjUstvaPanel.Name = "wjUstvaPanel";
            wjUstvaPanel.Size = new System.Drawing.Size(427, 241);
            wjUstvaPanel.TabIndex = 4;
            // 
            // wjOSSTeilnahmeChk
            // 
            wjOSSTeilnahmeChk.AutoSize = true;
            wjOSSTeilnahmeChk.Location = new System.Drawing.Point(201, 209);
            wjOSSTeilnahmeChk.Name = "wjOSSTeilnahmeChk";
            wjOSSTeilnahmeChk.Size = new System.Drawing.Size(100, 17);
            wjOSSTeilnahmeChk.TabIndex = 0;
            wjOSSTeilnahmeChk.Text = "OSS Teilnahme";
            toolTip.SetToolTip(wjOSSTeilnahmeChk, "Legt fest, ob der Mandant am OSS (One-Stop-Shop) Verfahren teilnimmt.\r\nGeben Sie hierfür bitte ein OSS Beginndatum an.");
            wjOSSTeilnahmeChk.UseVisualStyleBackColor = true;
            wjOSSTeilnahmeChk.CheckedChanged += WjOSSTeilnahmeChk_CheckedChanged;
            // 
            // istHauptmandantUstvaKonsiCheckBox
            // 
            istHauptmandantUstvaKonsiCheckBox.AutoSize = true;
            istHauptmandantUstvaKonsiCheckBox.Location = new System.Drawing.Point(201, 155);
            istHauptmandantUstvaKonsiCheckBox.Name = "istHauptmandantUstvaKonsiCheckBox";
            istHauptmandantUstvaKonsiCheckBox.Size = new System.Drawing.Size(203, 17);
            istHauptmandantUstvaKonsiCheckBox.TabIndex = 13;
            istHauptmandantUstvaKonsiCheckBox.Text = "Hauptmandant UStVA Konsolidierung";
            istHauptmandantUstvaKonsiCheckBox.UseVisualStyleBackColor = true;
            istHauptmandantUstvaKonsiCheckBox.CheckedChanged += IstHauptmandantUstvaKonsiCheckBox_CheckedChanged;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(12, 183);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(149, 13);
            label4.TabIndex = 14;
            label4.Text = "Zugehörige Nebenmandanten";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 131);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(94, 13);
            label3.TabIndex = 10;
            label3.Text = "ZM Meldezeitraum";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 78);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(151, 13);
            label2.TabIndex = 5;
            label2.Text = "Massenlauf Sachverhalt §13b ";
            // 
            // ustvaRhythmusLabel
            // 
            ustvaRhythmusLabel.AutoSize = true;
            ustvaRhythmusLabel.Location = new System.Drawing.Point(12, 105);
            ustvaRhythmusLabel.Name = "ustvaRhythmusLabel";
            ustvaRhythmusLabel.Size = new System.Drawing.Size(110, 13);
            ustvaRhythmusLabel.TabIndex = 7;
            ustvaRhythmusLabel.Text = "UStVA Meldezeitraum";
            // 
            // kz13BStandardCb
            // 
            kz13BStandardCb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            kz13BStandardCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            kz13BStandardCb.DropDownWidth = 500;
            kz13BStandardCb.FormattingEnabled = true;
            kz13BStandardCb.Location = new System.Drawing.Point(200, 75);
            kz13BStandardCb.Name = "kz13BStandardCb";
            kz13BStandardCb.Size = new System.Drawing.Size(214, 21);
            kz13BStandardCb.TabIndex = 6;
            // 
            // wjUStVAFristVerlaengerungChk
            // 
            wjUStVAFristVerlaengerungChk.AutoSize = true;
            wjUStVAFristVerlaengerungChk.Location = new System.Drawing.Point(201, 6);
            wjUStVAFristVerlaengerungChk.Name = "wjUStVAFristVerlaengerungChk";
            wjUStVAFristVerlaengerungChk.Size = new System.Drawing.Size(142, 17);
            wjUStVAFristVerlaengerungChk.TabIndex = 1;
            wjUStVAFristVerlaengerungChk.Text = "UStVA Fristverlängerung";
            wjUStVAFristVerlaengerungChk.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 31);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(166, 13);
            label1.TabIndex = 2;
            label1.Text = "Massenlauf UStVA - Verrechnung";
            // 
            // ustvaKonsiNebenmandantenButton
            // 
            ustvaKonsiNebenmandantenButton.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", mandantBindingSource, "UStVAKonsoHauptmandant", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            ustvaKonsiNebenmandantenButton.Location = new System.Drawing.Point(200, 178);
            ustvaKonsiNebenmandantenButton.Name = "ustvaKonsiNebenmandantenButton";
            ustvaKonsiNebenmandantenButton.Size = new System.Drawing.Size(30, 23);
            ustvaKonsiNebenmandantenButton.TabIndex = 15;
            ustvaKonsiNebenmandantenButton.Text = "...";
            ustvaKonsiNebenmandantenButton.UseVisualStyleBackColor = true;
            ustvaKonsiNebenmandantenButton.Click += UstvaKonsiNebenmandantenButton_Click;
            // 
            // zmIntervallButton
            // 
            zmIntervallButton.Location = new System.Drawing.Point(200, 126);
            zmIntervallButton.Name = "zmIntervallButton";
            zmIntervallButton.Size = new System.Drawing.Size(30, 23);
            zmIntervallButton.TabIndex = 11;
            zmIntervallButton.Text = "...";
            zmIntervallButton.UseVisualStyleBackColor = true;
            zmIntervallButton.Click += ZmIntervallButton_Click;
            // 
            // ustvaKorrStdOriginalMonatRadio
            // 
            ustvaKorrStdOriginalMonatRadio.AutoSize = true;
            ustvaKorrStdOriginalMonatRadio.Location = new System.Drawing.Point(201, 52);
            ustvaKorrStdOriginalMonatRadio.Name = "ustvaKorrStdOriginalMonatRadio";
            ustvaKorrStdOriginalMonatRadio.Size = new System.Drawing.Size(115, 17);
            ustvaKorrStdOriginalMonatRadio.TabIndex = 4;
            ustvaKorrStdOriginalMonatRadio.TabStop = true;
            ustvaKorrStdOriginalMonatRadio.Text = "im original Zeitraum";
            ustvaKorrStdOriginalMonatRadio.UseVisualStyleBackColor = true;
            // 
            // ustvaRhythmusButton
            // 
            ustvaRhythmusButton.Location = new System.Drawing.Point(200, 100);
            ustvaRhythmusButton.Name = "ustvaRhythmusButton";
            ustvaRhythmusButton.Size = new System.Drawing.Size(30, 23);
            ustvaRhythmusButton.TabIndex = 8;
            ustvaRhythmusButton.Text = "...";
            ustvaRhythmusButton.UseVisualStyleBackColor = true;
            ustvaRhythmusButton.Click += UstvaRhythmusButton_Click;
            // 
            // ustvaKorrStdNaechsteMonatRadio
            // 
            ustvaKorrStdNaechsteMonatRadio.AutoSize = true;
            ustvaKorrStdNaechsteMonatRadio.Location = new System.Drawing.Point(200, 29);
            ustvaKorrStdNaechsteMonatRadio.Name = "ustvaKorrStdNaechsteMonatRadio";
            ustvaKorrStdNaechsteMonatRadio.Size = new System.Drawing.Size(200, 17);
            ustvaKorrStdNaechsteMonatRadio.TabIndex = 3;
            ustvaKorrStdNaechsteMonatRadio.TabStop = true;
            ustvaKorrStdNaechsteMonatRadio.Text = "im nächsten abzugebenden Zeitraum";
            ustvaKorrStdNaechsteMonatRadio.UseVisualStyleBackColor = true;
            // 
            // zmIntervallTextBox
            // 
            zmIntervallTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            zmIntervallTextBox.Location = new System.Drawing.Point(236, 128);
            zmIntervallTextBox.Name = "zmIntervallTextBox";
            zmIntervallTextBox.ReadOnly = true;
            zmIntervallTextBox.Size = new System.Drawing.Size(178, 20);
            zmIntervallTextBox.TabIndex = 12;
            zmIntervallTextBox.TabStop = false;
            // 
            // ustvaRhythmusTextBox
            // 
            ustvaRhythmusTextBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ustvaRhythmusTextBox.Location = new System.Drawing.Point(236, 102);
            ustvaRhythmusTextBox.Name = "ustvaRhythmusTextBox";
            ustvaRhythmusTextBox.ReadOnly = true;
            ustvaRhythmusTextBox.Size = new System.Drawing.Size(178, 20);
            ustvaRhythmusTextBox.TabIndex = 9;
            ustvaRhythmusTextBox.TabStop = false;
            // 
            // wjPeriodenPanel
            // 
            wjPeriodenPanel.Controls.Add(wjPeriodenbuchhaltungChk);
            wjPeriodenPanel.Dock = System.Windows.Forms.DockStyle.Top;
            wjPeriodenPanel.Location = new System.Drawing.Point(1, 152);
            wjPeriodenPanel.Name = "wjPeriodenPanel";
            wjPeriodenPanel.Size = new System.Drawing.Size(427, 21);
            wjPeriodenPanel.TabIndex = 3;
            // 
            // wjPeriodenbuchhaltungChk
            // 
            wjPeriodenbuchhaltungChk.AutoSize = true;
            wjPeriodenbuchhaltungChk.Location = new System.Drawing.Point(201, 3);
            wjPeriodenbuchhaltungChk.Name = "wjPeriodenbuchhaltungChk";
            wjPeriodenbuchhaltungChk.Size = new System.Drawing.Size(127, 17);
            wjPeriodenbuchhaltungChk.TabIndex = 20;
            wjPeriodenbuchhaltungChk.Text = "Periodenbuchhaltung";
            wjPeriodenbuchhaltungChk.UseVisualStyleBackColor = true;
            wjPeriodenbuchhaltungChk.CheckedChanged += WjPeriodenbuchhaltungChk_CheckedChanged;
            // 
            // wjFwPanel
            // 
            wjFwPanel.Controls.Add(fWKontoKursverlustLb);
            wjFwPanel.Controls.Add(fWKontoKursgewinnLb);
            wjFwPanel.Controls.Add(fWKontoKursverlustBn);
            wjFwPanel.Controls.Add(fWKontoKursgewinnBn);
            wjFwPanel.Controls.Add(fWKontoKursverlustTxt);
            wjFwPanel.Controls.Add(fWKontoKursgewinnTxt);
            wjFwPanel.Controls.Add(fWBuchungenChk);
            wjFwPanel.Dock = System.Windows.Forms.DockStyle.Top;
            wjFwPanel.Location = new System.Drawing.Point(1, 72);
            wjFwPanel.Name = "wjFwPanel";
            wjFwPanel.Size = new System.Drawing.Size(427, 80);
            wjFwPanel.TabIndex = 2;
            // 
            // fWKontoKursverlustLb
            // 
            fWKontoKursverlustLb.AutoSize = true;
            fWKontoKursverlustLb.Location = new System.Drawing.Point(12, 58);
            fWKontoKursverlustLb.Name = "fWKontoKursverlustLb";
            fWKontoKursverlustLb.Size = new System.Drawing.Size(110, 13);
            fWKontoKursverlustLb.TabIndex = 4;
            fWKontoKursverlustLb.Text = "Konto FW Kursverlust";
            // 
            // fWKontoKursgewinnLb
            // 
            fWKontoKursgewinnLb.AutoSize = true;
            fWKontoKursgewinnLb.Location = new System.Drawing.Point(12, 32);
            fWKontoKursgewinnLb.Name = "fWKontoKursgewinnLb";
            fWKontoKursgewinnLb.Size = new System.Drawing.Size(113, 13);
            fWKontoKursgewinnLb.TabIndex = 1;
            fWKontoKursgewinnLb.Text = "Konto FW Kursgewinn";
            // 
            // fWKontoKursverlustBn
            // 
            fWKontoKursverlustBn.Location = new System.Drawing.Point(200, 53);
            fWKontoKursverlustBn.Name = "fWKontoKursverlustBn";
            fWKontoKursverlustBn.Size = new System.Drawing.Size(30, 23);
            fWKontoKursverlustBn.TabIndex = 5;
            fWKontoKursverlustBn.Text = "...";
            fWKontoKursverlustBn.UseVisualStyleBackColor = true;
            fWKontoKursverlustBn.Click += FWKontoKursverlustBn_Click;
            // 
            // fWKontoKursgewinnBn
            // 
            fWKontoKursgewinnBn.Location = new System.Drawing.Point(200, 27);
            fWKontoKursgewinnBn.Name = "fWKontoKursgewinnBn";
            fWKontoKursgewinnBn.Size = new System.Drawing.Size(30, 23);
            fWKontoKursgewinnBn.TabIndex = 2;
            fWKontoKursgewinnBn.Text = "...";
            fWKontoKursgewinnBn.UseVisualStyleBackColor = true;
            fWKontoKursgewinnBn.Click += FWKontoKursgewinnBn_Click;
            // 
            // fWKontoKursverlustTxt
            // 
            fWKontoKursverlustTxt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            fWKontoKursverlustTxt.Location = new System.Drawing.Point(236, 55);
            fWKontoKursverlustTxt.Name = "fWKontoKursverlustTxt";
            fWKontoKursverlustTxt.ReadOnly = true;
            fWKontoKursverlustTxt.Size = new System.Drawing.Size(178, 20);
            fWKontoKursverlustTxt.TabIndex = 6;
            fWKontoKursverlustTxt.TabStop = false;
            // 
            // fWKontoKursgewinnTxt
            // 
            fWKontoKursgewinnTxt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            fWKontoKursgewinnTxt.Location = new System.Drawing.Point(236, 29);
            fWKontoKursgewinnTxt.Name = "fWKontoKursgewinnTxt";
            fWKontoKursgewinnTxt.ReadOnly = true;
            fWKontoKursgewinnTxt.Size = new System.Drawing.Size(178, 20);
            fWKontoKursgewinnTxt.TabIndex = 3;
            fWKontoKursgewinnTxt.TabStop = false;
            // 
            // fWBuchungenChk
            // 
            fWBuchungenChk.AutoSize = true;
            fWBuchungenChk.Location = new System.Drawing.Point(200, 6);
            fWBuchungenChk.Name = "fWBuchungenChk";
            fWBuchungenChk.Size = new System.Drawing.Size(160, 17);
            fWBuchungenChk.TabIndex = 0;
            fWBuchungenChk.Text = "Fremdwährungsbuchhaltung";
            fWBuchungenChk.UseVisualStyleBackColor = true;
            // 
            // wjGliederungBwaPanel
            // 
            wjGliederungBwaPanel.Controls.Add(gliederungBwaCb);
            wjGliederungBwaPanel.Controls.Add(gliederungBwaLb);
            wjGliederungBwaPanel.Dock = System.Windows.Forms.DockStyle.Top;
            wjGliederungBwaPanel.Location = new System.Drawing.Point(1, 42);
            wjGliederungBwaPanel.Name = "wjGliederungBwaPanel";
            wjGliederungBwaPanel.Size = new System.Drawing.Size(427, 30);
            wjGliederungBwaPanel.TabIndex = 1;
            // 
            // gliederungBwaCb
            // 
            gliederungBwaCb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gliederungBwaCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            gliederungBwaCb.FormattingEnabled = true;
            gliederungBwaCb.Location = new System.Drawing.Point(200, 5);
            gliederungBwaCb.Name = "gliederungBwaCb";
            gliederungBwaCb.Size = new System.Drawing.Size(214, 21);
            gliederungBwaCb.TabIndex = 1;
            gliederungBwaCb.SelectionChangeCommitted += Cbs_SelectionChangeCommitted;
            // 
            // gliederungBwaLb
            // 
            gliederungBwaLb.AutoSize = true;
            gliederungBwaLb.Location = new System.Drawing.Point(12, 9);
            gliederungBwaLb.Name = "gliederungBwaLb";
            gliederungBwaLb.Size = new System.Drawing.Size(86, 13);
            gliederungBwaLb.TabIndex = 0;
            gliederungBwaLb.Text = "Gliederung BWA";
            // 
            // wjTitlePanel
            // 
            wjTitlePanel.Controls.Add(divider1);
            wjTitlePanel.Controls.Add(wjCb);
            wjTitlePanel.Controls.Add(wjLb);
            wjTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            wjTitlePanel.Location = new System.Drawing.Point(1, 1);
            wjTitlePanel.Name = "wjTitlePanel";
            wjTitlePanel.Size = new System.Drawing.Size(427, 41);
            wjTitlePanel.TabIndex = 0;
            // 
            // divider1
            // 
            divider1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            divider1.Location = new System.Drawing.Point(11, 35);
            divider1.Name = "divider1";
            divider1.Size = new System.Drawing.Size(406, 1);
            divider1.TabIndex = 0;
            // 
            // wjCb
            // 
            wjCb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            wjCb.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            wjCb.FormattingEnabled = true;
            wjCb.Location = new System.Drawing.Point(200, 8);
            wjCb.Name = "wjCb";
            wjCb.Size = new System.Drawing.Size(214, 21);
            wjCb.TabIndex = 1;
            wjCb.SelectedIndexChanged += WjCb_SelectedIndexChanged;
            wjCb.SelectionChangeCommitted += Cbs_SelectionChangeCommitted;
            // 
            // wjLb
            // 
            wjLb.AutoSize = true;
            wjLb.Location = new System.Drawing.Point(12, 11);
            wjLb.Name = "wjLb";
            wjLb.Size = new System.Drawing.Size(161, 13);
            wjLb.TabIndex = 0;
            wjLb.Text = "Einstellungen für Wirtschaftsjahr:";
            // 
            // allgPanel
            // 
            allgPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            allgPanel.Controls.Add(allgLeistungsdatumPanel);
            allgPanel.Controls.Add(allgOssNiederLwarenlPanel);
            allgPanel.Controls.Add(allgOssBeginnEndePanel);
            allgPanel.Controls.Add(allgAllgPanel);
            allgPanel.Controls.Add(allgTitlePanel);
            allgPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            allgPanel.Location = new System.Drawing.Point(0, 0);
            allgPanel.Name = "allgPanel";
            allgPanel.Size = new System.Drawing.Size(401, 420);
            allgPanel.TabIndex = 6;
            // 
            // allgLeistungsdatumPanel
            // 
            allgLeistungsdatumPanel.Controls.Add(leistungsdatumChk);
            allgLeistungsdatumPanel.Dock = System.Windows.Forms.DockStyle.Top;
            allgLeistungsdatumPanel.Location = new System.Drawing.Point(1, 234);
            allgLeistungsdatumPanel.Name = "allgLeistungsdatumPanel";
            allgLeistungsdatumPanel.Size = new System.Drawing.Size(399, 27);
            allgLeistungsdatumPanel.TabIndex = 4;
            // 
            // leistungsdatumChk
            // 
            leistungsdatumChk.AutoSize = true;
            leistungsdatumChk.Location = new System.Drawing.Point(201, 6);
            leistungsdatumChk.Name = "leistungsdatumChk";
            leistungsdatumChk.Size = new System.Drawing.Size(156, 17);
            leistungsdatumChk.TabIndex = 0;
            leistungsdatumChk.Text = "Leistungsdatum verwenden";
            leistungsdatumChk.UseVisualStyleBackColor = true;
            leistungsdatumChk.CheckedChanged += LeistungsdatumChk_CheckedChanged;
            // 
            // allgOssNiederLwarenlPanel
            // 
            allgOssNiederLwarenlPanel.Controls.Add(ossNiederlWarenlLbBn);
            allgOssNiederLwarenlPanel.Controls.Add(ossNiederlWarenlLb);
            allgOssNiederLwarenlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            allgOssNiederLwarenlPanel.Location = new System.Drawing.Point(1, 205);
            allgOssNiederLwarenlPanel.Name = "allgOssNiederLwarenlPanel";
            allgOssNiederLwarenlPanel.Size = new System.Drawing.Size(399, 29);
            allgOssNiederLwarenlPanel.TabIndex = 3;
            // 
            // ossNiederlWarenlLbBn
            // 
            ossNiederlWarenlLbBn.Location = new System.Drawing.Point(200, 3);
            ossNiederlWarenlLbBn.Name = "ossNiederlWarenlLbBn";
            ossNiederlWarenlLbBn.Size = new System.Drawing.Size(30, 23);
            ossNiederlWarenlLbBn.TabIndex = 1;
            ossNiederlWarenlLbBn.Text = "...";
            ossNiederlWarenlLbBn.UseVisualStyleBackColor = true;
            ossNiederlWarenlLbBn.Click += OssNiederlWarenlLbBn_Click;
            // 
            // ossNiederlWarenlLb
            // 
            ossNiederlWarenlLb.AutoSize = true;
            ossNiederlWarenlLb.Location = new System.Drawing.Point(12, 8);
            ossNiederlWarenlLb.Name = "ossNiederlWarenlLb";
            ossNiederlWarenlLb.Size = new System.Drawing.Size(179, 13);
            ossNiederlWarenlLb.TabIndex = 0;
            ossNiederlWarenlLb.Text = "OSS Niederlassungen/Warenlieferer";
            // 
            // allgOssBeginnEndePanel
            // 
            allgOssBeginnEndePanel.Controls.Add(ossEndedatumLb);
            allgOssBeginnEndePanel.Controls.Add(ossEndedatumTxt);
            allgOssBeginnEndePanel.Controls.Add(ossBeginndatumLb);
            allgOssBeginnEndePanel.Controls.Add(ossBeginndatumTxt);
            allgOssBeginnEndePanel.Dock = System.Windows.Forms.DockStyle.Top;
            allgOssBeginnEndePanel.Location = new System.Drawing.Point(1, 152);
            allgOssBeginnEndePanel.Name = "allgOssBeginnEndePanel";
            allgOssBeginnEndePanel.Size = new System.Drawing.Size(399, 53);
            allgOssBeginnEndePanel.TabIndex = 2;
            // 
            // ossEndedatumLb
            // 
            ossEndedatumLb.AutoSize = true;
            ossEndedatumLb.Location = new System.Drawing.Point(12, 32);
            ossEndedatumLb.Name = "ossEndedatumLb";
            ossEndedatumLb.Size = new System.Drawing.Size(86, 13);
            ossEndedatumLb.TabIndex = 2;
            ossEndedatumLb.Text = "OSS Endedatum";
            toolTip.SetToolTip(ossEndedatumLb, "Angabe eines Endedatums/des Quartals, ab dem für OSS (One-Stop-Shop) keine Meldung mehr erfolgen sollen.");
            // 
            // ossEndedatumTxt
            // 
            ossEndedatumTxt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ossEndedatumTxt.Location = new System.Drawing.Point(201, 29);
            ossEndedatumTxt.Name = "ossEndedatumTxt";
            ossEndedatumTxt.Size = new System.Drawing.Size(186, 20);
            ossEndedatumTxt.TabIndex = 3;
            toolTip.SetToolTip(ossEndedatumTxt, "Angabe eines Endedatums/des Quartals, ab dem für OSS (One-Stop-Shop) keine Meldung mehr erfolgen sollen.");
            ossEndedatumTxt.Leave += DateTxts_Leave;
            // 
            // ossBeginndatumLb
            // 
            ossBeginndatumLb.AutoSize = true;
            ossBeginndatumLb.Location = new System.Drawing.Point(12, 6);
            ossBeginndatumLb.Name = "ossBeginndatumLb";
            ossBeginndatumLb.Size = new System.Drawing.Size(94, 13);
            ossBeginndatumLb.TabIndex = 0;
            ossBeginndatumLb.Text = "OSS Beginndatum";
            toolTip.SetToolTip(ossBeginndatumLb, "Angabe eines Beginndatums/des ersten Quartals, ab dem OSS (One-Stop-Shop) Meldung abgegeben werden sollen.");
            // 
            // ossBeginndatumTxt
            // 
            ossBeginndatumTxt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ossBeginndatumTxt.Location = new System.Drawing.Point(201, 3);
            ossBeginndatumTxt.Name = "ossBeginndatumTxt";
            ossBeginndatumTxt.Size = new System.Drawing.Size(186, 20);
            ossBeginndatumTxt.TabIndex = 1;
            toolTip.SetToolTip(ossBeginndatumTxt, "Angabe eines Beginndatums/des ersten Quartals, ab dem OSS (One-Stop-Shop) Meldung abgegeben werden sollen.");
            ossBeginndatumTxt.Leave += DateTxts_Leave;
            // 
            // allgAllgPanel
            // 
            allgAllgPanel.Controls.Add(elsterSettingsBn);
            allgAllgPanel.Controls.Add(elsterSettingsLb);
            allgAllgPanel.Controls.Add(verbuchungUstvaSvzErgebnisCheckBox);
            allgAllgPanel.Controls.Add(ustidLabel);
            allgAllgPanel.Controls.Add(kontenauswahlVerbuchenUstvabutton);
            allgAllgPanel.Controls.Add(verbucheUstvaKontenauswahlLabel);
            allgAllgPanel.Controls.Add(ustidTextBox);
            allgAllgPanel.Dock = System.Windows.Forms.DockStyle.Top;
            allgAllgPanel.Location = new System.Drawing.Point(1, 42);
            allgAllgPanel.Name = "allgAllgPanel";
            allgAllgPanel.Size = new System.Drawing.Size(399, 110);
            allgAllgPanel.TabIndex = 1;
            // 
            // elsterSettingsBn
            // 
            elsterSettingsBn.Location = new System.Drawing.Point(200, 4);
            elsterSettingsBn.Name = "elsterSettingsBn";
            elsterSettingsBn.Size = new System.Drawing.Size(30, 23);
            elsterSettingsBn.TabIndex = 1;
            elsterSettingsBn.Text = "...";
            elsterSettingsBn.UseVisualStyleBackColor = true;
            elsterSettingsBn.Click += ElsterSettingsBn_Click;
            // 
            // elsterSettingsLb
            // 
            elsterSettingsLb.AutoSize = true;
            elsterSettingsLb.Location = new System.Drawing.Point(12, 9);
            elsterSettingsLb.Name = "elsterSettingsLb";
            elsterSettingsLb.Size = new System.Drawing.Size(99, 13);
            elsterSettingsLb.TabIndex = 0;
            elsterSettingsLb.Text = "Elster-Einstellungen";
            // 
            // verbuchungUstvaSvzErgebnisCheckBox
            // 
            verbuchungUstvaSvzErgebnisCheckBox.AutoSize = true;
            verbuchungUstvaSvzErgebnisCheckBox.Location = new System.Drawing.Point(201, 59);
            verbuchungUstvaSvzErgebnisCheckBox.Name = "verbuchungUstvaSvzErgebnisCheckBox";
            verbuchungUstvaSvzErgebnisCheckBox.Size = new System.Drawing.Size(192, 17);
            verbuchungUstvaSvzErgebnisCheckBox.TabIndex = 4;
            verbuchungUstvaSvzErgebnisCheckBox.Text = "Verbuchen UStVA- / SVZ-Ergebnis";
            verbuchungUstvaSvzErgebnisCheckBox.UseVisualStyleBackColor = true;
            verbuchungUstvaSvzErgebnisCheckBox.CheckedChanged += VerbuchungUstvaSvzErgebnisCheckBox_CheckedChanged;
            // 
            // ustidLabel
            // 
            ustidLabel.AutoSize = true;
            ustidLabel.Location = new System.Drawing.Point(12, 36);
            ustidLabel.Name = "ustidLabel";
            ustidLabel.Size = new System.Drawing.Size(179, 13);
            ustidLabel.TabIndex = 2;
            ustidLabel.Text = "Umsatzsteuer-Identifikationsnummer ";
            // 
            // kontenauswahlVerbuchenUstvabutton
            // 
            kontenauswahlVerbuchenUstvabutton.Location = new System.Drawing.Point(200, 82);
            kontenauswahlVerbuchenUstvabutton.Name = "kontenauswahlVerbuchenUstvabutton";
            kontenauswahlVerbuchenUstvabutton.Size = new System.Drawing.Size(30, 23);
            kontenauswahlVerbuchenUstvabutton.TabIndex = 6;
            kontenauswahlVerbuchenUstvabutton.Text = "...";
            kontenauswahlVerbuchenUstvabutton.UseVisualStyleBackColor = true;
            kontenauswahlVerbuchenUstvabutton.Click += KontenauswahlVerbuchenUstvabutton_Click;
            // 
            // verbucheUstvaKontenauswahlLabel
            // 
            verbucheUstvaKontenauswahlLabel.AutoSize = true;
            verbucheUstvaKontenauswahlLabel.Location = new System.Drawing.Point(12, 87);
            verbucheUstvaKontenauswahlLabel.Name = "verbucheUstvaKontenauswahlLabel";
            verbucheUstvaKontenauswahlLabel.Size = new System.Drawing.Size(170, 13);
            verbucheUstvaKontenauswahlLabel.TabIndex = 5;
            verbucheUstvaKontenauswahlLabel.Text = "Verbuchen UStVA Kontenauswahl";
            // 
            // allgTitlePanel
            // 
            allgTitlePanel.Controls.Add(label6);
            allgTitlePanel.Controls.Add(divider2);
            allgTitlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            allgTitlePanel.Location = new System.Drawing.Point(1, 1);
            allgTitlePanel.Name = "allgTitlePanel";
            allgTitlePanel.Size = new System.Drawing.Size(399, 41);
            allgTitlePanel.TabIndex = 0;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(12, 11);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(121, 13);
            label6.TabIndex = 0;
            label6.Text = "Einstellungen Allgemein:";
            // 
            // divider2
            // 
            divider2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            divider2.Location = new System.Drawing.Point(15, 35);
            divider2.Name = "divider2";
            divider2.Size = new System.Drawing.Size(376, 1);
            divider2.TabIndex = 0;
            // 
            // buttonPanel
            // 
            buttonPanel.AutoSize = true;
            buttonPanel.Controls.Add(abbrBn);
            buttonPanel.Controls.Add(ueberBn);
            buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            buttonPanel.Location = new System.Drawing.Point(0, 420);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new System.Drawing.Size(834, 29);
            buttonPanel.TabIndex = 7;
            // 
            // abbrBn
            // 
            abbrBn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            abbrBn.Location = new System.Drawing.Point(755, 3);
            abbrBn.Name = "abbrBn";
            abbrBn.Size = new System.Drawing.Size(75, 23);
            abbrBn.TabIndex = 4;
            abbrBn.Text = "Abbrechen";
            abbrBn.UseVisualStyleBackColor = true;
            abbrBn.Click += AbbrBn_Click;
            // 
            // ueberBn
            // 
            ueberBn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            ueberBn.Location = new System.Drawing.Point(662, 3);
            ueberBn.Name = "ueberBn";
            ueberBn.Size = new System.Drawing.Size(87, 23);
            ueberBn.TabIndex = 3;
            ueberBn.Text = "Übernehmen";
            ueberBn.UseVisualStyleBackColor = true;
            ueberBn.Click += UeberBn_Click;
            // 
            // statusStrip1
            // 
            statusStrip1.Location = new System.Drawing.Point(0, 449);
            statusStrip1.Name = "statusStrip1";
            statusStrip1.Size = new System.Drawing.Size(834, 22);
            statusStrip1.TabIndex = 8;
            statusStrip1.Text = "statusStrip1";
            // 
            // MandantFibuDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(844, 481);
            Controls.Add(editBaseControl);
            MinimizeBox = false;
            MinimumSize = new System.Drawing.Size(465, 440);
            Name = "MandantFibuDialog";
            Padding = new System.Windows.Forms.Padding(5);
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "Fibu Einstellungen";
            ((System.ComponentModel.ISupportInitialize)mandantBindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)bindingSource).EndInit();
            ((System.ComponentModel.ISupportInitialize)errorProvider).EndInit();
            editBaseControl.ResumeLayout(false);
            editBaseControl.PerformLayout();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            wjPanel.ResumeLayout(false);
            wjUstvaPanel.ResumeLayout(false);
            wjUstvaPanel.PerformLayout();
            wjPeriodenPanel.ResumeLayout(false);
            wjPeriodenPanel.PerformLayout();
            wjFwPanel.ResumeLayout(false);
            wjFwPanel.PerformLayout();
            wjGliederungBwaPanel.ResumeLayout(false);
            wjGliederungBwaPanel.PerformLayout();
            wjTitlePanel.ResumeLayout(false);
            wjTitlePanel.PerformLayout();
            allgPanel.ResumeLayout(false);
            allgLeistungsdatumPanel.ResumeLayout(false);
            allgLeistungsdatumPanel.PerformLayout();
            allgOssNiederLwarenlPanel.ResumeLayout(false);
            allgOssNiederLwarenlPanel.PerformLayout();
            allgOssBeginnEndePanel.ResumeLayout(false);
            allgOssBeginnEndePanel.PerformLayout();
            allgAllgPanel.ResumeLayout(false);
            allgAllgPanel.PerformLayout();
            allgTitlePanel.ResumeLayout(false);
            allgTitlePanel.PerformLayout();
            buttonPanel.ResumeLayout(false);
            ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Bound to the selected Wirtschaftsjahr; its DataSource is the bare type whenever no year
        /// is bound.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.Button abbrBn;
        private System.Windows.Forms.Button ueberBn;
        private DrariRia.Controls.Edit.EditBaseControl editBaseControl;

        private Vallalia.Common.Controls.VisualStylePanel wjPanel;
        private Label wjLb;
        private Panel wjTitlePanel;
        /// <summary>
        /// Lists the non-deleted years newest first; its selection drives ShowWj.
        /// </summary>
        private ComboBox wjCb;
        private Panel wjGliederungBwaPanel;
        private ComboBox gliederungBwaCb;
        private Label gliederungBwaLb;
        private Vallalia.Common.Controls.Divider divider1;


        private Panel wjFwPanel;
        private Button fWKontoKursverlustBn;
        private Button fWKontoKursgewinnBn;
        private TextBox fWKontoKursverlustTxt;
        private TextBox fWKontoKursgewinnTxt;
        private CheckBox fWBuchungenChk;
        private Label fWKontoKursverlustLb;
        private Label fWKontoKursgewinnLb;
        private Panel wjPeriodenPanel;
        /// <summary>
        /// Enabled only for years without period bookings, as decided in ShowWj.
        /// </summary>
        private CheckBox wjPeriodenbuchhaltungChk;
        private Label elsterSettingsLb;
        private Button elsterSettingsBn;
        private TextBox ustidTextBox;
        private Label ustidLabel;
        /// <summary>
        /// Bound to the Mandant in OnShown; it drives the Enabled state of the sub-Mandant button.
        /// </summary>
        private BindingSource mandantBindingSource;
        private ErrorProvider errorProvider;


        private Panel wjUstvaPanel;
        private Label label1;
        private RadioButton ustvaKorrStdOriginalMonatRadio;
        private RadioButton ustvaKorrStdNaechsteMonatRadio;
        private CheckBox wjUStVAFristVerlaengerungChk;
        private Label label2;
        private ComboBox kz13BStandardCb;
        private Label ustvaRhythmusLabel;
        private Button ustvaRhythmusButton;
        private TextBox ustvaRhythmusTextBox;
        private Label label3;
        private Button zmIntervallButton;
        private TextBox zmIntervallTextBox;
        private CheckBox istHauptmandantUstvaKonsiCheckBox;
        private Label label4;
        private Button ustvaKonsiNebenmandantenButton;
        private CheckBox verbuchungUstvaSvzErgebnisCheckBox;
        private Label verbucheUstvaKontenauswahlLabel;
        private Button kontenauswahlVerbuchenUstvabutton;
        private Panel buttonPanel;


        private Vallalia.Common.Controls.VisualStylePanel allgPanel;
        private Vallalia.Common.Controls.Divider divider2;
        private Label label6;


        private CheckBox leistungsdatumChk;
        /// <summary>
        /// Bound to the year's OSSTeilnahme; changes made by code are guarded by
        /// dontCheckOSSTeilnahmeCheckedChanged.
        /// </summary>
        private CheckBox wjOSSTeilnahmeChk;
        private ToolTip toolTip;
        private StatusStrip statusStrip1;
        private SplitContainer splitContainer1;

        private Label ossNiederlWarenlLb;
        private Button ossNiederlWarenlLbBn;
        private Panel allgTitlePanel;
        private Panel allgLeistungsdatumPanel;
        private Panel allgOssNiederLwarenlPanel;
        private Panel allgAllgPanel;
        private Panel allgOssBeginnEndePanel;
        private Label ossEndedatumLb;
        /// <summary>
        /// Free text read through OSSEndedatum and reformatted when the field is left.
        /// </summary>
        private TextBox ossEndedatumTxt;
        private Label ossBeginndatumLb;
        /// <summary>
        /// Free text read through OSSBeginndatum and reformatted when the field is left.
        /// </summary>
        private TextBox ossBeginndatumTxt;

        #endregion
    }
}
