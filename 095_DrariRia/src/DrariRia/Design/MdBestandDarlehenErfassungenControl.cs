/*
 * Shows the schedule of an MdBestandDarlehen loan in a grid with tree support, either as an
 * annuity schedule or as a repayment schedule. The schedule can be a flat monthly list or grouped
 * under calendar-year summary rows. Callers first call Initialize with the drive path, then one of
 * the Display methods. Each Display method sets the ansicht mode, stores one of the two
 * collections and clears the other. The view toggle, print menu, double-click, hover and
 * unknown-entry handlers all read that stored state afterwards. For annuity loans a second grid
 * lists postings matched to no schedule item; its context menu turns one into a correction or a
 * special repayment and raises ReloadData so the host can reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Vallalia.BusinessObjects;
using Vallalia.Common.Classes;
using Vallalia.Common.Controls;
using Vallalia.Config;
using C1.C1Preview;
using C1.Win.C1FlexGrid;
using Vallalia.Properties;

namespace DrariRia.Design
{
    /// <summary>
    /// A host wires ReloadData to reload the loan and call a Display method again. The control
    /// raises it from the refresh button and after correction or special-repayment actions, so the
    /// grid only reflects changes once the host has redrawn it.
    /// </summary>
    public class MdBestandDarlehenErfassungenControl : UserControl
    {
        /// <summary>
        /// Last loan passed to Display. It is compared by reference, so passing the same instance
        /// again does nothing, while an equal but separately loaded instance triggers a reload.
        /// </summary>
        private MdBestandDarlehen darlehen;
        /// <summary>
        /// Drive or base path stored by Initialize. It is passed unchanged to the manager classes
        /// when loading the annuity collection and when building print documents.
        /// </summary>
        private string laufwerk;
        /// <summary>
        /// Selects which collection and which row layout the handlers use. Its default value is
        /// Annuitaet until a Display method runs, which is why every handler also checks the
        /// matching collection for null.
        /// </summary>
        private Ansicht ansicht;
        /// <summary>
        /// Monthly or yearly grouping. It is changed only by the Monat and Jahr toolbar buttons and
        /// is read by the row-filling methods on every redraw.
        /// </summary>
        private Uebersicht uebersicht;

        /// <summary>
        /// Set by the annuity Display methods and cleared by the repayment ones. At most one of
        /// this field and tilgungCollection is non-null after any Display call.
        /// </summary>
        private AnnuitaetendarlehenCollection annuitaetenCollection;
        private TilgungsdarlehenCollection tilgungCollection;

        /// <summary>
        /// Column indexes of darlehenGrid, resolved once by name in the constructor. The names must
        /// match the columns defined in the grid's ColumnInfo resource.
        /// </summary>
        private readonly int colDatum;
        private readonly int colDarlehen;
        private readonly int colDisagio;
        private readonly int colSondertilgung;
        private readonly int colRestbetrag1;
        private readonly int colRate;
        private readonly int colZinssatz;
        private readonly int colZins;
        private readonly int colTilgungProzent;
        private readonly int colTilgung;
        private readonly int colRestbetrag2;
        private readonly int colErfNr;
        private readonly int colGKonto;
        private readonly int colKonto;
        private readonly int colErfTxt;
        private readonly int colLastCol;
        /// <summary>
        /// This index belongs to unbekannteErfGrid, not darlehenGrid. It marks the unbound column
        /// filled by unbekannteErfGrid_GetUnboundValue.
        /// </summary>
        private readonly int colUnboundKorrekturbetrag;

        private IContainer components;
        private ProfessionalFlexGrid darlehenGrid;
        private ToolStrip toolStrip;
        private ToolStripButton refreshToolStripButton;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripLabel ansichtToolStripLabel;
        private ToolStripButton monatToolStripButton;
        private ToolStripButton jahrToolStripButton;
        private ToolTip kontoblattToolTip;
        private ToolStripDropDownButton printToolStripDropDownButton;
        private ToolStripMenuItem printMonthToolStripMenuItem;
        private ToolStripMenuItem printYearToolStripMenuItem;
        private ToolStripMenuItem printDetailToolStripMenuItem;
        private ToolTip korrekturToolTip;
        private ToolStripButton nichtZuordbareErfassungenToolStripButton;
        private ToolStripSeparator nzeToolStripSeparator;
        private SplitContainer erfSplitContainer;
        private ProfessionalFlexGrid unbekannteErfGrid;
        private Panel panel1;
        private Label label1;
        private BindingSource unbekannteErfassungenBindingSource;
        private ContextMenuStrip unbekannteErfassungenContextMenuStrip;
        private ToolStripMenuItem createKorrekturToolStripMenuItem;
        private ToolStripMenuItem createSondertilgungToolStripMenuItem;

        public MdBestandDarlehenErfassungenControl()
        {
            // Must run before the column lookups below, because it creates both grids and loads
            // their column definitions.
            this.InitializeComponent();

            this.colDatum = this.darlehenGrid.Cols["Datum"].Index;
            this.colDarlehen = this.darlehenGrid.Cols["Darlehen"].Index;
            this.colDisagio = this.darlehenGrid.Cols["Disagio"].Index;
            this.colSondertilgung = this.darlehenGrid.Cols["Sondertilgung"].Index;
            this.colRestbetrag1 = this.darlehenGrid.Cols["Restbetrag1"].Index;
            this.colRate = this.darlehenGrid.Cols["Rate"].Index;
            this.colZinssatz = this.darlehenGrid.Cols["Zinssatz"].Index;
            this.colZins = this.darlehenGrid.Cols["Zins"].Index;
            this.colTilgungProzent = this.darlehenGrid.Cols["TilgungProzent"].Index;
            this.colTilgung = this.darlehenGrid.Cols["Tilgung"].Index;
            this.colRestbetrag2 = this.darlehenGrid.Cols["Restbetrag2"].Index;
            this.colErfNr = this.darlehenGrid.Cols["Erfassungsnummer"].Index;
            this.colGKonto = this.darlehenGrid.Cols["Gegenkonto"].Index;
            this.colKonto = this.darlehenGrid.Cols["Konto"].Index;
            this.colErfTxt = this.darlehenGrid.Cols["Erfassungstext"].Index;
            this.colLastCol = this.darlehenGrid.Cols["lastCol"].Index;
            this.colUnboundKorrekturbetrag = this.unbekannteErfGrid.Cols["UnboundKorrekturbetrag"].Index;

            // Monthly view matches the Monat button, which starts checked in the designer
            // settings.
            this.uebersicht = Uebersicht.Monat;
        }

        [Description("Das Ereignis wird ausgelöst wenn auf den Button Aktualisieren geklickt wurde.")]
        public event EventHandler ReloadData;

        /// <summary>
        /// Stores the drive path used later by Display and the print handlers. Null and an empty
        /// string are both rejected with ArgumentNullException.
        /// </summary>
        public void Initialize(string laufwerk)
        {
            if (string.IsNullOrEmpty(laufwerk))
            {
                throw new ArgumentNullException("laufwerk");
            }

            this.laufwerk = laufwerk;
        }

        internal void Display(MdBestandDarlehen darlehen)
        {
            // Only reloads when a different loan is passed; showing the same loan again keeps the
            // current grid. Only the annuity kind loads an annuity collection here. For
            // other kinds the field is updated but the grid is left as it was.
            if (this.darlehen != darlehen)
            {
                this.darlehen = darlehen;

                if (darlehen.Art == Vallalia.MdBestandDarlehenart.Annuitaet)
                {
                    AnnuitaetendarlehenCollection collection =
                        AnnuitaetendarlehenManager.LoadAnnuitaetendarlehenCollection(this.darlehen, this.laufwerk);

                    this.DisplayAnnuitaet(collection);
                }
            }
        }

        /// <summary>
        /// Shows an annuity schedule with posting columns. The field must be set before
        /// CheckUnbekannteErfassungen runs, since that method reads annuitaetenCollection. The
        /// unknown-postings grid is then bound to the collection's UnbekannteErfassungen list
        /// before the rows are drawn.
        /// </summary>
        public void DisplayAnnuitaet(AnnuitaetendarlehenCollection collection)
        {
            this.ansicht = Ansicht.Annuitaet;
            this.annuitaetenCollection = collection;
            this.tilgungCollection = null;

            this.CheckUnbekannteErfassungen();
            this.unbekannteErfassungenBindingSource.DataSource = collection.UnbekannteErfassungen;

            this.ErfassungColumnsVisible(true);
            this.DisplayAnnuitaetRows(collection);
        }

        /// <summary>
        /// Syncs the unknown-postings panel and toolbar button with the current count. It acts only
        /// in annuity mode with a loaded collection. With 0 entries the panel collapses and the
        /// button and its separator hide. With 3 entries the panel opens, the button is checked and
        /// visible, and its text reads "Unbekannte Erfassungen (3)".
        /// </summary>
        private void CheckUnbekannteErfassungen()
        {
            if (this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
            {
                this.erfSplitContainer.Panel1Collapsed = this.annuitaetenCollection.UnbekannteErfassungen.Count <= 0;
                this.nichtZuordbareErfassungenToolStripButton.Checked = this.annuitaetenCollection.UnbekannteErfassungen.Count > 0;
                this.nichtZuordbareErfassungenToolStripButton.Visible = this.annuitaetenCollection.UnbekannteErfassungen.Count > 0;
                this.nzeToolStripSeparator.Visible = this.annuitaetenCollection.UnbekannteErfassungen.Count > 0;
                this.nichtZuordbareErfassungenToolStripButton.Text = "Unbekannte Erfassungen (" + this.annuitaetenCollection.UnbekannteErfassungen.Count + ")";
            }
        }

        /// <summary>
        /// Shows the four posting columns (number, counter account, account, text) and hides the
        /// lastCol filler, or the reverse when visible is false.
        /// </summary>
        private void ErfassungColumnsVisible(bool visible)
        {
            this.darlehenGrid.Cols[this.colErfNr].Visible = visible;
            this.darlehenGrid.Cols[this.colGKonto].Visible = visible;
            this.darlehenGrid.Cols[this.colKonto].Visible = visible;
            this.darlehenGrid.Cols[this.colErfTxt].Visible = visible;
            this.darlehenGrid.Cols[this.colLastCol].Visible = !visible;
        }

        /// <summary>
        /// Shows a repayment schedule with posting columns. Unlike the annuity path, it does not
        /// touch the unknown-postings grid or its panel.
        /// </summary>
        public void DisplayTilgung(TilgungsdarlehenCollection collection)
        {
            this.ansicht = Ansicht.Tilgung;
            this.tilgungCollection = collection;
            this.annuitaetenCollection = null;

            this.ErfassungColumnsVisible(true);
            this.DisplayTilgungRows(collection);
        }

        /// <summary>
        /// Planning view of an annuity schedule. The posting columns are hidden because they are
        /// only filled for items that are not planning items.
        /// </summary>
        internal void DisplayPlanungAnnuitaet(AnnuitaetendarlehenCollection collection)
        {
            this.ansicht = Ansicht.Annuitaet;
            this.annuitaetenCollection = collection;
            this.tilgungCollection = null;

            this.ErfassungColumnsVisible(false);
            this.DisplayAnnuitaetRows(collection);
        }

        /// <summary>
        /// Planning view of a repayment schedule, hiding the posting columns like the annuity
        /// variant.
        /// </summary>
        internal void DisplayPlanungTilgung(TilgungsdarlehenCollection collection)
        {
            this.ansicht = Ansicht.Tilgung;
            this.tilgungCollection = collection;
            this.annuitaetenCollection = null;

            this.ErfassungColumnsVisible(false);
            this.DisplayTilgungRows(collection);
        }

        /// <summary>
        /// Rebuilds darlehenGrid from an annuity collection. A null collection leaves only the
        /// fixed header rows. In yearly view, each item becomes a level-1 node under a level-0
        /// summary row for its year, so years can be collapsed.
        /// </summary>
        private void DisplayAnnuitaetRows(AnnuitaetendarlehenCollection collection)
        {
            this.darlehenGrid.Redraw = false;
            // Removes all data rows but keeps the fixed header rows, so a redraw never appends to
            // old content.
            this.darlehenGrid.Rows.Count = this.darlehenGrid.Rows.Fixed;

            this.darlehenGrid.Cols[this.colRate].Visible = true;
            // The annuity layout shows the rate column and hides the repayment-percentage column;
            // DisplayTilgungRows does the opposite.
            this.darlehenGrid.Cols[this.colTilgungProzent].Visible = false;

            int level = 0;

            if (this.uebersicht == Uebersicht.Jahr)
            {
                level = 1;
            }

            for (int i = 0; collection != null && i < collection.Count; i++)
            {
                AnnuitaetendarlehenItem item = collection[i];

                // A summary row is inserted before the first item and before each item for which
                // YearChangedOnPreviousItem reports true. Its range is 1 Jan to 31 Dec of that
                // item's year, so each header precedes the items of its year.
                if (this.uebersicht == Uebersicht.Jahr && i == 0)
                {
                    this.DisplayAnnuitaetYearRow(new DateTime(item.Datum.Year, 1, 1), new DateTime(item.Datum.Year, 12, 31), collection);
                }
                else if (this.uebersicht == Uebersicht.Jahr && collection.YearChangedOnPreviousItem(item))
                {
                    this.DisplayAnnuitaetYearRow(new DateTime(item.Datum.Year, 1, 1), new DateTime(item.Datum.Year, 12, 31), collection);
                }

                Row r = this.darlehenGrid.Rows.Add();

                if (this.uebersicht == Uebersicht.Jahr)
                {
                    r.IsNode = true;
                    r.Node.Level = level;
                }

                // Each item type fills only its own columns, and the rest stay empty. A Rate item
                // puts its Betrag under Zins and its Ratenbetrag under Rate. Zins and Tilgung
                // items both put their Betrag under Tilgung.
                r[this.colDatum] = item.Datum;

                if (item.Typ == DarlehenItemTyp.Darlehen)
                {
                    r[this.colDarlehen] = item.Betrag;
                }

                if (item.Typ == DarlehenItemTyp.Disagio)
                {
                    r[this.colDisagio] = item.Betrag;
                }

                if (item.Typ == DarlehenItemTyp.Sondertilgung)
                {
                    r[this.colSondertilgung] = item.Betrag;
                }

                if (item.Typ == DarlehenItemTyp.Darlehen ||
                    item.Typ == DarlehenItemTyp.Disagio ||
                    item.Typ == DarlehenItemTyp.Rate)
                {
                    // Restbetrag appears in the first balance column for Darlehen, Disagio and
                    // Rate items. Zins, Sondertilgung and Tilgung items show it in the second
                    // balance column below.
                    r[this.colRestbetrag1] = item.Restbetrag;
                }

                if (item.Typ == DarlehenItemTyp.Rate)
                {
                    r[this.colRate] = item.Ratenbetrag;
                    r[this.colZinssatz] = item.Zinssatz;
                    r[this.colZins] = item.Betrag;
                }

                if (item.Typ == DarlehenItemTyp.Zins || item.Typ == DarlehenItemTyp.Tilgung)
                {
                    r[this.colTilgung] = item.Betrag;
                }

                if (item.Typ == DarlehenItemTyp.Zins || 
                    item.Typ == DarlehenItemTyp.Sondertilgung || 
                    item.Typ == DarlehenItemTyp.Tilgung)
                {
                    r[this.colRestbetrag2] = item.Restbetrag;
                }

                // Planning items carry no posting, so their posting cells are left blank.
                if (!item.IsPlanungsitem)
                {
                    r[this.colErfNr] = item.Erfassungsnummer;
                    r[this.colGKonto] = item.Gegenkonto;
                    r[this.colKonto] = item.Konto;
                    r[this.colErfTxt] = item.Erfassungstext;
                }

                // The item is kept on the row so the double-click and hover handlers can read it
                // back. Year summary rows have no UserData, so those handlers ignore them.
                r.UserData = item;
                this.SetAnnuitaetendarlehenStyle(r, item);
            }

            this.darlehenGrid.Redraw = true;
            // Redraw is switched back on before autosizing so the column widths are measured
            // against the filled rows.
            this.darlehenGrid.AutoSizeCols();
        }

        /// <summary>
        /// Adds a bold level-0 summary row for the range von to bis. Rates, interest, repayment and
        /// special repayment are summed only for items inside the range. The remaining debt is
        /// Darlehensumme minus all Zins, Sondertilgung and Tilgung amounts dated up to bis.
        /// Example: sum 100000 with 8000 of such items dated up to 31 Dec gives 92000.
        /// </summary>
        private void DisplayAnnuitaetYearRow(DateTime von, DateTime bis, AnnuitaetendarlehenCollection collection)
        {
            decimal sondertilgung = 0m;
            decimal rate = 0m;
            decimal zins = 0m;
            decimal tilgung = 0m;
            decimal restschuld = 0m;
            decimal restschuldVorjahr = 0m;

            foreach (AnnuitaetendarlehenItem item in collection)
            {
                // Running total of repayments through the end of the range, including earlier
                // years, used for the debt figure below.
                if (item.Datum <= bis)
                {
                    if (item.Typ == DarlehenItemTyp.Zins || 
                        item.Typ == DarlehenItemTyp.Sondertilgung || 
                        item.Typ == DarlehenItemTyp.Tilgung)
                    {
                        restschuldVorjahr += item.Betrag;
                    }
                }

                if (item.Datum >= von && item.Datum <= bis)
                {
                    if (item.Typ == DarlehenItemTyp.Rate)
                    {
                        rate += item.Ratenbetrag;
                        zins += item.Betrag;
                    }
                    else if (item.Typ == DarlehenItemTyp.Zins || item.Typ == DarlehenItemTyp.Tilgung)
                    {
                        tilgung += item.Betrag;
                    }
                    else if (item.Typ == DarlehenItemTyp.Sondertilgung)
                    {
                        sondertilgung += item.Betrag;
                    }
                }
            }

            // The debt is derived from the loan sum and the summed items. It does not come from
            // any item's Restbetrag.
            restschuld = collection.Darlehen.Darlehensumme - restschuldVorjahr;

            Row r = this.darlehenGrid.Rows.Add();
            r.IsNode = true;
            r.Node.Level = 0;

            // The date column holds the year number, and Darlehen and Disagio repeat the loan's
            // totals on every summary row. Columns with no yearly meaning are set to an empty
            // string.
            r[this.colDatum] = von.Year;
            r[this.colDarlehen] = collection.Darlehen.Darlehensumme;
            r[this.colDisagio] = collection.Darlehen.Disagio;
            r[this.colSondertilgung] = sondertilgung;
            r[this.colRestbetrag1] = string.Empty;
            r[this.colRate] = rate;
            r[this.colZinssatz] = string.Empty;
            r[this.colZins] = zins;
            r[this.colTilgung] = tilgung;
            r[this.colRestbetrag2] = restschuld;
            r[this.colErfNr] = string.Empty;
            r[this.colGKonto] = string.Empty;
            r[this.colKonto] = string.Empty;
            r[this.colErfTxt] = string.Empty;

            r.StyleNew.Font = new Font(r.StyleNew.Font, FontStyle.Bold);
        }

        /// <summary>
        /// Repayment-schedule counterpart of DisplayAnnuitaetRows. It uses the same clearing, year
        /// grouping and node levels, but the rate column is hidden and the repayment percentage is
        /// shown.
        /// </summary>
        private void DisplayTilgungRows(TilgungsdarlehenCollection collection)
        {
            this.darlehenGrid.Redraw = false;
            this.darlehenGrid.Rows.Count = this.darlehenGrid.Rows.Fixed;

            this.darlehenGrid.Cols[this.colRate].Visible = false;
            this.darlehenGrid.Cols[this.colTilgungProzent].Visible = true;

            int level = 0;

            if (this.uebersicht == Uebersicht.Jahr)
            {
                level = 1;
            }

            // A null collection leaves only the header rows, because the loop never runs.
            if (collection != null)
            {
                for (int i = 0; i < collection.Count; i++)
                {
                    TilgungsdarlehenItem item = collection[i];

                    if (this.uebersicht == Uebersicht.Jahr && i == 0)
                    {
                        this.DisplayTilgungYearRow(new DateTime(item.Datum.Year, 1, 1), new DateTime(item.Datum.Year, 12, 31), collection);
                    }
                    else if (this.uebersicht == Uebersicht.Jahr && collection.YearChangedOnPreviousItem(item))
                    {
                        this.DisplayTilgungYearRow(new DateTime(item.Datum.Year, 1, 1), new DateTime(item.Datum.Year, 12, 31), collection);
                    }

                    Row r = this.darlehenGrid.Rows.Add();

                    if (this.uebersicht == Uebersicht.Jahr)
                    {
                        r.IsNode = true;
                        r.Node.Level = level;
                    }

                    r[this.colDatum] = item.Datum;

                    if (item.Typ == DarlehenItemTyp.Darlehen)
                    {
                        r[this.colDarlehen] = item.Betrag;
                    }

                    if (item.Typ == DarlehenItemTyp.Disagio)
                {
                    r[this.colDisagio] = item.Betrag;
                }

                    if (item.Typ == DarlehenItemTyp.Sondertilgung)
                {
                    r[this.colSondertilgung] = item.Betrag;
                }

                    if (item.Typ == DarlehenItemTyp.Darlehen ||
                        item.Typ == DarlehenItemTyp.Disagio ||
                        item.Typ == DarlehenItemTyp.Rate)
                {
                    r[this.colRestbetrag1] = item.Restbetrag;
                }

                    // For repayment loans a Rate item contributes interest rate and interest only;
                    // there is no rate amount column.
                    if (item.Typ == DarlehenItemTyp.Rate)
                {
                    r[this.colZinssatz] = item.Zinssatz;
                    r[this.colZins] = item.Betrag;
                }

                    if (item.Typ == DarlehenItemTyp.Tilgung)
                {
                    // The repayment percentage is stored as preformatted text with two decimals,
                    // so the grid does not format it as a number.
                    r[this.colTilgungProzent] = item.Tilgungsprozentsatz.ToString("N2");
                    r[this.colTilgung] = item.Betrag;
                }

                    // Only Tilgung and Sondertilgung items show a second balance here; Zins items
                    // are not handled in this layout.
                    if (item.Typ == DarlehenItemTyp.Tilgung || 
                        item.Typ == DarlehenItemTyp.Sondertilgung)
                    {
                        r[this.colRestbetrag2] = item.Restbetrag;
                    }

                    if (!item.IsPlanungsitem)
                    {
                        r[this.colErfNr] = item.Erfassungsnummer;
                        r[this.colGKonto] = item.Gegenkonto;
                        r[this.colKonto] = item.Konto;
                        r[this.colErfTxt] = item.Erfassungstext;
                    }

                    r.UserData = item;
                    this.SetTilgungsdarlehenStyle(r, item);
                }
            }

            this.darlehenGrid.Redraw = true;
            this.darlehenGrid.AutoSizeCols();
        }

        /// <summary>
        /// Summary row for repayment loans. It differs from the annuity version in three ways. No
        /// rate total is built. Only Tilgung and Sondertilgung reduce the debt. The row also gets a
        /// black horizontal border. Example: sum 50000 with 5000 of repayments dated up to 31 Dec
        /// shows 45000.
        /// </summary>
        private void DisplayTilgungYearRow(DateTime von, DateTime bis, TilgungsdarlehenCollection collection)
        {
            decimal sondertilgung = 0m;
            decimal zins = 0m;
            decimal tilgung = 0m;
            decimal restschuld = 0m;
            decimal restschuldVorjahr = 0m;

            foreach (TilgungsdarlehenItem item in collection)
            {
                if (item.Datum <= bis)
                {
                    if (item.Typ == DarlehenItemTyp.Tilgung || item.Typ == DarlehenItemTyp.Sondertilgung)
                    {
                        restschuldVorjahr += item.Betrag;
                    }
                }

                if (item.Datum >= von && item.Datum <= bis)
                {
                    if (item.Typ == DarlehenItemTyp.Rate)
                    {
                        zins += item.Betrag;
                    }
                    else if (item.Typ == DarlehenItemTyp.Tilgung)
                    {
                        tilgung += item.Betrag;
                    }
                    else if (item.Typ == DarlehenItemTyp.Sondertilgung)
                    {
                        sondertilgung += item.Betrag;
                    }
                }
            }

            restschuld = collection.Darlehen.Darlehensumme - restschuldVorjahr;

            Row r = this.darlehenGrid.Rows.Add();
            r.IsNode = true;
            r.Node.Level = 0;

            r[this.colDatum] = von.Year;
            r[this.colDarlehen] = collection.Darlehen.Darlehensumme;
            r[this.colDisagio] = collection.Darlehen.Disagio;
            r[this.colSondertilgung] = sondertilgung;
            r[this.colRestbetrag1] = string.Empty;
            r[this.colZinssatz] = string.Empty;
            r[this.colZins] = zins;
            r[this.colTilgungProzent] = string.Empty;
            r[this.colTilgung] = tilgung;
            r[this.colRestbetrag2] = restschuld;
            r[this.colErfNr] = string.Empty;
            r[this.colGKonto] = string.Empty;
            r[this.colKonto] = string.Empty;
            r[this.colErfTxt] = string.Empty;

            r.StyleNew.Font = new Font(r.StyleNew.Font, FontStyle.Bold);
            r.StyleNew.Border.Direction = BorderDirEnum.Horizontal;
            r.StyleNew.Border.Color = Color.Black;
            r.StyleNew.Border.Width = 1;
        }

        /// <summary>
        /// Correction items take precedence: they get a warning icon, a light red background, red
        /// text and a red horizontal border. Other items get a pencil icon when their posting was
        /// corrected, then a background colour chosen by item type.
        /// </summary>
        private void SetAnnuitaetendarlehenStyle(Row r, AnnuitaetendarlehenItem item)
        {
            if (item.IsKorrekturitem)
            {
                this.darlehenGrid.SetCellImage(r.Index, this.colDatum, Resources.Warning);

                r.StyleNew.BackColor = Color.FromArgb(255, 240, 240);
                r.StyleNew.ForeColor = Color.Red;
                r.StyleNew.Border.Color = Color.Red;
                r.StyleNew.Border.Direction = BorderDirEnum.Horizontal;
            }
            else
            {
                if (item.IsErfassungKorrigiert)
                {
                    this.darlehenGrid.SetCellImage(r.Index, this.colDatum, Resources.pencil);
                }

                switch (item.Typ)
                {
                    case DarlehenItemTyp.Darlehen:
                        r.StyleNew.BackColor = Color.FromArgb(221, 236, 255);
                        break;
                    case DarlehenItemTyp.Disagio:
                        r.StyleNew.BackColor = Color.FromArgb(255, 240, 240);
                        break;
                    case DarlehenItemTyp.Sondertilgung:
                        r.StyleNew.BackColor = Color.FromArgb(255, 231, 153);
                        break;
                    case DarlehenItemTyp.Rate:
                        r.StyleNew.BackColor = Color.FromArgb(255, 255, 234);
                        break;
                    case DarlehenItemTyp.Tilgung:
                    case DarlehenItemTyp.Zins:
                        r.StyleNew.BackColor = Color.FromArgb(255, 250, 221);
                        break;
                }
            }
        }

        /// <summary>
        /// Background colour by item type for repayment loans. There are no icons, and Zins items
        /// keep the default style since no case matches them.
        /// </summary>
        private void SetTilgungsdarlehenStyle(Row r, TilgungsdarlehenItem item)
        {
            switch (item.Typ)
            {
                case DarlehenItemTyp.Darlehen:
                    r.StyleNew.BackColor = Color.FromArgb(221, 236, 255);
                    break;
                case DarlehenItemTyp.Disagio:
                    r.StyleNew.BackColor = Color.FromArgb(255, 240, 240);
                    break;
                case DarlehenItemTyp.Sondertilgung:
                    r.StyleNew.BackColor = Color.FromArgb(255, 231, 153);
                    break;
                case DarlehenItemTyp.Rate:
                    r.StyleNew.BackColor = Color.FromArgb(255, 255, 234);
                    break;
                case DarlehenItemTyp.Tilgung:
                    r.StyleNew.BackColor = Color.FromArgb(255, 250, 221);
                    break;
            }
        }

        /// <summary>
        /// Starts the external account-sheet program with client number, account and period on its
        /// command line, plus two fixed arguments. Nothing happens when the executable is missing
        /// from the local assembly directory. The process handle is released at once, and the
        /// program runs on without being waited for.
        /// </summary>
        private void StartKontoblatt(int mdnr, long kontoNr, int zrNr)
        {
            int buchungsart = 1;
            string da = "0";
            string cmdLine = "/M:" + mdnr + " /K:" + kontoNr + " /Z:" + zrNr + " /BA:" + buchungsart + " /ASP:" + da;
            string fileName = Path.Combine(Winmenue.LocalAssemblyDir, @"vallalia.fibu.kontenmanager.exe");

            if (File.Exists(fileName))
            {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo(fileName, cmdLine);
                info.UseShellExecute = false;

                System.Diagnostics.Process p = System.Diagnostics.Process.Start(info);

                if (p != null)
                {
                    p.Dispose();
                }
            }
        }

        /// <summary>
        /// Raises ReloadData only when a handler is attached. Derived controls can override it to
        /// react before or instead of subscribers.
        /// </summary>
        protected virtual void OnReloadData(EventArgs e)
        {
            if (this.ReloadData != null)
            {
                this.ReloadData(this, e);
            }
        }

        private void refreshToolStripButton_Click(object sender, EventArgs e)
        {
            this.OnReloadData(EventArgs.Empty);
        }

        /// <summary>
        /// Both buttons are set explicitly so exactly one stays checked, whatever CheckOnClick did.
        /// The grid is then redrawn from the stored collection of the current mode without
        /// reloading data.
        /// </summary>
        private void monatToolStripButton_Click(object sender, EventArgs e)
        {
            this.monatToolStripButton.Checked = true;
            this.jahrToolStripButton.Checked = false;
            this.uebersicht = Uebersicht.Monat;

            if (this.ansicht == Ansicht.Annuitaet)
            {
                this.DisplayAnnuitaetRows(this.annuitaetenCollection);
            }
            else if (this.ansicht == Ansicht.Tilgung)
            {
                this.DisplayTilgungRows(this.tilgungCollection);
            }
        }

        /// <summary>
        /// Same as the monthly handler, but it switches to the year-grouped tree.
        /// </summary>
        private void jahrToolStripButton_Click(object sender, EventArgs e)
        {
            this.jahrToolStripButton.Checked = true;
            this.monatToolStripButton.Checked = false;
            this.uebersicht = Uebersicht.Jahr;

            if (this.ansicht == Ansicht.Annuitaet)
            {
                this.DisplayAnnuitaetRows(this.annuitaetenCollection);
            }
            else if (this.ansicht == Ansicht.Tilgung)
            {
                this.DisplayTilgungRows(this.tilgungCollection);
            }
        }

        /// <summary>
        /// Only acts on data rows and on the account or counter-account column. It reads the item
        /// back from the row. Summary rows without an item and planning items are ignored.
        /// Otherwise the account sheet opens with the collection's client number, the clicked
        /// account and the posting's period number.
        /// </summary>
        private void darlehenGrid_DoubleClick(object sender, EventArgs e)
        {
            if (this.darlehenGrid.Row > 0)
            {
                if (this.darlehenGrid.Col == this.colKonto || this.darlehenGrid.Col == this.colGKonto)
                {
                    if (this.ansicht == Ansicht.Annuitaet)
                    {
                        AnnuitaetendarlehenItem item = this.darlehenGrid.Rows[this.darlehenGrid.Row].UserData as AnnuitaetendarlehenItem;

                        if (item != null && this.annuitaetenCollection != null)
                        {
                            if (item.IsPlanungsitem)
                            {
                                return;
                            }

                            if (this.darlehenGrid.Col == this.colKonto)
                            {
                                this.StartKontoblatt(this.annuitaetenCollection.VbMandantennummer, item.Konto, item.ErfassungsZeitraumsnummer);
                            }
                            else if (this.darlehenGrid.Col == this.colGKonto)
                            {
                                this.StartKontoblatt(this.annuitaetenCollection.VbMandantennummer, item.Gegenkonto, item.ErfassungsZeitraumsnummer);
                            }
                        }
                    }
                    else if (this.ansicht == Ansicht.Tilgung)
                    {
                        TilgungsdarlehenItem item = this.darlehenGrid.Rows[this.darlehenGrid.Row].UserData as TilgungsdarlehenItem;

                        if (item != null && this.tilgungCollection != null)
                        {
                            if (item.IsPlanungsitem)
                            {
                                return;
                            }

                            if (this.darlehenGrid.Col == this.colKonto)
                            {
                                this.StartKontoblatt(this.tilgungCollection.VbMandantennummer, item.Konto, item.ErfassungsZeitraumsnummer);
                            }
                            else if (this.darlehenGrid.Col == this.colGKonto)
                            {
                                this.StartKontoblatt(this.tilgungCollection.VbMandantennummer, item.Gegenkonto, item.ErfassungsZeitraumsnummer);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets the hint balloons by hovered cell. Account cells of real postings get the
        /// account-sheet hint. The date cell in annuity mode shows the correction text of a
        /// correction item, or a fixed notice for a corrected posting. Moving outside any row
        /// clears both balloons.
        /// </summary>
        private void darlehenGrid_MouseHoverCell(object sender, EventArgs e)
        {
            int mouseRow = this.darlehenGrid.MouseRow;
            int mouseCol = this.darlehenGrid.MouseCol;

            if (mouseRow > -1)
            {
                if (mouseCol == this.colKonto || mouseCol == this.colGKonto)
                {
                    bool kontoPlanung = false;

                    if (this.ansicht == Ansicht.Annuitaet)
                    {
                        AnnuitaetendarlehenItem item = this.darlehenGrid.Rows[mouseRow].UserData as AnnuitaetendarlehenItem;
                        kontoPlanung = item != null && !item.IsPlanungsitem;
                    }
                    else if (this.ansicht == Ansicht.Tilgung)
                    {
                        TilgungsdarlehenItem item = this.darlehenGrid.Rows[mouseRow].UserData as TilgungsdarlehenItem;
                        kontoPlanung = item != null && !item.IsPlanungsitem;
                    }

                    if (kontoPlanung)
                    {
                        this.kontoblattToolTip.SetToolTip(this.darlehenGrid, "Mit einem Doppelklick auf die Zelle \"Konto\" oder \"Gegenkonto\" " + Environment.NewLine + "wird das Programm Kontoblatt gestartet.");
                    }
                }
                else if (mouseCol == this.colDatum)
                {
                    if (this.ansicht == Ansicht.Annuitaet)
                    {
                        AnnuitaetendarlehenItem item = this.darlehenGrid.Rows[mouseRow].UserData as AnnuitaetendarlehenItem;

                        if (item != null && item.IsKorrekturitem && !string.IsNullOrEmpty(item.Korrekturtext))
                        {
                            this.korrekturToolTip.SetToolTip(this.darlehenGrid, item.Korrekturtext);
                        }
                        else if (item != null && item.IsErfassungKorrigiert)
                        {
                            this.korrekturToolTip.SetToolTip(this.darlehenGrid, "Zu dieser Erfassung liegt eine manuelle Korrektur vor.");
                        }
                    }
                }
            }
            else
            {
                this.kontoblattToolTip.SetToolTip(this.darlehenGrid, null);
                this.korrekturToolTip.SetToolTip(this.darlehenGrid, null);
            }
        }

        /// <summary>
        /// Only the account-sheet hint is cleared on leaving the grid.
        /// </summary>
        private void darlehenGrid_MouseLeave(object sender, EventArgs e)
        {
            this.kontoblattToolTip.SetToolTip(this.darlehenGrid, null);
        }

        /// <summary>
        /// The monthly print passes false to CreateMonthsOverviewPrintDocument, and the detail
        /// print passes true to the same method. Document and preview form are disposed when the
        /// modal preview closes. Nothing happens when no collection of the current mode is loaded.
        /// </summary>
        private void printMonthToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
            {
                using (C1PrintDocument document = AnnuitaetendarlehenManager.CreateMonthsOverviewPrintDocument(false, this.annuitaetenCollection, this.laufwerk))
                {
                    using (PrintPreviewForm preview = new PrintPreviewForm(document, "Druckvorschau Annuitätendarlehen"))
                    {
                        preview.ShowDialog(this);
                    }
                }
            }
            else if (this.ansicht == Ansicht.Tilgung && this.tilgungCollection != null)
            {
                using (C1PrintDocument document = TilgungsdarlehenManager.CreateMonthsOverviewPrintDocument(false, this.tilgungCollection, this.laufwerk))
                {
                    using (PrintPreviewForm preview = new PrintPreviewForm(document, "Druckvorschau Tilgungsdarlehen"))
                    {
                        preview.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Prints the yearly overview via the year-overview method of the manager for the current
        /// mode.
        /// </summary>
        private void printYearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
            {
                using (C1PrintDocument document = AnnuitaetendarlehenManager.CreateYearsOverviewPrintDocument(this.annuitaetenCollection, this.laufwerk))
                {
                    using (PrintPreviewForm preview = new PrintPreviewForm(document, "Druckvorschau Annuitätendarlehen"))
                    {
                        preview.ShowDialog(this);
                    }
                }
            }
            else if (this.ansicht == Ansicht.Tilgung && this.tilgungCollection != null)
            {
                using (C1PrintDocument document = TilgungsdarlehenManager.CreateYearsOverviewPrintDocument(this.tilgungCollection, this.laufwerk))
                {
                    using (PrintPreviewForm preview = new PrintPreviewForm(document, "Druckvorschau Tilgungsdarlehen"))
                    {
                        preview.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Detail print: the same monthly document method as the month print, with true as its
        /// first argument.
        /// </summary>
        private void printDetailToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
            {
                using (C1PrintDocument document = AnnuitaetendarlehenManager.CreateMonthsOverviewPrintDocument(true, this.annuitaetenCollection, this.laufwerk))
                {
                    using (PrintPreviewForm preview = new PrintPreviewForm(document, "Druckvorschau Annuitätendarlehen"))
                    {
                        preview.ShowDialog(this);
                    }
                }
            }
            else if (this.ansicht == Ansicht.Tilgung && this.tilgungCollection != null)
            {
                using (C1PrintDocument document = TilgungsdarlehenManager.CreateMonthsOverviewPrintDocument(true, this.tilgungCollection, this.laufwerk))
                {
                    using (PrintPreviewForm preview = new PrintPreviewForm(document, "Druckvorschau Tilgungsdarlehen"))
                    {
                        preview.ShowDialog(this);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides the unknown-postings panel. The button's checked state is flipped by
        /// CheckOnClick separately.
        /// </summary>
        private void nichtZuordbareErfassungenToolStripButton_Click(object sender, EventArgs e)
        {
            this.erfSplitContainer.Panel1Collapsed = !this.erfSplitContainer.Panel1Collapsed;
        }

        /// <summary>
        /// Reads the posting bound to the current row of the unknown-postings grid. Rows without
        /// such a bound object are ignored.
        /// </summary>
        private void createKorrekturToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnbekannteDarlehenerfassung due = this.unbekannteErfGrid.Rows[this.unbekannteErfGrid.Row].DataSource as UnbekannteDarlehenerfassung;

            if (due != null)
            {
                this.CreateKorrekturFromUE(due);
            }
        }

        /// <summary>
        /// A correction is keyed by posting number and period number. An existing one is reused,
        /// otherwise a new one is added to the loan with those keys. When the dialog ends without
        /// OK, a correction whose Id is still 0, such as one just added, is removed again.
        /// Corrections with a nonzero Id stay even on cancel.
        /// </summary>
        private void CreateKorrekturFromUE(UnbekannteDarlehenerfassung due)
        {
            if (this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
            {
                MdBestandErfassungskorrektur korrektur = null;

                foreach (MdBestandErfassungskorrektur k in this.annuitaetenCollection.Darlehen.Erfassungskorrekturen)
                {
                    if (k.ErfassungsnummerVp == due.Erfassungsnummer && k.ZeitraumsnummerVp == due.Zeitraumsnummer)
                    {
                        korrektur = k;
                        break;
                    }
                }

                if (korrektur == null)
                {
                    korrektur = this.annuitaetenCollection.Darlehen.Erfassungskorrekturen.AddNewErfassungskorrektur();
                    korrektur.ErfassungsnummerVp = due.Erfassungsnummer;
                    korrektur.ZeitraumsnummerVp = (short) due.Zeitraumsnummer;
                }

                using (MdBestandDarlehenKorrekturErfassungenForm korrekturForm = new MdBestandDarlehenKorrekturErfassungenForm(due, korrektur))
                {
                    if (korrekturForm.ShowDialog(this) != DialogResult.OK && korrektur.Id == 0)
                    {
                        this.annuitaetenCollection.Darlehen.Erfassungskorrekturen.Remove(korrektur);
                    }
                }
            }
            // Runs in every mode, so the host reloads even if nothing was changed here.
            // CheckUnbekannteErfassungen then reflects whatever collection the reload left in
            // place.
            this.OnReloadData(EventArgs.Empty);
            this.CheckUnbekannteErfassungen();
        }

        private void createSondertilgungToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnbekannteDarlehenerfassung due = this.unbekannteErfGrid.Rows[this.unbekannteErfGrid.Row].DataSource as UnbekannteDarlehenerfassung;

            if (due != null)
            {
                this.CreateSondertilgungFromUE(due);
            }
        }

        /// <summary>
        /// Adds a special repayment to the loan, dated on the posting's date without its time. Its
        /// amount is the posting amount unless a correction with the same posting and period number
        /// exists. Example: posting 500 with correction 450 gives 450. The posting is then removed
        /// from the unknown list and a reload is requested.
        /// </summary>
        private void CreateSondertilgungFromUE(UnbekannteDarlehenerfassung due)
        {
            if (this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
            {
                MdBestandSondertilgung st = this.annuitaetenCollection.Darlehen.Sondertilgung.AddSondertilgung();

                st.Stichtag = due.Datum.Date;

                decimal betrag = due.Erfassungsbetrag;

                foreach (MdBestandErfassungskorrektur k in this.annuitaetenCollection.Darlehen.Erfassungskorrekturen)
                {
                    if (k.ErfassungsnummerVp == due.Erfassungsnummer && k.ZeitraumsnummerVp == due.Zeitraumsnummer)
                    {
                        betrag = k.Korrekturbetrag;
                        break;
                    }
                }

                st.Betrag = betrag;

                this.annuitaetenCollection.UnbekannteErfassungen.Remove(due);
                this.OnReloadData(EventArgs.Empty);
            }
            this.CheckUnbekannteErfassungen();
        }

        /// <summary>
        /// Fills the unbound correction-amount column of the unknown-postings grid. It uses the
        /// matching correction's amount formatted with two decimals in the current culture, for
        /// example 1234.5 as 1,234.50 under an English culture. Cells stay empty when no correction
        /// matches or the mode is not annuity.
        /// </summary>
        private void unbekannteErfGrid_GetUnboundValue(object sender, UnboundValueEventArgs e)
        {
            if (e.Row > -1 && e.Col == this.colUnboundKorrekturbetrag)
            {
                UnbekannteDarlehenerfassung due = this.unbekannteErfGrid.Rows[e.Row].DataSource as UnbekannteDarlehenerfassung;

                if (due != null && this.ansicht == Ansicht.Annuitaet && this.annuitaetenCollection != null)
                {
                    foreach (MdBestandErfassungskorrektur k in this.annuitaetenCollection.Darlehen.Erfassungskorrekturen)
                    {
                        if (k.ErfassungsnummerVp == due.Erfassungsnummer && k.ZeitraumsnummerVp == due.Zeitraumsnummer)
                        {
                            e.Value = k.Korrekturbetrag.ToString("N2");
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Disposes the components container, which owns the tooltips, the context menu and the
        /// binding source created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the split container with the unknown-postings panel above the
        /// schedule grid, and both grids with their tree settings. It also wires all event
        /// handlers. Column layouts and styles are loaded from resource strings. The
        /// unknown-postings panel starts collapsed and its toolbar button hidden, until
        /// CheckUnbekannteErfassungen finds entries.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MdBestandDarlehenErfassungenControl));
            this.darlehenGrid = new ProfessionalFlexGrid();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.refreshToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.printToolStripDropDownButton = new System.Windows.Forms.ToolStripDropDownButton();
            this.printMonthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printYearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printDetailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ansichtToolStripLabel = new System.Windows.Forms.ToolStripLabel();
            this.monatToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.jahrToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.nzeToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.nichtZuordbareErfassungenToolStripButton = new System.Windows.Forms.ToolStripButton();
            this.kontoblattToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.korrekturToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.erfSplitContainer = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.unbekannteErfGrid = new ProfessionalFlexGrid();
            this.unbekannteErfassungenContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.createKorrekturToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createSondertilgungToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unbekannteErfassungenBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.darlehenGrid)).BeginInit();
            this.toolStrip.SuspendLayout();
            this.erfSplitContainer.Panel1.SuspendLayout();
            this.erfSplitContainer.Panel2.SuspendLayout();
            this.erfSplitContainer.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.unbekannteErfGrid)).BeginInit();
            this.unbekannteErfassungenContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.unbekannteErfassungenBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // darlehenGrid
            // 
            this.darlehenGrid.AllowDragging = AllowDraggingEnum.None;
            this.darlehenGrid.AllowEditing = false;
            this.darlehenGrid.AllowSorting = AllowSortingEnum.None;
            this.darlehenGrid.AutoGenerateColumns = false;
            this.darlehenGrid.ColumnInfo = resources.GetString("darlehenGrid.ColumnInfo");
            this.darlehenGrid.Dock = DockStyle.Fill;
            this.darlehenGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.darlehenGrid.ExtendLastCol = true;
            this.darlehenGrid.FocusRect = FocusRectEnum.None;
            this.darlehenGrid.HighLight = HighLightEnum.WithFocus;
            this.darlehenGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            this.darlehenGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.darlehenGrid.Location = new Point(0, 0);
            this.darlehenGrid.Name = "darlehenGrid";
            this.darlehenGrid.Rows.Count = 1;
            this.darlehenGrid.Rows.DefaultSize = 17;
            this.darlehenGrid.SelectionMode = SelectionModeEnum.Row;
            this.darlehenGrid.ShowButtons = ShowButtonsEnum.Always;
            this.darlehenGrid.ShowErrors = true;
            this.darlehenGrid.Size = new Size(961, 342);
            this.darlehenGrid.StyleInfo = resources.GetString("darlehenGrid.StyleInfo");
            this.darlehenGrid.TabIndex = 5;
            this.darlehenGrid.Tree.Column = 0;
            this.darlehenGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            this.darlehenGrid.MouseHoverCell += new EventHandler(this.darlehenGrid_MouseHoverCell);
            this.darlehenGrid.DoubleClick += new EventHandler(this.darlehenGrid_DoubleClick);
            this.darlehenGrid.MouseLeave += new EventHandler(this.darlehenGrid_MouseLeave);
            // 
            // toolStrip
            // 
            this.toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new ToolStripItem[] {
            this.refreshToolStripButton,
            this.printToolStripDropDownButton,
            this.toolStripSeparator1,
            this.ansichtToolStripLabel,
            this.monatToolStripButton,
            this.jahrToolStripButton,
            this.nzeToolStripSeparator,
            this.nichtZuordbareErfassungenToolStripButton});
            this.toolStrip.Location = new Point(0, 0);
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.Size = new Size(961, 25);
            this.toolStrip.TabIndex = 6;
            // 
            // refreshToolStripButton
            // 
            this.refreshToolStripButton.Image = Resources.Refresh;
            this.refreshToolStripButton.ImageTransparentColor = Color.Magenta;
            this.refreshToolStripButton.Name = "refreshToolStripButton";
            this.refreshToolStripButton.Size = new Size(95, 22);
            this.refreshToolStripButton.Text = "Aktualisieren";
            this.refreshToolStripButton.Click += new EventHandler(this.refreshToolStripButton_Click);
            // 
            // printToolStripDropDownButton
            // 
            this.printToolStripDropDownButton.DropDownItems.AddRange(new ToolStripItem[] {
            this.printMonthToolStripMenuItem,
            this.printYearToolStripMenuItem,
            this.printDetailToolStripMenuItem});
            this.printToolStripDropDownButton.Image = Resources.PrintHS;
            this.printToolStripDropDownButton.ImageTransparentColor = Color.Magenta;
            this.printToolStripDropDownButton.Name = "printToolStripDropDownButton";
            this.printToolStripDropDownButton.Size = new Size(80, 22);
            this.printToolStripDropDownButton.Text = "Drucken";
            // 
            // printMonthToolStripMenuItem
            // 
            this.printMonthToolStripMenuItem.Name = "printMonthToolStripMenuItem";
            this.printMonthToolStripMenuItem.Size = new Size(163, 22);
            this.printMonthToolStripMenuItem.Text = "Monatsübersicht";
            this.printMonthToolStripMenuItem.Click += new EventHandler(this.printMonthToolStripMenuItem_Click);
            // 
            // printYearToolStripMenuItem
            // 
            this.printYearToolStripMenuItem.Name = "printYearToolStripMenuItem";
            this.printYearToolStripMenuItem.Size = new Size(163, 22);
            this.printYearToolStripMenuItem.Text = "Jahresübersicht";
            this.printYearToolStripMenuItem.Click += new EventHandler(this.printYearToolStripMenuItem_Click);
            // 
            // printDetailToolStripMenuItem
            // 
            this.printDetailToolStripMenuItem.Name = "printDetailToolStripMenuItem";
            this.printDetailToolStripMenuItem.Size = new Size(163, 22);
            this.printDetailToolStripMenuItem.Text = "Detailsübersicht";
            this.printDetailToolStripMenuItem.Click += new EventHandler(this.printDetailToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new Size(6, 25);
            // 
            // ansichtToolStripLabel
            // 
            this.ansichtToolStripLabel.Margin = new Padding(5, 1, 0, 2);
            this.ansichtToolStripLabel.Name = "ansichtToolStripLabel";
            this.ansichtToolStripLabel.Size = new Size(60, 22);
            this.ansichtToolStripLabel.Text = "Übersicht:";
            // 
            // monatToolStripButton
            // 
            this.monatToolStripButton.Checked = true;
            this.monatToolStripButton.CheckOnClick = true;
            this.monatToolStripButton.CheckState = CheckState.Checked;
            this.monatToolStripButton.Image = Resources.ButtonM;
            this.monatToolStripButton.ImageTransparentColor = Color.Magenta;
            this.monatToolStripButton.Name = "monatToolStripButton";
            this.monatToolStripButton.Size = new Size(62, 22);
            this.monatToolStripButton.Text = "Monat";
            this.monatToolStripButton.Click += new System.EventHandler(this.monatToolStripButton_Click);
            // 
            // jahrToolStripButton
            // 
            this.jahrToolStripButton.CheckOnClick = true;
            this.jahrToolStripButton.Image = Resources.ButtonJ;
            this.jahrToolStripButton.ImageTransparentColor = Color.Magenta;
            this.jahrToolStripButton.Name = "jahrToolStripButton";
            this.jahrToolStripButton.Size = new Size(48, 22);
            this.jahrToolStripButton.Text = "Jahr";
            this.jahrToolStripButton.Click += new EventHandler(this.jahrToolStripButton_Click);
            // 
            // nzeToolStripSeparator
            // 
            this.nzeToolStripSeparator.Name = "nzeToolStripSeparator";
            this.nzeToolStripSeparator.Size = new Size(6, 25);
            // 
            // nichtZuordbareErfassungenToolStripButton
            // 
            this.nichtZuordbareErfassungenToolStripButton.CheckOnClick = true;
            this.nichtZuordbareErfassungenToolStripButton.Font = new Font("Segoe UI", 9F, FontStyle.Bold);
            this.nichtZuordbareErfassungenToolStripButton.Image = Resources.Warning;
            this.nichtZuordbareErfassungenToolStripButton.ImageTransparentColor = Color.Magenta;
            this.nichtZuordbareErfassungenToolStripButton.Name = "nichtZuordbareErfassungenToolStripButton";
            this.nichtZuordbareErfassungenToolStripButton.Size = new Size(184, 22);
            this.nichtZuordbareErfassungenToolStripButton.Text = "Unbekannte Erfassungen (0)";
            this.nichtZuordbareErfassungenToolStripButton.Visible = false;
            this.nichtZuordbareErfassungenToolStripButton.Click += new EventHandler(this.nichtZuordbareErfassungenToolStripButton_Click);
            // 
            // kontoblattToolTip
            // 
            this.kontoblattToolTip.IsBalloon = true;
            this.kontoblattToolTip.ToolTipIcon = ToolTipIcon.Info;
            this.kontoblattToolTip.ToolTipTitle = "Kontoblatt öffnen";
            // 
            // korrekturToolTip
            // 
            this.korrekturToolTip.IsBalloon = true;
            this.korrekturToolTip.ToolTipIcon = ToolTipIcon.Warning;
            this.korrekturToolTip.ToolTipTitle = "Korrektur";
            // 
            // erfSplitContainer
            // 
            this.erfSplitContainer.Dock = DockStyle.Fill;
            this.erfSplitContainer.Location = new Point(0, 25);
            this.erfSplitContainer.Name = "erfSplitContainer";
            this.erfSplitContainer.Orientation = Orientation.Horizontal;
            // 
            // erfSplitContainer.Panel1
            // 
            this.erfSplitContainer.Panel1.Controls.Add(this.panel1);
            this.erfSplitContainer.Panel1.Padding = new Padding(5);
            this.erfSplitContainer.Panel1Collapsed = true;
            // 
            // erfSplitContainer.Panel2
            // 
            this.erfSplitContainer.Panel2.Controls.Add(this.darlehenGrid);
            this.erfSplitContainer.Size = new Size(961, 342);
            this.erfSplitContainer.SplitterDistance = 113;
            this.erfSplitContainer.TabIndex = 7;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.unbekannteErfGrid);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(140, 103);
            this.panel1.TabIndex = 7;
            // 
            // unbekannteErfGrid
            // 
            this.unbekannteErfGrid.AllowDragging = AllowDraggingEnum.None;
            this.unbekannteErfGrid.AllowEditing = false;
            this.unbekannteErfGrid.AllowSorting = AllowSortingEnum.None;
            this.unbekannteErfGrid.AutoGenerateColumns = false;
            this.unbekannteErfGrid.ColumnInfo = resources.GetString("unbekannteErfGrid.ColumnInfo");
            this.unbekannteErfGrid.ContextMenuStrip = this.unbekannteErfassungenContextMenuStrip;
            this.unbekannteErfGrid.DataSource = this.unbekannteErfassungenBindingSource;
            this.unbekannteErfGrid.Dock = DockStyle.Fill;
            this.unbekannteErfGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.unbekannteErfGrid.ExtendLastCol = true;
            this.unbekannteErfGrid.FocusRect = FocusRectEnum.None;
            this.unbekannteErfGrid.KeyActionEnter = KeyActionEnum.MoveAcrossOut;
            this.unbekannteErfGrid.KeyActionTab = KeyActionEnum.MoveAcrossOut;
            this.unbekannteErfGrid.Location = new Point(0, 19);
            this.unbekannteErfGrid.Name = "unbekannteErfGrid";
            this.unbekannteErfGrid.Rows.Count = 1;
            this.unbekannteErfGrid.Rows.DefaultSize = 17;
            this.unbekannteErfGrid.SelectionMode = SelectionModeEnum.Row;
            this.unbekannteErfGrid.ShowButtons = ShowButtonsEnum.Always;
            this.unbekannteErfGrid.ShowErrors = true;
            this.unbekannteErfGrid.Size = new Size(140, 84);
            this.unbekannteErfGrid.StyleInfo = resources.GetString("unbekannteErfGrid.StyleInfo");
            this.unbekannteErfGrid.TabIndex = 6;
            this.unbekannteErfGrid.Tree.Column = 0;
            this.unbekannteErfGrid.Tree.Style = TreeStyleFlags.Lines | TreeStyleFlags.Symbols | TreeStyleFlags.ButtonBar | TreeStyleFlags.Leaf;
            this.unbekannteErfGrid.GetUnboundValue += new UnboundValueEventHandler(this.unbekannteErfGrid_GetUnboundValue);
            // 
            // unbekannteErfassungenContextMenuStrip
            // 
            this.unbekannteErfassungenContextMenuStrip.Items.AddRange(new ToolStripItem[] {
            this.createKorrekturToolStripMenuItem,
            this.createSondertilgungToolStripMenuItem});
            this.unbekannteErfassungenContextMenuStrip.Name = "unbekannteErfassungenContextMenuStrip";
            this.unbekannteErfassungenContextMenuStrip.Size = new Size(240, 48);
            // 
            // createKorrekturToolStripMenuItem
            // 
            this.createKorrekturToolStripMenuItem.Image = Resources.korrekturbetrag;
            this.createKorrekturToolStripMenuItem.Name = "createKorrekturToolStripMenuItem";
            this.createKorrekturToolStripMenuItem.Size = new Size(239, 22);
            this.createKorrekturToolStripMenuItem.Text = "Korrekturbetrag eingeben";
            this.createKorrekturToolStripMenuItem.Click += new EventHandler(this.createKorrekturToolStripMenuItem_Click);
            // 
            // createSondertilgungToolStripMenuItem
            // 
            this.createSondertilgungToolStripMenuItem.Image = Resources.sondertilgung;
            this.createSondertilgungToolStripMenuItem.Name = "createSondertilgungToolStripMenuItem";
            this.createSondertilgungToolStripMenuItem.Size = new Size(239, 22);
            this.createSondertilgungToolStripMenuItem.Text = "Als Sondertilgung übernehmen";
            this.createSondertilgungToolStripMenuItem.Click += new EventHandler(this.createSondertilgungToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.Dock = DockStyle.Top;
            this.label1.Location = new Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(140, 19);
            this.label1.TabIndex = 7;
            this.label1.Text = "Erfassungen welche nicht als Zins, Tilgung, Sondertilgung oder Rate erkannt wurden:";
            // 
            // MdBestandDarlehenErfassungenControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.erfSplitContainer);
            this.Controls.Add(this.toolStrip);
            this.Name = "MdBestandDarlehenErfassungenControl";
            this.Size = new Size(961, 367);
            ((System.ComponentModel.ISupportInitialize)(this.darlehenGrid)).EndInit();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.erfSplitContainer.Panel1.ResumeLayout(false);
            this.erfSplitContainer.Panel2.ResumeLayout(false);
            this.erfSplitContainer.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.unbekannteErfGrid)).EndInit();
            this.unbekannteErfassungenContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.unbekannteErfassungenBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Which schedule type is shown, choosing both the stored collection and the row layout.
        /// </summary>
        private enum Ansicht
        {
            Annuitaet,
            Tilgung,
        }

        /// <summary>
        /// Monat lists items flat; Jahr groups them under bold yearly summary rows as tree nodes.
        /// </summary>
        private enum Uebersicht
        {
            Monat,
            Jahr
        }
    }
}
