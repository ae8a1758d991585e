/*
 * Edits the settings of master-data reports: four account and cost-object views, plus a hotline
 * group. Assigning Report or ReportSettings passes the value to the embedded base report control
 * and then calls SetBindings. SetBindings points the binding source, grid and sort combo of the
 * one page matching the report's StammType at the matching part of the settings object and selects
 * that tab. Every other page stays bound to type placeholders. The page filters are initialised
 * with the mandant and wirtschaftsjahr stored by the last LoadAndDisplay call, so that call should
 * come before a report is assigned. Binding sources are created in the designer and bound to
 * controls once in CreateBindings; only their DataSource changes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Stammdaten;
using Vallalia.Data.Stammdaten.Repositories;
using Vallalia.Data.Rechnungswesen.Repositories;
using DrariRia;
using Vallalia.Rechnungswesen.Design;
using DynamicLoaderReportControl;

namespace Vallalia.Rechnungswesen.View
{
    public partial class StammReportControl : UserControl, IDynamicControlLoader
    {
        #region Fields

        /// <summary>
        /// Set only by LoadAndDisplay and read by SetBindings when it initialises the page filters;
        /// cleared again in Dispose.
        /// </summary>
        private Mandant mandant;
        private Wirtschaftsjahr wirtschaftsjahr;

        #endregion


        #region Constructor

        /// <summary>
        /// Binding begins after InitializeComponent has created the controls and binding sources,
        /// and before any report is assigned. Until SetBindings runs, each binding source holds
        /// only a type.
        /// </summary>
        public StammReportControl()
        {
            InitializeComponent();

            // === DataBinding
            CreateBindings();

            // Sets the document-name mode of the base report control to Stamm.
            baseReportControl.DokNameMode = ReportDokumentNameModes.Stamm;

            // === Sortieroptionen
            sachkontenSortDescCb.DataSource = DisplayableSort.GetItems().ToList();
            // Each sort-direction combo gets its own list from a separate GetItems call. WinForms
            // would make combos bound to the same list instance share one currency manager, so
            // choosing a direction on one page would also change the others.
            sachkontenSortDescCb.DisplayMember = "Bezeichnung";
            sachkontenSortDescCb.ValueMember = "Descending";

            personenkontenSortDescCb.DataSource = DisplayableSort.GetItems().ToList();
            personenkontenSortDescCb.DisplayMember = "Bezeichnung";
            personenkontenSortDescCb.ValueMember = "Descending";

            kstktrSortDescCb.DataSource = DisplayableSort.GetItems().ToList();
            kstktrSortDescCb.DisplayMember = "Bezeichnung";
            kstktrSortDescCb.ValueMember = "Descending";

            gruppekstktrSortDescCb.DataSource = DisplayableSort.GetItems().ToList();
            gruppekstktrSortDescCb.DisplayMember = "Bezeichnung";
            gruppekstktrSortDescCb.ValueMember = "Descending";

            // === Datenquellen für Hotlinemodus
            stammHotlineFromArchivCb.DataSource = Enum.GetValues(typeof(ArchivKennzeichnen)).OfType<ArchivKennzeichnen>().ToList();

            // An empty list is enough to set DisplayMember and ValueMember now. LoadAndDisplay
            // later replaces it with the plans loaded from the repository.
            stammHotlineFromArchivKontenplanNrCb.DataSource = new List<Kontenplan>();
            stammHotlineFromArchivKontenplanNrCb.DisplayMember = "Nummer";
            stammHotlineFromArchivKontenplanNrCb.ValueMember = "Nummer";

            // === TabPages Vordergrund-/Hintergrundfarbe
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                // Colours are copied once here. OnForeColorChanged and OnBackColorChanged keep the
                // pages in step after later changes.
                tabPage.ForeColor = this.ForeColor;
                tabPage.BackColor = this.BackColor;
            }


            // === UI
            Hotlinemodus = false;
        }

        #endregion


        #region Properties

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
        {
            get { return baseReportControl.DokNameInvokeCheckShowDialog; }
            set { baseReportControl.DokNameInvokeCheckShowDialog = value; }
        }

        /// <summary>
        /// Resolves the type from Report.UnderlyingTyp first, then from ReportSettings.TypeStamm,
        /// then falls back to None. Example: Report is null and the settings have TypeStamm
        /// Debitoren, so the result is 300. If UnderlyingTyp is an enum of some other type, the
        /// pattern match fails and the result is 0.
        /// </summary>
        internal int HeightSpecial
        {
            get
            {
                Enum typ = Report?.UnderlyingTyp ?? (Enum)ReportSettings?.TypeStamm ?? ReportStammTypes.None;
                if (typ is ReportStammTypes stammType)
                {
                    switch (stammType)
                    {
                        case ReportStammTypes.Sachkonten:
                        case ReportStammTypes.Kreditoren:
                        case ReportStammTypes.Debitoren:
                        case ReportStammTypes.Kostenstellen:
                        case ReportStammTypes.Kostentraeger:
                        case ReportStammTypes.Kostenstellengruppen:
                        case ReportStammTypes.Kostentraegergruppen:
                            // Each type that has a settings page in SetBindings returns the same
                            // height. None and any unlisted value return 0.
                            return 300;
                    }
                }
                return 0;
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportStamm Report
        {
            get { return baseReportControl.Report as ReportStamm; }
            // Every assignment, null included, reruns SetBindings, so the shown page always
            // follows the current pair of report and settings.
            set
            {
                baseReportControl.Report = value;
                SetBindings();
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportSettingsStamm ReportSettings
        {
            get { return baseReportControl.ReportSettings as ReportSettingsStamm; }
            set
            {
                baseReportControl.ReportSettings = value;
                SetBindings();
            }
        }
        /// <summary>
        /// The as-casts turn an object of the wrong report type into null, which SetBindings treats
        /// like a missing report and shows the empty page.
        /// </summary>
        ReportBaseEx IDynamicControlLoader.Report { get => Report; set => Report = (value as ReportStamm); }
        ReportSettingsBase IDynamicControlLoader.ReportSettings { get => ReportSettings; set => ReportSettings = (value as ReportSettingsStamm); }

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
            // Always false, and the setter ignores its value, so callers cannot switch the
            // extended settings on.
            get { return false /* nur Basis */; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActiveAtRuntimeViewType
        {
            // Always false; writes are ignored.
            get { return false; }
            set { }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hotlinemodus
        {
            // Reads the visibility of the hotline group, which the constructor sets to false.
            get { return hotlineGroup.Visible; }
            set
            {
                hotlineGroup.Visible = value;
                // When the mode is turned off, the three hotline values in the settings are reset
                // as well, so a hidden group cannot keep non-default values in force. When the
                // settings are null, only the group is hidden.
                if (!value && ReportSettings != null)
                {
                    // Rücksetzen auch der Settings
                    ReportSettings.HotlineShowObjectIds = false;
                    ReportSettings.HotlineFromArchiv = ArchivKennzeichnen.None;
                    // Zero is the reset value for the plan number bound to SelectedValue of the
                    // plan combo.
                    ReportSettings.HotlineFromArchivKontenplanNr = 0;
                }
            }
        }

        #endregion


        #region Databinding

        /// <summary>
        /// Bindings are added once here and target the binding sources, not the settings objects.
        /// SetBindings can then switch data by changing only each source's DataSource. Check boxes
        /// bind without formatting and combos and text fields with formatting. OnPropertyChanged
        /// writes each edit to the settings immediately, without waiting for validation.
        /// </summary>
        private void CreateBindings()
        {
            ((ISupportInitialize)stammBindingSource).BeginInit();
            ((ISupportInitialize)sachkontenBindingSource).BeginInit();
            ((ISupportInitialize)personenkontenBindingSource).BeginInit();
            ((ISupportInitialize)kstktrBindingSource).BeginInit();
            ((ISupportInitialize)gruppekstktrBindingSource).BeginInit();

            stammHotlineShowObjectIdsChk.DataBindings.Add("Checked", stammBindingSource, "HotlineShowObjectIds", false, DataSourceUpdateMode.OnPropertyChanged);
            // SelectedItem is bound because the combo's items are the ArchivKennzeichnen values
            // themselves.
            stammHotlineFromArchivCb.DataBindings.Add("SelectedItem", stammBindingSource, "HotlineFromArchiv", true, DataSourceUpdateMode.OnPropertyChanged);
            // SelectedValue resolves through ValueMember Nummer, so the settings hold the plan
            // number, not the plan object.
            stammHotlineFromArchivKontenplanNrCb.DataBindings.Add("SelectedValue", stammBindingSource, "HotlineFromArchivKontenplanNr", true, DataSourceUpdateMode.OnPropertyChanged);
            
            sachkontenKontoFilter.DataBindings.Add("Text", sachkontenBindingSource, "Konto", true, DataSourceUpdateMode.OnPropertyChanged);
            sachkontenMitHistorieChk.DataBindings.Add("Checked", sachkontenBindingSource, "MitHistorie", false, DataSourceUpdateMode.OnPropertyChanged);
            sachkontenArchivverbindungenAnzeigenChk.DataBindings.Add("Checked", sachkontenBindingSource, "ArchivverbindungenAnzeigen", false, DataSourceUpdateMode.OnPropertyChanged);
            sachkontenArchivverbindungenFarblichChk.DataBindings.Add("Checked", sachkontenBindingSource, "ArchivverbindungenFarblich", false, DataSourceUpdateMode.OnPropertyChanged);
            sachkontenSortColumnCb.DataBindings.Add("SelectedItem", sachkontenBindingSource, "SortColumn", true, DataSourceUpdateMode.OnPropertyChanged);
            sachkontenSortDescCb.DataBindings.Add("SelectedValue", sachkontenBindingSource, "SortDesc", true, DataSourceUpdateMode.OnPropertyChanged);

            personenkontenKontoFilter.DataBindings.Add("Text", personenkontenBindingSource, "Konto", true, DataSourceUpdateMode.OnPropertyChanged);
            personenkontenMitHistorieChk.DataBindings.Add("Checked", personenkontenBindingSource, "MitHistorie", false, DataSourceUpdateMode.OnPropertyChanged);
            personenkontenSortColumnCb.DataBindings.Add("SelectedItem", personenkontenBindingSource, "SortColumn", true, DataSourceUpdateMode.OnPropertyChanged);
            personenkontenSortDescCb.DataBindings.Add("SelectedValue", personenkontenBindingSource, "SortDesc", true, DataSourceUpdateMode.OnPropertyChanged);

            // The cost-object filter binds Text to SolmerexKtr, while the account filters bind to
            // Konto.
            kstktrKstktrFilter.DataBindings.Add("Text", kstktrBindingSource, "SolmerexKtr", true, DataSourceUpdateMode.OnPropertyChanged);
            kstktrMitHistorieChk.DataBindings.Add("Checked", kstktrBindingSource, "MitHistorie", false, DataSourceUpdateMode.OnPropertyChanged);
            kstktrSortColumnCb.DataBindings.Add("SelectedItem", kstktrBindingSource, "SortColumn", true, DataSourceUpdateMode.OnPropertyChanged);
            kstktrSortDescCb.DataBindings.Add("SelectedValue", kstktrBindingSource, "SortDesc", true, DataSourceUpdateMode.OnPropertyChanged);

            gruppekstktrGruppeTxt.DataBindings.Add("Text", gruppekstktrBindingSource, "Gruppe", true, DataSourceUpdateMode.OnPropertyChanged);
            gruppekstktrMitHistorieChk.DataBindings.Add("Checked", gruppekstktrBindingSource, "MitHistorie", false, DataSourceUpdateMode.OnPropertyChanged);
            gruppekstktrSortColumnCb.DataBindings.Add("SelectedItem", gruppekstktrBindingSource, "SortColumn", true, DataSourceUpdateMode.OnPropertyChanged);
            gruppekstktrSortDescCb.DataBindings.Add("SelectedValue", gruppekstktrBindingSource, "SortDesc", true, DataSourceUpdateMode.OnPropertyChanged);

            ((ISupportInitialize)stammBindingSource).EndInit();
            ((ISupportInitialize)sachkontenBindingSource).EndInit();
            ((ISupportInitialize)personenkontenBindingSource).EndInit();
            ((ISupportInitialize)kstktrBindingSource).EndInit();
            ((ISupportInitialize)gruppekstktrBindingSource).EndInit();
        }

        /// <summary>
        /// Mirrors CreateBindings control by control. A control bound there but not cleared here
        /// would keep its binding after Dispose.
        /// </summary>
        private void RemoveBindings()
        {
            stammHotlineShowObjectIdsChk.DataBindings.Clear();
            stammHotlineFromArchivCb.DataBindings.Clear();
            stammHotlineFromArchivKontenplanNrCb.DataBindings.Clear();

            sachkontenKontoFilter.DataBindings.Clear();
            sachkontenMitHistorieChk.DataBindings.Clear();
            sachkontenArchivverbindungenAnzeigenChk.DataBindings.Clear();
            sachkontenArchivverbindungenFarblichChk.DataBindings.Clear();
            sachkontenSortColumnCb.DataBindings.Clear();
            sachkontenSortDescCb.DataBindings.Clear();

            personenkontenKontoFilter.DataBindings.Clear();
            personenkontenMitHistorieChk.DataBindings.Clear();
            personenkontenSortColumnCb.DataBindings.Clear();
            personenkontenSortDescCb.DataBindings.Clear();

            kstktrKstktrFilter.DataBindings.Clear();
            kstktrMitHistorieChk.DataBindings.Clear();
            kstktrSortColumnCb.DataBindings.Clear();
            kstktrSortDescCb.DataBindings.Clear();

            gruppekstktrGruppeTxt.DataBindings.Clear();
            gruppekstktrMitHistorieChk.DataBindings.Clear();
            gruppekstktrSortColumnCb.DataBindings.Clear();
            gruppekstktrSortDescCb.DataBindings.Clear();
        }

        #endregion


        #region Public functions

        /// <summary>
        /// Each assignment runs SetBindings, so after these two lines the empty page is selected
        /// and no settings object stays bound.
        /// </summary>
        public void Clear()
        {
            Report = null;
            ReportSettings = null;
        }

        /// <summary>
        /// The parameters are stored first, because SetBindings reads them when a report is
        /// assigned after this call.
        /// </summary>
        public void LoadAndDisplay(Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            this.mandant = mandant;
            this.wirtschaftsjahr = wirtschaftsjahr;

            // The repository is resolved with null and disposed as soon as the base control has
            // loaded the Stamm reports.
            using (var repos = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>(null))
            {
                baseReportControl.LoadAndDisplay(repos, ReportTypes.Stamm, mandant, wirtschaftsjahr);
            }

            // Kontenpläne für "laut Kontenplan"
            using (var repos = DataFactoryRegistrar.ResolveRepository<IFibuStammRepository>(null))
            {
                // Replaces the placeholder list with all plans sorted by number. The same
                // ValueMember then maps HotlineFromArchivKontenplanNr to an entry.
                stammHotlineFromArchivKontenplanNrCb.DataSource = repos.GetKontenplaene(null).OrderBy(x => x.Nummer).ToList();
            }
        }

        #endregion


        #region Privates

        /// <summary>
        /// First resets every binding source to its type and every grid to an empty list. No page
        /// stays bound to the settings of a previously shown report. Then only the branch for the
        /// current StammType binds real data.
        /// </summary>
        private void SetBindings()
        {
            // === DataContext setzen
            var report = Report;
            var reportSettings = ReportSettings;

            stammBindingSource.DataSource = typeof(ReportSettingsStamm);
            sachkontenBindingSource.DataSource = typeof(ReportSettingsStamm.SachkontenListe);
            sachkontenPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>();
            personenkontenBindingSource.DataSource = typeof(ReportSettingsStamm.PersonenkontenListe);
            kstktrBindingSource.DataSource = typeof(ReportSettingsStamm.SolmerexKtrListe);
            gruppekstktrBindingSource.DataSource = typeof(ReportSettingsStamm.SolmerexKtrGruppeListe);
            personenkontenPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>();
            kstktrPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>();
            gruppekstktrPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>();
            // One empty list serves both sort combos here as a placeholder; each branch gives its
            // own combo a new list. The combos for cost objects and groups are not reset here.
            sachkontenSortColumnCb.DataSource = personenkontenSortColumnCb.DataSource = new List<ReportSettingsStamm.PropertyColumn>();
            
            // A missing report, missing settings or type None shows the empty page. A StammType
            // matched by no branch leaves the selected tab as it was, while its binding sources
            // hold only placeholders.
            if (reportSettings == null || report == null || report.StammType == ReportStammTypes.None)
            {
                ansichtTabControl.SelectedTab = emptyPage;
            }
            else if (report.StammType == ReportStammTypes.Sachkonten)
            {
                // The combo's items are filled before the binding source receives the settings, so
                // the SortColumn value pushed into SelectedItem can be found in the list. The
                // combo and the grid each get a separate copy of PropertyColumns, so they do not
                // share a currency manager.
                sachkontenSortColumnCb.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListeSachkonten.PropertyColumns);

                stammBindingSource.DataSource = reportSettings;
                sachkontenBindingSource.DataSource = reportSettings.ListeSachkonten;
                sachkontenPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListeSachkonten.PropertyColumns);

                ansichtTabControl.SelectedTab = sachkontenPage;

                // Restricts the range filter to Sachkonto accounts of the stored mandant and year.
                sachkontenKontoFilter.Init(mandant, wirtschaftsjahr, new[] { KontenTypen.Sachkonto });
            }
            else if (report.StammType == ReportStammTypes.Kreditoren || report.StammType == ReportStammTypes.Debitoren)
            {
                personenkontenSortColumnCb.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListePersonenkonten.PropertyColumns);

                stammBindingSource.DataSource = reportSettings;
                personenkontenBindingSource.DataSource = reportSettings.ListePersonenkonten;
                personenkontenPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListePersonenkonten.PropertyColumns);

                ansichtTabControl.SelectedTab = personenkontenPage;

                // One page serves both person-account types; only the account type passed to the
                // filter differs.
                if (report.StammType == ReportStammTypes.Kreditoren)
                    personenkontenKontoFilter.Init(mandant, wirtschaftsjahr, new[] { KontenTypen.Kreditor });
                else if (report.StammType == ReportStammTypes.Debitoren)
                    personenkontenKontoFilter.Init(mandant, wirtschaftsjahr, new[] { KontenTypen.Debitor });
            }
            else if (report.StammType == ReportStammTypes.Kostenstellen || report.StammType == ReportStammTypes.Kostentraeger)
            {
                kstktrSortColumnCb.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListeSolmerexKtr.PropertyColumns);

                stammBindingSource.DataSource = reportSettings;
                kstktrBindingSource.DataSource = reportSettings.ListeSolmerexKtr;
                kstktrPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListeSolmerexKtr.PropertyColumns);

                ansichtTabControl.SelectedTab = kstktrPage;

                // The same filter control serves both types; Init receives false for Kostenstellen
                // and true for Kostentraeger.
                if (report.StammType == ReportStammTypes.Kostenstellen)
                    kstktrKstktrFilter.Init(mandant, false);
                else if (report.StammType == ReportStammTypes.Kostentraeger)
                    kstktrKstktrFilter.Init(mandant, true);
            }
            else if (report.StammType == ReportStammTypes.Kostenstellengruppen || report.StammType == ReportStammTypes.Kostentraegergruppen)
            {
                // The group page uses a plain text box for its range, so unlike the other pages it
                // has no filter to initialise.
                gruppekstktrSortColumnCb.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListeSolmerexKtrGruppe.PropertyColumns);

                stammBindingSource.DataSource = reportSettings;
                gruppekstktrBindingSource.DataSource = reportSettings.ListeSolmerexKtrGruppe;
                gruppekstktrPropertyColumnsGrid.DataSource = new List<ReportSettingsStamm.PropertyColumn>(reportSettings.ListeSolmerexKtrGruppe.PropertyColumns);
                
                ansichtTabControl.SelectedTab = gruppekstktrPage;
            }
        }
        
        private void CheckReadOnlyOrVisibility()
        {
            _ = ReportSettings;
        }

        #endregion


        #region Control events

        /// <summary>
        /// Tab pages get the control's foreground colour again after each change, not only the
        /// value copied in the constructor.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);

            // TabPages Fordergrundfarbe
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.ForeColor = this.ForeColor;
            }
        }

        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);

            // TabPages Hintergrundfarbe
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.BackColor = this.BackColor;
            }
        }

        // Auswahl verbunden mit Neuzeichnung in Property-Column-Grid
        private void SachkontenCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Fokus weg 1 - macht sich unten selbst wieder fest und somit rückt auch der Scrollbar mit nach oben
            sachkontenKontoFilter.Focus();
            // Fokus weg 2 - macht sich unten selbst wieder fest und somit rückt auch der Scrollbar mit nach oben
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Same two-step focus move as the Sachkonten handler, wired to both sort combos of this
        /// page.
        /// </summary>
        private void PersonenkontenCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            personenkontenKontoFilter.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Wired to both the column and the direction combo of the cost-object page, despite its
        /// name.
        /// </summary>
        private void KstktrSortColumnCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            kstktrKstktrFilter.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Like the other sort handlers, except that the temporary focus goes to the group text
        /// box, since this page has no filter control.
        /// </summary>
        private void GruppekstktrSortColumnCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // Fokus weg 1
            gruppekstktrGruppeTxt.Focus();
            // Fokus weg 2 - macht sich unten selbst wieder fest und somit rückt auch der Scrollbar mit nach oben
            ((Control)sender).Focus();
        }

        // Auswahl verbunden mit Neuzeichnung in gesamtem Grid
        private void StammCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            //Fokus weg:
            SelectNextControl((Control)sender, true, true, true, true);
            // macht sich unten selbst wieder fest und somit rückt auch der Scrollbar mit nach oben
            ((Control)sender).Focus();
        }

        private void SachkontenBindingSource_CurrentItemChanged(object sender, EventArgs e)
            => CheckReadOnlyOrVisibility();

        private void PersonenkontenBindingSource_CurrentItemChanged(object sender, EventArgs e)
            => CheckReadOnlyOrVisibility();

        private void KstktrBindingSource_CurrentItemChanged(object sender, EventArgs e)
            => CheckReadOnlyOrVisibility();

        private void GruppekstktrBindingSource_CurrentItemChanged(object sender, EventArgs e)
            => CheckReadOnlyOrVisibility();

        protected override void Dispose(bool disposing)
        {
            // Bindings are removed before Report and ReportSettings are cleared. The SetBindings
            // calls that follow then change only the binding sources, and no values are pushed
            // into controls that are being disposed.
            if (disposing)
            {
                RemoveBindings();

                Report = null;
                ReportSettings = null;
                // Drops the callback delegate held by the base control along with the stored
                // mandant and year.
                DokNameInvokeCheckShowDialog = null;
                mandant = null;
                wirtschaftsjahr = null;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
