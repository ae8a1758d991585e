/*
 * Hosts the print and report settings editor for a report. The designer-built controls are bound
 * once to a BindingSource that holds a ReportSettingsBase instance, or only the type while no
 * settings are set. Assigning ReportSettings and Report drives the rest: both setters enable or
 * disable the panels, check duplex support for the chosen printer, rebuild the extra option rows
 * (Raster, InTEuro, language, Kontenfremdbezeichnung) and pass both objects to the document name
 * control. LoadAndDisplay fills the header and footer choices from a repository and should run
 * after DokNameMode and DokNameInvokeCheckShowDialog are set, because it hands both to the
 * document name control. Culture names, per-Gliederung culture lists and printer duplex support
 * are cached in dictionaries for the control's lifetime.
 */
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen.Repositories;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace Vallalia.Rechnungswesen.View
{
    [Designer(typeof(BaseReportControlDesigner))]
    public partial class BaseReportControl : UserControl
    {
        /// <summary>
        /// Header choices bound to headerIdCb; LoadAndDisplay refills it with an Id 0 entry with
        /// empty text ahead of the loaded headers.
        /// </summary>
        private readonly BindingListView<DisplayableHeaderFooter> headerList;
        /// <summary>
        /// Footer choices bound to footerIdCb, filled the same way as headerList.
        /// </summary>
        private readonly BindingListView<DisplayableHeaderFooter> footerList;

        /// <summary>
        /// Items of the language combo box, rebuilt by CheckZusatz on every Report or
        /// ReportSettings assignment.
        /// </summary>
        private readonly BindingListView<DisplayableCulture> cultureList;
        /// <summary>
        /// Cache from Gliederung Id to its culture names; an Id whose load returned nothing is
        /// stored with an empty list so it is not queried again.
        /// </summary>
        private readonly Dictionary<long, List<string>> cultureGliederungen;
        /// <summary>
        /// Cache of resolved cultures by name, compared case-insensitively and shared by
        /// GetLanguageCultures and LoadLanguageCulturesGliederungen; entries are added and never
        /// removed.
        /// </summary>
        private readonly Dictionary<string, DisplayableCulture> cultureNames;

        /// <summary>
        /// Duplex capability per printer name, filled lazily by CheckDuplex so each printer is
        /// asked only once.
        /// </summary>
        private readonly Dictionary<string, bool> printerCanDuplex;

        /// <summary>
        /// Backing field of Report, read by CheckZusatz, GetLanguageCultures and the settings
        /// change handler.
        /// </summary>
        private ReportBaseEx report;

        public BaseReportControl()
            : base()
        {
            // Bindings are attached right after the controls exist; the BindingSource then still
            // holds only the ReportSettingsBase type, so the bindings know the property schema but
            // no values yet.
            InitializeComponent();
            CreateBindings();

            headerList = new BindingListView<DisplayableHeaderFooter>();
            footerList = new BindingListView<DisplayableHeaderFooter>();
            cultureList = new BindingListView<DisplayableCulture>();
            cultureGliederungen = new Dictionary<long, List<string>>();
            cultureNames = new Dictionary<string, DisplayableCulture>(StringComparer.OrdinalIgnoreCase);
            printerCanDuplex = new Dictionary<string, bool>();

            var printers = new List<SelectablePrinter>();
            // A leading entry with empty name and text lets the user pick no specific printer;
            // CheckDuplex treats an empty Printer as unable to duplex.
            printers.Add(new SelectablePrinter() { Printer = string.Empty, Bezeichnung = string.Empty });
            printers.AddRange(ReportUtils.Printer.GetInstalledPrinters().Select(x => new SelectablePrinter() { Printer = x, Bezeichnung = x }));
            printerCb.DataSource = printers;
            printerCb.DisplayMember = "Bezeichnung";
            printerCb.ValueMember = "Printer";

            printDuplexCb.DataSource = new List<DisplayableDuplex>(DisplayableDuplex.GetItems());
            printDuplexCb.DisplayMember = "Bezeichnung";
            printDuplexCb.ValueMember = "Duplex";

            // No DisplayMember or ValueMember is set, so the PaperKind values themselves are the
            // items, which matches the SelectedItem binding on PaperKind.
            paperKindCb.DataSource = new List<PaperKind>(ReportUtils.Printer.GetPaperKinds());

            landscapeCb.DataSource = new List<DisplayableLandscape>(DisplayableLandscape.GetItems());
            landscapeCb.DisplayMember = "Bezeichnung";
            landscapeCb.ValueMember = "Landscape";

            // Plain font family names, bound through SelectedItem to FontName.
            fontNameCb.DataSource = new List<string>(Array.ConvertAll(FontFamily.Families, item => item.Name));

            headerIdCb.DataSource = headerList;
            headerIdCb.DisplayMember = "Bezeichnung";
            headerIdCb.ValueMember = "Id";

            footerIdCb.DataSource = footerList;
            footerIdCb.DisplayMember = "Bezeichnung";
            footerIdCb.ValueMember = "Id";

            zusatzLanguageCultureNameCb.DataSource = cultureList;
            zusatzLanguageCultureNameCb.DisplayMember = "Bezeichnung";
            zusatzLanguageCultureNameCb.ValueMember = "Name";

            // Setting the callback to null also hides dokumentNamePanel, see the
            // DokNameInvokeCheckShowDialog setter.
            DokNameMode = ReportDokumentNameModes.None;
            DokNameInvokeCheckShowDialog = null;
        }

        /// <summary>
        /// Das Ereignis wird ausgelöst wenn nach Sprachen für die Auswertung gefragt wird.
        /// </summary>
        [Description("Das Ereignis wird ausgelöst wenn nach Sprachen für die Auswertung gefragt wird.")]
        public event EventHandler<DisplayableCulturesEventArgs> GetDisplayableCultures;

        /// <summary>
        /// Setting the report rebuilds the extra option rows and passes the report with the current
        /// settings to the document name control; the null-conditional check skips that while the
        /// child control is null or disposed.
        /// </summary>
        public ReportBaseEx Report
        {
            get { return report; }
            set
            {
                report = value;
                CheckZusatz();
                if (reportDokumentNameControl?.IsDisposed == false)
                {
                    reportDokumentNameControl.PreviewReport = (value, ReportSettings);
                }
            }
        }

        /// <summary>
        /// The getter returns null while the BindingSource holds only the type. The setter detaches
        /// the change handler from the old settings first, since the getter returns the new object
        /// afterwards, falls back to the type on null so the bindings stay valid, disables both
        /// panels for null, refreshes duplex, extra rows and the document name preview, and only
        /// then attaches the handler to the new object.
        /// </summary>
        public ReportSettingsBase ReportSettings
        {
            get { return bindingSource.DataSource as ReportSettingsBase; }
            set
            {
                if (ReportSettings != null)
                    ReportSettings.PropertyChanged -= new PropertyChangedEventHandler(reportSettings_PropertyChanged);

                bindingSource.DataSource = value ?? (object)typeof(ReportSettingsBase);

                if (value == null)
                {
                    extendedPanel.Enabled = false;
                    allgemeinPanel.Enabled = false;
                }
                else
                {
                    extendedPanel.Enabled = true;
                    allgemeinPanel.Enabled = true;
                }

                CheckDuplex();

                CheckZusatz();

                if (reportDokumentNameControl?.IsDisposed == false)
                {
                    reportDokumentNameControl.PreviewReport = (Report, value);
                }

                if (ReportSettings != null)
                    ReportSettings.PropertyChanged += new PropertyChangedEventHandler(reportSettings_PropertyChanged);
            }
        }

        /// <summary>
        /// PreviewStichtag, DokNameMode and DokNameInvokeCheckShowDialog pass straight through to
        /// the document name control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PreviewStichtag
        {
            get { return reportDokumentNameControl.PreviewStichtag; }
            set { reportDokumentNameControl.PreviewStichtag = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameModes DokNameMode
        {
            get { return reportDokumentNameControl.DokNameMode; }
            set { reportDokumentNameControl.DokNameMode = value; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
        {
            get { return reportDokumentNameControl.DokNameInvokeCheckShowDialog; }
            set
            {
                reportDokumentNameControl.DokNameInvokeCheckShowDialog = value;
                // The document name row is shown only while a callback is set.
                this.dokumentNamePanel.Visible = (value != null);
            }
        }

        /// <summary>
        /// Choosing a non-empty report language turns Kontenfremdbezeichnung on, but only when the
        /// report allows it; clearing the language leaves the flag as it is.
        /// </summary>
        private void reportSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Report == null || ReportSettings == null)
                return;

            if (e.PropertyName == nameof(ReportSettings.LanguageCultureName) && Report.AllowKontenfremdbezeichnung && !string.IsNullOrEmpty(ReportSettings.LanguageCultureName))
            {
                ReportSettings.Kontenfremdbezeichnung = true;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // In the designer no report exists, so the extra option panel is hidden there.
            if (DesignMode)
            {
                this.zusatzPanel.Visible = false;
            }
        }

        /// <summary>
        /// Content serialization lets the designer of derived controls place their own controls in
        /// this panel, which fills the space above the general settings.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel ExtendedPanel
        {
            get { return this.extendedPanel; }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleBaseSettings
        {
            get { return this.allgemeinPanel.Visible; }
            set { this.allgemeinPanel.Visible = value; }
        }

        private void CreateBindings()
        {
            bindingSource.BeginInit();

            // Check boxes bind without formatting; combo boxes and check boxes write back to the
            // settings as soon as their value changes.
            zusatzAllowInTEuroChk.DataBindings.Add(nameof(CheckBox.Checked), bindingSource, "InTEuro", false, DataSourceUpdateMode.OnPropertyChanged);
            zusatzLanguageCultureNameCb.DataBindings.Add(nameof(ComboBox.SelectedValue), bindingSource, "LanguageCultureName", true, DataSourceUpdateMode.OnPropertyChanged);
            zusatzRasterChk.DataBindings.Add(nameof(CheckBox.Checked), bindingSource, "Raster", false, DataSourceUpdateMode.OnPropertyChanged);
            zusatzKontenfremdbezeichnungChk.DataBindings.Add(nameof(CheckBox.Checked), bindingSource, "Kontenfremdbezeichnung", false, DataSourceUpdateMode.OnPropertyChanged);

            printerCb.DataBindings.Add(nameof(ComboBox.SelectedValue), bindingSource, "Printer", true, DataSourceUpdateMode.OnPropertyChanged);
            printDuplexCb.DataBindings.Add(nameof(ComboBox.SelectedValue), bindingSource, "PrintDuplex", true, DataSourceUpdateMode.OnPropertyChanged);
            // Text boxes write back only on validation, that is when focus leaves them, with
            // formatting enabled so the text is converted to the property's type.
            printCopiesTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "PrintCopies", true, DataSourceUpdateMode.OnValidation);
            // PaperKind and FontName bind through SelectedItem because their lists hold plain
            // values without a ValueMember.
            paperKindCb.DataBindings.Add(nameof(ComboBox.SelectedItem), bindingSource, "PaperKind", true, DataSourceUpdateMode.OnPropertyChanged);
            landscapeCb.DataBindings.Add(nameof(ComboBox.SelectedValue), bindingSource, "Landscape", true, DataSourceUpdateMode.OnPropertyChanged);
            fontNameCb.DataBindings.Add(nameof(ComboBox.SelectedItem), bindingSource, "FontName", true, DataSourceUpdateMode.OnPropertyChanged);
            fontSizeTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "FontSize", true, DataSourceUpdateMode.OnValidation);
            marginLeftTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "MarginLeft", true, DataSourceUpdateMode.OnValidation);
            marginRightTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "MarginRight", true, DataSourceUpdateMode.OnValidation);
            marginTopTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "MarginTop", true, DataSourceUpdateMode.OnValidation);
            marginBottomTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "MarginBottom", true, DataSourceUpdateMode.OnValidation);
            headerIdCb.DataBindings.Add(nameof(ComboBox.SelectedValue), bindingSource, "HeaderId", true, DataSourceUpdateMode.OnPropertyChanged);
            footerIdCb.DataBindings.Add(nameof(ComboBox.SelectedValue), bindingSource, "FooterId", true, DataSourceUpdateMode.OnPropertyChanged);
            headerFooterSameFontNameChk.DataBindings.Add(nameof(CheckBox.Checked), bindingSource, "HeaderFooterSameFontName", false, DataSourceUpdateMode.OnPropertyChanged);
            headerFooterSameFontSizeChk.DataBindings.Add(nameof(CheckBox.Checked), bindingSource, "HeaderFooterSameFontSize", false, DataSourceUpdateMode.OnPropertyChanged);
            startSeitennummerierungTxt.DataBindings.Add(nameof(TextBox.Text), bindingSource, "StartSeitennummerierung", true, DataSourceUpdateMode.OnValidation);

            // The watermark box is editable, so its Text is bound and free text is accepted
            // besides the preset entries.
            watermarkComboBox.DataBindings.Add(nameof(ComboBox.Text), bindingSource, "Watermark", true, DataSourceUpdateMode.OnValidation);

            // The header and footer row is hidden whenever the settings report CanSetHeaderFooter
            // as false.
            headerFooterPanel.DataBindings.Add("Visible", bindingSource, "CanSetHeaderFooter", false, DataSourceUpdateMode.OnPropertyChanged);

            reportDokumentNameControl.DataBindings.Add("DokumentName", bindingSource, "AlternateDokumentName", false, DataSourceUpdateMode.OnPropertyChanged);

            bindingSource.EndInit();
        }

        private void RemoveBindings()
        {
            // Clears the same controls CreateBindings binds; a binding added there has to be
            // cleared here too, since Dispose relies on this method.
            this.zusatzAllowInTEuroChk.DataBindings.Clear();
            this.zusatzLanguageCultureNameCb.DataBindings.Clear();
            this.zusatzRasterChk.DataBindings.Clear();
            this.zusatzKontenfremdbezeichnungChk.DataBindings.Clear();

            this.printerCb.DataBindings.Clear();
            this.printDuplexCb.DataBindings.Clear();
            this.printCopiesTxt.DataBindings.Clear();
            this.paperKindCb.DataBindings.Clear();
            this.landscapeCb.DataBindings.Clear();
            this.fontNameCb.DataBindings.Clear();
            this.fontSizeTxt.DataBindings.Clear();
            this.marginLeftTxt.DataBindings.Clear();
            this.marginRightTxt.DataBindings.Clear();
            this.marginTopTxt.DataBindings.Clear();
            this.marginBottomTxt.DataBindings.Clear();
            this.headerIdCb.DataBindings.Clear();
            this.footerIdCb.DataBindings.Clear();
            this.headerFooterSameFontNameChk.DataBindings.Clear();
            this.headerFooterSameFontSizeChk.DataBindings.Clear();
            this.startSeitennummerierungTxt.DataBindings.Clear();
            this.watermarkComboBox.DataBindings.Clear();
            this.headerFooterPanel.DataBindings.Clear();

            this.reportDokumentNameControl.DataBindings.Clear();
        }

        /// <summary>
        /// Initializes the document name control with the current DokNameMode and callback plus the
        /// given Mandant and Wirtschaftsjahr, then refills the header and footer choices for the
        /// one report type.
        /// </summary>
        public void LoadAndDisplay(IAuswertungRepository auswDisp, ReportTypes reportType, Mandant mandant, Wirtschaftsjahr wirtschaftsjahr)
        {
            reportDokumentNameControl.Init(DokNameMode, DokNameInvokeCheckShowDialog, mandant, wirtschaftsjahr);

            // Change events are off while the list is rebuilt; one ResetBindings afterwards
            // refreshes the combo box once instead of once per item.
            headerList.RaiseListChangedEvents = false;
            headerList.Clear();
            // Id 0 with empty text is the choice for no header, so a HeaderId of 0 always has a
            // matching item.
            headerList.Add(new DisplayableHeaderFooter(0, string.Empty));

            foreach (var hdr in auswDisp.LoadHeaders(new ReportTypes[] { reportType }))
            {
                headerList.Add(new DisplayableHeaderFooter(hdr.Key, hdr.Value));
            }
            headerList.Sort();
            headerList.RaiseListChangedEvents = true;
            headerList.ResetBindings();

            footerList.RaiseListChangedEvents = false;
            footerList.Clear();
            // Same pattern for footers, with Id 0 as the empty choice.
            footerList.Add(new DisplayableHeaderFooter(0, string.Empty));

            foreach (var hdr in auswDisp.LoadFooters(new ReportTypes[] { reportType }))
            {
                footerList.Add(new DisplayableHeaderFooter(hdr.Key, hdr.Value));
            }
            footerList.Sort();
            footerList.RaiseListChangedEvents = true;
            footerList.ResetBindings();
        }

        /// <summary>
        /// Moving focus to fontSizeTxt and back to the committing combo box makes both raise their
        /// leave and validation events right after a selection is committed.
        /// </summary>
        private void cbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            fontSizeTxt.Focus();
            ((Control)sender).Focus();
        }

        /// <summary>
        /// Runs on every index change of printerCb, including changes made through the binding, not
        /// only on user commits.
        /// </summary>
        private void printerCb_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckDuplex();
        }

        /// <summary>
        /// Enables the duplex choice only for a printer known to support it. Example: Printer "P1"
        /// not yet cached creates a PrinterSettings for "P1", reads CanDuplex, say true, and stores
        /// it; later calls for "P1" read the cache. An empty Printer skips the lookup and leaves
        /// canDuplex false, so the box is disabled.
        /// </summary>
        private void CheckDuplex()
        {
            var xBes = this.ReportSettings;

            if (xBes == null)
            {
                return;
            }

            bool canDuplex = false;
            // TryGetValue sets canDuplex on a cache hit; PrinterSettings is created only on a
            // miss.
            if (!string.IsNullOrEmpty(xBes.Printer) && !printerCanDuplex.TryGetValue(xBes.Printer, out canDuplex))
            {
                canDuplex = (new PrinterSettings() { PrinterName = xBes.Printer }).CanDuplex;
                printerCanDuplex.Add(xBes.Printer, canDuplex);
            }

            printDuplexCb.Enabled = canDuplex;
        }

        /// <summary>
        /// Shows each extra row only when the report allows it, where a null Report allows none, or
        /// for the language row when at least one named culture is available, and hides the whole
        /// extra panel when no row is shown.
        /// </summary>
        internal void CheckZusatz()
        {
            // Sending the panel to the back of the z-order makes it dock first, so it keeps the
            // bottom edge of extendedPanel before controls added by derived classes are laid out.
            zusatzPanel.SendToBack();

            bool raster = this.Report?.AllowRaster ?? false;
            zusatzRasterPanel.Visible = raster;

            bool inTEuro = this.Report?.AllowInTEuro ?? false;
            zusatzAllowInTEuroPanel.Visible = inTEuro;

            bool language = false;
            if (ReportSettings != null)
            {
                // The selected name is read before the list is rebuilt, because resetting the
                // combo box data can change its selection and, through the OnPropertyChanged
                // binding, the setting itself; it is restored below if it is still offered.
                var langName = ReportSettings.LanguageCultureName;

                cultureList.RaiseListChangedEvents = false;
                cultureList.Clear();
                cultureList.AddRange(GetLanguageCultures());
                language = cultureList.Exists(x => !string.IsNullOrEmpty(x.Name));
                if (language)
                {
                    // An empty culture entry is added only when named cultures exist, so the user
                    // can return to no language; with no named culture the row stays hidden.
                    if (!cultureList.Exists(x => string.IsNullOrEmpty(x.Name)))
                    {
                        cultureList.Add(new DisplayableCulture());
                    }
                }
                // Ordinal sorting by Name puts the empty entry first.
                cultureList.Sort((x, y) => string.CompareOrdinal(x.Name, y.Name));
                cultureList.RaiseListChangedEvents = true;
                cultureList.ResetBindings();
                if (language && cultureList.Exists(x => x.Name == langName))
                {
                    zusatzLanguageCultureNameCb.SelectedValue = langName;
                }
            }
            this.zusatzLanguageCultureNamePanel.Visible = language;

            bool kontenfremdbezeichnung = this.Report?.AllowKontenfremdbezeichnung ?? false;
            zusatzKontenfremdbezeichnungPanel.Visible = kontenfremdbezeichnung;

            zusatzPanel.Visible = raster || inTEuro || language || kontenfremdbezeichnung;
        }

        /// <summary>
        /// Lets an event handler supply the list; otherwise takes the Report's culture names, skips
        /// empty ones, reuses cached cultures and resolves the rest in one repository call, caching
        /// each result. A name the repository does not return is left out of the list.
        /// </summary>
        internal List<DisplayableCulture> GetLanguageCultures()
        {
            DisplayableCulturesEventArgs de = new DisplayableCulturesEventArgs();
            OnGetDisplayableCultures(de);
            if (de.Handled)
            {
                return de.Cultures;
            }

            List<DisplayableCulture> cultures = new List<DisplayableCulture>();

            var names = new List<string>();
            // With no Report the loop runs over an empty array.
            foreach (string nm in (IEnumerable<string>)Report?.GetLanguageCultures() ?? new string[0])
            {
                if (string.IsNullOrEmpty(nm))
                    continue;
                if (this.cultureNames.TryGetValue(nm, out DisplayableCulture cult))
                {
                    cultures.Add(cult);
                }
                else
                {
                    names.Add(nm);
                }
            }

            if (names.Count > 0)
            {
                // The repository is resolved, and disposed after use, only when uncached names
                // remain.
                using (var auswDisp = Vallalia.Data.DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>())
                {
                    foreach (var gliederungCultureName in auswDisp.GetCulturesUsable(names).Values)
                    {
                        var c = new DisplayableCulture(gliederungCultureName);
                        this.cultureNames.Add(c.Name, c);
                        cultures.Add(c);
                    }
                }
            }

            return cultures;
        }

        /// <summary>
        /// Returns, for each distinct non-null Gliederung with an Id other than 0, the cultures its
        /// names resolve to, leaving out a Gliederung with none. Example: A (Id 5) cached as
        /// ["de-DE"] and B (Id 7) uncached and loaded as ["en-GB"]; one load call for [7] caches B,
        /// each name not yet known is resolved, and the result maps A to de-DE and B to en-GB.
        /// </summary>
        internal Dictionary<GliederungBase, List<DisplayableCulture>> LoadLanguageCulturesGliederungen(IAuswertungRepository auswDisp, IEnumerable<GliederungBase> gliederungen)
        {
            // ids gathers each uncached Gliederung Id once; names gathers all culture names
            // without duplicates.
            List<long> ids = new List<long>();
            List<string> names = new List<string>();
            foreach (var gli in gliederungen)
            {
                if (gli == null || gli.Id == 0)
                    continue;

                if (this.cultureGliederungen.TryGetValue(gli.Id, out List<string> namesG))
                {
                    foreach (var nm in namesG)
                    {
                        if (!names.Contains(nm))
                            names.Add(nm);
                    }
                }
                else if (!ids.Contains(gli.Id))
                {
                    ids.Add(gli.Id);
                }
            }

            if (ids.Count > 0)
            {
                // One repository call covers all uncached Ids; an Id missing from the answer is
                // cached with an empty list so it is not loaded again.
                var neuGli = auswDisp.LoadGliederungMultiLingCultures(ids);
                foreach (var idG in ids)
                {
                    if (!neuGli.TryGetValue(idG, out List<string> namesG))
                    {
                        namesG = new List<string>();
                    }
                    this.cultureGliederungen.Add(idG, namesG);
                    foreach (var nm in namesG)
                    {
                        if (!names.Contains(nm))
                            names.Add(nm);
                    }
                }
            }

            // Only names not yet in cultureNames are sent to the repository.
            names.RemoveAll(x => this.cultureNames.ContainsKey(x));

            if (names.Count > 0)
            {
                foreach (var gliederungCultureName in auswDisp.GetCulturesUsable(names).Values)
                {
                    this.cultureNames.Add(gliederungCultureName.Name, new DisplayableCulture(gliederungCultureName));
                }
            }

            Dictionary<GliederungBase, List<DisplayableCulture>> result = new Dictionary<GliederungBase, List<DisplayableCulture>>();
            foreach (var gl in gliederungen)
            {
                // A Gliederung already in the result is skipped, so one passed twice appears once.
                if (gl == null || gl.Id == 0 || result.ContainsKey(gl))
                    continue;

                if (this.cultureGliederungen.TryGetValue(gl.Id, out List<string> namesG))
                {
                    result.Add(gl, new List<DisplayableCulture>());
                    foreach (var nm in namesG)
                    {
                        if (this.cultureNames.TryGetValue(nm, out DisplayableCulture cult))
                        {
                            result[gl].Add(cult);
                        }
                    }
                    // A Gliederung whose names resolved to no culture is removed again.
                    if (result[gl].Count == 0)
                    {
                        result.Remove(gl);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Raising the event through a virtual method lets derived controls supply cultures by
        /// overriding it.
        /// </summary>
        protected virtual void OnGetDisplayableCultures(DisplayableCulturesEventArgs de)
        {
            this.GetDisplayableCultures?.Invoke(this, de);
        }

        /// <summary>
        /// Bindings and the settings change handler are released before the components are
        /// disposed, so the settings object no longer references this control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveBindings();

                if (ReportSettings != null)
                    ReportSettings.PropertyChanged -= new PropertyChangedEventHandler(reportSettings_PropertyChanged);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Item type of printerCb: Printer is the bound value and Bezeichnung the shown text.
        /// </summary>
        private sealed class SelectablePrinter
        {
            public string Printer { get; set; }

            public string Bezeichnung { get; set; }
        }
    }
}
