/*
 * Provides the criteria panel for three Solmerex report kinds (Umbuchungsliste, Kontendruck,
 * BWA-Komplettübersicht) inside a BaseReportControl that holds the report and its settings. The
 * constructor builds every data binding once, against three BindingSources. Assigning Report or
 * ReportSettings calls SetBindings, which points the BindingSource for the report's type at the
 * matching settings sub-object and selects that tab page. LoadAndDisplay must be called with a
 * Mandant and a Wirtschaftsjahr to initialise the cost filters and fill the Gliederung combo
 * boxes. After that, every change the bound settings report runs CheckReadOnly, which enables,
 * disables, shows or hides dependent controls to match the current values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Vallalia.Common.Controls;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Rechnungswesen.Design;
using DrariRia;

namespace Vallalia.Rechnungswesen.View
{
    public partial class SolmerexReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        #region Properties
        /// <summary>
        /// Liste der im Control zur Verfügung stehenden Gliederungen 
        /// </summary>
        private readonly List<GliederungBase> gliederungen;
        /// <summary>
        /// Both values are kept from the last LoadAndDisplay call. CheckReadOnly uses the Mandant's
        /// Id for the Gliederung lookup and the Wirtschaftsjahr's end date for the BWA positions
        /// display, and falls back to today when there is no Wirtschaftsjahr.
        /// </summary>
        private Stammdaten.Mandant mandant;
        private Wirtschaftsjahr wirtschaftsjahr;

        /// <summary>
        /// Always reads false; the setter discards the value, including the assignment made in the
        /// constructor.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hotlinemodus
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Passes straight through to baseReportControl. Dispose sets it to null.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
        {
            get { return baseReportControl.DokNameInvokeCheckShowDialog; }
            set { baseReportControl.DokNameInvokeCheckShowDialog = value; }
        }

        /// <summary>
        /// Returns a fixed pixel height per report type and 0 for any other type. Example: with no
        /// Report and settings of type Kontendruck, the type resolves to Kontendruck and the result
        /// is 250.
        /// </summary>
        internal int HeightSpecial
        {
            get
            {
                // The Report's UnderlyingTyp wins over the settings' TypeSolmerex, and None is the
                // last resort. If UnderlyingTyp holds an enum of another type, the pattern test
                // below fails and 0 is returned, whatever the settings say.
                Enum typ = Report?.UnderlyingTyp ?? (Enum)ReportSettings?.TypeSolmerex ?? ReportSolmerexTypes.None;
                if (typ is ReportSolmerexTypes solmerexTyp)
                {
                    switch (solmerexTyp)
                    {
                        case ReportSolmerexTypes.Umbuchungsliste:
                            return 150;
                        case ReportSolmerexTypes.Kontendruck:
                            return 250;
                        case ReportSolmerexTypes.BWAKomplettuebersicht:
                            return 220;
                    }
                }
                return 0;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportSolmerex Report
        {
            // The value is cast with as, so a report of another class held by baseReportControl
            // reads here as null.
            get { return baseReportControl.Report as ReportSolmerex; }
            set
            {
                baseReportControl.Report = value;
                // SetBindings runs after the value is stored because it reads the report back
                // through this getter.
                SetBindings();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportSettingsSolmerex ReportSettings
        {
            get { return baseReportControl.ReportSettings as ReportSettingsSolmerex; }
            set
            {
                baseReportControl.ReportSettings = value;
                SetBindings();
            }
        }

        /// <summary>
        /// The explicit interface setter also casts with as; a non-Solmerex report arrives as null,
        /// and SetBindings then shows the empty page.
        /// </summary>
        ReportBaseEx DynamicLoaderReportControl.IDynamicControlLoader.Report
        {
            get { return Report; }
            set { Report = value as ReportSolmerex; }
        }

        ReportSettingsBase DynamicLoaderReportControl.IDynamicControlLoader.ReportSettings
        {
            get { return ReportSettings; }
            set { ReportSettings = value as ReportSettingsSolmerex; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PreviewStichtag
        {
            get { return baseReportControl.PreviewStichtag; }
            set { baseReportControl.PreviewStichtag = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleBaseSettings
        {
            get { return baseReportControl.VisibleBaseSettings; }
            set { baseReportControl.VisibleBaseSettings = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleExtendedSettings
        {
            // Always false, and assignments are ignored; the same holds for
            // IsActiveAtRuntimeViewType below.
            get { return false; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActiveAtRuntimeViewType
        {
            get { return false; }
            set { }
        }
        /// <summary>
        /// Alle Bindings entfernen und Referenzen leeren
        /// </summary>
        private void RemoveBindings()
        {
            // Detaches each bound control from its BindingSource. It is called from Dispose, and
            // CreateBindings is not run again afterwards, so the controls no longer follow any
            // settings object.
            umbListeKostenstelleFilter.DataBindings.Clear();
            umbListeKostentraegerFilter.DataBindings.Clear();
            umbListeKostenstelleSelektionTxt.DataBindings.Clear();
            umbListeKostentraegerSelektionTxt.DataBindings.Clear();
            umbListeKostenstelleGruppenauswertungChk.DataBindings.Clear();
            umbListeKostentraegerGruppenauswertungChk.DataBindings.Clear();
            umbListeDatumVonTxt.DataBindings.Clear();
            umbListeDatumBisTxt.DataBindings.Clear();
            ktoDruckListeKostenstelleFilter.DataBindings.Clear();
            ktoDruckListeKostentraegerFilter.DataBindings.Clear();
            ktoDruckListeKostenstelleSelektionTxt.DataBindings.Clear();
            ktoDruckListeKostentraegerSelektionTxt.DataBindings.Clear();
            ktoDruckListeKostenstelleGruppenauswertungChk.DataBindings.Clear();
            ktoDruckListeKostentraegerGruppenauswertungChk.DataBindings.Clear();
            ktoDruckListeSortValueCb.DataBindings.Clear();
            ktoDruckListeKontensummenChk.DataBindings.Clear();
            ktoDruckListeKontenChoiceCb.DataBindings.Clear();
            ktoDruckListeKontenChoiceBwaGliederungIdCb.DataBindings.Clear();
            ktoDruckListeKontenChoiceKontenauswahlFilter.DataBindings.Clear();
            ktoDruckListeDatumVonTxt.DataBindings.Clear();
            ktoDruckListeDatumBisTxt.DataBindings.Clear();
            bwaKompListeGliederungIdCb.DataBindings.Clear();
            bwaKompListeKostenstelleFilter.DataBindings.Clear();
            bwaKompListeKostentraegerFilter.DataBindings.Clear();
            bwaKompListeKostenstelleSelektionTxt.DataBindings.Clear();
            bwaKompListeKostentraegerSelektionTxt.DataBindings.Clear();
            bwaKompListeKostenstelleGruppenauswertungChk.DataBindings.Clear();
            bwaKompListeKostentraegerGruppenauswertungChk.DataBindings.Clear();
            bwaKompListeKumuVjChk.DataBindings.Clear();
            bwaKompListePositionenColumnsControl.DataBindings.Clear();
            bwaKompListeDatumVonTxt.DataBindings.Clear();
            bwaKompListeDatumBisTxt.DataBindings.Clear();
        }
        /// <summary>
        /// Control leeren
        /// </summary>
        public void Clear()
        {
            // Each assignment runs SetBindings. The second one finds both values null, so the
            // control ends on the empty page with all BindingSources reset to their types.
            Report = null;
            ReportSettings = null;
        }
        /// <summary>
        /// Control mit Werten initialisieren und anzeigen
        /// </summary>
        /// <param name="mandant">Mandant</param>
        /// <param name="wirtschaftsjahr">Wirtschaftsjahr</param>
        public void LoadAndDisplay(Stammdaten.Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            this.mandant = mandant;
            this.wirtschaftsjahr = wirtschaftsjahr;
            // One repository serves both baseReportControl and the Gliederung query, and it is
            // disposed when the using block ends.
            using (var repo = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
            {
                baseReportControl.LoadAndDisplay(repo, ReportTypes.Kostenstellen, mandant, wirtschaftsjahr);
                // The filters are initialised before the null check, so they also receive a null
                // Mandant. Kostenstelle filters are passed false and Kostentraeger filters true.
                umbListeKostenstelleFilter.Init(mandant, false);
                umbListeKostentraegerFilter.Init(mandant, true);
                ktoDruckListeKostenstelleFilter.Init(mandant, false);
                ktoDruckListeKostentraegerFilter.Init(mandant, true);
                ktoDruckListeKontenChoiceKontenauswahlFilter.Init(mandant, wirtschaftsjahr, new KontenTypen[1]);
                bwaKompListeKostenstelleFilter.Init(mandant, false);
                bwaKompListeKostentraegerFilter.Init(mandant, true);
                // Without both a Mandant and a Wirtschaftsjahr, the shared list is emptied and
                // both Gliederung combo boxes are disabled with an empty list.
                if (mandant == null || wirtschaftsjahr == null)
                {
                    gliederungen.Clear();
                    ktoDruckListeKontenChoiceBwaGliederungIdCb.Enabled = false;
                    ktoDruckListeKontenChoiceBwaGliederungIdCb.DataSource = new List<GliederungBase>(gliederungen);
                    bwaKompListeGliederungIdCb.Enabled = false;
                    bwaKompListeGliederungIdCb.DataSource = new List<GliederungBase>(gliederungen);
                    return;
                }

                gliederungen.Clear();
                // Only Gliederungen of type BWA are loaded here, taken from the Values of the
                // repository result.
                gliederungen.AddRange(
                    repo.LoadGliederungListMandant(mandant.Id, true, new[] { Gliederungstyp.BWA }).Values);
                // The ordinal comparison is case-sensitive and compares by character code, so
                // "Zeta" sorts before "alpha".
                gliederungen.Sort((x, y) => String.CompareOrdinal(x.Bezeichnung, y.Bezeichnung));

                ktoDruckListeKontenChoiceBwaGliederungIdCb.Enabled = true;
                // Each combo box gets its own copy of the list, so the two do not share one list
                // and its current position.
                ktoDruckListeKontenChoiceBwaGliederungIdCb.DataSource = new List<GliederungBase>(gliederungen);
                bwaKompListeGliederungIdCb.Enabled = true;
                bwaKompListeGliederungIdCb.DataSource = new List<GliederungBase>(gliederungen);
            }
        }
        /// <summary>
        /// Alle Bindings neu ausführen, je nach aktiver Ansicht settings zuordnen
        /// </summary>
        private void SetBindings()
        {
            var report = Report;
            var settings = ReportSettings;
            // Each BindingSource is first reset to its item type. The bindings keep their property
            // descriptions but have no settings object, so only the source for the active report
            // type is attached below.
            umbListeBindingSource.DataSource = typeof(ReportSettingsSolmerex.UmbListe);
            ktoDruckListeBindingSource.DataSource = typeof(ReportSettingsSolmerex.KtoDruckListe);
            bwaKompListeBindingSource.DataSource = typeof(ReportSettingsSolmerex.BwaKompListe);
            // The type is taken from the report's SolmerexType. A missing report, missing settings
            // or type None shows the empty page.
            if (settings == null || report == null || report.SolmerexType == ReportSolmerexTypes.None)
                ansichtTabControl.SelectedTab = emptyPage;
            else if (report.SolmerexType == ReportSolmerexTypes.Umbuchungsliste)
            {
                umbListeBindingSource.DataSource = settings.ListeUmb;
                ansichtTabControl.SelectedTab = umbListePage;
            }
            else if (report.SolmerexType == ReportSolmerexTypes.Kontendruck)
            {
                ktoDruckListeBindingSource.DataSource = settings.ListeKtoDruck;
                ansichtTabControl.SelectedTab = ktoDruckListePage;
            }
            else if (report.SolmerexType == ReportSolmerexTypes.BWAKomplettuebersicht)
            {
                bwaKompListeBindingSource.DataSource = settings.ListeBwaKomp;
                ansichtTabControl.SelectedTab = bwaKompListePage;
            }
            // Runs once the new DataSource is in place, so the enabled and visible states match
            // the freshly bound settings.
            CheckReadOnly();
        }

        /// <summary>
        /// Caches the last Gliederung lookup as Mandant Id, Gliederung number and resolved Id.
        /// CheckReadOnly runs on every bound change, and this cache limits repository calls to
        /// changes of Mandant or number. Example: number 3 for Mandant 7 is resolved once, and
        /// later checks with the same pair reuse the stored Id. The initial value is all zeros, but
        /// number 0 never reaches the lookup.
        /// </summary>
        private (long mId, int gNr, long gId) lastCheckedGLiedId;
        /// <summary>
        /// Auf den derzeitigen Settings prüfen, ob etwas ausgegraut werden soll
        /// </summary>
        private void CheckReadOnly()
        {
            // Does nothing without settings, so the control states from the previous settings
            // remain.
            if (ReportSettings == null)
            {
                return;
            }
            // Branches on the settings' TypeSolmerex, whereas SetBindings branches on the report's
            // SolmerexType.
            if (ReportSettings.TypeSolmerex == ReportSolmerexTypes.Umbuchungsliste)
            {
                // A Selektion text and the filter exclude each other. Example:
                // KostenstelleSelektion "10*" disables the Kostenstelle filter, and clearing the
                // text enables it again. The same rule applies on the other two pages.
                umbListeKostenstelleFilter.Enabled = String.IsNullOrEmpty(ReportSettings.ListeUmb.KostenstelleSelektion);
                umbListeKostentraegerFilter.Enabled = String.IsNullOrEmpty(ReportSettings.ListeUmb.KostentraegerSelektion);
            }
            else if (ReportSettings.TypeSolmerex == ReportSolmerexTypes.Kontendruck)
            {
                ktoDruckListeKostenstelleFilter.Enabled = String.IsNullOrEmpty(ReportSettings.ListeKtoDruck.KostenstelleSelektion);
                ktoDruckListeKostentraegerFilter.Enabled = String.IsNullOrEmpty(ReportSettings.ListeKtoDruck.KostentraegerSelektion);
                // Kontensummen can only be changed while the sort order is KontoGegenkonto; the
                // checkbox keeps its bound value while disabled.
                ktoDruckListeKontensummenChk.Enabled = (ReportSettings.ListeKtoDruck.SortValue == ReportSettingsSolmerex.KtoDruckListeSortValues.KontoGegenkonto);
                // At most one of the two sub-panels is visible, matching the KontenChoice. Any
                // other choice hides both. The enclosing panel grows and shrinks automatically, so
                // hidden panels give up their space.
                ktoDruckListeKontenChoiceBwaGliederungIdPanel.Visible = (ReportSettings.ListeKtoDruck.KontenChoice == ReportSettingsSolmerex.KtoDruckListeKontenChoice.BWAGliederung);
                ktoDruckListeKontenChoiceKontenauswahlPanel.Visible = (ReportSettings.ListeKtoDruck.KontenChoice == ReportSettingsSolmerex.KtoDruckListeKontenChoice.Kontenauswahl);
            }
            else if (ReportSettings.TypeSolmerex == ReportSolmerexTypes.BWAKomplettuebersicht)
            {
                bwaKompListeKostenstelleFilter.Enabled = String.IsNullOrEmpty(ReportSettings.ListeBwaKomp.KostenstelleSelektion);
                bwaKompListeKostentraegerFilter.Enabled = String.IsNullOrEmpty(ReportSettings.ListeBwaKomp.KostentraegerSelektion);
                //Anzuzeigende gliederung ermitteln
                long gliederungId = 0;
                // A GliederungNr of 0, or no Mandant, leaves gliederungId at 0.
                if (ReportSettings.ListeBwaKomp.GliederungNr != 0 && mandant != null)
                {
                    if (lastCheckedGLiedId.mId == mandant.Id && lastCheckedGLiedId.gNr == ReportSettings.ListeBwaKomp.GliederungNr)
                        gliederungId = lastCheckedGLiedId.gId;
                    else
                    {
                        using (var repo = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
                        {
                            // All Gliederungen of the Mandant are searched here (a null type
                            // filter, unlike the BWA-only list in LoadAndDisplay). The first one
                            // with a matching Nummer supplies its Id, and no match gives 0.
                            gliederungId = repo.LoadGliederungListMandant(mandant.Id, true, null).Values
                                .FirstOrDefault(x => x.Nummer == ReportSettings.ListeBwaKomp.GliederungNr)
                                ?.Id ?? 0;
                        }
                        // The cache is updated even when the lookup found nothing, so an unknown
                        // number is not queried again for the same Mandant.
                        lastCheckedGLiedId = (mandant.Id, ReportSettings.ListeBwaKomp.GliederungNr, gliederungId);
                    }
                }
                // Rebuilt on every check. The end date of the Wirtschaftsjahr is used when one is
                // loaded, otherwise today.
                bwaKompListePositionenColumnsControl.DisplayBWA(gliederungId, wirtschaftsjahr?.Endedatum ?? DateTime.Today);
            }
        }

        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            // The tab pages use the visual-style background, so colour changes of this control are
            // copied onto each page, as the constructor does at start.
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.ForeColor = this.ForeColor;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.BackColor = this.BackColor;
            }
        }

        private void KtoDruckListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Focus moves to the von-Datum box and straight back, so the combo box leaves and
            // re-enters focus after the user commits a selection.
            ktoDruckListeDatumVonTxt.Focus();
            ((Control)sender).Focus();
        }

        private void BwaKompListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The same leave-and-return focus step as on the Kontendruck page, using the BWA
            // page's von-Datum box.
            bwaKompListeDatumVonTxt.Focus();
            ((Control)sender).Focus();
        }

        private void UmbListeBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            // Reruns CheckReadOnly whenever the current settings object reports a change, for
            // example while a Selektion text is typed, because those bindings push every
            // keystroke.
            CheckReadOnly();
        }
        private void KtoDruckListeBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            CheckReadOnly();
        }
        private void BwaKompListeBindingSource_CurrentItemChanged(object sender, EventArgs e)
        {
            CheckReadOnly();
        }

        private void DatumBinding_Format(object sender, ConvertEventArgs e)
        {
            // Only DateTime values are converted. DateTime.MinValue means no date and displays as
            // an empty box. Any other date shows with two-digit day and month and a four-digit
            // year, separated by dots.
            if (e.Value is DateTime date)
            {
                if (date == DateTime.MinValue)
                {
                    e.Value = string.Empty;
                }
                else
                {
                    e.Value = date.ToString("dd.MM.yyyy");
                }
            }
        }

        private void DatumBinding_Parse(object sender, ConvertEventArgs e)
        {
            // Text is parsed against exactly four patterns with the current culture. Six digits
            // are read as ddMMyy and eight as ddMMyyyy, and the dotted forms are also accepted.
            // Two-digit years map to a century by the culture's calendar rules.
            if (e.Value is string strValue)
            {
                if (!DateTime.TryParseExact(strValue, new []{ "ddMMyy", "ddMMyyyy", "dd.MM.yy", "dd.MM.yyyy" }, null, DateTimeStyles.None, out var date))
                {
                    // Empty or unparseable text becomes DateTime.MinValue, which Format then shows
                    // as an empty box, so an invalid entry clears the field instead of keeping the
                    // old date.
                    e.Value = DateTime.MinValue;
                }
                else
                {
                    e.Value = date;
                }
            }
        }
        #endregion

        public SolmerexReportControl()
        {
            // Must run before CreateBindings, which attaches bindings to the controls created
            // here.
            InitializeComponent();
            CreateBindings();
            baseReportControl.DokNameMode = ReportDokumentNameModes.Kostenstellen;
            gliederungen = new List<GliederungBase>();
            // Shows Bezeichnung and exposes Nummer as SelectedValue, which is bound to a
            // Gliederung number in the settings. The settings therefore store numbers, and
            // CheckReadOnly resolves them to Ids.
            ktoDruckListeKontenChoiceBwaGliederungIdCb.DataSource = new List<GliederungBase>();
            ktoDruckListeKontenChoiceBwaGliederungIdCb.DisplayMember = "Bezeichnung";
            ktoDruckListeKontenChoiceBwaGliederungIdCb.ValueMember = "Nummer";
            // The items are the enum values themselves, matching the SelectedItem bindings to the
            // enum-typed SortValue and KontenChoice properties.
            ktoDruckListeSortValueCb.DataSource = Enum.GetValues(typeof(ReportSettingsSolmerex.KtoDruckListeSortValues));
            ktoDruckListeKontenChoiceCb.DataSource = Enum.GetValues(typeof(ReportSettingsSolmerex.KtoDruckListeKontenChoice));
            bwaKompListeGliederungIdCb.DataSource = new List<GliederungBase>();
            bwaKompListeGliederungIdCb.DisplayMember = "Bezeichnung";
            bwaKompListeGliederungIdCb.ValueMember = "Nummer";
            // Gives the pages this control's initial colours. The colour-change overrides keep
            // them in step afterwards.
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.ForeColor = this.ForeColor;
                tabPage.BackColor = this.BackColor;
            }
            Hotlinemodus = false;
        }

        #region private Bindings
        /// <summary>
        /// Alle Bindings der aktiven View an diese Klasse erstellen
        /// </summary>
        private void CreateBindings()
        {
            // The bindings are added between BeginInit and EndInit on all three sources, while
            // each source holds only an item type and no settings object.
            umbListeBindingSource.BeginInit();
            ktoDruckListeBindingSource.BeginInit();
            bwaKompListeBindingSource.BeginInit();

            // Filter and checkbox bindings update on property change, writing each edit into the
            // settings at once and so driving CheckReadOnly live.
            umbListeKostenstelleFilter.DataBindings.Add("Text", umbListeBindingSource, "Kostenstelle", false, DataSourceUpdateMode.OnPropertyChanged);
            umbListeKostentraegerFilter.DataBindings.Add("Text", umbListeBindingSource, "Kostentraeger", false, DataSourceUpdateMode.OnPropertyChanged);
            umbListeKostenstelleSelektionTxt.DataBindings.Add("Text", umbListeBindingSource, "KostenstelleSelektion", true, DataSourceUpdateMode.OnPropertyChanged);
            umbListeKostentraegerSelektionTxt.DataBindings.Add("Text", umbListeBindingSource, "KostentraegerSelektion", true, DataSourceUpdateMode.OnPropertyChanged);
            umbListeKostenstelleGruppenauswertungChk.DataBindings.Add("Checked", umbListeBindingSource, "KostenstelleGruppenauswertung", true, DataSourceUpdateMode.OnPropertyChanged);
            umbListeKostentraegerGruppenauswertungChk.DataBindings.Add("Checked", umbListeBindingSource, "KostentraegerGruppenauswertung", true, DataSourceUpdateMode.OnPropertyChanged);
            // Date boxes update only on validation, so half-typed text is not parsed on every
            // keystroke. The Binding objects returned by Add are collected here so Format and
            // Parse can be attached to each.
            foreach (var b in new[]{
                umbListeDatumVonTxt.DataBindings.Add("Text", umbListeBindingSource, "DatumVon", true, DataSourceUpdateMode.OnValidation),
                umbListeDatumBisTxt.DataBindings.Add("Text", umbListeBindingSource, "DatumBis", true, DataSourceUpdateMode.OnValidation),
            })
            {
                b.Format += DatumBinding_Format;
                b.Parse += DatumBinding_Parse;
            }

            ktoDruckListeKostenstelleFilter.DataBindings.Add("Text", ktoDruckListeBindingSource, "Kostenstelle", false, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKostentraegerFilter.DataBindings.Add("Text", ktoDruckListeBindingSource, "Kostentraeger", false, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKostenstelleSelektionTxt.DataBindings.Add("Text", ktoDruckListeBindingSource, "KostenstelleSelektion", true, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKostentraegerSelektionTxt.DataBindings.Add("Text", ktoDruckListeBindingSource, "KostentraegerSelektion", true, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKostenstelleGruppenauswertungChk.DataBindings.Add("Checked", ktoDruckListeBindingSource, "KostenstelleGruppenauswertung", true, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKostentraegerGruppenauswertungChk.DataBindings.Add("Checked", ktoDruckListeBindingSource, "KostentraegerGruppenauswertung", true, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeSortValueCb.DataBindings.Add("SelectedItem", ktoDruckListeBindingSource, "SortValue", false, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKontensummenChk.DataBindings.Add("Checked", ktoDruckListeBindingSource, "Kontensummen", true, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKontenChoiceCb.DataBindings.Add("SelectedItem", ktoDruckListeBindingSource, "KontenChoice", false, DataSourceUpdateMode.OnPropertyChanged);
            // Binds SelectedValue, which is the Gliederung Nummer, to KontenChoiceBwaGliederungNr.
            // With an empty list there is nothing to select.
            ktoDruckListeKontenChoiceBwaGliederungIdCb.DataBindings.Add("SelectedValue", ktoDruckListeBindingSource, "KontenChoiceBwaGliederungNr", false, DataSourceUpdateMode.OnPropertyChanged);
            ktoDruckListeKontenChoiceKontenauswahlFilter.DataBindings.Add("Text", ktoDruckListeBindingSource, "KontenChoiceKontenauswahl", false, DataSourceUpdateMode.OnPropertyChanged);
            foreach (var b in new[]{
                ktoDruckListeDatumVonTxt.DataBindings.Add("Text", ktoDruckListeBindingSource, "DatumVon", true, DataSourceUpdateMode.OnValidation),
                ktoDruckListeDatumBisTxt.DataBindings.Add("Text", ktoDruckListeBindingSource, "DatumBis", true, DataSourceUpdateMode.OnValidation),
            })
            {
                b.Format += DatumBinding_Format;
                b.Parse += DatumBinding_Parse;
            }

            // Same number-based binding as on the Kontendruck page, here to GliederungNr, the
            // value CheckReadOnly looks up.
            bwaKompListeGliederungIdCb.DataBindings.Add("SelectedValue", bwaKompListeBindingSource, "GliederungNr", false, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKostenstelleFilter.DataBindings.Add("Text", bwaKompListeBindingSource, "Kostenstelle", false, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKostentraegerFilter.DataBindings.Add("Text", bwaKompListeBindingSource, "Kostentraeger", false, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKostenstelleSelektionTxt.DataBindings.Add("Text", bwaKompListeBindingSource, "KostenstelleSelektion", true, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKostentraegerSelektionTxt.DataBindings.Add("Text", bwaKompListeBindingSource, "KostentraegerSelektion", true, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKostenstelleGruppenauswertungChk.DataBindings.Add("Checked", bwaKompListeBindingSource, "KostenstelleGruppenauswertung", true, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKostentraegerGruppenauswertungChk.DataBindings.Add("Checked", bwaKompListeBindingSource, "KostentraegerGruppenauswertung", true, DataSourceUpdateMode.OnPropertyChanged);
            bwaKompListeKumuVjChk.DataBindings.Add("Checked", bwaKompListeBindingSource, "KostenstelleTraegerKumulationVorjahre", true, DataSourceUpdateMode.OnPropertyChanged);
            // The positions control's Text carries the Positionen value. It is refreshed through
            // DisplayBWA in CheckReadOnly whenever the Gliederung or the context changes.
            bwaKompListePositionenColumnsControl.DataBindings.Add("Text", bwaKompListeBindingSource, "Positionen", true, DataSourceUpdateMode.OnPropertyChanged);
            foreach (var b in new[]{
                bwaKompListeDatumVonTxt.DataBindings.Add("Text", bwaKompListeBindingSource, "DatumVon", true, DataSourceUpdateMode.OnValidation),
                bwaKompListeDatumBisTxt.DataBindings.Add("Text", bwaKompListeBindingSource, "DatumBis", true, DataSourceUpdateMode.OnValidation),
            })
            {
                b.Format += DatumBinding_Format;
                b.Parse += DatumBinding_Parse;
            }

            umbListeBindingSource.EndInit();
            ktoDruckListeBindingSource.EndInit();
            bwaKompListeBindingSource.EndInit();
        }
        #endregion

        #region Overrides
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Bindings are removed before Report and ReportSettings are set to null. Those
                // setters still run SetBindings, which resets the sources and selects the empty
                // page.
                RemoveBindings();
                Report = null;
                ReportSettings = null;
                DokNameInvokeCheckShowDialog = null;
                mandant = null;
                wirtschaftsjahr = null;
            }
            // The components container owns the tooltip and the three BindingSources created with
            // it, so they are disposed here.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
