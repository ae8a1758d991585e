/*
 * Provides the AfA-specific option panel that sits in the ExtendedPanel of a BaseReportControl and
 * edits the settings of one AfA report. The constructor builds the designer layout, creates every
 * data binding once against three BindingSources, and fills the combo boxes. Assigning Report or
 * ReportSettings forwards the object to baseReportControl and calls SetBindings, which points the
 * BindingSource that fits the report type at its settings part, selects the matching page and lets
 * CheckReadOnly enable or disable the editors. LoadAndDisplay fills the base control, the cost
 * filters and the IAB year list, and Dispose clears the bindings before dropping the report.
 */
using Vallalia.Rechnungswesen.Design;
using Vallalia.Data.Rechnungswesen.Repositories;
using DrariRia;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Vallalia.Data;

namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Report-spezifische Optionsfelder
    /// </summary>
    public class AfaReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        /// <summary>
        /// Builds the panel with no report or settings attached, so the empty page stays selected
        /// until Report and ReportSettings are assigned.
        /// </summary>
        public AfaReportControl()
        {
            // InitializeComponent must run first because every control and BindingSource used
            // below is created there.
            InitializeComponent();

            // Bindings are created once here and only swap their data source later in SetBindings,
            // so they must exist before any Report or ReportSettings assignment.
            CreateBindings();

            // Set after InitializeComponent, since baseReportControl does not exist before it.
            baseReportControl.DokNameMode = ReportDokumentNameModes.Afa;

            iabGebildetFuerListe = new List<IabGebildetFuerDisplayable>();
            // The combo box lists every enum value, and its SelectedItem is bound to Gruppierung
            // in CreateBindings.
            wgListeGruppierungCb.DataSource = Enum.GetValues( typeof(ReportSettingsAfA.WgListeGruppierung) );
            
            // Tab pages get the control's colors now, and OnForeColorChanged and
            // OnBackColorChanged keep them in step afterwards.
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.ForeColor = ForeColor;
                tabPage.BackColor = BackColor;
            }

            // Starts with an empty list that LoadAndDisplay replaces; Bezeichnung is shown and
            // Jahr is the SelectedValue bound to IabGebildetFuer, where 0 stands for the
            // cumulative entry.
            wgListeIabGebildetFuerCb.DataSource = new List<IabGebildetFuerDisplayable>();
            wgListeIabGebildetFuerCb.DisplayMember = "Bezeichnung";
            wgListeIabGebildetFuerCb.ValueMember = "Jahr";
            iabListeTypCb.DataSource = Enum.GetValues(typeof(ReportSettingsAfA.IabListeTyp));
            iabListeFilterCb.DataSource = Enum.GetValues(typeof(ReportSettingsAfA.IabListeFilter));
            iabListeSortierungCb.DataSource = Enum.GetValues(typeof(ReportSettingsAfA.IabListeSortierung));
            
            // Each entry pairs the bool for SortierungAbsteigend with its label, so false selects
            // ascending and true descending through the bound SelectedValue.
            iabListeSortDirCb.DataSource = new List<KeyValuePair<bool,string>>() {
                new KeyValuePair<bool, string>(false, "Aufsteigend"),
                new KeyValuePair<bool, string>(true, "Absteigend"),
            };
            iabListeSortDirCb.ValueMember = "Key";
            iabListeSortDirCb.DisplayMember = "Value";

            // The hotline panel starts hidden.
            Hotlinemodus = false;
        }

        /// <summary>
        /// Shows or hides specialHotlinePanel on the WG list page; the value lives only in the
        /// panel's Visible flag.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hotlinemodus
        {
            get { return specialHotlinePanel.Visible; }
            set { specialHotlinePanel.Visible = value; }
        }

        /// <summary>
        /// Passes the document-name dialog callback straight through to baseReportControl; Dispose
        /// sets it to null.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog
        {
            get {
                return baseReportControl.DokNameInvokeCheckShowDialog;
            }
            set {
                baseReportControl.DokNameInvokeCheckShowDialog = value;
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleExtendedSettings
        {
            get
            {
                return false;
            }
            set
            {
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsActiveAtRuntimeViewType
        {
            get
            {
                return false;
            }
            set
            {
            }
        }

        /// <summary>
        /// Höhe des speziellen Bereichs des Reports
        /// </summary>
        internal int HeightSpecial
        {
            get
            {
                // The report's own type wins. Without a report the type comes from the settings,
                // and with neither it is None. An enum that is not a ReportAfATypes yields 0.
                Enum typ = Report?.UnderlyingTyp ?? (Enum)ReportSettings?.TypeAfA ?? ReportAfATypes.None;
                if (typ is ReportAfATypes afaTyp)
                {
                    // For example Foerderung gives 160, WgListe gives 310, and None leaves the
                    // switch and reaches the final 0.
                    switch (afaTyp)
                    {
                        case ReportAfATypes.None:
                            break;
                        case ReportAfATypes.Foerderung:
                        case ReportAfATypes.Investitionsabzugsbetrag:
                            return 160;
                        case ReportAfATypes.WgListe:
                        case ReportAfATypes.Abschreibungslisten:
                        case ReportAfATypes.EntwicklungAnlag:
                        case ReportAfATypes.SteuerlichesVerzeichnis:
                        case ReportAfATypes.Anlagengitter:
                        case ReportAfATypes.Eroeffnungsbilanz:
                            return 310;
                    }
                }
                return 0;
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportAfA Report
        {
            // The as cast returns null when the base control holds a report of another type.
            get { return baseReportControl.Report as ReportAfA; }
            set
            {
                // The base control is updated before SetBindings, because SetBindings reads Report
                // back from it.
                baseReportControl.Report = value ;
                SetBindings();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportSettingsAfA ReportSettings
        {
            // Like Report, a settings object of another type reads as null.
            get { return baseReportControl.ReportSettings as ReportSettingsAfA; }
            set
            {
                // Assigning Report and then ReportSettings runs SetBindings twice; the first run
                // may still see the old or null settings and show the empty page.
                baseReportControl.ReportSettings = value;
                SetBindings();
            }
        }
        /// <summary>
        /// The interface setter casts with as, so a report that is not a ReportAfA is stored as
        /// null.
        /// </summary>
        ReportBaseEx DynamicLoaderReportControl.IDynamicControlLoader.Report
        {
            get { return Report; }
            set { Report = value as ReportAfA; }
        }

        ReportSettingsBase DynamicLoaderReportControl.IDynamicControlLoader.ReportSettings
        {
            get { return ReportSettings; }
            set { ReportSettings = value as ReportSettingsAfA; }
        }


        /// <summary>
        /// Passes straight through to baseReportControl.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime PreviewStichtag
        {
            get { return baseReportControl.PreviewStichtag; }
            set { baseReportControl.PreviewStichtag = value; }
        }


        /// <summary>
        /// Passes straight through to baseReportControl.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool VisibleBaseSettings
        {
            get { return baseReportControl.VisibleBaseSettings; }
            set { baseReportControl.VisibleBaseSettings = value; }
        }

        // Fields

        private readonly List<IabGebildetFuerDisplayable> iabGebildetFuerListe;

        private IContainer components;
        /// <summary>
        /// Holds the general report settings; this control's pages sit inside its ExtendedPanel.
        /// </summary>
        private BaseReportControl baseReportControl;
        private Panel panel1;
        private GroupBox ansichtGroup;
        /// <summary>
        /// SetBindings chooses the visible page by setting SelectedTab on this control.
        /// </summary>
        private TabControlWithoutTabs ansichtTabControl;
        private TabPage emptyPage;
        /// <summary>
        /// Bound to the WgListe type while no report applies, and to settings.ListeWg for the six
        /// list report types.
        /// </summary>
        private BindingSource wgListeBindingSource;
        private TabPage wgListePage;
        private Label wgListeSearchInSuchnameLb;
        private TextBox wgListeSearchInSuchnameTxt;
        private Label wgListeSearchInBezeichnungLb;
        private TextBox wgListeSearchInBezeichnungTxt;
        private Label wgListeKontoLb;
        private TextBox wgListeKontoTxt;
        private Label wgListeNummerBisLb;
        private TextBox wgListeNummerBisTxt;
        private Label wgListeNummerVonLb;
        private TextBox wgListeNummerVonTxt;
        private CheckBox wgListeVerdichtetGWGPoolChk;
        private CheckBox wgListeVerdichtetGWGChk;
        private Label wgListeKostentraegerLb;
        private Label wgListeKostenstelleLb;
        private TabPage fmListePage;
        private Label fmListeKostentraegerLb;
        private Label fmListeKostenstelleLb;
        private Label fmListeSearchInSuchnameLb;
        private TextBox fmListeSearchInSuchnameTxt;
        private Label fmListeSearchInBezeichnungLb;
        private TextBox fmListeSearchInBezeichnungTxt;
        private Label fmListeKontoLb;
        private TextBox fmListeKontoTxt;
        private Label fmListeNummerBisLb;
        private TextBox fmListeNummerBisTxt;
        private Label fmListeNummerVonLb;
        private TextBox fmListeNummerVonTxt;
        /// <summary>
        /// Bound to settings.ListeFm only for Foerderung reports.
        /// </summary>
        private BindingSource fmListeBindingSource;
        private CheckBox wgListeWgsOhneWerteAusblendenChk;
        private Label wgListeGruppierungLb;
        private ComboBox wgListeGruppierungCb;
        private Label wgListeIabGebildetFuerLb;
        private ComboBox wgListeIabGebildetFuerCb;
        private Panel wgListeIabGebildetFuerPanel;
        private Panel wgListeNormalPanel;
        private CheckBox wgListeKonsolidiertChk;
        private CheckBox wgListeKonsolidiertEinzelausweisChk;
        private CheckBox wgListeZusatztextCheckBox;
        private CheckBox wgListeUseVerdichtungskontoChk;
        private TabPage iabListePage;
        private Label label1;
        private ComboBox iabListeTypCb;
        /// <summary>
        /// Bound to settings.ListeIab only for Investitionsabzugsbetrag reports.
        /// </summary>
        private BindingSource iabListeBindingSource;
        private ComboBox iabListeSortDirCb;
        private Label label3;
        private ComboBox iabListeSortierungCb;
        private ComboBox iabListeFilterCb;
        private Label label2;
        private CheckBox iabListeLinieCheck;
        private Panel panel3;
        private Panel iabListeFilterPanel;
        private Panel panel2;
        private Panel specialHotlinePanel;
        private FilterSolmerexKtrControl wgListeKostenstelleFilter;
        private FilterSolmerexKtrControl wgListeKostentraegerFilter;
        private FilterSolmerexKtrControl fmListeKostentraegerFilter;
        private FilterSolmerexKtrControl fmListeKostenstelleFilter;


        /// <summary>
        /// Number boxes write back on validation, when nummerTextBox_Validating turns empty text
        /// into "0"; all other editors write back on each change. Every binding added here needs a
        /// matching Clear in RemoveBindings.
        /// </summary>
        private void CreateBindings()
        {
            // BeginInit and EndInit bracket the binding setup for all three sources.
            wgListeBindingSource.BeginInit();
            fmListeBindingSource.BeginInit();
            iabListeBindingSource.BeginInit();

            wgListeNummerVonTxt.DataBindings.Add( "Text", wgListeBindingSource, "NummerVon", false, DataSourceUpdateMode.OnValidation );
            wgListeNummerBisTxt.DataBindings.Add( "Text", wgListeBindingSource, "NummerBis", false, DataSourceUpdateMode.OnValidation );
            wgListeKontoTxt.DataBindings.Add( "Text", wgListeBindingSource, "Konto", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeSearchInBezeichnungTxt.DataBindings.Add( "Text", wgListeBindingSource, "SearchInBezeichnung", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeSearchInSuchnameTxt.DataBindings.Add( "Text", wgListeBindingSource, "SearchInSuchname", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeKostenstelleFilter.DataBindings.Add( "Text", wgListeBindingSource, "Kostenstelle", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeKostentraegerFilter.DataBindings.Add( "Text", wgListeBindingSource, "Kostentraeger", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeVerdichtetGWGChk.DataBindings.Add( "Checked", wgListeBindingSource, "VerdichtetGWG", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeVerdichtetGWGPoolChk.DataBindings.Add( "Checked", wgListeBindingSource, "VerdichtetGWGPool", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeGruppierungCb.DataBindings.Add( "SelectedItem", wgListeBindingSource, "Gruppierung", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeWgsOhneWerteAusblendenChk.DataBindings.Add( "Checked", wgListeBindingSource, "WgsOhneWerteAusblenden", false, DataSourceUpdateMode.OnPropertyChanged );
            // SelectedValue here carries the Jahr of the chosen IabGebildetFuerDisplayable, not
            // the displayed text.
            wgListeIabGebildetFuerCb.DataBindings.Add( "SelectedValue", wgListeBindingSource, "IabGebildetFuer", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeKonsolidiertChk.DataBindings.Add( "Checked", wgListeBindingSource, "Konsolidiert", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeKonsolidiertEinzelausweisChk.DataBindings.Add( "Checked", wgListeBindingSource, "KonsolidiertEinzelausweis", false, DataSourceUpdateMode.OnPropertyChanged );
            wgListeZusatztextCheckBox.DataBindings.Add("Checked", wgListeBindingSource, "ShowZusatztext", false, DataSourceUpdateMode.OnPropertyChanged);
            wgListeUseVerdichtungskontoChk.DataBindings.Add("Checked", wgListeBindingSource, "UseVerdichtungskonto", false, DataSourceUpdateMode.OnPropertyChanged);

            fmListeNummerVonTxt.DataBindings.Add( "Text", fmListeBindingSource, "NummerVon", false, DataSourceUpdateMode.OnValidation );
            fmListeNummerBisTxt.DataBindings.Add( "Text", fmListeBindingSource, "NummerBis", false, DataSourceUpdateMode.OnValidation );
            fmListeKontoTxt.DataBindings.Add( "Text", fmListeBindingSource, "Konto", false, DataSourceUpdateMode.OnPropertyChanged );
            fmListeSearchInBezeichnungTxt.DataBindings.Add( "Text", fmListeBindingSource, "SearchInBezeichnung", false, DataSourceUpdateMode.OnPropertyChanged );
            fmListeSearchInSuchnameTxt.DataBindings.Add( "Text", fmListeBindingSource, "SearchInSuchname", false, DataSourceUpdateMode.OnPropertyChanged );
            fmListeKostenstelleFilter.DataBindings.Add( "Text", fmListeBindingSource, "Kostenstelle", false, DataSourceUpdateMode.OnPropertyChanged );
            fmListeKostentraegerFilter.DataBindings.Add( "Text", fmListeBindingSource, "Kostentraeger", false, DataSourceUpdateMode.OnPropertyChanged );

            iabListeTypCb.DataBindings.Add( "SelectedItem", iabListeBindingSource, "Typ", false, DataSourceUpdateMode.OnPropertyChanged );
            iabListeFilterCb.DataBindings.Add( "SelectedItem", iabListeBindingSource, "Filter", false, DataSourceUpdateMode.OnPropertyChanged );
            iabListeSortierungCb.DataBindings.Add( "SelectedItem", iabListeBindingSource, "Sortierung", false, DataSourceUpdateMode.OnPropertyChanged );
            // SelectedValue is the bool Key of the chosen entry, so it maps straight onto
            // SortierungAbsteigend.
            iabListeSortDirCb.DataBindings.Add( "SelectedValue", iabListeBindingSource, "SortierungAbsteigend", false, DataSourceUpdateMode.OnPropertyChanged );
            iabListeLinieCheck.DataBindings.Add( "Checked", iabListeBindingSource, "LinieNachIab", false, DataSourceUpdateMode.OnPropertyChanged );

            wgListeBindingSource.EndInit();
            fmListeBindingSource.EndInit();
            iabListeBindingSource.EndInit();
        }

        /// <summary>
        /// Mirrors CreateBindings control by control and is called only from Dispose.
        /// </summary>
        private void RemoveBindings()
        {
            wgListeNummerVonTxt.DataBindings.Clear();
            wgListeNummerBisTxt.DataBindings.Clear();
            wgListeKontoTxt.DataBindings.Clear();
            wgListeSearchInBezeichnungTxt.DataBindings.Clear();
            wgListeSearchInSuchnameTxt.DataBindings.Clear();
            wgListeKostenstelleFilter.DataBindings.Clear();
            wgListeKostentraegerFilter.DataBindings.Clear();
            wgListeVerdichtetGWGChk.DataBindings.Clear();
            wgListeVerdichtetGWGPoolChk.DataBindings.Clear();
            wgListeGruppierungCb.DataBindings.Clear();
            wgListeWgsOhneWerteAusblendenChk.DataBindings.Clear();
            wgListeIabGebildetFuerCb.DataBindings.Clear();
            wgListeKonsolidiertChk.DataBindings.Clear();
            wgListeKonsolidiertEinzelausweisChk.DataBindings.Clear();
            wgListeZusatztextCheckBox.DataBindings.Clear();
            wgListeUseVerdichtungskontoChk.DataBindings.Clear();

            fmListeNummerVonTxt.DataBindings.Clear();
            fmListeNummerBisTxt.DataBindings.Clear();
            fmListeKontoTxt.DataBindings.Clear();
            fmListeSearchInBezeichnungTxt.DataBindings.Clear();
            fmListeSearchInSuchnameTxt.DataBindings.Clear();
            fmListeKostenstelleFilter.DataBindings.Clear();
            fmListeKostentraegerFilter.DataBindings.Clear();

            iabListeTypCb.DataBindings.Clear();
            iabListeFilterCb.DataBindings.Clear();
            iabListeSortierungCb.DataBindings.Clear();
            iabListeSortDirCb.DataBindings.Clear();
            iabListeLinieCheck.DataBindings.Clear();
        }

        /// <summary>
        /// Setting both to null runs SetBindings twice, leaving the empty page selected and
        /// CheckReadOnly disabling the editors it controls.
        /// </summary>
        public void Clear()
        {
            Report = null;
            ReportSettings = null;
        }

        /// <summary>
        /// The repository is disposed when the using block ends, so every load that needs it,
        /// including LoadIABJahre, happens inside the block.
        /// </summary>
        public void LoadAndDisplay(DrariRia.Mandant mandant,
            DrariRia.Wirtschaftsjahr wirtschaftsjahr)
        {
            using (IAuswertungRepository rp = DataFactoryRegistrar.ResolveRepository<IAuswertungRepository>(null))
            {
                baseReportControl.LoadAndDisplay(rp, ReportTypes.AfA, mandant, wirtschaftsjahr);

                // Kostenstelle filters get false and Kostentraeger filters get true as second
                // argument, on both the WG and the FM page.
                wgListeKostenstelleFilter.Init(mandant, false);
                wgListeKostentraegerFilter.Init(mandant, true);
                fmListeKostenstelleFilter.Init(mandant, false);
                fmListeKostentraegerFilter.Init(mandant, true);
                // Without a Mandant the consolidated option stays enabled; with one it is enabled
                // only for a Hauptbetrieb.
                if (mandant == null)
                {
                    wgListeKonsolidiertChk.Enabled = true;
                }
                else
                {
                    wgListeKonsolidiertChk.Enabled = mandant.IsHauptbetrieb;
                }
                // The list is rebuilt from scratch on each call.
                iabGebildetFuerListe.Clear();
                if (wirtschaftsjahr == null)
                {
                    // Without a Wirtschaftsjahr only the cumulative entry with year 0 is offered.
                    iabGebildetFuerListe.Add(new IabGebildetFuerDisplayable(0, "bis aktuellem Wirtschaftsjahr"));
                }
                else
                {
                    // The sorted dictionary orders the years and drops duplicates; key 0 is the
                    // cumulative entry labelled with the end year of the current Wirtschaftsjahr.
                    SortedDictionary<long, string> dict = new SortedDictionary<long, string>();
                    dict.Add(0, $"bis Wirtschaftsjahr {wirtschaftsjahr.Endedatum.Year}");
                    foreach (int jahr in rp.LoadIABJahre(wirtschaftsjahr.MandantId))
                    {
                        // A year the repository returns twice, or a year 0, keeps the first label.
                        if (!dict.ContainsKey(jahr))
                            dict.Add(jahr, $"für Wirtschaftsjahr {jahr}");
                    }
                    // Example: if LoadIABJahre returns A, B, A with A < B, the keys are 0, A, B,
                    // this copy collects A, B, and after Reverse the combo box shows the 0 entry,
                    // then B, then A.
                    List<int> iabListeCopy = new List<int>();
                    foreach (long key in dict.Keys)
                    {
                        int jahr = (int)key;
                        if (jahr != 0)
                        {
                            iabListeCopy.Add(jahr);
                        }
                    }
                    iabListeCopy.Reverse();

                    iabGebildetFuerListe.Add(new IabGebildetFuerDisplayable(0, dict[0]));
                    foreach (int jahr in iabListeCopy)
                    {
                        iabGebildetFuerListe.Add(new IabGebildetFuerDisplayable(jahr, dict[jahr]));
                    }
                }
                // A new list object is assigned, separate from the field that the next call
                // clears.
                wgListeIabGebildetFuerCb.DataSource = new List<IabGebildetFuerDisplayable>(iabGebildetFuerListe);
            }
        }


        /// <summary>
        /// First resets all three sources to their types, so only the page chosen below has a live
        /// settings object and the others let go of earlier settings.
        /// </summary>
        private void SetBindings()
        {
            ReportAfA report = Report;
            ReportSettingsAfA settings = ReportSettings;

            wgListeBindingSource.DataSource = typeof(ReportSettingsAfA.WgListe);
            fmListeBindingSource.DataSource = typeof(ReportSettingsAfA.FmListe);
            iabListeBindingSource.DataSource = typeof(ReportSettingsAfA.IabListe);

            // Without settings, without a report, or with type None, the empty page is shown
            // and nothing is bound.
            if ((settings == null) || (report == null) || (report.AfAType == ReportAfATypes.None))
            {
                ansichtTabControl.SelectedTab = emptyPage;
            }
            else if ( (report.AfAType == ReportAfATypes.Abschreibungslisten) ||
                 (report.AfAType == ReportAfATypes.EntwicklungAnlag) ||
                 (report.AfAType == ReportAfATypes.WgListe) ||
                 (report.AfAType == ReportAfATypes.SteuerlichesVerzeichnis) ||
                 (report.AfAType == ReportAfATypes.Anlagengitter) ||
                 (report.AfAType == ReportAfATypes.Eroeffnungsbilanz) )
            {
                wgListeBindingSource.DataSource = settings.ListeWg;
                ansichtTabControl.SelectedTab = wgListePage;
            } 
            else if ( report.AfAType == ReportAfATypes.Foerderung )
            {
                fmListeBindingSource.DataSource = settings.ListeFm;
                ansichtTabControl.SelectedTab = fmListePage;
            }
            else if ( report.AfAType == ReportAfATypes.Investitionsabzugsbetrag )
            {
                iabListeBindingSource.DataSource = settings.ListeIab;
                ansichtTabControl.SelectedTab = iabListePage;
                // The filter panel shows only for the IabBildungHinzurechnungRueckgaengigmachung
                // type; iabCb_SelectionChangeCommitted applies the same rule when the type
                // changes.
                iabListeFilterPanel.Visible = (settings.ListeIab.Typ == ReportSettingsAfA.IabListeTyp.IabBildungHinzurechnungRueckgaengigmachung);
            }
            // Runs after every branch, including the empty page.
            CheckReadOnly();
        }

        private void CheckReadOnly()
        {
            // Editors are enabled only when settings exist and ESt.IsValid is false. Controls not
            // set here, such as the number range and search boxes or the IAB filter combo box,
            // keep whatever state they had.
            bool isEditable = ReportSettings != null && !ReportSettings.ESt.IsValid;
            wgListeVerdichtetGWGChk.Enabled =
            wgListeVerdichtetGWGPoolChk.Enabled =
            wgListeGruppierungCb.Enabled =
            wgListeKostenstelleFilter.Enabled =
            wgListeKostentraegerFilter.Enabled =
            wgListeKontoTxt.Enabled =
            wgListeZusatztextCheckBox.Enabled =
            isEditable;

            // The IAB year row shows only when editing is allowed and the report has IabAuswertung
            // set.
            wgListeIabGebildetFuerPanel.Visible = isEditable &&
                (Report != null) && Report.IabAuswertung;

            fmListeKostenstelleFilter.Enabled =
            fmListeKostentraegerFilter.Enabled =
            fmListeKontoTxt.Enabled =
                isEditable;

            iabListeTypCb.Enabled =
                iabListeSortierungCb.Enabled =
                iabListeSortDirCb.Enabled =
                iabListeLinieCheck.Enabled =
                isEditable;
        }

        /// <summary>
        /// Keeps the tab pages' text color equal to the control's, as the constructor set it.
        /// </summary>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.ForeColor = ForeColor;
            }
        }

        /// <summary>
        /// Keeps the tab pages' background equal to the control's.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged( e );
            foreach (TabPage tabPage in ansichtTabControl.TabPages)
            {
                tabPage.BackColor = BackColor;
            }
        }

        /// <summary>
        /// Moves focus to another control and back, so the combo box leaves and regains focus right
        /// after the user commits a choice.
        /// </summary>
        private void wgListeCbs_SelectionChangeCommitted(object sender, EventArgs e)
        {
            wgListeNummerVonTxt.Focus();
            ( (Control)sender ).Focus();
        }

        /// <summary>
        /// The focus round trip comes first; the type check below then reads the value from the
        /// bound settings, not from the combo box.
        /// </summary>
        private void iabCb_SelectionChangeCommitted(object sender, EventArgs e)
        {
            iabListeLinieCheck.Focus();
            ( (Control)sender ).Focus();
            // Only the type combo box changes whether the filter panel is visible.
            if (sender == iabListeTypCb)
            {
                ReportSettingsAfA settings = ReportSettings;
                if (settings != null)
                {
                    iabListeFilterPanel.Visible = ( settings.ListeIab.Typ == ReportSettingsAfA.IabListeTyp.IabBildungHinzurechnungRueckgaengigmachung );
                }
            }
        }


        /// <summary>
        /// Hooked to the four number boxes in InitializeComponent; empty text becomes "0", while
        /// other text is left as typed.
        /// </summary>
        private void nummerTextBox_Validating(object sender, CancelEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if ((textBox != null) && string.IsNullOrEmpty(textBox.Text))
            {
                textBox.Text = "0";
            }
        }

        #region IDispose-Interface
        /// <summary>
        /// Interne Methode zur Freigabe von Resourcen.
        /// </summary>
        /// <param name="disposing">Ist true, falls die Resourcen freigegeben werden sollen.</param>
        [SuppressMessage( "Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "components" )]
        protected override void Dispose( bool disposing )
        {
            // Bindings are removed before Report and ReportSettings are set to null, and all this
            // happens before components and the base control are disposed, since SetBindings and
            // CheckReadOnly still touch the controls.
            if (disposing)
            {
                RemoveBindings();

                Report = null;
                ReportSettings = null;
                DokNameInvokeCheckShowDialog = null;
            }

            // components owns the three BindingSources created with it in InitializeComponent.
            if (disposing && ( components != null ))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Forms-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode muss nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            baseReportControl = new BaseReportControl();
            panel1 = new Panel();
            ansichtGroup = new GroupBox();
            ansichtTabControl = new TabControlWithoutTabs();
            emptyPage = new TabPage();
            wgListePage = new TabPage();
            specialHotlinePanel = new Panel();
            wgListeIabGebildetFuerPanel = new Panel();
            wgListeIabGebildetFuerCb = new ComboBox();
            wgListeIabGebildetFuerLb = new Label();
            wgListeNormalPanel = new Panel();
            wgListeKostentraegerFilter = new FilterSolmerexKtrControl();
            wgListeKostenstelleFilter = new FilterSolmerexKtrControl();
            wgListeUseVerdichtungskontoChk = new CheckBox();
            wgListeZusatztextCheckBox = new CheckBox();
            wgListeKonsolidiertEinzelausweisChk = new CheckBox();
            wgListeKonsolidiertChk = new CheckBox();
            wgListeNummerVonTxt = new TextBox();
            wgListeNummerVonLb = new Label();
            wgListeNummerBisTxt = new TextBox();
            wgListeGruppierungLb = new Label();
            wgListeNummerBisLb = new Label();
            wgListeGruppierungCb = new ComboBox();
            wgListeKontoTxt = new TextBox();
            wgListeWgsOhneWerteAusblendenChk = new CheckBox();
            wgListeKontoLb = new Label();
            wgListeVerdichtetGWGPoolChk = new CheckBox();
            wgListeSearchInBezeichnungTxt = new TextBox();
            wgListeVerdichtetGWGChk = new CheckBox();
            wgListeSearchInBezeichnungLb = new Label();
            wgListeSearchInSuchnameTxt = new TextBox();
            wgListeKostentraegerLb = new Label();
            wgListeSearchInSuchnameLb = new Label();
            wgListeKostenstelleLb = new Label();
            fmListePage = new TabPage();
            fmListeKostentraegerFilter = new FilterSolmerexKtrControl();
            fmListeKostenstelleFilter = new FilterSolmerexKtrControl();
            fmListeKostentraegerLb = new Label();
            fmListeKostenstelleLb = new Label();
            fmListeSearchInSuchnameLb = new Label();
            fmListeSearchInSuchnameTxt = new TextBox();
            fmListeSearchInBezeichnungLb = new Label();
            fmListeSearchInBezeichnungTxt = new TextBox();
            fmListeKontoLb = new Label();
            fmListeKontoTxt = new TextBox();
            fmListeNummerBisLb = new Label();
            fmListeNummerBisTxt = new TextBox();
            fmListeNummerVonLb = new Label();
            fmListeNummerVonTxt = new TextBox();
            iabListePage = new TabPage();
            panel3 = new Panel();
            iabListeSortierungCb = new ComboBox();
            label3 = new Label();
            iabListeSortDirCb = new ComboBox();
            iabListeLinieCheck = new CheckBox();
            iabListeFilterPanel = new Panel();
            iabListeFilterCb = new ComboBox();
            label2 = new Label();
            panel2 = new Panel();
            iabListeTypCb = new ComboBox();
            label1 = new Label();
            wgListeBindingSource = new BindingSource(components);
            fmListeBindingSource = new BindingSource(components);
            iabListeBindingSource = new BindingSource(components);
            baseReportControl.ExtendedPanel.SuspendLayout();
            baseReportControl.SuspendLayout();
            panel1.SuspendLayout();
            ansichtGroup.SuspendLayout();
            ansichtTabControl.SuspendLayout();
            wgListePage.SuspendLayout();
            wgListeIabGebildetFuerPanel.SuspendLayout();
            wgListeNormalPanel.SuspendLayout();
            fmListePage.SuspendLayout();
            iabListePage.SuspendLayout();
            panel3.SuspendLayout();
            iabListeFilterPanel.SuspendLayout();
            panel2.SuspendLayout();
            ((ISupportInitialize) wgListeBindingSource).BeginInit();
            ((ISupportInitialize) fmListeBindingSource).BeginInit();
            ((ISupportInitialize) iabListeBindingSource).BeginInit();
            SuspendLayout();
            // 
            // baseReportControl
            // 
            baseReportControl.BackColor = SystemColors.Window;
            baseReportControl.Dock = DockStyle.Fill;
            // 
            // baseReportControl.ExtendedPanel
            // 
            baseReportControl.ExtendedPanel.Controls.Add(panel1);
            baseReportControl.ExtendedPanel.Dock = DockStyle.Fill;
            baseReportControl.ExtendedPanel.Location = new Point(0, 0);
            baseReportControl.ExtendedPanel.Name = "ExtendedPanel";
            baseReportControl.ExtendedPanel.Size = new Size(451, 402);
            baseReportControl.ExtendedPanel.TabIndex = 1;
            baseReportControl.ForeColor = SystemColors.WindowText;
            baseReportControl.Location = new Point(0, 0);
            baseReportControl.Name = "baseReportControl";
            baseReportControl.Report = null;
            baseReportControl.ReportSettings = null;
            baseReportControl.Size = new Size(451, 663);
            baseReportControl.TabIndex = 0;
            // 
            // panel1
            // 
            panel1.Controls.Add(ansichtGroup);
            panel1.Dock = DockStyle.Fill;
            panel1.Location = new Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new Size(451, 402);
            panel1.TabIndex = 2;
            // 
            // ansichtGroup
            // 
            ansichtGroup.Controls.Add(ansichtTabControl);
            ansichtGroup.Dock = DockStyle.Fill;
            ansichtGroup.Location = new Point(0, 0);
            ansichtGroup.Name = "ansichtGroup";
            ansichtGroup.Size = new Size(451, 402);
            ansichtGroup.TabIndex = 1;
            ansichtGroup.TabStop = false;
            ansichtGroup.Text = "Auswertungskriterien";
            // 
            // ansichtTabControl
            // 
            ansichtTabControl.Controls.Add(emptyPage);
            ansichtTabControl.Controls.Add(wgListePage);
            ansichtTabControl.Controls.Add(fmListePage);
            ansichtTabControl.Controls.Add(iabListePage);
            ansichtTabControl.Dock = DockStyle.Fill;
            ansichtTabControl.Location = new Point(3, 16);
            ansichtTabControl.Name = "ansichtTabControl";
            ansichtTabControl.SelectedIndex = 0;
            ansichtTabControl.Size = new Size(445, 383);
            ansichtTabControl.TabIndex = 0;
            // 
            // emptyPage
            // 
            emptyPage.Location = new Point(4, 22);
            emptyPage.Name = "emptyPage";
            emptyPage.Size = new Size(437, 357);
            emptyPage.TabIndex = 2;
            emptyPage.Text = "[Empty]";
            emptyPage.UseVisualStyleBackColor = true;
            // 
            // wgListePage
            // 
            wgListePage.AutoScroll = true;
            wgListePage.Controls.Add(specialHotlinePanel);
            wgListePage.Controls.Add(wgListeIabGebildetFuerPanel);
            wgListePage.Controls.Add(wgListeNormalPanel);
            wgListePage.Location = new Point(4, 22);
            wgListePage.Name = "wgListePage";
            wgListePage.Size = new Size(437, 357);
            wgListePage.TabIndex = 3;
            wgListePage.Text = "[WGListe]";
            wgListePage.UseVisualStyleBackColor = true;
            // 
            // specialHotlinePanel
            // 
            specialHotlinePanel.Dock = DockStyle.Top;
            specialHotlinePanel.Location = new Point(0, 274);
            specialHotlinePanel.Name = "specialHotlinePanel";
            specialHotlinePanel.Size = new Size(437, 22);
            specialHotlinePanel.TabIndex = 2;
            // 
            // wgListeIabGebildetFuerPanel
            // 
            wgListeIabGebildetFuerPanel.Controls.Add(wgListeIabGebildetFuerCb);
            wgListeIabGebildetFuerPanel.Controls.Add(wgListeIabGebildetFuerLb);
            wgListeIabGebildetFuerPanel.Dock = DockStyle.Top;
            wgListeIabGebildetFuerPanel.Location = new Point(0, 246);
            wgListeIabGebildetFuerPanel.Name = "wgListeIabGebildetFuerPanel";
            wgListeIabGebildetFuerPanel.Size = new Size(437, 28);
            wgListeIabGebildetFuerPanel.TabIndex = 1;
            // 
            // wgListeIabGebildetFuerCb
            // 
            wgListeIabGebildetFuerCb.DropDownStyle = ComboBoxStyle.DropDownList;
            wgListeIabGebildetFuerCb.FormattingEnabled = true;
            wgListeIabGebildetFuerCb.Location = new Point(98, 3);
            wgListeIabGebildetFuerCb.Name = "wgListeIabGebildetFuerCb";
            wgListeIabGebildetFuerCb.Size = new Size(290, 21);
            wgListeIabGebildetFuerCb.TabIndex = 1;
            // 
            // wgListeIabGebildetFuerLb
            // 
            wgListeIabGebildetFuerLb.AutoSize = true;
            wgListeIabGebildetFuerLb.Location = new Point(3, 6);
            wgListeIabGebildetFuerLb.Name = "wgListeIabGebildetFuerLb";
            wgListeIabGebildetFuerLb.Size = new Size(64, 13);
            wgListeIabGebildetFuerLb.TabIndex = 0;
            wgListeIabGebildetFuerLb.Text = "IAB gebildet";
            // 
            // wgListeNormalPanel
            // 
            wgListeNormalPanel.Controls.Add(wgListeKostentraegerFilter);
            wgListeNormalPanel.Controls.Add(wgListeKostenstelleFilter);
            wgListeNormalPanel.Controls.Add(wgListeUseVerdichtungskontoChk);
            wgListeNormalPanel.Controls.Add(wgListeZusatztextCheckBox);
            wgListeNormalPanel.Controls.Add(wgListeKonsolidiertEinzelausweisChk);
            wgListeNormalPanel.Controls.Add(wgListeKonsolidiertChk);
            wgListeNormalPanel.Controls.Add(wgListeNummerVonTxt);
            wgListeNormalPanel.Controls.Add(wgListeNummerVonLb);
            wgListeNormalPanel.Controls.Add(wgListeNummerBisTxt);
            wgListeNormalPanel.Controls.Add(wgListeGruppierungLb);
            wgListeNormalPanel.Controls.Add(wgListeNummerBisLb);
            wgListeNormalPanel.Controls.Add(wgListeGruppierungCb);
            wgListeNormalPanel.Controls.Add(wgListeKontoTxt);
            wgListeNormalPanel.Controls.Add(wgListeWgsOhneWerteAusblendenChk);
            wgListeNormalPanel.Controls.Add(wgListeKontoLb);
            wgListeNormalPanel.Controls.Add(wgListeVerdichtetGWGPoolChk);
            wgListeNormalPanel.Controls.Add(wgListeSearchInBezeichnungTxt);
            wgListeNormalPanel.Controls.Add(wgListeVerdichtetGWGChk);
            wgListeNormalPanel.Controls.Add(wgListeSearchInBezeichnungLb);
            wgListeNormalPanel.Controls.Add(wgListeSearchInSuchnameTxt);
            wgListeNormalPanel.Controls.Add(wgListeKostentraegerLb);
            wgListeNormalPanel.Controls.Add(wgListeSearchInSuchnameLb);
            wgListeNormalPanel.Controls.Add(wgListeKostenstelleLb);
            wgListeNormalPanel.Dock = DockStyle.Top;
            wgListeNormalPanel.Location = new Point(0, 0);
            wgListeNormalPanel.Name = "wgListeNormalPanel";
            wgListeNormalPanel.Size = new Size(437, 246);
            wgListeNormalPanel.TabIndex = 0;
            // 
            // wgListeKostentraegerFilter
            // 
            wgListeKostentraegerFilter.Location = new Point(302, 79);
            wgListeKostentraegerFilter.Name = "wgListeKostentraegerFilter";
            wgListeKostentraegerFilter.Size = new Size(86, 23);
            wgListeKostentraegerFilter.TabIndex = 13;
            // 
            // wgListeKostenstelleFilter
            // 
            wgListeKostenstelleFilter.Location = new Point(98, 79);
            wgListeKostenstelleFilter.Name = "wgListeKostenstelleFilter";
            wgListeKostenstelleFilter.Size = new Size(86, 23);
            wgListeKostenstelleFilter.TabIndex = 11;
            // 
            // wgListeUseVerdichtungskontoChk
            // 
            wgListeUseVerdichtungskontoChk.AutoSize = true;
            wgListeUseVerdichtungskontoChk.Location = new Point(98, 226);
            wgListeUseVerdichtungskontoChk.Name = "wgListeUseVerdichtungskontoChk";
            wgListeUseVerdichtungskontoChk.Size = new Size(177, 17);
            wgListeUseVerdichtungskontoChk.TabIndex = 22;
            wgListeUseVerdichtungskontoChk.Text = "Verdichtungskonten verwenden";
            wgListeUseVerdichtungskontoChk.UseVisualStyleBackColor = true;
            // 
            // wgListeZusatztextCheckBox
            // 
            wgListeZusatztextCheckBox.AutoSize = true;
            wgListeZusatztextCheckBox.Location = new Point(98, 203);
            wgListeZusatztextCheckBox.Name = "wgListeZusatztextCheckBox";
            wgListeZusatztextCheckBox.Size = new Size(75, 17);
            wgListeZusatztextCheckBox.TabIndex = 21;
            wgListeZusatztextCheckBox.Text = "Zusatztext";
            wgListeZusatztextCheckBox.UseVisualStyleBackColor = true;
            // 
            // wgListeKonsolidiertEinzelausweisChk
            // 
            wgListeKonsolidiertEinzelausweisChk.AutoSize = true;
            wgListeKonsolidiertEinzelausweisChk.Location = new Point(228, 180);
            wgListeKonsolidiertEinzelausweisChk.Name = "wgListeKonsolidiertEinzelausweisChk";
            wgListeKonsolidiertEinzelausweisChk.Size = new Size(92, 17);
            wgListeKonsolidiertEinzelausweisChk.TabIndex = 20;
            wgListeKonsolidiertEinzelausweisChk.Text = "Einzelausweis";
            wgListeKonsolidiertEinzelausweisChk.UseVisualStyleBackColor = true;
            // 
            // wgListeKonsolidiertChk
            // 
            wgListeKonsolidiertChk.AutoSize = true;
            wgListeKonsolidiertChk.Location = new Point(98, 180);
            wgListeKonsolidiertChk.Name = "wgListeKonsolidiertChk";
            wgListeKonsolidiertChk.Size = new Size(124, 17);
            wgListeKonsolidiertChk.TabIndex = 19;
            wgListeKonsolidiertChk.Text = "Konsolidierte Ansicht";
            wgListeKonsolidiertChk.UseVisualStyleBackColor = true;
            // 
            // wgListeNummerVonTxt
            // 
            wgListeNummerVonTxt.Location = new Point(98, 3);
            wgListeNummerVonTxt.Name = "wgListeNummerVonTxt";
            wgListeNummerVonTxt.Size = new Size(86, 20);
            wgListeNummerVonTxt.TabIndex = 1;
            wgListeNummerVonTxt.Validating += nummerTextBox_Validating;
            // 
            // wgListeNummerVonLb
            // 
            wgListeNummerVonLb.AutoSize = true;
            wgListeNummerVonLb.Location = new Point(3, 6);
            wgListeNummerVonLb.Name = "wgListeNummerVonLb";
            wgListeNummerVonLb.Size = new Size(89, 13);
            wgListeNummerVonLb.TabIndex = 0;
            wgListeNummerVonLb.Text = "von WG-Nummer";
            // 
            // wgListeNummerBisTxt
            // 
            wgListeNummerBisTxt.Location = new Point(302, 3);
            wgListeNummerBisTxt.Name = "wgListeNummerBisTxt";
            wgListeNummerBisTxt.Size = new Size(86, 20);
            wgListeNummerBisTxt.TabIndex = 3;
            wgListeNummerBisTxt.Validating += nummerTextBox_Validating;
            // 
            // wgListeGruppierungLb
            // 
            wgListeGruppierungLb.AutoSize = true;
            wgListeGruppierungLb.Location = new Point(3, 156);
            wgListeGruppierungLb.Name = "wgListeGruppierungLb";
            wgListeGruppierungLb.Size = new Size(65, 13);
            wgListeGruppierungLb.TabIndex = 17;
            wgListeGruppierungLb.Text = "Gruppierung";
            // 
            // wgListeNummerBisLb
            // 
            wgListeNummerBisLb.AutoSize = true;
            wgListeNummerBisLb.Location = new Point(190, 6);
            wgListeNummerBisLb.Name = "wgListeNummerBisLb";
            wgListeNummerBisLb.Size = new Size(84, 13);
            wgListeNummerBisLb.TabIndex = 2;
            wgListeNummerBisLb.Text = "bis WG-Nummer";
            // 
            // wgListeGruppierungCb
            // 
            wgListeGruppierungCb.DropDownStyle = ComboBoxStyle.DropDownList;
            wgListeGruppierungCb.FormattingEnabled = true;
            wgListeGruppierungCb.Location = new Point(98, 153);
            wgListeGruppierungCb.Name = "wgListeGruppierungCb";
            wgListeGruppierungCb.Size = new Size(290, 21);
            wgListeGruppierungCb.TabIndex = 18;
            wgListeGruppierungCb.SelectionChangeCommitted += wgListeCbs_SelectionChangeCommitted;
            // 
            // wgListeKontoTxt
            // 
            wgListeKontoTxt.Location = new Point(98, 29);
            wgListeKontoTxt.Name = "wgListeKontoTxt";
            wgListeKontoTxt.Size = new Size(86, 20);
            wgListeKontoTxt.TabIndex = 5;
            // 
            // wgListeWgsOhneWerteAusblendenChk
            // 
            wgListeWgsOhneWerteAusblendenChk.AutoSize = true;
            wgListeWgsOhneWerteAusblendenChk.Location = new Point(98, 130);
            wgListeWgsOhneWerteAusblendenChk.Name = "wgListeWgsOhneWerteAusblendenChk";
            wgListeWgsOhneWerteAusblendenChk.Size = new Size(278, 17);
            wgListeWgsOhneWerteAusblendenChk.TabIndex = 16;
            wgListeWgsOhneWerteAusblendenChk.Text = "Wirtschaftsgüter ohne Auswertungswerte ausblenden";
            wgListeWgsOhneWerteAusblendenChk.UseVisualStyleBackColor = true;
            // 
            // wgListeKontoLb
            // 
            wgListeKontoLb.AutoSize = true;
            wgListeKontoLb.Location = new Point(3, 32);
            wgListeKontoLb.Name = "wgListeKontoLb";
            wgListeKontoLb.Size = new Size(50, 13);
            wgListeKontoLb.TabIndex = 4;
            wgListeKontoLb.Text = "für Konto";
            // 
            // wgListeVerdichtetGWGPoolChk
            // 
            wgListeVerdichtetGWGPoolChk.AutoSize = true;
            wgListeVerdichtetGWGPoolChk.Location = new Point(207, 107);
            wgListeVerdichtetGWGPoolChk.Name = "wgListeVerdichtetGWGPoolChk";
            wgListeVerdichtetGWGPoolChk.Size = new Size(133, 17);
            wgListeVerdichtetGWGPoolChk.TabIndex = 15;
            wgListeVerdichtetGWGPoolChk.Text = "GWG - Pool verdichtet";
            wgListeVerdichtetGWGPoolChk.UseVisualStyleBackColor = true;
            // 
            // wgListeSearchInBezeichnungTxt
            // 
            wgListeSearchInBezeichnungTxt.Location = new Point(302, 29);
            wgListeSearchInBezeichnungTxt.Name = "wgListeSearchInBezeichnungTxt";
            wgListeSearchInBezeichnungTxt.Size = new Size(86, 20);
            wgListeSearchInBezeichnungTxt.TabIndex = 7;
            // 
            // wgListeVerdichtetGWGChk
            // 
            wgListeVerdichtetGWGChk.AutoSize = true;
            wgListeVerdichtetGWGChk.Location = new Point(98, 107);
            wgListeVerdichtetGWGChk.Name = "wgListeVerdichtetGWGChk";
            wgListeVerdichtetGWGChk.Size = new Size(103, 17);
            wgListeVerdichtetGWGChk.TabIndex = 14;
            wgListeVerdichtetGWGChk.Text = "GWG verdichtet";
            wgListeVerdichtetGWGChk.UseVisualStyleBackColor = true;
            // 
            // wgListeSearchInBezeichnungLb
            // 
            wgListeSearchInBezeichnungLb.AutoSize = true;
            wgListeSearchInBezeichnungLb.Location = new Point(190, 32);
            wgListeSearchInBezeichnungLb.Name = "wgListeSearchInBezeichnungLb";
            wgListeSearchInBezeichnungLb.Size = new Size(106, 13);
            wgListeSearchInBezeichnungLb.TabIndex = 6;
            wgListeSearchInBezeichnungLb.Text = "für WG-Bezeichnung";
            // 
            // wgListeSearchInSuchnameTxt
            // 
            wgListeSearchInSuchnameTxt.Location = new Point(302, 55);
            wgListeSearchInSuchnameTxt.Name = "wgListeSearchInSuchnameTxt";
            wgListeSearchInSuchnameTxt.Size = new Size(86, 20);
            wgListeSearchInSuchnameTxt.TabIndex = 9;
            // 
            // wgListeKostentraegerLb
            // 
            wgListeKostentraegerLb.AutoSize = true;
            wgListeKostentraegerLb.Location = new Point(190, 84);
            wgListeKostentraegerLb.Name = "wgListeKostentraegerLb";
            wgListeKostentraegerLb.Size = new Size(82, 13);
            wgListeKostentraegerLb.TabIndex = 12;
            wgListeKostentraegerLb.Text = "für Kostenträger";
            // 
            // wgListeSearchInSuchnameLb
            // 
            wgListeSearchInSuchnameLb.AutoSize = true;
            wgListeSearchInSuchnameLb.Location = new Point(190, 58);
            wgListeSearchInSuchnameLb.Name = "wgListeSearchInSuchnameLb";
            wgListeSearchInSuchnameLb.Size = new Size(95, 13);
            wgListeSearchInSuchnameLb.TabIndex = 8;
            wgListeSearchInSuchnameLb.Text = "für WG-Suchname";
            // 
            // wgListeKostenstelleLb
            // 
            wgListeKostenstelleLb.AutoSize = true;
            wgListeKostenstelleLb.Location = new Point(3, 84);
            wgListeKostenstelleLb.Name = "wgListeKostenstelleLb";
            wgListeKostenstelleLb.Size = new Size(79, 13);
            wgListeKostenstelleLb.TabIndex = 10;
            wgListeKostenstelleLb.Text = "für Kostenstelle";
            // 
            // fmListePage
            // 
            fmListePage.AutoScroll = true;
            fmListePage.Controls.Add(fmListeKostentraegerFilter);
            fmListePage.Controls.Add(fmListeKostenstelleFilter);
            fmListePage.Controls.Add(fmListeKostentraegerLb);
            fmListePage.Controls.Add(fmListeKostenstelleLb);
            fmListePage.Controls.Add(fmListeSearchInSuchnameLb);
            fmListePage.Controls.Add(fmListeSearchInSuchnameTxt);
            fmListePage.Controls.Add(fmListeSearchInBezeichnungLb);
            fmListePage.Controls.Add(fmListeSearchInBezeichnungTxt);
            fmListePage.Controls.Add(fmListeKontoLb);
            fmListePage.Controls.Add(fmListeKontoTxt);
            fmListePage.Controls.Add(fmListeNummerBisLb);
            fmListePage.Controls.Add(fmListeNummerBisTxt);
            fmListePage.Controls.Add(fmListeNummerVonLb);
            fmListePage.Controls.Add(fmListeNummerVonTxt);
            fmListePage.Location = new Point(4, 22);
            fmListePage.Name = "fmListePage";
            fmListePage.Size = new Size(437, 357);
            fmListePage.TabIndex = 4;
            fmListePage.Text = "[FMListe]";
            fmListePage.UseVisualStyleBackColor = true;
            // 
            // fmListeKostentraegerFilter
            // 
            fmListeKostentraegerFilter.Location = new Point(302, 79);
            fmListeKostentraegerFilter.Name = "fmListeKostentraegerFilter";
            fmListeKostentraegerFilter.Size = new Size(86, 23);
            fmListeKostentraegerFilter.TabIndex = 13;
            // 
            // fmListeKostenstelleFilter
            // 
            fmListeKostenstelleFilter.Location = new Point(98, 79);
            fmListeKostenstelleFilter.Name = "fmListeKostenstelleFilter";
            fmListeKostenstelleFilter.Size = new Size(86, 23);
            fmListeKostenstelleFilter.TabIndex = 11;
            // 
            // fmListeKostentraegerLb
            // 
            fmListeKostentraegerLb.AutoSize = true;
            fmListeKostentraegerLb.Location = new Point(190, 84);
            fmListeKostentraegerLb.Name = "fmListeKostentraegerLb";
            fmListeKostentraegerLb.Size = new Size(82, 13);
            fmListeKostentraegerLb.TabIndex = 12;
            fmListeKostentraegerLb.Text = "für Kostenträger";
            // 
            // fmListeKostenstelleLb
            // 
            fmListeKostenstelleLb.AutoSize = true;
            fmListeKostenstelleLb.Location = new Point(3, 84);
            fmListeKostenstelleLb.Name = "fmListeKostenstelleLb";
            fmListeKostenstelleLb.Size = new Size(79, 13);
            fmListeKostenstelleLb.TabIndex = 10;
            fmListeKostenstelleLb.Text = "für Kostenstelle";
            // 
            // fmListeSearchInSuchnameLb
            // 
            fmListeSearchInSuchnameLb.AutoSize = true;
            fmListeSearchInSuchnameLb.Location = new Point(190, 58);
            fmListeSearchInSuchnameLb.Name = "fmListeSearchInSuchnameLb";
            fmListeSearchInSuchnameLb.Size = new Size(95, 13);
            fmListeSearchInSuchnameLb.TabIndex = 8;
            fmListeSearchInSuchnameLb.Text = "für WG-Suchname";
            // 
            // fmListeSearchInSuchnameTxt
            // 
            fmListeSearchInSuchnameTxt.Location = new Point(302, 55);
            fmListeSearchInSuchnameTxt.Name = "fmListeSearchInSuchnameTxt";
            fmListeSearchInSuchnameTxt.Size = new Size(86, 20);
            fmListeSearchInSuchnameTxt.TabIndex = 9;
            // 
            // fmListeSearchInBezeichnungLb
            // 
            fmListeSearchInBezeichnungLb.AutoSize = true;
            fmListeSearchInBezeichnungLb.Location = new Point(190, 32);
            fmListeSearchInBezeichnungLb.Name = "fmListeSearchInBezeichnungLb";
            fmListeSearchInBezeichnungLb.Size = new Size(106, 13);
            fmListeSearchInBezeichnungLb.TabIndex = 6;
            fmListeSearchInBezeichnungLb.Text = "für WG-Bezeichnung";
            // 
            // fmListeSearchInBezeichnungTxt
            // 
            fmListeSearchInBezeichnungTxt.Location = new Point(302, 29);
            fmListeSearchInBezeichnungTxt.Name = "fmListeSearchInBezeichnungTxt";
            fmListeSearchInBezeichnungTxt.Size = new Size(86, 20);
            fmListeSearchInBezeichnungTxt.TabIndex = 7;
            // 
            // fmListeKontoLb
            // 
            fmListeKontoLb.AutoSize = true;
            fmListeKontoLb.Location = new Point(3, 32);
            fmListeKontoLb.Name = "fmListeKontoLb";
            fmListeKontoLb.Size = new Size(50, 13);
            fmListeKontoLb.TabIndex = 4;
            fmListeKontoLb.Text = "für Konto";
            // 
            // fmListeKontoTxt
            // 
            fmListeKontoTxt.Location = new Point(98, 29);
            fmListeKontoTxt.Name = "fmListeKontoTxt";
            fmListeKontoTxt.Size = new Size(86, 20);
            fmListeKontoTxt.TabIndex = 5;
            // 
            // fmListeNummerBisLb
            // 
            fmListeNummerBisLb.AutoSize = true;
            fmListeNummerBisLb.Location = new Point(190, 6);
            fmListeNummerBisLb.Name = "fmListeNummerBisLb";
            fmListeNummerBisLb.Size = new Size(84, 13);
            fmListeNummerBisLb.TabIndex = 2;
            fmListeNummerBisLb.Text = "bis WG-Nummer";
            // 
            // fmListeNummerBisTxt
            // 
            fmListeNummerBisTxt.Location = new Point(302, 3);
            fmListeNummerBisTxt.Name = "fmListeNummerBisTxt";
            fmListeNummerBisTxt.Size = new Size(86, 20);
            fmListeNummerBisTxt.TabIndex = 3;
            fmListeNummerBisTxt.Validating += nummerTextBox_Validating;
            // 
            // fmListeNummerVonLb
            // 
            fmListeNummerVonLb.AutoSize = true;
            fmListeNummerVonLb.Location = new Point(3, 6);
            fmListeNummerVonLb.Name = "fmListeNummerVonLb";
            fmListeNummerVonLb.Size = new Size(89, 13);
            fmListeNummerVonLb.TabIndex = 0;
            fmListeNummerVonLb.Text = "von WG-Nummer";
            // 
            // fmListeNummerVonTxt
            // 
            fmListeNummerVonTxt.Location = new Point(98, 3);
            fmListeNummerVonTxt.Name = "fmListeNummerVonTxt";
            fmListeNummerVonTxt.Size = new Size(86, 20);
            fmListeNummerVonTxt.TabIndex = 1;
            fmListeNummerVonTxt.Validating += nummerTextBox_Validating;
            // 
            // iabListePage
            // 
            iabListePage.AutoScroll = true;
            iabListePage.Controls.Add(panel3);
            iabListePage.Controls.Add(iabListeFilterPanel);
            iabListePage.Controls.Add(panel2);
            iabListePage.Location = new Point(4, 22);
            iabListePage.Name = "iabListePage";
            iabListePage.Size = new Size(437, 357);
            iabListePage.TabIndex = 5;
            iabListePage.Text = "[IABListe]";
            iabListePage.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            panel3.Controls.Add(iabListeSortierungCb);
            panel3.Controls.Add(label3);
            panel3.Controls.Add(iabListeSortDirCb);
            panel3.Controls.Add(iabListeLinieCheck);
            panel3.Dock = DockStyle.Top;
            panel3.Location = new Point(0, 54);
            panel3.Name = "panel3";
            panel3.Size = new Size(437, 50);
            panel3.TabIndex = 10;
            // 
            // iabListeSortierungCb
            // 
            iabListeSortierungCb.DropDownStyle = ComboBoxStyle.DropDownList;
            iabListeSortierungCb.FormattingEnabled = true;
            iabListeSortierungCb.Location = new Point(64, 3);
            iabListeSortierungCb.Name = "iabListeSortierungCb";
            iabListeSortierungCb.Size = new Size(174, 21);
            iabListeSortierungCb.TabIndex = 4;
            iabListeSortierungCb.SelectionChangeCommitted += iabCb_SelectionChangeCommitted;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(3, 6);
            label3.Name = "label3";
            label3.Size = new Size(55, 13);
            label3.TabIndex = 5;
            label3.Text = "Sortierung";
            // 
            // iabListeSortDirCb
            // 
            iabListeSortDirCb.DropDownStyle = ComboBoxStyle.DropDownList;
            iabListeSortDirCb.FormattingEnabled = true;
            iabListeSortDirCb.Location = new Point(244, 3);
            iabListeSortDirCb.Name = "iabListeSortDirCb";
            iabListeSortDirCb.Size = new Size(110, 21);
            iabListeSortDirCb.TabIndex = 6;
            iabListeSortDirCb.SelectionChangeCommitted += iabCb_SelectionChangeCommitted;
            // 
            // iabListeLinieCheck
            // 
            iabListeLinieCheck.AutoSize = true;
            iabListeLinieCheck.Location = new Point(64, 30);
            iabListeLinieCheck.Name = "iabListeLinieCheck";
            iabListeLinieCheck.Size = new Size(150, 17);
            iabListeLinieCheck.TabIndex = 7;
            iabListeLinieCheck.Text = "Linie nach jedem IAB/WG";
            iabListeLinieCheck.UseVisualStyleBackColor = true;
            // 
            // iabListeFilterPanel
            // 
            iabListeFilterPanel.Controls.Add(iabListeFilterCb);
            iabListeFilterPanel.Controls.Add(label2);
            iabListeFilterPanel.Dock = DockStyle.Top;
            iabListeFilterPanel.Location = new Point(0, 27);
            iabListeFilterPanel.Name = "iabListeFilterPanel";
            iabListeFilterPanel.Size = new Size(437, 27);
            iabListeFilterPanel.TabIndex = 9;
            // 
            // iabListeFilterCb
            // 
            iabListeFilterCb.DropDownStyle = ComboBoxStyle.DropDownList;
            iabListeFilterCb.FormattingEnabled = true;
            iabListeFilterCb.Location = new Point(64, 3);
            iabListeFilterCb.Name = "iabListeFilterCb";
            iabListeFilterCb.Size = new Size(290, 21);
            iabListeFilterCb.TabIndex = 3;
            iabListeFilterCb.SelectionChangeCommitted += iabCb_SelectionChangeCommitted;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(3, 6);
            label2.Name = "label2";
            label2.Size = new Size(29, 13);
            label2.TabIndex = 2;
            label2.Text = "Filter";
            // 
            // panel2
            // 
            panel2.Controls.Add(iabListeTypCb);
            panel2.Controls.Add(label1);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Name = "panel2";
            panel2.Size = new Size(437, 27);
            panel2.TabIndex = 8;
            // 
            // iabListeTypCb
            // 
            iabListeTypCb.DropDownStyle = ComboBoxStyle.DropDownList;
            iabListeTypCb.FormattingEnabled = true;
            iabListeTypCb.Location = new Point(64, 3);
            iabListeTypCb.Name = "iabListeTypCb";
            iabListeTypCb.Size = new Size(290, 21);
            iabListeTypCb.TabIndex = 1;
            iabListeTypCb.SelectionChangeCommitted += iabCb_SelectionChangeCommitted;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(3, 6);
            label1.Name = "label1";
            label1.Size = new Size(25, 13);
            label1.TabIndex = 0;
            label1.Text = "Typ";
            // 
            // wgListeBindingSource
            // 
            wgListeBindingSource.DataSource = typeof(ReportSettingsAfA.WgListe);
            // 
            // fmListeBindingSource
            // 
            fmListeBindingSource.DataSource = typeof(ReportSettingsAfA.FmListe);
            // 
            // iabListeBindingSource
            // 
            iabListeBindingSource.DataSource = typeof(ReportSettingsAfA.IabListe);
            // 
            // AfaReportControl
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(baseReportControl);
            Name = "AfaReportControl";
            Size = new Size(451, 663);
            baseReportControl.ExtendedPanel.ResumeLayout(false);
            baseReportControl.ExtendedPanel.PerformLayout();
            baseReportControl.ResumeLayout(false);
            baseReportControl.PerformLayout();
            panel1.ResumeLayout(false);
            ansichtGroup.ResumeLayout(false);
            ansichtTabControl.ResumeLayout(false);
            wgListePage.ResumeLayout(false);
            wgListeIabGebildetFuerPanel.ResumeLayout(false);
            wgListeIabGebildetFuerPanel.PerformLayout();
            wgListeNormalPanel.ResumeLayout(false);
            wgListeNormalPanel.PerformLayout();
            fmListePage.ResumeLayout(false);
            fmListePage.PerformLayout();
            iabListePage.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel3.PerformLayout();
            iabListeFilterPanel.ResumeLayout(false);
            iabListeFilterPanel.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ((ISupportInitialize) wgListeBindingSource).EndInit();
            ((ISupportInitialize) fmListeBindingSource).EndInit();
            ((ISupportInitialize) iabListeBindingSource).EndInit();
            ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Pairs a year with its label for the IAB combo box; year 0 marks the cumulative entry,
        /// and both values are fixed at construction.
        /// </summary>
        private sealed class IabGebildetFuerDisplayable
        {
            private readonly int jahr;
            private readonly string bezeichnung;

            internal IabGebildetFuerDisplayable(int jahr, string bezeichnung)
            {
                this.jahr = jahr;
                this.bezeichnung = bezeichnung;
            }

            /// <summary>
            /// Public properties are needed because DisplayMember and ValueMember look up
            /// Bezeichnung and Jahr by property name.
            /// </summary>
            public int Jahr { get { return jahr; } }
            public string Bezeichnung { get { return bezeichnung; } }
        }
    }
}
