/*
 * Shows XBRL positions as a collapsible tree in a grid and lets the user pick one position, pick
 * none, or cancel. The constructor resolves the grid's designer-defined columns by name, sets
 * their captions and styles, and stores the inputs. OnShown then fills the grid with category
 * header rows and position rows, each position row carrying its XBRLName as UserData, collapses
 * every node and preselects the initial key. Each selection change runs ShowInfoSelected, which
 * fills the info panel and refreshes the optional modeless detail window, InfoSelectedForm, which
 * renders the position as a print preview. Accept, none and double-click first ask the optional
 * delegate, which can keep the form open; the caller reads the outcome through SelectedName.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Common;
using C1.Win.C1FlexGrid;
using C1.Win.C1Preview;
using Vallalia.ComponentModel;
using System.Linq;
using XbrlNameSelector = Vallalia.Stamm.XBRLNameSelector;

namespace Vallalia.Rechnungswesen.Xbrl
{
    internal partial class XbrlNameSelectorForm : PositionedForm
    {
        //==========================================================
        class InfoSelectedForm : Form
        {
            /// <summary>
            /// Preview control owned by the detail window; ShowXbrl builds a new document for it on
            /// each call.
            /// </summary>
            private readonly C1PrintPreviewControl previewControl;

            //--------------------------------------------
            internal InfoSelectedForm()
            {
                // The window opens centred over its owner, stays out of the taskbar, and cannot be
                // shrunk below its initial 800 by 800 size.
                this.StartPosition = FormStartPosition.CenterParent;
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.MinimumSize = this.Size = new System.Drawing.Size(800, 800);

                // The control fills the window; the save, open and navigation parts are hidden,
                // which leaves a view-and-print preview.
                this.previewControl = new C1PrintPreviewControl();
                this.previewControl.Dock = DockStyle.Fill;
                this.previewControl.ToolBars.File.Save.Visible = false;
                this.previewControl.ToolBars.File.Open.Visible = false;
                this.previewControl.NavigationPanelVisible = false;

                this.Controls.Add(this.previewControl);
            }
            //--------------------------------------------
            internal void ShowXbrl(XBRLName xn)
            {
                // The owner keeps its reference after the user closes this modeless window, and a
                // form closed after Show is disposed, so later refresh calls land here; this guard
                // turns them into no-ops, as it does for a null name.
                if (xn == null
                 || this.IsDisposed) { return; }

                // This is a static switch on the document class, so it affects every print
                // document created afterwards in the process, not just this one.
                C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;

                var previewDocument = new C1.C1Preview.C1PrintDocument();
                // Custom tag delimiters; the page number cell below is built from these same
                // properties, so the tag text follows whatever is set here.
                previewDocument.TagOpenParen  = "#:";
                previewDocument.TagCloseParen = ":#";
                previewDocument.Style.FontName = "Arial";
                previewDocument.Style.FontSize = 9;
                previewDocument.PageLayouts.Default.PageSettings.PaperKind    = System.Drawing.Printing.PaperKind.A4;
                previewDocument.PageLayouts.Default.PageSettings.Landscape    = false;
                previewDocument.PageLayouts.Default.PageSettings.TopMargin    = new C1.C1Preview.Unit(15, C1.C1Preview.UnitTypeEnum.Mm);
                previewDocument.PageLayouts.Default.PageSettings.BottomMargin = new C1.C1Preview.Unit(15, C1.C1Preview.UnitTypeEnum.Mm);
                previewDocument.PageLayouts.Default.PageSettings.LeftMargin   = new C1.C1Preview.Unit(25, C1.C1Preview.UnitTypeEnum.Mm);
                previewDocument.PageLayouts.Default.PageSettings.RightMargin  = new C1.C1Preview.Unit(25, C1.C1Preview.UnitTypeEnum.Mm);

                // Kopfzeilentabelle
                var tableHead = new C1.C1Preview.RenderTable();
                // Header layout, rows 0 to 4: centred bold title across both columns, a blank row,
                // version left and today's date right, page number right, and a blank row whose
                // bottom border draws the separator line.
                tableHead.SplitVertBehavior = C1.C1Preview.SplitBehaviorEnum.SplitIfNeeded;
                tableHead.Cols.Count = 2;
                tableHead.Cells[0, 0].Text = "XBRL Schlüssel '" + xn.Bezeichnung + "'";
                tableHead.Cells[0, 0].Style.FontBold = true;
                tableHead.Cells[0, 0].Style.FontSize = 10;
                tableHead.Cells[0, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                // The span equals the two columns, so the title is centred across the full page
                // width.
                tableHead.Cells[0, 0].SpanCols = tableHead.Cols.Count;
                tableHead.Cells[1, 0].Text = " ";
                // The version is taken from the name's owning list and shown through its enum
                // description.
                tableHead.Cells[2, 0].Text = "XBRL " + new DescriptiveEnumConverter(typeof(EBilanzVersionen)).ConvertToString(xn.NamesList.Version);
                tableHead.Cells[2, 0].Style.FontBold = true;
                tableHead.Cells[2, 1].Text = string.Format("Datum: {0:dd.MM.yyyy}", DateTime.Today);
                tableHead.Cells[2, 1].Style.FontBold = true;
                tableHead.Cells[2, 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
                // Produces the text "Seite: #:pageno:#", which the document replaces with the
                // current page number on each page.
                tableHead.Cells[3, 1].Text = "Seite: " + previewDocument.TagOpenParen + "pageno" + previewDocument.TagCloseParen;
                tableHead.Cells[3, 1].Style.FontBold = true;
                tableHead.Cells[3, 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
                tableHead.Cells[4, 0].Text = " ";
                tableHead.Cells[4, 0].SpanCols = tableHead.Cols.Count;
                tableHead.Cells[4, 0].Style.Borders.Bottom = new C1.C1Preview.LineDef(System.Drawing.Color.Black);
                // Row group 0 to 4 is marked as a page header, so the title block is repeated at
                // the top of every printed page.
                tableHead.RowGroups[0, 5].Header = C1.C1Preview.TableHeaderEnum.Page;

                // Inhaltstabelle
                var tableBody = new C1.C1Preview.RenderTable();
                // The counter starts at -1 so each ++xi moves to the next row. Each property takes
                // three rows: a blank spacer, a bold underlined label, and the value. For example,
                // the spacer lands in row 0, "Schlüssel:" in row 1 and NameOriginal in row 2.
                int xi = -1;
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Schlüssel:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.NameOriginal;
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Pfad:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.Path;
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Xml-Pfad:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.XmlPath;
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Ist Abtrakt:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.IsAbstract ? "Ja" : "Nein";
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Kategorie:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                // An Unknown category prints "-"; any other category prints its enum description.
                tableBody.Cells[++xi, 0].Text = xn.CategoryType == XBRLCategoryTypes.Unknown ? "-" : new DescriptiveEnumConverter(typeof(XBRLCategoryTypes)).ConvertToString(xn.CategoryType);
                // The extra line is only added when the name also belongs to other categories;
                // their descriptions are joined with ", ".
                if (xn.CategoriesToo.Count>0) { tableBody.Cells[++xi, 0].Text = "ebenfalls in: " + string.Join(", ", xn.CategoriesToo.Select(x => new DescriptiveEnumConverter(typeof(XBRLCategoryTypes)).ConvertToString(x)) ); }
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Sektion:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.SectionType == XBRLSections.None ? "-" : new DescriptiveEnumConverter(typeof(XBRLSections)).ConvertToString(xn.SectionType);
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Mussfeld:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.Required == XBRLRequirements.None ? "-" : new DescriptiveEnumConverter(typeof(XBRLRequirements)).ConvertToString(xn.Required);
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Auffangposition:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.FallbackPosition ? "Ja" : "Nein";
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "nicht erlaubt für:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.NotPermittedFor == XBRLNotPermittedForFlags.None ? "-" : new DescriptiveEnumConverter(typeof(XBRLNotPermittedForFlags)).ConvertToString(xn.NotPermittedFor);
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Vorzeichenbestimmung:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.BalanceType == XBRLBalanceTypes.Unknown ? "-" : new DescriptiveEnumConverter(typeof(XBRLBalanceTypes)).ConvertToString(xn.BalanceType);

                // The target text defaults to "Oberposition" when no target key is set. A set key
                // is looked up in the same names list: if found, the text shows that position's
                // Bezeichnung in quotes, otherwise "!Unbekannte Position!".
                string aggregationTarget = "Oberposition";
                if (!string.IsNullOrEmpty(xn.AggregationTarget))
                { aggregationTarget = xn.NamesList.TryGetXbrl(xn.AggregationTarget, out var xit) ? "Position '" + xit.Bezeichnung + "'" : "!Unbekannte Position!"; }
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Rechenregel:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                // None prints a "does not flow into a position" note, Plus and Minus are combined
                // with the target text, and any other rule shows only its enum description without
                // the target. The info panel uses the same mapping.
                tableBody.Cells[++xi, 0].Text = xn.AggregationRule == XBRLAggregationRules.None ? "-fließt nicht in eine Position ein-" :
                                                xn.AggregationRule == XBRLAggregationRules.Plus         ? "Addieren (+) für " + aggregationTarget :
                                                xn.AggregationRule == XBRLAggregationRules.Minus    ? "Subtrahieren (-) für " + aggregationTarget :
                                                new DescriptiveEnumConverter(typeof(XBRLAggregationRules)).ConvertToString(xn.AggregationRule);

                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "GuV-Format:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.TypeOperatingResult == XBRLTypeOperatingResults.Unknown ? "-" : new DescriptiveEnumConverter(typeof(XBRLTypeOperatingResults)).ConvertToString(xn.TypeOperatingResult);
                tableBody.Cells[++xi, 0].Text = " ";
                tableBody.Cells[++xi, 0].Text = "Rechtsformeinschränkung:";
                tableBody.Cells[xi, 0].Style.FontUnderline = true;
                tableBody.Cells[xi, 0].Style.FontBold = true;
                tableBody.Cells[++xi, 0].Text = xn.LegalForms == XBRLLegalForms.None ? "-" : new DescriptiveEnumConverter(typeof(XBRLLegalForms)).ConvertToString(xn.LegalForms);
                // This row is added only for names tied to a supplementary industry taxonomy, so
                // the row count varies per name.
                if (xn.Branchen != XBRLBranchen.Undefiniert)
                { tableBody.Cells[++xi, 0].Text = "Ergänzungstaxonomie: " + (xn.Branchen == XBRLBranchen.Undefiniert ? "-" : new DescriptiveEnumConverter(typeof(XBRLBranchen)).ConvertToString(xn.Branchen)); }
                // As above, this row appears only when financial institution kinds are set.
                if (xn.KindOfFinancialInstitutions != XBRLKindOfFinancialInstitutions.None)
                {
                    tableBody.Cells[++xi, 0].Text = "Finanzinistitutionen: " + (xn.KindOfFinancialInstitutions == XBRLKindOfFinancialInstitutions.None ? "-" : new DescriptiveEnumConverter(typeof(XBRLKindOfFinancialInstitutions)).ConvertToString(xn.KindOfFinancialInstitutions));
                }

                // After rows 0 to 4, Rows.Count is 5, so the body table is nested in a new row 5
                // spanning both columns. It therefore sits below the repeating page header and
                // flows over as many pages as needed.
                var cell = tableHead.Cells[tableHead.Rows.Count, 0];
                cell.SpanCols = tableHead.Cols.Count;
                cell.RenderObject = tableBody;

                // Only the head table is added to the document body; the body table is reached
                // through the nested cell.
                previewDocument.Body.Children.Add(tableHead);

                // Assigning a new document replaces the previous content in the same window; the
                // zoom is set after the document so it applies to the new view.
                previewControl.Document = previewDocument;
                previewControl.PreviewPane.ZoomFactor = 0.9;
            }
            //--------------------------------------------
        }
        //==========================================================
        private XBRLNames xbrlNames;
        /// <summary>
        /// Key of the position to preselect; it is looked up once in OnShown.
        /// </summary>
        private readonly string firstSelectedXbrl;
        /// <summary>
        /// Keys matched against both Name and Path of each position; a matching row gets the blue
        /// highlight style.
        /// </summary>
        private readonly List<string> firstHighlightedXbrls;
        /// <summary>
        /// Result read through SelectedName. Accept and double-click set it before asking the
        /// delegate, so it can hold a value even when the delegate kept the form open; "none" sets
        /// it to null.
        /// </summary>
        private XBRLName selectedName;
        /// <summary>
        /// Optional callback; any result other than OK keeps the form open after accept, none or
        /// double-click.
        /// </summary>
        private XbrlNameSelector.XbrlActionDelegate xbrlActionDelegate;

        /// <summary>
        /// Created on demand by the details button; after the user closes it, it stays referenced
        /// but disposed, which callers check with IsDisposed or the guard in ShowXbrl.
        /// </summary>
        private XbrlNameSelectorForm.InfoSelectedForm infoForm;
        private readonly CellStyle styleCategory;
        private readonly CellStyle styleHighlighted;

        /// <summary>
        /// Columns come from the ColumnInfo resource applied in InitializeComponent and are
        /// resolved by name in the constructor.
        /// </summary>
        private readonly Column colBezeichnung;
        private readonly Column colRequired;
        private readonly Column colRequiredAccount;
        private readonly Column colRequiredSum;
        private readonly Column colRequiredCalculated;
        private readonly Column colNotPermittedForSteuerlich;
        private readonly Column colNotPermittedForHandelsrechtlich;
        private readonly Column colNotPermittedForEinreichungFinanzverwaltung;
        private readonly Column colFallbackPosition;
        /// <summary>
        /// -1 means no filter; otherwise it holds the grid index of the flag column whose "X" rows
        /// stay visible.
        /// </summary>
        private int filterColumn = -1;

        //--------------------
        internal XbrlNameSelectorForm(XBRLNames xbrlNamesSelection, bool allowKeine, string selectedXbrl, IEnumerable<string> highlightedXbrls, XbrlNameSelector.XbrlActionDelegate xbrlActionDelegate)
        {
            // Must run first, because the column lookups below read the grid that the designer
            // code builds.
            this.InitializeComponent();

            if (xbrlNamesSelection == null)
            { throw new ArgumentNullException(nameof(xbrlNamesSelection)); }

            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            // Escape triggers the cancel button, which closes the form without setting a
            // DialogResult.
            this.CancelButton = this.abbrBn;

            // spalten und styles abfragen
            this.colBezeichnung = this.xbrlGrid.Cols["Bezeichnung"] ?? throw new InvalidOperationException("Spalte 'Bezeichnung' nicht vorhanden.");
            // Each lookup throws InvalidOperationException when the column name is missing from
            // the grid resource, so renaming a column in the designer breaks construction rather
            // than failing later.
            this.colRequired = this.xbrlGrid.Cols["Required"] ?? throw new InvalidOperationException("Spalte 'Required' nicht vorhanden.");
            this.colRequiredAccount = this.xbrlGrid.Cols["RequiredAccount"] ?? throw new InvalidOperationException("Spalte 'RequiredAccount' nicht vorhanden.");
            this.colRequiredSum = this.xbrlGrid.Cols["RequiredSum"] ?? throw new InvalidOperationException("Spalte 'RequiredSum' nicht vorhanden.");
            this.colRequiredCalculated = this.xbrlGrid.Cols["RequiredCalculated"] ?? throw new InvalidOperationException("Spalte 'RequiredCalculated' nicht vorhanden.");
            this.colNotPermittedForSteuerlich = this.xbrlGrid.Cols["NotPermittedForSteuerlich"] ?? throw new InvalidOperationException("Spalte 'NotPermittedForSteuerlich' nicht vorhanden.");
            this.colNotPermittedForHandelsrechtlich = this.xbrlGrid.Cols["NotPermittedForHandelsrechtlich"] ?? throw new InvalidOperationException("Spalte 'NotPermittedForHandelsrechtlich' nicht vorhanden.");
            this.colNotPermittedForEinreichungFinanzverwaltung = this.xbrlGrid.Cols["NotPermittedForEinreichungFinanzverwaltung"] ?? throw new InvalidOperationException("Spalte 'NotPermittedForEinreichungFinanzverwaltung' nicht vorhanden.");
            this.colFallbackPosition = this.xbrlGrid.Cols["FallbackPosition"] ?? throw new InvalidOperationException("Spalte 'FallbackPosition' nicht vorhanden.");

            // The eight flag column headers are turned to vertical text with short or two-line
            // captions; the header row and the two-line columns are autosized afterwards to fit
            // them.
            this.colRequired.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colRequired.Caption = "Mussfeld";
            this.colRequiredAccount.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colRequiredAccount.Caption = "Kontennachweis" + Environment.NewLine + "erwünscht";
            this.colRequiredSum.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colRequiredSum.Caption = "Summen-" + Environment.NewLine + "mussfeld";
            this.colRequiredCalculated.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colRequiredCalculated.Caption = "Rechnerisch notw.," + Environment.NewLine + "soweit vorhanden";
            this.colNotPermittedForSteuerlich.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colNotPermittedForSteuerlich.Caption = "steuerlich unzul.";
            this.colNotPermittedForHandelsrechtlich.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colNotPermittedForHandelsrechtlich.Caption = "handelsrechtl. unzul.";
            this.colNotPermittedForEinreichungFinanzverwaltung.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colNotPermittedForEinreichungFinanzverwaltung.Caption = "Finanzverw. unzul.";
            this.colFallbackPosition.StyleFixedNew.TextDirection = TextDirectionEnum.Up;
            this.colFallbackPosition.Caption = "Auffangposition";

            // Row 0 is sized to the tallest rotated caption, and the three two-line columns get
            // wide enough for both lines.
            this.xbrlGrid.AutoSizeRow(0);
            this.xbrlGrid.AutoSizeCol(this.colRequiredAccount.Index);
            this.xbrlGrid.AutoSizeCol(this.colRequiredSum.Index);
            this.xbrlGrid.AutoSizeCol(this.colRequiredCalculated.Index);

            // styles anlegen
            this.styleCategory = this.xbrlGrid.Styles.Add("StyleCategory", this.xbrlGrid.Styles.Normal);
            // Bold copy of the normal style, used for category header rows.
            this.styleCategory.Font = new System.Drawing.Font(this.styleCategory.Font, System.Drawing.FontStyle.Bold);
            // Copy of the normal style with a blue foreground, used for highlighted positions.
            this.styleHighlighted = this.xbrlGrid.Styles.Add("StyleHighlighted", this.xbrlGrid.Styles.Normal);
            this.styleHighlighted.ForeColor = System.Drawing.Color.Blue;

            this.xbrlNames = xbrlNamesSelection;
            this.firstSelectedXbrl = selectedXbrl;
            // A null highlight list becomes an empty list, so the Contains checks in OnShown need
            // no null handling.
            this.firstHighlightedXbrls = new List<string>(highlightedXbrls ?? new string[0]);
            this.xbrlActionDelegate = xbrlActionDelegate;
            // When "none" is not allowed, the button is hidden and the form can only return a
            // position or be cancelled.
            this.keineBn.Visible = allowKeine;

            var enumConverter = new DescriptiveEnumConverter(typeof(EBilanzVersionen));
            this.Text = "E-Bilanz Auswahl (" + enumConverter.ConvertToString(xbrlNamesSelection.Version) + ")";

            // The grid holds only its header row at this point, so no row carries an XBRLName and
            // the info panel starts hidden until OnShown fills and selects.
            this.ShowInfoSelected();
        }

        //----------- Properties ---------------------------------------------
        public XBRLName SelectedName { get { return this.selectedName; } }

        //----------- Events -------------------------------------------------
        protected override void OnShown(EventArgs e)
        {
            // The grid is filled here, after the form is shown, rather than in the constructor; a
            // failure is reported and the form closed.
            base.OnShown(e);
            try
            {
                // Drawing is suspended during the bulk row insert and turned back on before
                // selection and sizing.
                this.xbrlGrid.Redraw = false;
                var enumConverterCategory = new DescriptiveEnumConverter(typeof(XBRLCategoryTypes));

                // einfügen
                var curCategory = XBRLCategoryTypes.Unknown;
                // Rows are added in the list's order. A header row is inserted whenever the
                // category differs from the previous name, so a category that reappears after
                // another gets a second header. Names at the start with category Unknown get no
                // header, because the tracker starts at Unknown.
                foreach (var x in this.xbrlNames)
                {
                    if (curCategory != x.CategoryType)
                    {
                        // Kategoriezeile
                        var rc = this.xbrlGrid.Rows.Add();
                        // Category rows are nodes without UserData, so selecting one counts as no
                        // position selected in every handler.
                        rc.IsNode = true;
                        rc.Style = this.styleCategory;
                        rc[this.colBezeichnung.Index] = enumConverterCategory.ConvertToString(x.CategoryType);
                        curCategory = x.CategoryType;
                    }

                    // Positionszeile
                    var r = this.xbrlGrid.Rows.Add();
                    r.IsNode = true;
                    // Levels are shifted by one so that an Ebene 0 position sits under its
                    // category row.
                    r.Node.Level = x.Ebene + 1;
                    r.UserData = x;
                    // Highlighting applies when either the technical name or the path appears in
                    // the list passed to the constructor.
                    if (this.firstHighlightedXbrls.Contains(x.Name) || this.firstHighlightedXbrls.Contains(x.Path))
                    {
                        r.Style = this.styleHighlighted;
                    }
                    r[this.colBezeichnung.Index] = x.Bezeichnung;
                    // RequiredAccount marks both the Mussfeld column and its own column; each
                    // other column is set for one requirement value. For example, RequiredSum
                    // gives an "X" only in the sum column.
                    r[this.colRequired.Index] = (x.Required == XBRLRequirements.Required || x.Required == XBRLRequirements.RequiredAccount) ? "X" : String.Empty; 
                    r[this.colRequiredAccount.Index] = x.Required == XBRLRequirements.RequiredAccount ? "X" : String.Empty;
                    r[this.colRequiredSum.Index] = x.Required == XBRLRequirements.RequiredSum ? "X" : String.Empty;
                    r[this.colRequiredCalculated.Index] = x.Required == XBRLRequirements.RequiredCalculated ? "X" : String.Empty;
                    // NotPermittedFor is a flag set; each of these three columns tests one bit, so
                    // a position can show an "X" in several of them.
                    r[this.colNotPermittedForSteuerlich.Index] = ((x.NotPermittedFor & XBRLNotPermittedForFlags.Steuerlich) != 0) ? "X" : String.Empty;
                    r[this.colNotPermittedForHandelsrechtlich.Index] = ((x.NotPermittedFor & XBRLNotPermittedForFlags.Handelsrechtlich) != 0) ? "X" : String.Empty;
                    r[this.colNotPermittedForEinreichungFinanzverwaltung.Index] = ((x.NotPermittedFor & XBRLNotPermittedForFlags.EinreichungAnFinanzverwaltung) != 0) ? "X" : String.Empty;
                    r[this.colFallbackPosition.Index] = x.FallbackPosition ? "X" : String.Empty;
                }
                // Every node is collapsed after filling, so the tree opens showing only its top
                // level.
                for (int rswc = this.xbrlGrid.Rows.Count - 1; rswc >= 0; rswc--)
                {
                    if (this.xbrlGrid.Rows[rswc].IsNode)
                    { this.xbrlGrid.Rows[rswc].Node.Collapsed = true; }
                }
                this.xbrlGrid.Redraw = true;

                // Preselection finds the row whose UserData is the same object the list returns
                // for the key. A node row is expanded into view and then selected; a plain row is
                // selected through the grid.
                if (!string.IsNullOrEmpty(this.firstSelectedXbrl))
                {
                    if (this.xbrlNames.TryGetXbrl(this.firstSelectedXbrl, out var selecteditem))
                    {
                        foreach (Row r in this.xbrlGrid.Rows)
                        {
                            if (r.UserData == selecteditem)
                            {
                                if (r.IsNode == false) { this.xbrlGrid.Select(r.Index, this.xbrlGrid.Col, true); }
                                else { r.Node.EnsureVisible(); r.Node.Select(); }
                                break;
                            }
                        }
                    }
                }

                // Sizing and the info panel are refreshed once the rows and the selection exist.
                this.AdjustSize();
                this.ShowInfoSelected();
            }
            catch (Exception ex)
            { ExceptionHandler.Show(this, ex); this.Close(); }
        }
        //----------------
        protected override void OnClosed(EventArgs e)
        {
            // Closing this form also closes the modeless detail window it owns.
            base.OnClosed(e);
            this.infoForm?.Close();
        }
        //----------------
        private void AdjustSize()
        {
            // SizeChanged is wired up inside InitializeComponent, before the constructor resolves
            // the columns; this return covers calls in that window.
            if (this.colBezeichnung == null) { return; }
            // The Bezeichnung column takes whatever width the other columns leave, with a floor of
            // 200. For example, a 584 client width with 300 used elsewhere gives 284, while 450
            // used gives 134, so 200 is used and the grid scrolls horizontally.
            int restbreite = 0;
            foreach (Column c in this.xbrlGrid.Cols)
            {
                if (c.Index != this.colBezeichnung.Index)
                { restbreite += c.WidthDisplay; }
            }
            if ((xbrlGrid.ClientRectangle.Width - restbreite) >= 200)
            { this.colBezeichnung.WidthDisplay = this.xbrlGrid.ClientRectangle.Width - restbreite; }
            else
            { this.colBezeichnung.WidthDisplay = 200; }
        }
        //----------------
        private void AbbrBn_Click(object sender, EventArgs e)
        {
            // Under ShowDialog, closing without a set DialogResult yields Cancel; selectedName is
            // not cleared here.
            this.Close();
        }
        //----------------
        private void UeberBn_Click(object sender, EventArgs e)
        {
            // Header and category rows carry no XBRLName, so a selection on them ends in the
            // information message instead of a result.
            this.selectedName = (this.xbrlGrid.Row < 0) ? null : this.xbrlGrid.Rows[this.xbrlGrid.Row].UserData as XBRLName;
            if (this.selectedName == null)
            {
                MessageBox.Show(this, "Keine XBRL-Definition ausgewählt.", "Keine XBRL-Definition ausgewählt", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                // Without a delegate the result counts as OK. With one, only OK closes the form
                // with DialogResult.OK; any other result keeps the dialog open.
                XbrlNameSelector.XbrlActionResult res = XbrlNameSelector.XbrlActionResult.OK;
                if (this.xbrlActionDelegate != null)
                { res = this.xbrlActionDelegate(this.selectedName.Name, XbrlNameSelector.XbrlAction.ResumeClicked); }
                if (res == XbrlNameSelector.XbrlActionResult.OK)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }
        //----------------
        private void KeineBn_Click(object sender, EventArgs e)
        {
            // Choosing none also ends with DialogResult.OK, so callers tell it apart from a real
            // choice by SelectedName being null. The delegate receives a null name for this
            // action.
            this.selectedName = null;
            XbrlNameSelector.XbrlActionResult res = XbrlNameSelector.XbrlActionResult.OK;
            if (this.xbrlActionDelegate != null)
            { res = this.xbrlActionDelegate(null, XbrlNameSelector.XbrlAction.NoneClicked); }
            if (res == XbrlNameSelector.XbrlActionResult.OK)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        //----------------
        private void SearchTxt_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter starts a search from the row after the current one. Up to two passes run: the
            // first from there to the end, the second from row 0 after wrapping. For example, with
            // row 10 current in 50 rows, rows 11 to 49 and then 0 to 49 are checked, and nothing
            // changes if no row matches.
            if (e.KeyCode == Keys.Return && !string.IsNullOrEmpty(this.searchTxt.Text))
            {
                int rowIndex = this.xbrlGrid.Row + 1;
                for (int i = 0; i < 2; i++)
                {
                    while (rowIndex < this.xbrlGrid.Rows.Count)
                    {
                        var xbrlName = this.xbrlGrid.Rows[rowIndex].UserData as XBRLName;
                        // Rows without an XBRLName, such as category headers, are skipped.
                        if (xbrlName != null)
                        {
                            // A row matches when its Bezeichnung contains the text, or its
                            // NameOriginal equals the text exactly; both tests ignore case.
                            if (xbrlName.Bezeichnung.IndexOf(this.searchTxt.Text, StringComparison.OrdinalIgnoreCase) > -1 || String.Equals(xbrlName.NameOriginal, this.searchTxt.Text, StringComparison.OrdinalIgnoreCase))
                            {
                                // EnsureVisible expands collapsed ancestors, so the selected match
                                // is not inside a closed branch.
                                this.xbrlGrid.Rows[rowIndex].Node.EnsureVisible();
                                this.xbrlGrid.Rows[rowIndex].Node.Select();
                                return;
                            }
                        }
                        rowIndex++;
                    }
                    rowIndex = 0;
                }
            }
        }
        //----------------
        private void CheckRowFilter()
        {
            // The caller's redraw state is saved and restored, so the method works whether drawing
            // is already suspended or not.
            var redraw = this.xbrlGrid.Redraw;
            if (this.xbrlGrid.Redraw) { this.xbrlGrid.Redraw = false; }
            foreach (Row r in this.xbrlGrid.Rows)
            {
                // Only position rows are filtered; category header rows keep their height and stay
                // visible.
                if (r.UserData is XBRLName)
                {
                    // Height -1 restores the default row height, and height 0 hides a row.
                    if (this.filterColumn < 0)
                    { r.Height = -1; }
                    else
                    {
                        // A row passes when the filter column's cell text is "x" in any case;
                        // empty or null cells hide the row.
                        if (!string.Equals(string.Concat(r[this.filterColumn]), "x", StringComparison.OrdinalIgnoreCase))
                        { r.Height = 0; }
                        else
                        {
                            r.Height = -1;
                            // Parents come before their children in the grid, so a parent hidden
                            // earlier in this loop is shown again when a later matching child is
                            // reached. Only two ancestor levels are restored, and only if they
                            // were hidden.
                            if (r.IsNode && r.Node.Level > 0)
                            {
                                r.Node.EnsureVisible();
                                var parent1 = r.Node.GetNode(NodeTypeEnum.Parent);
                                if (parent1 != null && parent1.Row.Height == 0)
                                {
                                    parent1.Row.Height = -1;
                                    parent1.EnsureVisible();
                                    if (parent1.Level > 0)
                                    {
                                        var parent2 = parent1.GetNode(NodeTypeEnum.Parent);
                                        if (parent2 != null && parent2.Row.Height == 0)
                                        {
                                            parent2.Row.Height = -1;
                                            parent2.EnsureVisible();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After the filter is cleared, rows are re-measured so the heights set to -1 get their
            // proper sizes again.
            if (this.filterColumn < 0) { this.xbrlGrid.AutoSizeRows(); }
            if (this.xbrlGrid.Redraw != redraw) { this.xbrlGrid.Redraw = redraw; }
        }
        //--------------------
        private void ShowInfoSelected()
        {
            // Header or category rows, or no current row, give null; the panel is then hidden and
            // the detail window closed.
            var xn = (this.xbrlGrid.Row < 0) ? null : this.xbrlGrid.Rows[this.xbrlGrid.Row].UserData as XBRLName;
            if (xn == null)
            {
                this.infoPanel.Visible = false;
                this.infoForm?.Close();
            }
            else
            {
                // The target text is built the same way as in the detail report: "Oberposition" by
                // default, the target's Bezeichnung if found, otherwise the unknown marker.
                var aggregationTarget = "Oberposition";
                if (!string.IsNullOrEmpty(xn.AggregationTarget))
                { aggregationTarget = xn.NamesList.TryGetXbrl(xn.AggregationTarget, out var xit) ? "Position '" + xit.Bezeichnung + "'" : "!Unbekannte Position!"; }
                this.infoTitleLb.Text = xn.Bezeichnung;
                this.infoMussfeldLb.Text = xn.Required == XBRLRequirements.None ? "-Kein Mussfeld-" : new DescriptiveEnumConverter(typeof(XBRLRequirements)).ConvertToString(xn.Required);
                this.infoNotPermittedForLb.Text = xn.NotPermittedFor == XBRLNotPermittedForFlags.None ? "-Keine Einschränkung-" : new DescriptiveEnumConverter(typeof(XBRLNotPermittedForFlags)).ConvertToString(xn.NotPermittedFor);
                this.infoAggregationRulesLb.Text = xn.AggregationRule == XBRLAggregationRules.None ? "-fließt nicht in eine Position ein-" :
                                                   xn.AggregationRule == XBRLAggregationRules.Plus         ? "Addieren (+) für " + aggregationTarget :
                                                   xn.AggregationRule == XBRLAggregationRules.Minus    ? "Subtrahieren (-) für " + aggregationTarget :
                                                   new DescriptiveEnumConverter(typeof(XBRLAggregationRules)).ConvertToString(xn.AggregationRule);
                this.infoPanel.Visible = true;
                // The detail window is only refreshed if it exists; ShowXbrl ignores a window the
                // user has closed.
                this.infoForm?.ShowXbrl(xn);
            }
        }
        //-------------------
        private void ContextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            // The menu is cancelled by default and opens only when the mouse is over a fixed
            // header row of one of the eight flag columns.
            e.Cancel = true;
            var r = this.xbrlGrid.MouseRow;
            var c = this.xbrlGrid.MouseCol;
            if (r < 0 || c < 0 || r >= this.xbrlGrid.Rows.Fixed) { return; }
            if (c == this.colRequired.Index ||
                c == this.colRequiredAccount.Index ||
                c == this.colRequiredSum.Index ||
                c == this.colRequiredCalculated.Index ||
                c == this.colNotPermittedForSteuerlich.Index ||
                c == this.colNotPermittedForHandelsrechtlich.Index ||
                c == this.colNotPermittedForEinreichungFinanzverwaltung.Index ||
                c == this.colFallbackPosition.Index)
            {
                // The check mark shows whether this column is the active filter, and Tag carries
                // the column index to the click handler.
                this.filterStripMenu.Checked = this.filterColumn == c;
                this.filterStripMenu.Tag = c;
                e.Cancel = false;
            }
        }
        //----------------
        private void FilterStripMenu_Click(object sender, EventArgs e)
        {
            // The previous filter column's header font is reset first. CheckOnClick has already
            // toggled the item before Click fires, so a checked item sets the column from Tag,
            // while unchecking the active one clears the filter to -1.
            if (this.filterColumn > -1)
            { this.xbrlGrid.Cols[this.filterColumn].StyleFixedNew.Clear(StyleElementFlags.Font); }
            this.filterColumn = this.filterStripMenu.Checked ? (int)this.filterStripMenu.Tag : -1;
            // A bold header marks the active filter column.
            if (this.filterColumn > -1)
            { this.xbrlGrid.Cols[this.filterColumn].StyleFixedNew.Font = new System.Drawing.Font(this.xbrlGrid.Cols[this.filterColumn].StyleFixedNew.Font, System.Drawing.FontStyle.Bold); }
            // Row visibility is recalculated, then the name column width is fitted again.
            this.CheckRowFilter();
            this.AdjustSize();
        }
        //------------------
        private void InfoDetailBn_Click(object sender, EventArgs e)
        {
            // Does nothing without a selected position. The window is recreated when it was never
            // opened or has been closed, and is shown modeless with this form as owner.
            var xn = (this.xbrlGrid.Row < 0) ? null : this.xbrlGrid.Rows[this.xbrlGrid.Row].UserData as XBRLName;
            if (xn == null) { return; }
            if (this.infoForm == null || this.infoForm.IsDisposed)
            {
                this.infoForm = new InfoSelectedForm();
                this.infoForm.Show(this);
            }
            this.infoForm.ShowXbrl(xn);
            this.infoForm.BringToFront();
        }
        //-------------------
        private void XbrlGrid_DoubleClick(object sender, EventArgs e)
        {
            // Works like accept, but on rows without an XBRLName it returns silently instead of
            // showing a message, and it passes the double-click action to the delegate.
            this.selectedName = (this.xbrlGrid.Row < 0) ? null : this.xbrlGrid.Rows[this.xbrlGrid.Row].UserData as XBRLName;
            if (this.selectedName == null) { return; }

            XbrlNameSelector.XbrlActionResult res = XbrlNameSelector.XbrlActionResult.OK;
            if (this.xbrlActionDelegate != null)
            { res = this.xbrlActionDelegate(this.selectedName.Name, XbrlNameSelector.XbrlAction.DoubleClicked); }
            if (res == XbrlNameSelector.XbrlActionResult.OK)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }
        //--------------------
        private void XbrlGrid_SizeChanged(object sender, EventArgs e)
        {
            // Keeps the name column filling the grid's width as the form is resized.
            this.AdjustSize();
        }
        //----------------
        private void XbrlGrid_AfterSelChange(object sender, RangeEventArgs e)
        {
            // Every selection change, by mouse, keyboard, search or preselection, refreshes the
            // info panel and detail window.
            this.ShowInfoSelected();
        }
        //--------------------
        private void XbrlGrid_MouseHoverCell(object sender, EventArgs e)
        {
            // Each matching branch returns early, and the finally block then applies the text.
            // Outside the flag column headers the text stays empty, which clears the tooltip. The
            // tooltips give the full wording for the shortened vertical captions.
            string help = String.Empty;
            try
            {
                var r = this.xbrlGrid.MouseRow;
                var c = this.xbrlGrid.MouseCol;
                if (r >= 0 && r < this.xbrlGrid.Rows.Fixed)
                {
                    if (c == this.colRequired.Index)            { help = "Mussfeld"; return; }
                    if (c == this.colRequiredAccount.Index)     { help = "Kontennachweis erwünscht"; return; }
                    if (c == this.colRequiredSum.Index)         { help = "Summenmussfeld"; return; }
                    if (c == this.colRequiredCalculated.Index)  { help = "Rechnerisch notwendig, soweit vorhanden"; return; }
                    if (c == this.colNotPermittedForSteuerlich.Index)               { help = "steuerlich unzulässig"; return; }
                    if (c == this.colNotPermittedForHandelsrechtlich.Index)         { help = "handelsrechtlich unzulässig."; return; }
                    if (c == this.colNotPermittedForEinreichungFinanzverwaltung.Index)
                    { help = "Finanzverwaltung unzulässig"; return; }
                    if (c == this.colFallbackPosition.Index)    { help = "Auffangposition"; return; }
                }
            }
            finally
            {
                this.toolTip.SetToolTip(this.xbrlGrid, help);
            }
        }
        //-------------------
        protected override void Dispose(bool disposing)
        {
            // References to the names list and the delegate are dropped on dispose; the components
            // container disposes the tooltip and context menu created with it.
            if (disposing)
            {
                this.xbrlNames = null;
                this.xbrlActionDelegate = null;
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
