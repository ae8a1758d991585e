/*
 * Windows Forms control that gathers the settings for a family of balance-sheet and
 * financial-statement reports, built around a BaseReportControl that holds the current report. A
 * tab control has one page per report type, such as account list, posting list, structure list,
 * asset schedule, capital accounts, reconciliation and profit allocation. The constructor builds
 * the designer controls, calls CreateBindings, then fills combo boxes from enums and header/footer
 * lists and tags checkboxes with the enum value each one stands for. It also maps a set of
 * structure-list controls to ListeGliedFields flags. Setting Report hands the report to the base
 * control and then calls SetBindings. HeightSpecial gives the extra height needed by each report
 * type.
 */
using C1.Win.C1FlexGrid;
using Vallalia.ComponentModel;
using Vallalia.Data;
using Vallalia.Data.Rechnungswesen;
using Vallalia.Data.Rechnungswesen.Entities;
using Vallalia.Data.Stammdaten;
using Vallalia.Rechnungswesen.Auswertungen.Ansichten;
using Vallalia.Rechnungswesen.Design;
using Vallalia.Rechnungswesen.Services;
using Vallalia.Rechnungswesen.ViewModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vallalia.Common.Controls;

namespace Vallalia.Rechnungswesen.View
{
    public partial class BilanzReportControl : UserControl, DynamicLoaderReportControl.IDynamicControlLoader
    {
        /// <summary>
        /// Created empty in the constructor; the three structure combo boxes each get their own
        /// separate empty list instead of this one.
        /// </summary>
        readonly List<GliederungBase> gliederungen;
        /// <summary>
        /// Keyed by an int number; the constructor does not assign it, so it is null until set.
        /// </summary>
        Dictionary<int, List<DisplayableCulture>> culturesGliederungenByNr;

        /// <summary>
        /// Header and footer entries for the balance-sheet part of the structure list; bound to the
        /// matching combo boxes, which show Bezeichnung and give Id as SelectedValue.
        /// </summary>
        readonly BindingListView<DisplayableHeaderFooter> headerBilList;
        readonly BindingListView<DisplayableHeaderFooter> footerBilList;

        /// <summary>
        /// Header and footer entries for the profit and loss part, bound the same way as the
        /// balance-sheet lists.
        /// </summary>
        readonly BindingListView<DisplayableHeaderFooter> headerGuvList;
        readonly BindingListView<DisplayableHeaderFooter> footerGuvList;

        /// <summary>
        /// Header and footer entries for the equity and debt sections of the capital-accounts page,
        /// each bound to its own combo box.
        /// </summary>
        readonly BindingListView<DisplayableHeaderFooter> eigenkapitalHeaderList;
        readonly BindingListView<DisplayableHeaderFooter> eigenkapitalFooterList;
        readonly BindingListView<DisplayableHeaderFooter> fremdkapitalHeaderList;
        readonly BindingListView<DisplayableHeaderFooter> fremdkapitalFooterList;

        /// <summary>
        /// Data source of the blank-lines grid on the structure list page.
        /// </summary>
        readonly BindingListView<GliedListeLeerzeile> gliedListeLeerzeilen;
        /// <summary>
        /// Selectable account functions for the account list and the main closing overview; each
        /// list feeds its own flex grid.
        /// </summary>
        readonly BindingListView<SelectableKontenfunktion> ktoListeKontenfunktionen;
        readonly BindingListView<SelectableKontenfunktion> hueListeKontenfunktionen;

        /// <summary>
        /// Flag and current field set used when enabling structure-list controls; the constructor
        /// leaves them at their defaults (false and the zero value).
        /// </summary>
        bool gliedListeCheckVjAnzahlEnabling;
        ListeGliedFields disabledListeGLied;
        /// <summary>
        /// Maps each restricted structure-list control to the ListeGliedFields value it represents,
        /// plus a flag that says whether only its enabled state is checked; it is built at the end
        /// of the constructor.
        /// </summary>
        readonly Dictionary<Control, (ListeGliedFields Value, bool CheckEnableOnly)> disabledGlieds;

        /// <summary>
        /// Designer-managed members, created by InitializeComponent. The constructor dereferences
        /// many of them, so they must exist before any of its later lines run.
        /// </summary>
        IContainer components;
        BaseReportControl baseReportControl;
        Panel panel1;
        GroupBox ansichtGroup;
        TabControlWithoutTabs ansichtTabControl;
        TabPage ktoListePage;
        TabPage umbListePage;
        TabPage emptyPage;
        CheckBox ktoListeMit0SaldenChk;
        BindingSource ktoListeBindingSource;
        BindingSource umbListeBindingSource;
        Panel ktoListeKontenklassePanel;
        /// <summary>
        /// Checkboxes for account classes 0 to 9; the constructor puts the matching Kontenklassen
        /// value into each Tag.
        /// </summary>
        CheckBox ktoListeKontenklasse9Chk;
        CheckBox ktoListeKontenklasse8Chk;
        CheckBox ktoListeKontenklasse7Chk;
        CheckBox ktoListeKontenklasse6Chk;
        CheckBox ktoListeKontenklasse5Chk;
        CheckBox ktoListeKontenklasse4Chk;
        CheckBox ktoListeKontenklasse3Chk;
        CheckBox ktoListeKontenklasse2Chk;
        CheckBox ktoListeKontenklasse1Chk;
        Label ktoListeKontenklasseLb;
        CheckBox ktoListeKontenklasse0Chk;
        Label ktoListeKontoBisLb;
        TextBox ktoListeKontoBisTxt;
        Label ktoListeKontoVonLb;
        TextBox ktoListeKontoVonTxt;
        Label umbListeNummerVonLb;
        TextBox umbListeNummerVonTxt;
        Label umbListeKontoLb;
        TextBox umbListeNummerBisTxt;
        Label umbListeNummerBisLb;
        TextBox umbListeSteuerschluesselTxt;
        Label umbListeSteuerschluesselLb;
        TextBox umbListeSearchInTextTxt;
        Label umbListeSearchInTextLb;
        TextBox umbListeSearchInBelegNr1Txt;
        Label umbListeSearchInBelegNr1Lb;
        Label umbListeKostentraegerLb;
        Label umbListeKostenstelleLb;
        Label umbListeSortLb;
        ComboBox umbListeSortColumnCb;
        ComboBox umbListeSortDescCb;
        TabPage hueListePage;
        Label hueListeKontoBisLb;
        TextBox hueListeKontoBisTxt;
        Label hueListeKontoVonLb;
        TextBox hueListeKontoVonTxt;
        Panel hueListeKontenklassePanel;
        CheckBox hueListeKontenklasse9Chk;
        CheckBox hueListeKontenklasse8Chk;
        CheckBox hueListeKontenklasse7Chk;
        CheckBox hueListeKontenklasse6Chk;
        CheckBox hueListeKontenklasse5Chk;
        CheckBox hueListeKontenklasse4Chk;
        CheckBox hueListeKontenklasse3Chk;
        CheckBox hueListeKontenklasse2Chk;
        CheckBox hueListeKontenklasse1Chk;
        Label hueListeKontenklasseLb;
        CheckBox hueListeKontenklasse0Chk;
        BindingSource hueListeBindingSource;
        ComboBox hueListeMitUmbuchungenCb;
        TabPage gliedListePage;
        ComboBox gliedListeVerdichtungCb;
        BindingSource gliedListeBindingSource;
        Label label1;
        CheckBox gliedListeNurBewegtePositionenChk;
        CheckBox gliedListeMitKontonummerChk;
        Label gliedListeVerdichtungLb;
        CheckBox gliedListeAnzeigeDavonPositionenVorjahrChk;
        CheckBox gliedListeAnzeigeDavonPositionenChk;
        CheckBox gliedListeExtraColumnsVorspalteChk;
        TabPage anlSpiegelListePage;
        Label anlSpiegelListeDarstellungLb;
        CheckBox anlSpiegelListeNurBewegtePositionenChk;
        CheckBox anlSpiegelListeMitKontonummerChk;
        Label anlSpiegelListeVerdichtungLb;
        ComboBox anlSpiegelListeVerdichtungCb;
        BindingSource anlSpiegelListeBindingSource;
        Label gliedListeGliederungIdLb;
        ComboBox gliedListeGliederungIdCb;
        Label anlSpiegelListeGliederungIdLb;
        ComboBox anlSpiegelListeGliederungIdCb;
        CheckBox gliedListeTKontenChk;
        Panel panel2;
        Panel ktoListeExtendedPanel;
        Label ktoListeKontentypLb;
        ComboBox ktoListeKontentypCb;
        Panel gliedListeNormalPanel;
        Panel gliedListeExtendedPanel;
        Label gliedListeBereicheLb;
        CheckBox gliedListeBereicheErtragChk;
        CheckBox gliedListeBereicheAufwandChk;
        CheckBox gliedListeBereichePassivaChk;
        CheckBox gliedListeBereicheAktivaChk;
        Label label2;
        CheckBox gliedListeBezeichnungOhneEinrueckungChk;
        CheckBox gliedListeBezeichnungOhneUmbruchChk;
        CheckBox anlSpiegelListeKonsolidiertChk;
        CheckBox gliedListeKonsolidiertChk;
        TabPage stGewListePage;
        CheckBox stGewListeHideEmptyPositionsChk;
        BindingSource stGewListeBindingSource;
        Panel gliedListeHeaderFooterBilanzPanel;
        ComboBox gliedListeBilanzHeaderIdCb;
        ComboBox gliedListeBilanzFooterIdCb;
        Label bilanzHeaderIdLb;
        Label bilanzFooterIdLb;
        Panel gliedListeHeaderFooterGuvPanel;
        ComboBox gliedListeGuvHeaderIdCb;
        ComboBox gliedListeGuvFooterIdCb;
        Label guvHeaderIdLb;
        Label guvFooterIdLb;
        Label label4;
        Label label3;
        TabPage ueberListePage;
        Label label6;
        CheckBox ueberKontenAbwChk;
        CheckBox ueberKontenChk;
        Label label5;
        ComboBox ueberGliederungIdCb;
        BindingSource ueberListeBindingSource;
        Label label7;
        CheckBox ueberOhneEinrueckungChk;
        CheckBox ueberOhneKtoNrChk;
        TabPage ergebnisverwTabPage;
        CheckBox ergebnisSpaltenChk;
        Label label8;
        BindingSource ergebnisverwBindingSource;
        TabPage kapitalkontenTabPage;
        CheckBox kapitalSeiteGesellChk;
        CheckBox kapitalKontenartenChk;
        Label label9;
        BindingSource kapitalkontenBindingSource;
        CheckBox kapitalSummeKtoChk;
        ComboBox eigenkapitalHeaderIdCb;
        ComboBox eigenkapitalFooterIdCb;
        Label label10;
        Label label11;
        ComboBox fremdkapitalHeaderIdCb;
        ComboBox fremdkapitalFooterIdCb;
        Label label12;
        Label label13;
        Label label15;
        Label label14;
        CheckBox kapitalHideFremdkapitalChk;
        CheckBox kapitalHideEigenkapitalChk;
        Panel gliedListe43Panel;
        CheckBox ktoListeAlleDebKredMitSaldoChk;
        ComboBox gliedListeSteuerlGewCb;
        Label gliedListeSteuerlGewLb;
        Panel ktoListeDebKredPanel;
        CheckBox gliedListeVorjahreBisStichtagChk;
        CheckBox gliedListeExtraColumnsProzentSummeChk;
        CheckBox gliedListeExtraColumnsProzentGruppeChk;
        Label label16;
        NumericUpDown gliedListeVorjahreAnzahlNum;
        CheckBox gliedListeExtraColumnsDiffVjProzentChk;
        CheckBox gliedListeExtraColumnsDiffVjBetragChk;
        TabControl gliedListeTabControl;
        TabPage gliedListeAllgemeinPage;
        TabPage gliedListeKopfFussPage;
        CheckBox gliedListeMitPersonenkontenChk;
        CheckBox anlSpiegelListeMitWirtschaftsgueternChk;
        CheckBox ktoListeHideSaldoNullChk;
        CheckBox gliedListeUseVerdichtungskontoChk;
        CheckBox anlSpiegelListeUseVerdichtungskontoChk;
        Label umbListeBuchungsartLb;
        ComboBox umbListeBuchungsartCb;
        CheckBox gliedListeGruppensummenInHauptspalteChk;
        TabPage gliedListeLeerzeilenPage;
        ProfessionalFlexGrid gliedListeLeerzeilenGrid;
        Panel panel3;
        CheckBox gliedListeLeerzeileVorKontenChk;
        CheckBox gliedListeOhneUebertragChk;
        Label label18;
        TextBox umbListeKontoSelektionTxt;
        Label umbListeKontoSelektionLb;
        TextBox ktoListeKontoSelektionTxt;
        Label ktoListeKontoSelektionLb;
        TextBox hueListeKontoSelektionTxt;
        Label hueListeKontoSelektionLb;
        Label ktoListeKontenfunktionenLb;
        /// <summary>
        /// The account-function grids use the plain C1FlexGrid type, while the blank-lines grid
        /// uses ProfessionalFlexGrid.
        /// </summary>
        C1.Win.C1FlexGrid.C1FlexGrid ktoListeKontenfunktionenGrid;
        Label hueListeKontenfunktionenLb;
        C1.Win.C1FlexGrid.C1FlexGrid hueListeKontenfunktionenGrid;
        SelectionContextMenuStrip selectionContextMenuStrip;
        TextBox umbListeDatumBisTxt;
        Label umbListeDatumBisLb;
        TextBox umbListeDatumVonTxt;
        Label umbListeDatumVonLb;
        ComboBox gliedListeErgaenzendeAngCb;
        Label gliedListeErgaenzendeAngLb;
        FilterSolmerexKtrControl umbListeKostenstelleFilter;
        FilterSolmerexKtrControl umbListeKostentraegerFilter;
        FilterKontenControl umbListeKontoFilter;
        Label label17;
        ComboBox gliedListeKommentareCb;

        public BilanzReportControl()
        {
            // Must run first, because every later line uses controls it creates.
            this.InitializeComponent();
            // Runs before the binding lists below are assigned, so at that point those readonly
            // list fields are still null.
            this.CreateBindings();

            // Sets how the base control names the generated document for this kind of report.
            this.baseReportControl.DokNameMode = ReportDokumentNameModes.Abschluss;

            this.gliederungen = new List<GliederungBase>();

            this.headerBilList = new BindingListView<DisplayableHeaderFooter>();
            this.footerBilList = new BindingListView<DisplayableHeaderFooter>();

            this.headerGuvList = new BindingListView<DisplayableHeaderFooter>();
            this.footerGuvList = new BindingListView<DisplayableHeaderFooter>();

            this.eigenkapitalHeaderList = new BindingListView<DisplayableHeaderFooter>();
            this.eigenkapitalFooterList = new BindingListView<DisplayableHeaderFooter>();
            this.fremdkapitalHeaderList = new BindingListView<DisplayableHeaderFooter>();
            this.fremdkapitalFooterList = new BindingListView<DisplayableHeaderFooter>();

            this.gliedListeLeerzeilen = new BindingListView<GliedListeLeerzeile>();
            this.ktoListeKontenfunktionen = new BindingListView<SelectableKontenfunktion>();
            this.hueListeKontenfunktionen = new BindingListView<SelectableKontenfunktion>();

            // Binding to Enum.GetValues lists every value of the enum in ascending numeric order,
            // and the selected item is the enum value itself.
            this.ktoListeKontentypCb.DataSource = Enum.GetValues(typeof(ReportKontenTypenExtended));
            // Each Tag holds the account class its checkbox stands for, so the class can be read
            // from the control rather than from its name.
            this.ktoListeKontenklasse0Chk.Tag = Kontenklassen.Klasse0;
            this.ktoListeKontenklasse1Chk.Tag = Kontenklassen.Klasse1;
            this.ktoListeKontenklasse2Chk.Tag = Kontenklassen.Klasse2;
            this.ktoListeKontenklasse3Chk.Tag = Kontenklassen.Klasse3;
            this.ktoListeKontenklasse4Chk.Tag = Kontenklassen.Klasse4;
            this.ktoListeKontenklasse5Chk.Tag = Kontenklassen.Klasse5;
            this.ktoListeKontenklasse6Chk.Tag = Kontenklassen.Klasse6;
            this.ktoListeKontenklasse7Chk.Tag = Kontenklassen.Klasse7;
            this.ktoListeKontenklasse8Chk.Tag = Kontenklassen.Klasse8;
            this.ktoListeKontenklasse9Chk.Tag = Kontenklassen.Klasse9;
            // The grid shows whatever the list view holds, so filling ktoListeKontenfunktionen
            // fills the grid.
            this.ktoListeKontenfunktionenGrid.DataSource = this.ktoListeKontenfunktionen;

            // Copies the items into a new list. SelectedValue then gives the item's Descending
            // property, while the user sees Bezeichnung.
            this.umbListeSortDescCb.DataSource = new List<DisplayableSort>(DisplayableSort.GetItems());
            this.umbListeSortDescCb.DisplayMember = "Bezeichnung";
            this.umbListeSortDescCb.ValueMember = "Descending";

            // Booking-type filter for the posting list, filled with every UmbListeBuchungsarten
            // value.
            this.umbListeBuchungsartCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.UmbListeBuchungsarten));

            // Same class tagging for the main closing overview page as for the account list page.
            this.hueListeKontenklasse0Chk.Tag = Kontenklassen.Klasse0;
            this.hueListeKontenklasse1Chk.Tag = Kontenklassen.Klasse1;
            this.hueListeKontenklasse2Chk.Tag = Kontenklassen.Klasse2;
            this.hueListeKontenklasse3Chk.Tag = Kontenklassen.Klasse3;
            this.hueListeKontenklasse4Chk.Tag = Kontenklassen.Klasse4;
            this.hueListeKontenklasse5Chk.Tag = Kontenklassen.Klasse5;
            this.hueListeKontenklasse6Chk.Tag = Kontenklassen.Klasse6;
            this.hueListeKontenklasse7Chk.Tag = Kontenklassen.Klasse7;
            this.hueListeKontenklasse8Chk.Tag = Kontenklassen.Klasse8;
            this.hueListeKontenklasse9Chk.Tag = Kontenklassen.Klasse9;
            // Choice of how postings are included in the main closing overview, filled from
            // BilanzPrintUmbuchungen.
            this.hueListeMitUmbuchungenCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.BilanzPrintUmbuchungen));
            this.hueListeKontenfunktionenGrid.DataSource = this.hueListeKontenfunktionen;

            // The asset schedule's compaction combo box further down uses the same
            // BilanzVerdichtungen enum.
            this.gliedListeVerdichtungCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.BilanzVerdichtungen));

            // The comments, tax-profit and supplementary-data combo boxes are each filled from an
            // enum; the last two both use BilanzPrintSteuerlGewinn.
            this.gliedListeKommentareCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.BilanzKommentare));
            this.gliedListeSteuerlGewCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.BilanzPrintSteuerlGewinn));
            this.gliedListeErgaenzendeAngCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.BilanzPrintSteuerlGewinn));

            // Blank-line rows edited in this grid live in gliedListeLeerzeilen.
            this.gliedListeLeerzeilenGrid.DataSource = this.gliedListeLeerzeilen;
            // Starts with an empty list; once filled, SelectedValue gives the chosen structure's
            // Nummer and the box shows its Bezeichnung.
            this.gliedListeGliederungIdCb.DataSource = new List<GliederungBase>();
            this.gliedListeGliederungIdCb.DisplayMember = "Bezeichnung";
            this.gliedListeGliederungIdCb.ValueMember = "Nummer";

            // The tag tells which report area (assets, liabilities, expenses, income) a checkbox
            // covers.
            this.gliedListeBereicheAktivaChk.Tag = ReportSettingsBilanz.BilanzBereiche.Aktiva;
            this.gliedListeBereichePassivaChk.Tag = ReportSettingsBilanz.BilanzBereiche.Passiva;
            this.gliedListeBereicheAufwandChk.Tag = ReportSettingsBilanz.BilanzBereiche.Aufwand;
            this.gliedListeBereicheErtragChk.Tag = ReportSettingsBilanz.BilanzBereiche.Ertrag;

            // The tag tells which extra column a checkbox adds, for example the percentage of the
            // group sum or the difference from the prior year.
            this.gliedListeExtraColumnsVorspalteChk.Tag = ReportSettingsBilanz.BilanzExtraColumns.Vorspalte;
            this.gliedListeExtraColumnsProzentSummeChk.Tag = ReportSettingsBilanz.BilanzExtraColumns.ProzentUebSummeTot;
            this.gliedListeExtraColumnsProzentGruppeChk.Tag = ReportSettingsBilanz.BilanzExtraColumns.ProzentUebSummeGrp;
            this.gliedListeExtraColumnsDiffVjBetragChk.Tag = ReportSettingsBilanz.BilanzExtraColumns.DifferenzBetrag;
            this.gliedListeExtraColumnsDiffVjProzentChk.Tag = ReportSettingsBilanz.BilanzExtraColumns.DifferenzProzent;

            // The four header/footer combo boxes for balance sheet and profit and loss give the
            // entry's Id as SelectedValue.
            this.gliedListeBilanzHeaderIdCb.DataSource = this.headerBilList;
            this.gliedListeBilanzHeaderIdCb.DisplayMember = "Bezeichnung";
            this.gliedListeBilanzHeaderIdCb.ValueMember = "Id";

            this.gliedListeBilanzFooterIdCb.DataSource = this.footerBilList;
            this.gliedListeBilanzFooterIdCb.DisplayMember = "Bezeichnung";
            this.gliedListeBilanzFooterIdCb.ValueMember = "Id";

            this.gliedListeGuvHeaderIdCb.DataSource = this.headerGuvList;
            this.gliedListeGuvHeaderIdCb.DisplayMember = "Bezeichnung";
            this.gliedListeGuvHeaderIdCb.ValueMember = "Id";

            this.gliedListeGuvFooterIdCb.DataSource = this.footerGuvList;
            this.gliedListeGuvFooterIdCb.DisplayMember = "Bezeichnung";
            this.gliedListeGuvFooterIdCb.ValueMember = "Id";
            
            // The equity and debt header/footer combo boxes on the capital-accounts page follow
            // the same Bezeichnung/Id pattern.
            this.eigenkapitalHeaderIdCb.DataSource = this.eigenkapitalHeaderList;
            this.eigenkapitalHeaderIdCb.DisplayMember = "Bezeichnung";
            this.eigenkapitalHeaderIdCb.ValueMember = "Id";

            this.eigenkapitalFooterIdCb.DataSource = this.eigenkapitalFooterList;
            this.eigenkapitalFooterIdCb.DisplayMember = "Bezeichnung";
            this.eigenkapitalFooterIdCb.ValueMember = "Id";

            this.fremdkapitalHeaderIdCb.DataSource = this.fremdkapitalHeaderList;
            this.fremdkapitalHeaderIdCb.DisplayMember = "Bezeichnung";
            this.fremdkapitalHeaderIdCb.ValueMember = "Id";

            this.fremdkapitalFooterIdCb.DataSource = this.fremdkapitalFooterList;
            this.fremdkapitalFooterIdCb.DisplayMember = "Bezeichnung";
            this.fremdkapitalFooterIdCb.ValueMember = "Id";

            // The asset schedule has its own compaction and structure combo boxes, set up like
            // those on the structure list page.
            this.anlSpiegelListeVerdichtungCb.DataSource = Enum.GetValues(typeof(ReportSettingsBilanz.BilanzVerdichtungen));
            this.anlSpiegelListeGliederungIdCb.DataSource = new List<GliederungBase>();
            this.anlSpiegelListeGliederungIdCb.DisplayMember = "Bezeichnung";
            this.anlSpiegelListeGliederungIdCb.ValueMember = "Nummer";

            // The reconciliation page's structure combo box also starts with its own empty list
            // and gives Nummer as SelectedValue.
            this.ueberGliederungIdCb.DataSource = new List<GliederungBase>();
            this.ueberGliederungIdCb.DisplayMember = "Bezeichnung";
            this.ueberGliederungIdCb.ValueMember = "Nummer";

            // Copies this control's colors onto every page of the tab control, so the pages take
            // the control's colors and not their own.
            foreach (TabPage page in this.ansichtTabControl.TabPages)
            {
                page.ForeColor = this.ForeColor;
                page.BackColor = this.BackColor;
            }

            // All 13 entries have CheckEnableOnly set to true. The keys are the area checkboxes,
            // the prior-year controls, the compaction-account, T-account and structure selectors,
            // the two print combo boxes and the two prior-year difference columns.
            this.disabledGlieds = new Dictionary<Control, (ListeGliedFields Value, bool CheckEnableOnly)>
            {
                { this.gliedListeBereicheAktivaChk, (ListeGliedFields.BereichAktiva, true) },
                { this.gliedListeBereichePassivaChk, (ListeGliedFields.BereichPassiva, true) },
                { this.gliedListeBereicheAufwandChk, (ListeGliedFields.BereichAufwand, true) },
                { this.gliedListeBereicheErtragChk, (ListeGliedFields.BereichErtrag, true) },
                { this.gliedListeVorjahreAnzahlNum, (ListeGliedFields.AnzahlVorjahre, true) },
                { this.gliedListeVorjahreBisStichtagChk, (ListeGliedFields.VorjahreBisStichtag, true) },
                { this.gliedListeUseVerdichtungskontoChk, (ListeGliedFields.VerdichtungskontoVerwenden, true) },
                { this.gliedListeTKontenChk, (ListeGliedFields.TKonten, true) },
                { this.gliedListeGliederungIdCb, (ListeGliedFields.Gliederungsauswahl, true) },
                { this.gliedListeSteuerlGewCb, (ListeGliedFields.PrintSteuerlGewinn, true) },
                { this.gliedListeErgaenzendeAngCb, (ListeGliedFields.PrintErgaenzendeAngaben, true) },
                { this.gliedListeExtraColumnsDiffVjBetragChk, (ListeGliedFields.Differenz, true) },
                { this.gliedListeExtraColumnsDiffVjProzentChk, (ListeGliedFields.DifferenzProzent, true) }
            };
        }

        /// <summary>
        /// Hidden from the designer's property grid and left out of designer-generated code, like
        /// Report and DokNameInvokeCheckShowDialog.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool Hotlinemodus 
        { 
            // The getter always returns false, and the setter ignores the value it is given.
            get => false; 
            set { } 
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ReportDokumentNameControl.CheckShowDialogDokumentNameCallback DokNameInvokeCheckShowDialog 
        { 
            // Passes straight through to the base control, which owns the callback.
            get => this.baseReportControl.DokNameInvokeCheckShowDialog; 
            set => this.baseReportControl.DokNameInvokeCheckShowDialog = value; 
        }


        /// <summary>
        /// Extra panel height in pixels for the current report type. None, any type not listed,
        /// and any non-ReportBilanzTypes value all give 0. For example, a Gliederung (Bilanz / GuV)
        /// report gives 440 and a Kontenliste gives 220.
        /// </summary>
        internal int HeightSpecial
        {
            get
            {
                // Order of lookup: first the type of the assigned report, then the type in the
                // settings, and otherwise None. The cast throws if Report is set to a value that
                // is not a ReportBaseEx.
                var type = ((ReportBaseEx)this.Report)?.UnderlyingTyp ?? this.ReportSettings?.TypeBilanz ?? ReportBilanzTypes.None;
                // The pattern check gives a typed value for the switch and sends anything that is
                // not a ReportBilanzTypes to the final return.
                if (type is ReportBilanzTypes bilanzType)
                {
                    switch (bilanzType)
                    {
                        case ReportBilanzTypes.None: return 0;
                        // Values in pixels per page, for example 250 for the posting list and 270
                        // for the capital-accounts development.
                        case ReportBilanzTypes.Umbuchungsliste: return 250;
                        case ReportBilanzTypes.Kontenliste: return 220;
                        case ReportBilanzTypes.Ueberleitungsrechnung: return 220;
                        case ReportBilanzTypes.Gliederung: return 440;
                        case ReportBilanzTypes.Hauptabschlussuebersicht: return 220;
                        case ReportBilanzTypes.Ergebnisverwendung: return 100;
                        case ReportBilanzTypes.Ueberleitungsbilanz: return 180;
                        case ReportBilanzTypes.Anlagespiegel: return 180;
                        case ReportBilanzTypes.SteuerlicheGewinnermittlung: return 100;
                        case ReportBilanzTypes.Kapitalkontenentwicklung: return 270;
                        default: return 0;
                    }
                }
                return 0;
            }
        }


        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Design.ReportBilanz Report
        {
            // The as-cast gives null when the base control holds no report or holds a report of
            // another type, instead of throwing.
            get => this.baseReportControl.Report as Design.ReportBilanz;
            set
            {
                // The base control receives the report before SetBindings runs, so anything
                // SetBindings reads from it already sees the new report.
                this.baseReportControl.Report = value;
                SetBindings();
            }
        }
    }
}
