/*
 * Builds a table from row keys and per-column cell values according to a TabellenDefinition, lays
 * it out as a C1 RenderTable and returns it as RTF produced by a text control. GetTabelle creates
 * a C1PrintDocument and calls GetRenderTable, which runs these steps in order: set column
 * alignment, fill cells and group subtotal rows (CellValues), insert the title row, add the sum
 * row, set page breaks, draw borders, size cells, and finally delete group alternative columns.
 * Whether a row appears at all is decided by IsDisplayableRow from the display lists, the sign
 * filters of the table definition and, optionally, prior-year values. The row indexes titelZeile
 * and summenZeile and the list gruppierungen are rebuilt on each GetRenderTable call and read by
 * later steps, including DesignLastRowAsSum. rowsHasValues is computed once and then kept for the
 * life of the instance.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vallalia.Beratung.Tabellarisch;
using C1.C1Preview;
using Vallalia.Common;
using System.Drawing;
using System.ComponentModel;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Turns one table definition plus its data into a formatted table; one instance holds the data
    /// for one table and can build its RenderTable repeatedly.
    /// </summary>
    public class RtfTabellenCreator
    {
        /// <summary>
        /// Optional; used to pick the current text control and to parse '#' placeholders in column
        /// titles. Null when built through the overloads without it.
        /// </summary>
        private readonly Baustein baustein;
        private readonly TabellenDefinition tabellenDefinition;
        /// <summary>
        /// Row keys in output order. Keys of numeric overloads are stored as their decimal text, so
        /// all lookups below use strings.
        /// </summary>
        private readonly List<String> zeilen;
        /// <summary>
        /// Cell values per column definition, then per row key; a missing column or row key simply
        /// leaves the cell empty.
        /// </summary>
        private readonly Dictionary<SpaltenDefinition, Dictionary<String, Zellenwert>> spaltenBetraege;
        private readonly Font font;
        /// <summary>
        /// When true, IsDisplayableRow also looks at prior-year values, so rows whose current
        /// values are all filtered out can still appear.
        /// </summary>
        private readonly Boolean checkVorjahreswert;
        /// <summary>
        /// Horizontal screen resolution read once in the constructor; CheckTruncateWert uses it to
        /// turn column widths into pixels.
        /// </summary>
        private readonly float dpiX;
        /// <summary>
        /// Thin 0.75 pt line used for sum, group, title and row-bottom borders.
        /// </summary>
        private readonly Unit unitRahmen;
        /// <summary>
        /// Index of the inserted title row, or -1 when the definition has no title. Reset by Titel
        /// on each build.
        /// </summary>
        private int titelZeile = -1;
        /// <summary>
        /// Index of the sum row, or -1 when none was created; DesignLastRowAsSum falls back to the
        /// last real row when this is -1.
        /// </summary>
        private int summenZeile = -1;

        /// <summary>
        /// Lazy cache for RowsWithValues: null until first asked, then fixed for this instance even
        /// if the data changes.
        /// </summary>
        Boolean? rowsHasValues;
        /// <summary>
        /// When true (the default), IfDisplayable columns also show values that the sign filters
        /// reject; those cells then show zero.
        /// </summary>
        Boolean displayNullValues;
        /// <summary>
        /// Allows a sum row even when only one data row is displayable.
        /// </summary>
        Boolean creatSumWithOneRow;

        /// <summary>
        /// Used for the full-table borders drawn when MitRahmen is set.
        /// </summary>
        Color ColorBorder = Color.Black;
        Color ColorTitleBack = Color.LightGray;

        /// <summary>
        /// Row keys shown even when their values are filtered out; this list matches numeric keys,
        /// the Ext list below matches keys as text.
        /// </summary>
        readonly List<Int64> rowsDisplayAnyway;
        readonly List<Int64> rowsDisplayNoText;
        /// <summary>
        /// Text-key counterpart of rowsDisplayAnyway; IsDisplayAnyway checks this list first.
        /// </summary>
        readonly List<String> rowsDisplayAnywayExt;
        readonly List<String> rowsDisplayNoTextExt;
        /// <summary>
        /// Font to use for every filled cell of the row with that key; rows without an entry keep
        /// the document font.
        /// </summary>
        readonly Dictionary<String, Font> rowsDisplayFontExt;
        /// <summary>
        /// Row keys whose cells get a solid bottom line after they are filled.
        /// </summary>
        readonly List<String> rowsLineBottomExt;

        /// <summary>
        /// Group subtotal rows of the current build, in the order they were created. GetSumme skips
        /// these rows so subtotals are not counted twice.
        /// </summary>
        readonly List<ValueGroup> gruppierungen = new List<ValueGroup>();
        /// <summary>
        /// One group subtotal row: the group value text and the render row that holds it. A default
        /// instance has IsValid false, which CellValues uses to tell that no group row was created
        /// for a data row.
        /// </summary>
        struct ValueGroup
        {
            private readonly String groupText;
            private readonly C1.C1Preview.TableRow groupRow;
            private readonly Boolean isNumericGroupValue;
            private readonly Boolean isValid;

            /// <summary>
            /// Only this constructor sets isValid, so any ValueGroup built through it is valid
            /// regardless of its text.
            /// </summary>
            internal ValueGroup(String groupText, C1.C1Preview.TableRow groupRow)
            {
                this.groupText = groupText;
                this.groupRow = groupRow;
                Decimal value;
                // Records whether the group text parses as a Decimal, e.g. "12,50" or "100" give
                // true and "Nord" gives false, depending on the current culture.
                this.isNumericGroupValue = Decimal.TryParse(groupText, out value);
                this.isValid = true;
            }

            public String GroupText
            {
                get { return this.groupText; }
            }

            public C1.C1Preview.TableRow GroupRow
            {
                get { return this.groupRow; }
            }

            public Boolean IsNumericGroupValue
            {
                get { return this.isNumericGroupValue; }
            }

            public Boolean IsValid
            {
                get { return this.isValid; }
            }
        }

        /// <summary>
        /// Overload for numeric row keys without a Baustein; forwards with a null Baustein, so
        /// titles are not parsed and the default text control is used.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RtfTabellenCreator(Font font, TabellenDefinition tabellenDefinition, List<long> zeilen, Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, Boolean checkVorjahreswert)
            : this(null, font, tabellenDefinition, zeilen, spaltenBetraege, checkVorjahreswert)
        { }

        /// <summary>
        /// Numeric-key overload: copies rows and cell values into new string-keyed collections.
        /// Each long key becomes its ToString() text, e.g. 4711 becomes "4711", which is also the
        /// form that IsDisplayAnyway and IsDisplayNoText parse back into Int64.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public RtfTabellenCreator(Baustein baustein, Font font, TabellenDefinition tabellenDefinition, List<long> zeilen, Dictionary<SpaltenDefinition, Dictionary<long, Zellenwert>> spaltenBetraege, Boolean checkVorjahreswert)
            : this(baustein, font, tabellenDefinition, checkVorjahreswert)
        {
            this.zeilen = new List<string>();
            foreach (long z in zeilen)
                this.zeilen.Add(z.ToString());

            // The copy keeps each column's values in the same row key set; distinct longs always
            // give distinct strings, so Add cannot collide here.
            this.spaltenBetraege = new Dictionary<SpaltenDefinition, Dictionary<string, Zellenwert>>();
            foreach (SpaltenDefinition def in spaltenBetraege.Keys)
            {
                this.spaltenBetraege.Add(def, new Dictionary<string, Zellenwert>());
                foreach (long zeile in spaltenBetraege[def].Keys)
                {
                    this.spaltenBetraege[def].Add(zeile.ToString(), spaltenBetraege[def][zeile]);
                }
            }
        }
        /// <summary>
        /// String-key overload without a Baustein; forwards with null.
        /// </summary>
        public RtfTabellenCreator(Font font, TabellenDefinition tabellenDefinition, List<String> zeilen, Dictionary<SpaltenDefinition, Dictionary<String, Zellenwert>> spaltenBetraege, Boolean checkVorjahreswert)
            : this(null, font, tabellenDefinition, zeilen, spaltenBetraege, checkVorjahreswert)
        { }

        /// <summary>
        /// Stores the caller's list and dictionary themselves, not copies, so changes the caller
        /// makes later are seen by the next build.
        /// </summary>
        public RtfTabellenCreator(Baustein baustein, Font font, TabellenDefinition tabellenDefinition, List<String> zeilen, Dictionary<SpaltenDefinition, Dictionary<String, Zellenwert>> spaltenBetraege, Boolean checkVorjahreswert)
            : this(baustein, font, tabellenDefinition, checkVorjahreswert)
        {
            this.zeilen = zeilen;
            this.spaltenBetraege = spaltenBetraege;
        }

        /// <summary>
        /// Shared setup for all overloads: fixed settings, screen DPI and empty display lists. Rows
        /// and values are set by the calling constructor afterwards.
        /// </summary>
        private RtfTabellenCreator(Baustein baustein, Font font, TabellenDefinition tabellenDefinition, Boolean checkVorjahreswert)
        {
            this.baustein = baustein;
            this.font = font;
            this.tabellenDefinition = tabellenDefinition;
            this.checkVorjahreswert = checkVorjahreswert;
            // A Graphics for window handle zero measures the screen; it is disposed right after
            // reading DpiX.
            using (Graphics gfx = Graphics.FromHwnd((IntPtr)0))
            {
                this.dpiX = gfx.DpiX;
            }

            this.unitRahmen = new Unit(0.75, UnitTypeEnum.Point);

            this.rowsDisplayAnyway = new List<long>();
            this.rowsDisplayAnywayExt = new List<string>();

            this.rowsDisplayNoText = new List<long>();
            this.rowsDisplayNoTextExt = new List<string>();

            this.rowsDisplayFontExt = new Dictionary<string, System.Drawing.Font>();
            this.rowsLineBottomExt = new List<string>();

            // Null values are shown by default; callers switch this off through DisplayNullValues.
            this.displayNullValues = true;
        }

        /// <summary>
        /// Numeric row keys that must appear even when no value passes the filters. The list is
        /// live: add keys before building the table.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Int64> RowsDisplayAnyway
        {
            get { return this.rowsDisplayAnyway; }
        }

        /// <summary>
        /// Numeric row keys whose SingleValue columns stay empty; value columns are still filled.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public List<Int64> RowsDisplayNoText
        {
            get { return this.rowsDisplayNoText; }
        }

        /// <summary>
        /// Row keys as text that must appear even when no value passes the filters.
        /// </summary>
        public List<String> RowsDisplayAnywayExt
        {
            get { return this.rowsDisplayAnywayExt; }
        }

        /// <summary>
        /// Row keys as text whose SingleValue columns stay empty.
        /// </summary>
        public List<String> RowsDisplayNoTextExt
        {
            get { return this.rowsDisplayNoTextExt; }
        }

        /// <summary>
        /// Row keys as text that get a solid bottom line across all columns.
        /// </summary>
        public List<String> RowsLineBottomExt
        {
            get { return this.rowsLineBottomExt; }
        }

        /// <summary>
        /// The cell values of the table by column and row key (rows by their key as text), for callers that lay the
        /// table out themselves (025 ReportDataManager.IabListe).
        /// </summary>
        public Dictionary<SpaltenDefinition, Dictionary<String, Zellenwert>> TabellenWerte
        {
            get { return this.spaltenBetraege; }
        }

        /// <summary>
        /// Per-row fonts keyed by row text; CellValues applies them only to cells it actually
        /// fills.
        /// </summary>
        public Dictionary<String, Font> RowsDisplayFontExt
        {
            get { return this.rowsDisplayFontExt; }
        }

        /// <summary>
        /// When false, a sum row is added only if at least two rows are displayable.
        /// </summary>
        public Boolean CreateSumWithOneRow
        {
            get { return this.creatSumWithOneRow; }
            set { this.creatSumWithOneRow = value; }
        }

        /// <summary>
        /// See displayNullValues; changes take effect on the next build.
        /// </summary>
        public Boolean DisplayNullValues
        {
            get { return this.displayNullValues; }
            set { this.displayNullValues = value; }
        }

        /// <summary>
        /// Creates the print document that hosts the table. The two static settings apply to every
        /// C1PrintDocument created afterwards in the process, not only this one.
        /// </summary>
        internal C1PrintDocument CreateDocument()
        {
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            C1PrintDocument.MeasurementDevice = MeasurementDeviceEnum.AdvancedMetafile;
            C1PrintDocument doc = new C1PrintDocument();
            // Tag delimiters are set to "#:" and ":#", so only text between these pairs is treated
            // as a document tag.
            doc.TagOpenParen = "#:";
            doc.TagCloseParen = ":#";
            doc.AllowNonReflowableDocs = true;
            // The document font becomes the default style for the table cells.
            doc.Style.Font = this.font;
            return doc;
        }

        /// <summary>
        /// Uses the text control chosen from the Baustein and no sum styling of the last row.
        /// </summary>
        public String GetTabelle()
        {
            return this.GetTabelle(null);
        }

        public String GetTabelle(Boolean? useTx20)
        {
            return this.GetTabelle(useTx20, false);
        }

        /// <summary>
        /// Builds the table in a fresh document, optionally styles its last row as a sum row,
        /// converts it to RTF and clears the document before disposing it. Returns an empty string
        /// when the table has no content.
        /// </summary>
        public String GetTabelle(Boolean? useTx20, Boolean designLastRowAsSum)
        {
            using (C1PrintDocument doc = CreateDocument())
            {
                RenderTable renderTable = this.GetRenderTable(doc);

                // Runs after GetRenderTable, so it uses the summenZeile and titelZeile of this
                // build.
                if (designLastRowAsSum)
                    DesignLastRowAsSum(renderTable);

                String str = GetTabelle(baustein, doc, renderTable, useTx20);
                doc.Clear();
                return str;
            }
        }


        /// <summary>
        /// Converts a ready RenderTable to RTF. A table with no rows or columns, or with a single
        /// row whose first cell is empty, yields String.Empty without generating the document.
        /// </summary>
        static internal String GetTabelle(Baustein baustein, C1PrintDocument doc, RenderTable renderTable, Boolean? useTx20 = null)
        {
            String rtf = String.Empty;
            if (renderTable.Cols.Count > 0 && renderTable.Rows.Count > 0 && (!String.IsNullOrEmpty(renderTable.Cells[0, 0].Text) || renderTable.Rows.Count > 1))
            {
                // The table is wrapped in a RenderArea and added to the body so Generate lays it
                // out before conversion.
                RenderArea ra = new RenderArea();
                ra.Children.Add(renderTable);
                doc.Body.Children.Add(ra);
                doc.Generate();

                InternalTextControl tx = null;
                // An explicit flag picks the text control variant: true for Tx20, false for Tx15;
                // null falls through to the Baustein-based choice below.
                if (useTx20.HasValue)
                {
                    if (useTx20.Value)
                        tx = InternalTextControl.CreateTx20(false);
                    else
                        tx = tx = InternalTextControl.CreateTx15();
                }
                // Without a flag, the Baustein's current text control is passed on, or null when
                // there is no Baustein.
                if (tx == null)
                    tx = InternalTextControl.CreateTx(baustein == null ? null : baustein.GetCurrentTextControl(), false);

                using (tx)
                {
                    // The text control is disposed right after it has written the RTF into rtf.
                    tx.CreateRtfTableFromRenderTable(doc, renderTable, out rtf);
                }
            }
            return rtf;
        }

        internal RenderTable GetRenderTable(C1PrintDocument doc)
        {
            Boolean dummy;
            return this.GetRenderTable(doc, out dummy);
        }

        /// <summary>
        /// Builds the complete table; hasValues tells whether at least one row was displayable.
        /// When it is false, no title, sum, page breaks or borders are added, but cells are still
        /// sized.
        /// </summary>
        internal RenderTable GetRenderTable(C1PrintDocument doc, out Boolean hasValues)
        {
            RenderTable renderTable = new C1.C1Preview.RenderTable(doc);
            renderTable.Width = Unit.Auto;
            renderTable.Height = Unit.Auto;
            renderTable.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            renderTable.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            // Column alignment is set first so it applies to all cells created afterwards.
            ColumnStyles(renderTable);

            Boolean gruppieren;
            // Fills data rows and group subtotal rows; the title row is inserted later, shifting
            // all these rows down by one.
            CellValues(renderTable, out hasValues, out gruppieren);

            this.summenZeile = -1;
            if (hasValues)
            {
                // Counts displayable rows but stops at two, which is enough to decide whether a
                // sum row is wanted.
                int dataRows = 0;
                foreach (String row in this.zeilen)
                {
                    if (IsDisplayableRow(row))
                    {
                        dataRows++;
                        if (dataRows > 1)
                            break;
                    }
                }

                this.Titel(renderTable);
                if (dataRows > 1 || this.CreateSumWithOneRow)
                    this.Summe(renderTable, gruppieren);

                // PageBreakFirstPage rows go on the first page after the title, then
                // PageBreakFurtherPages rows on each later page. Example without title: first 20,
                // further 30, 100 rows gives breaks before rows 20, 50 and 80; with a title each
                // break moves down by one row.
                if (tabellenDefinition.PageBreakFirstPage > 0)
                {
                    // Counting starts below the title row and stops at the sum row, so no break is
                    // placed at or after the sum.
                    int nextPageRow = titelZeile > -1 ? titelZeile + 1 : 0;
                    int lastRow = summenZeile > -1 ? summenZeile : renderTable.Rows.Count;
                    List<int> pageRows = new List<int>();
                    pageRows.Add(tabellenDefinition.PageBreakFirstPage);
                    if (tabellenDefinition.PageBreakFurtherPages > 0)
                    {
                        // Adds one further-page entry for each page start that still lies before
                        // lastRow; the loop only counts, the actual row positions are summed up
                        // below.
                        for (int i = nextPageRow + tabellenDefinition.PageBreakFirstPage + tabellenDefinition.PageBreakFurtherPages; i < lastRow; i += tabellenDefinition.PageBreakFurtherPages)
                            pageRows.Add(tabellenDefinition.PageBreakFurtherPages);
                    }

                    foreach (var pageRow in pageRows)
                    {
                        // A zero or negative first-page count ends the loop, so no breaks are set.
                        if (pageRow <= 0)
                            break;

                        nextPageRow += pageRow;
                        if (nextPageRow >= lastRow)
                            break;

                        // Forces a page break before this row; the repeated title header is set up
                        // in Titel.
                        renderTable.Rows[nextPageRow].PageBreakBehavior = PageBreakBehaviorEnum.MustBreak;
                    }
                }

                // Without a sum row, a row in 1 pt Arial is appended at the end.
                // DesignLastRowAsSum then treats the row before it as the last real row and draws
                // bottom lines into this small row.
                if (this.summenZeile == -1)
                {
                    int idx = renderTable.Rows.Count;
                    renderTable.Rows[idx].Style.Font = new Font("Arial", 1f);
                    renderTable.Rows[idx].CellStyle.Font = new Font("Arial", 1f);
                    // With MitSumme set but no sum row built (too few rows or nothing summable),
                    // the last data row is styled as a sum instead, without a top line.
                    if ((this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitSumme) == TabellenAnzeigeArten.MitSumme)
                        this.DesignLastRowAsSum(renderTable, false);
                }

                // Without grouping every cell gets a border. With grouping only vertical lines for
                // the first, the last and each summable column are drawn, plus lines at the top
                // and bottom of the table.
                if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitRahmen) == TabellenAnzeigeArten.MitRahmen)
                {
                    if (!gruppieren)
                        renderTable.CellStyle.Borders.All = new LineDef(this.ColorBorder);
                    else
                    {
                        for (int col = 0; col < tabellenDefinition.Spalten.Count; col++)
                        {
                            List<Decimal?> sum = GetSumme(renderTable, tabellenDefinition.Spalten[col], 0, renderTable.Rows.Count - 1);
                            // A non-empty sum over the whole table marks a column that holds
                            // numbers, which gets its own left line.
                            if (col == 0 || col == tabellenDefinition.Spalten.Count - 1 || sum.Count > 0)
                            {
                                for (int row = 0; row < renderTable.Rows.Count; row++)
                                {
                                    renderTable.Cells[row, col].Style.Borders.Left = new LineDef(this.ColorBorder);
                                    if (col == tabellenDefinition.Spalten.Count - 1)
                                        renderTable.Cells[row, col].Style.Borders.Right = new LineDef(this.ColorBorder);
                                }
                            }
                            renderTable.Cells[0, col].Style.Borders.Top = new LineDef(this.ColorBorder);
                            renderTable.Cells[renderTable.Rows.Count - 1, col].Style.Borders.Bottom = new LineDef(this.ColorBorder);
                        }
                    }
                }
            }

            // Runs while the table still has one column per definition, since AutoSizeCells pairs
            // render column i with Spalten[i].
            this.AutoSizeCells(renderTable);

            // Columns that serve as alternative values for group columns are removed at the end,
            // after sizing. Going from the last index down keeps the remaining indexes valid after
            // each Delete.
            if (gruppieren)
            {
                for (int idx = tabellenDefinition.Spalten.Count - 1; idx >= 0; idx--)
                {
                    SpaltenDefinition spalte = tabellenDefinition.Spalten[idx];
                    foreach (var groupColumn in tabellenDefinition.GruppenSpalten)
                    {
                        if (groupColumn.AlternativSpalte.IsValid && groupColumn.AlternativSpalte.Equals(spalte.Typ))
                        {
                            renderTable.Cols.Delete(idx);
                            break;
                        }
                    }
                }
            }

            return renderTable;
        }

        /// <summary>
        /// Writes one render row per displayable data row and, with grouping, a subtotal row after
        /// the last displayable row of each group. zeile is the render row index, dataRow the index
        /// in zeilen.
        /// </summary>
        private void CellValues(RenderTable renderTable, out Boolean hasValues, out Boolean gruppieren)
        {
            hasValues = false;
            // Grouping needs the MitGruppierung flag and a valid first group column; otherwise the
            // table is built flat.
            gruppieren = (0 != (this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitGruppierung));
            if (gruppieren)
            {
                if (this.tabellenDefinition.GruppenSpalten.Count == 0 || !this.tabellenDefinition.GruppenSpalten[0].GroupSpalte.IsValid)
                    gruppieren = false;
            }

            // Group rows of an earlier build are dropped, since their render rows belong to
            // another table.
            this.gruppierungen.Clear();

            int zeile = -1;
            for (int dataRow = 0; dataRow < this.zeilen.Count; dataRow++)
            {
                String row = this.zeilen[dataRow];
                // Rows that are not displayable get no render row at all, so later rows move up.
                if (!IsDisplayableRow(row))
                    continue;

                Font fontRow;
                // fontRow stays null when the row has no font of its own.
                this.RowsDisplayFontExt.TryGetValue(row, out fontRow);
                
                zeile++;
                hasValues = true;

                for (int spalte = 0; spalte < tabellenDefinition.Spalten.Count; spalte++)
                {
                    SpaltenDefinition definition = tabellenDefinition.Spalten[spalte];

                    if (gruppieren)
                    {
                        // In a grouped table, a group column shows the value of its alternative
                        // column in data rows; without a usable alternative, the cell stays empty.
                        TabellenDefinition.GroupColumn group = this.tabellenDefinition.FindFirstGruppenSpalte(definition.Typ);
                        if (group != null)
                        {
                            if (!group.AlternativSpalte.IsValid)
                                continue;

                            int index = this.tabellenDefinition.FindFirstSpaltenIndex(group.AlternativSpalte);
                            if (index == -1)
                                continue;

                            definition = tabellenDefinition.Spalten[index];
                        }
                    }

                    // IfDisplayable columns show the numeric value. Example: value "-5" with only
                    // MitPositiven set is rejected, wert is then 0, and with DisplayNullValues on
                    // the cell shows 0 in the table format.
                    if ((definition.Typ.Darstellung & SpaltenDarstellung.IfDisplayable) != 0)
                    {
                        Decimal wert;
                        // The column's number is computed through the same sign filters that
                        // decide row visibility.
                        bool isDisplayable = this.IsDisplayable(row, (SpaltenDefinitionWert)definition, false, out wert);

                        if (this.displayNullValues || isDisplayable)
                        {
                            if ((definition.Typ.Darstellung & SpaltenDarstellung.Formatiert) != 0)
                                renderTable.Cells[zeile, spalte].Text = this.GetFormattedSaldo(wert);
                            else
                                renderTable.Cells[zeile, spalte].Text = wert.ToString();

                            if (fontRow != null)
                                renderTable.Cells[zeile, spalte].Style.Font = fontRow;
                        }
                    }
                    else if (definition.Typ.Darstellung == SpaltenDarstellung.SingleValue)
                    {
                        // SingleValue columns show the same fixed text in every row unless the row
                        // is listed as no-text.
                        if (!this.IsDisplayNoText(row))
                        {
                            renderTable.Cells[zeile, spalte].Text = ((SpaltenDefinitionText)definition).Text;
                            if (fontRow != null)
                                renderTable.Cells[zeile, spalte].Style.Font = fontRow;
                        }
                    }
                    else
                    {
                        // Other columns show the stored text, cut to the column width by
                        // CheckTruncateWert when truncation is enabled.
                        Dictionary<String, Zellenwert> col;
                        if (this.spaltenBetraege.TryGetValue(definition, out col))
                        {
                            Zellenwert cell;
                            if (col.TryGetValue(row, out cell))
                            {
                                renderTable.Cells[zeile, spalte].Text = this.CheckTruncateWert(definition, cell.Wert);
                                if (fontRow != null)
                                    renderTable.Cells[zeile, spalte].Style.Font = fontRow;
                            }
                        }
                    }
                }

                // The line is set on every column of the row, even on cells left empty.
                if (RowsLineBottomExt.Contains(row))
                {
                    for (int col = 0; col < tabellenDefinition.Spalten.Count; col++)
                        renderTable.Cells[zeile, col].Style.Borders.Bottom = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                }

                if (gruppieren)
                {
                    // Starts out invalid; it only becomes valid when a group row is created for
                    // this data row.
                    ValueGroup currGroup = new ValueGroup();
                    for (int idx = 0; idx < this.tabellenDefinition.GruppenSpalten.Count; idx++)
                    {
                        if (!this.tabellenDefinition.GruppenSpalten[idx].GroupSpalte.IsValid)
                            continue;

                        int col = this.tabellenDefinition.FindFirstSpaltenIndex(this.tabellenDefinition.GruppenSpalten[idx].GroupSpalte);
                        if (col == -1)
                            continue;

                        SpaltenDefinition spalte = this.tabellenDefinition.Spalten[col];

                        String groupText = this.GetGroupCellValue(row, spalte);

                        // Only the first group column decides where group rows go; further group
                        // columns only add their text to that row.
                        if (idx == 0)
                        {
                            Boolean hasSubGroupRow = false;
                            // Looks ahead through following rows with the same group text. If any
                            // of them is displayable, this row is not the last of its group and no
                            // group row is made yet. Rows of one group must therefore be
                            // consecutive.
                            for (int iGroupRow = dataRow + 1; iGroupRow < this.zeilen.Count; iGroupRow++)
                            {
                                String mergeRow = this.zeilen[iGroupRow];
                                String mergeText = this.GetGroupCellValue(mergeRow, spalte);
                                if (!String.Equals(groupText, mergeText))
                                    break;

                                if (this.IsDisplayableRow(mergeRow))
                                {
                                    hasSubGroupRow = true;
                                    break;
                                }
                            }
                            // Leaves the group column loop, so later group columns are skipped for
                            // this row as well.
                            if (hasSubGroupRow)
                                break;

                            // The group row goes right below the current data row.
                            zeile++;
                            currGroup = new ValueGroup(groupText, renderTable.Rows[zeile]);
                            this.gruppierungen.Add(currGroup);

                            // One more row index is skipped when another displayable row follows,
                            // leaving an empty row between this group and the next.
                            if (dataRow != this.zeilen.Count - 1)
                            {
                                // Immer Gruppenzeile wenn nachfolgend Datenzeilen vorhanden sind
                                for (int iGroupRow = dataRow + 1; iGroupRow < this.zeilen.Count; iGroupRow++)
                                {
                                    if (this.IsDisplayableRow(this.zeilen[iGroupRow]))
                                    {
                                        zeile++;
                                        break;
                                    }
                                }
                            }
                            
                            
                        }
                        // Writes this group column's value into the group row, cut like a normal
                        // cell.
                        renderTable.Cells[currGroup.GroupRow.Ordinal, col].Text = this.CheckTruncateWert(spalte, groupText);
                    }

                    if (currGroup.IsValid)
                    {
                        // Header
                        int groupRowOrdinal = currGroup.GroupRow.Ordinal;
                        // The group covers the rows after the previous group row, or from row 0
                        // for the first group. Example: previous group row at 4, new group row at
                        // 9 gives rows 5 to 8.
                        int fromRow = gruppierungen.Count - 1 > 0 ? gruppierungen[gruppierungen.Count - 2].GroupRow.Ordinal + 1 : 0;
                        int toRow = groupRowOrdinal - 1;

                        // Group rows use the same bold setting as the sum row.
                        if ((this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.SummenzeilenFettdruck) != 0)
                            renderTable.Rows[groupRowOrdinal].Style.FontBold = true;


                        for (int col = 0; col < tabellenDefinition.Spalten.Count; col++)
                        {
                            // Summen Header
                            if (tabellenDefinition.FindFirstGruppenSpalte(tabellenDefinition.Spalten[col].Typ) == null)
                            {
                                // Only non-group columns get subtotals; GetSumme returns nothing
                                // for columns that are not summable, so those cells stay empty and
                                // get no lines.
                                List<Decimal?> l = this.GetSumme(renderTable, tabellenDefinition.Spalten[col], fromRow, toRow);
                                if (l.Count > 0)
                                {
                                    renderTable.Cells[groupRowOrdinal, col].Text = GetFormattedSaldo(l);
                                    renderTable.Cells[groupRowOrdinal, col].Style.Borders.Top = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                                    renderTable.Cells[groupRowOrdinal, col].Style.Borders.Bottom = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                                }
                            }
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Cuts text that is wider than the column. Applies only with a set width, TruncateValue on
        /// and non-empty text. Example: width 2000 (20 mm) at 96 dpi is about 76 px; each line
        /// wider than 66 px (width minus 10 px) is cut.
        /// </summary>
        private String CheckTruncateWert(SpaltenDefinition spalte, String wert)
        {
            if (!spalte.Breite.Equals(decimal.Zero)
                && spalte.TruncateValue
                && !String.IsNullOrEmpty(wert))
            {
                // Breite is stored in hundredths of a millimetre and converted to pixels at the
                // screen DPI read in the constructor.
                int pixelBreite = (int)Math.Round(C1.C1Preview.Utils.ConvertUnits((double)spalte.Breite, UnitTypeEnum.HundredthMillimeter, UnitTypeEnum.Pixel, 0f, dpiX));
                int currPixelBreite = TextRenderer.MeasureText(wert, this.font).Width;
                // Narrow enough text is returned unchanged; only wider text is split into lines
                // and cut.
                if (currPixelBreite > pixelBreite)
                {
                    String[] lines = GetLines(wert);
                    String newWert = String.Empty;
                    foreach (String l in lines)
                    {
                        int p;
                        String newLine = l;
                        // Lines are cut back at the last space, comma, hyphen or period, dropping
                        // that character and everything after it, until the line fits. A line with
                        // no such character stays whole, even when too wide.
                        if (TextRenderer.MeasureText(newLine, this.font).Width + 10 > pixelBreite)
                        {
                            while ((p = newLine.LastIndexOfAny(new char[] { ' ', ',', '-', '.' })) > -1)
                            {
                                newLine = newLine.Substring(0, p);
                                if (TextRenderer.MeasureText(newLine, this.font).Width + 10 <= pixelBreite)
                                    break;
                            }
                        }
                        // Lines are joined again through Strings.AppendText with
                        // Environment.NewLine.
                        newWert = Strings.AppendText(newWert, Environment.NewLine) + newLine;
                    }
                    return newWert;
                }
            }
            return wert;
        }

        /// <summary>
        /// Splits text at \r, \n and \r\n, counting each as one break. Example: "a\r\nb\n" gives
        /// "a", "b" and "". Empty or null text gives an empty array.
        /// </summary>
        static String[] GetLines(string text)
        {
            if (String.IsNullOrEmpty(text))
                return new String[0];

            int idx = 0;
            int len = text.Length;
            List<String> lines = new List<string>();
            String line = String.Empty;
            do
            {
                char ch = text[idx];
                switch (ch)
                {
                    case '\r':
                    case '\n':
                        lines.Add(line);
                        line = "";
                        // A \r directly followed by \n is consumed as one break.
                        if (ch == '\r' && idx < (len - 1) && text[idx + 1] == '\n')
                            idx++;
                        break;

                    default:
                        line += ch;
                        break;
                }
                idx++;
            }
            while (idx < len);

            // The text after the last break is always added, so text ending in a break gives a
            // trailing empty line.
            lines.Add(line);

            return lines.ToArray();
        }

        /// <summary>
        /// Returns the text used to compare and show group values: the fixed text for SingleValue
        /// columns, otherwise the stored value. Missing or null values become an empty string, so
        /// rows without a value form one group.
        /// </summary>
        private String GetGroupCellValue(String zeile, SpaltenDefinition spalte)
        {
            if (spalte.Typ.Darstellung == SpaltenDarstellung.SingleValue)
                return ((SpaltenDefinitionText)spalte).Text;

            Dictionary<String, Zellenwert> col;
            if (this.spaltenBetraege.TryGetValue(spalte, out col))
            {
                Zellenwert cell;
                if (col.TryGetValue(zeile, out cell))
                    return cell.Wert ?? String.Empty;
            }
            return String.Empty;
        }

        /// <summary>
        /// Maps each column's SpaltenTextAlign to horizontal and vertical cell alignment.
        /// </summary>
        private void ColumnStyles(RenderTable renderTable)
        {
            for (int c = 0; c < tabellenDefinition.Spalten.Count; c++)
            {
                SpaltenDefinition definition = tabellenDefinition.Spalten[c];
                AlignHorzEnum align = AlignHorzEnum.Left;
                AlignVertEnum verzAlign = AlignVertEnum.Top;
                switch (definition.TextAlign)
                {
                    case SpaltenTextAlign.LinksOben:
                        align = AlignHorzEnum.Left;
                        verzAlign = AlignVertEnum.Top;
                        break;
                    case SpaltenTextAlign.LinksUnten:
                        align = AlignHorzEnum.Left;
                        verzAlign = AlignVertEnum.Bottom;
                        break;
                    case SpaltenTextAlign.LinksZentriert:
                        align = AlignHorzEnum.Left;
                        verzAlign = AlignVertEnum.Center;
                        break;
                    case SpaltenTextAlign.RechtsOben:
                        align = AlignHorzEnum.Right;
                        verzAlign = AlignVertEnum.Top;
                        break;
                    case SpaltenTextAlign.RechtsUnten:
                        align = AlignHorzEnum.Right;
                        verzAlign = AlignVertEnum.Bottom;
                        break;
                    case SpaltenTextAlign.RechtsZentriert:
                        align = AlignHorzEnum.Right;
                        verzAlign = AlignVertEnum.Center;
                        break;
                    // Standard and unknown values align right only when the column type asks for
                    // it, and always at the top.
                    case SpaltenTextAlign.Standard:
                    default:
                        if (definition.Typ.TextAlignRight)
                            align = AlignHorzEnum.Right;
                        else
                            align = AlignHorzEnum.Left;
                        verzAlign = AlignVertEnum.Top;
                        break;
                }
                renderTable.Cols[c].Style.TextAlignHorz = align;
                renderTable.Cols[c].Style.TextAlignVert = verzAlign;
            }
        }

        /// <summary>
        /// With MitTitel, inserts a title row at index 0 above all data and group rows and fills it
        /// with the column titles. The row is marked to repeat at the top of each page.
        /// </summary>
        private void Titel(RenderTable renderTable)
        {
            this.titelZeile = -1;
            if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitTitel) == TabellenAnzeigeArten.MitTitel)
            {
                this.titelZeile = 0;
                renderTable.Rows.Insert(titelZeile);

                // Finds the largest number of line breaks over all titles.
                int maxNewLine = 0;
                Dictionary<int, int> newLines = new Dictionary<int, int>();
                for (int c = 0; c < tabellenDefinition.Spalten.Count; c++)
                {
                    int countNewLines = CountTitleNewLines(tabellenDefinition.Spalten[c].Titel);
                    if (countNewLines > maxNewLine)
                        maxNewLine = countNewLines;
                    newLines.Add(c, countNewLines);
                }

                for (int c = 0; c < tabellenDefinition.Spalten.Count; c++)
                {
                    String titel = tabellenDefinition.Spalten[c].Titel ?? String.Empty;
                    if (!String.IsNullOrEmpty(titel))
                    {
                        if (this.baustein != null && titel.Contains("#"))
                            titel = this.baustein.ParseBausteine(titel, TextTyp.Normal);

                        // When any title has a line break, titles without one get one extra line.
                        // Only one line is added, even if another title has two or more breaks.
                        if (maxNewLine > 0 && newLines[c] == 0)
                            titel = titel + "\r\n ";
                    }

                    RenderText text = new C1.C1Preview.RenderText(titel);
                    text.Style.BackColor = Color.Empty;
                    // Titles are set as RenderText objects with no background of their own, so the
                    // cell's shading shows through.
                    renderTable.Cells[titelZeile, c].RenderObject = text;
                    renderTable.Cells[titelZeile, c].Style.Borders.Bottom = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);

                    if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitTitelSchattiert) == TabellenAnzeigeArten.MitTitelSchattiert)
                        renderTable.Cells[titelZeile, c].Style.BackColor = this.ColorTitleBack;
                }

                // Marks the title row as a page header so it repeats at the top of every page.
                renderTable.RowGroups[titelZeile, 1].PageHeader = true;
            }
        }

        /// <summary>
        /// Counts line breaks in a title, counting \r\n once. Example: "A\r\nB\nC" gives 2.
        /// </summary>
        private int CountTitleNewLines(String titel)
        {
            if (String.IsNullOrEmpty(titel))
                return 0;

            int counter = 0;
            int len = titel.Length;
            for (int idx = 0; idx < len; idx++)
            {
                if (titel[idx] == '\r' || titel[idx] == '\n')
                {
                    if (idx < len - 1 && titel[idx] == '\r' && titel[idx + 1] == '\n')
                    {
                        counter++;
                        idx++;
                    }
                    else
                        counter++;
                }
            }
            return counter;
        }

        /// <summary>
        /// Sums one column over rows beginningRow to endRow, skipping group rows. Returns an empty
        /// list when the column is not summable or holds no numbers; otherwise one entry per line
        /// position (one entry for normal columns).
        /// </summary>
        private List<Decimal?> GetSumme(RenderTable renderTable, SpaltenDefinition spalte, int beginRow, int endRow)
        {
            // endRow must be a valid row index and beginRow may not be greater than endRow;
            // otherwise an ArgumentException is thrown.
            if (endRow >= renderTable.Rows.Count)
                throw new ArgumentException("Endezeile muss kleiner wie Anzahl gesamt Zeilen sein.", "endRow");
            if (beginRow > endRow)
                throw new ArgumentException("Startzeile muss kleiner Endezeile sein.", "beginRow");

            List<Decimal?> decs = new List<Decimal?>();
            // Summable means SumMultiLines, or Default or Sum on a value column.
            if (spalte.Typ.Summe == SpaltenSummen.SumMultiLines
                || (
                    (spalte.Typ.Summe == SpaltenSummen.Default || spalte.Typ.Summe == SpaltenSummen.Sum)
                    && spalte is SpaltenDefinitionWert
                   ))
            {
                // Cells are read by the column's position in the definition, so this must be
                // called before alternative columns are deleted.
                int indexSpalte = this.tabellenDefinition.Spalten.IndexOf(spalte);
                for (int i = beginRow; i <= endRow; i++)
                {
                    // Gruppenzeile
                    Boolean ignoreRow = false;
                    // Group rows hold subtotals and would otherwise be added again.
                    foreach (var gruppe in this.gruppierungen)
                    {
                        if (gruppe.GroupRow.Ordinal == i)
                        {
                            ignoreRow = true;
                            break;
                        }
                    }
                    if (ignoreRow)
                        continue;

                    String value = renderTable.Cells[i, indexSpalte].Text;
                    if (String.IsNullOrEmpty(value))
                        continue;
                    
                    Decimal dec;
                    // SumMultiLines adds line by line. Example: cells "1\n2" and "3\n\n4" give [4,
                    // 2, 4]; the blank line leaves position 1 unchanged and position 2 starts from
                    // null.
                    if (spalte.Typ.Summe == SpaltenSummen.SumMultiLines)
                    {
                        int idx = 0;
                        String line;
                        using (System.IO.StringReader strReader = new System.IO.StringReader(value))
                        {
                            while ((line = strReader.ReadLine()) != null)
                            {
                                // Grows the list with null entries so every line position has a
                                // slot.
                                while (decs.Count < (idx + 1))
                                    decs.Add(null);

                                if (Decimal.TryParse(line, out dec))
                                    decs[idx] = decs[idx].GetValueOrDefault() + dec;
                                else
                                {
                                    // A non-blank line that is not a number clears all sums
                                    // gathered so far and stops reading this cell; later rows
                                    // start again from an empty list.
                                    if (!String.IsNullOrEmpty(line.Trim()))
                                    {
                                        decs.Clear();
                                        break;
                                    }
                                }
                                idx++;
                            }
                        }
                    }
                    else
                    {
                        // Cells that are not numbers are skipped; the first number creates the
                        // single entry.
                        if (Decimal.TryParse(value, out dec))
                        {
                            if (decs.Count == 0)
                                decs.Add(dec);
                            else
                                decs[0] += dec;
                        }
                    }
                }
            }
            return decs;
        }

        /// <summary>
        /// With MitSumme, adds a sum row below all rows; columns without a sum stay empty. Fixed
        /// text of text columns, such as a label, is copied into the sum row, which is then styled
        /// as a sum.
        /// </summary>
        private void Summe(RenderTable renderTable, Boolean gruppieren)
        {
            this.summenZeile = -1;
            if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitSumme) == TabellenAnzeigeArten.MitSumme)
            {
                for (int i = 0; i < tabellenDefinition.Spalten.Count; i++)
                {
                    List<Decimal?> decs = this.GetSumme(renderTable, tabellenDefinition.Spalten[i], 0, renderTable.Rows.Count - 1);
                    if (decs.Count > 0)
                    {
                        // The row index is chosen at the first summable column. With grouping it
                        // is one past the end, leaving an empty row after the last group.
                        if (this.summenZeile == -1)
                            this.summenZeile = renderTable.Rows.Count + (gruppieren ? 1 : 0);
                        renderTable.Cells[this.summenZeile, i].Text = this.GetFormattedSaldo(decs);
                    }
                }

            }
            if (this.summenZeile > -1)
            {
                for (int col = 0; col < this.tabellenDefinition.Spalten.Count; col++)
                {
                    // Only non-blank text is copied; a text made of spaces leaves the cell empty.
                    if (this.tabellenDefinition.Spalten[col].Typ == TabellenSpaltenTypen.SpalteText)
                    {
                        SpaltenDefinitionText txt = this.tabellenDefinition.Spalten[col] as SpaltenDefinitionText;
                        if (txt != null && !String.IsNullOrEmpty(txt.Text) && !String.IsNullOrEmpty(txt.Text.Trim()))
                            renderTable.Cells[this.summenZeile, col].Text = txt.Text;
                    }
                }

                // Adds bold and lines to the sum row, with a top line.
                DesignLastRowAsSum(renderTable);
            }
        }

        internal void DesignLastRowAsSum(RenderTable renderTable)
        {
            this.DesignLastRowAsSum(renderTable, true);
        }
        /// <summary>
        /// Styles the sum row, or the last real row when there is none, as a sum: bold if
        /// SummenzeilenFettdruck is set and lines on filled number, text and multi-line cells.
        /// topBorder controls the line above the row.
        /// </summary>
        internal void DesignLastRowAsSum(RenderTable renderTable, Boolean topBorder)
        {
            // Without a sum row the last real row is the second to last, since GetRenderTable
            // appends a small row after it. Fewer than two rows means there is nothing to style.
            int lastRow = this.summenZeile == -1 ? renderTable.Rows.Count - 2 : this.summenZeile;
            if (lastRow < 0)
                return;
            if ((this.tabellenDefinition.Anzeige & TabellenAnzeigeArten.SummenzeilenFettdruck) != 0)
                renderTable.Rows[lastRow].Style.FontBold = true;

            for (int spalte = 0; spalte < this.tabellenDefinition.Spalten.Count; spalte++)
            {
                Boolean borderAdded = false;
                // When the title sits right above the row, every column gets a top line, so the
                // whole row is closed off against the title.
                if (topBorder && titelZeile > -1 && titelZeile == lastRow - 1)
                {
                    renderTable.Cells[lastRow, spalte].Style.Borders.Top = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                    borderAdded = true;
                }

                // Only filled cells of number, text and multi-line columns get lines; empty cells
                // stay without lines.
                if (this.tabellenDefinition.Spalten[spalte] is SpaltenDefinitionWert
                    || this.tabellenDefinition.Spalten[spalte].Typ == TabellenSpaltenTypen.SpalteText
                    || this.tabellenDefinition.Spalten[spalte].Typ.Summe == SpaltenSummen.SumMultiLines)
                {
                    if (!String.IsNullOrEmpty(renderTable.Cells[lastRow, spalte].Text))
                    {
                        // Summenzeile analog Tx Ausprägung von Zahlenspalten
                        if (topBorder && !borderAdded)
                            renderTable.Cells[lastRow, spalte].Style.Borders.Top = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                        renderTable.Cells[lastRow, spalte].Style.Borders.Bottom = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                        // The row below also gets a bottom line, placing a second line under the
                        // sum.
                        renderTable.Cells[lastRow + 1, spalte].Style.Borders.Bottom = new LineDef(this.unitRahmen, Color.Black, System.Drawing.Drawing2D.DashStyle.Solid);
                    }
                }
            }
        }

        /// <summary>
        /// Sets column widths and row heights from the measured text. Columns with width zero get
        /// the widest cell plus 10 px; pixels become points by 0.75. Example: 100 px gives 110 *
        /// 0.75 = 82.5 pt. Other columns use Breite in hundredths of a millimetre.
        /// </summary>
        public void AutoSizeCells(RenderTable renderTable)
        {
            // A bold version of the font measures bold rows; it is disposed after sizing. With no
            // font set, both fonts are null.
            using (Font fontBold = font != null ? new Font(font, font.Style | FontStyle.Bold) : null)
            {
                for (int i = 0; i < renderTable.Cols.Count; i++)
                {
                    if (this.tabellenDefinition.Spalten[i].Breite == decimal.Zero)
                    {
                        int width = 0;
                        for (int j = 0; j < renderTable.Rows.Count; j++)
                        {
                            var f = renderTable.Rows[j].Style.FontBold ? fontBold : font;
                            Size size = TextRenderer.MeasureText(renderTable.Cells[j, i].Text, f);
                            if (size.Width > width)
                                width = size.Width;
                        }
                        renderTable.Cols[i].Width = new Unit((width + 10) * 0.75, UnitTypeEnum.Point);
                    }
                    else
                        renderTable.Cols[i].Width = new Unit((double)this.tabellenDefinition.Spalten[i].Breite, UnitTypeEnum.HundredthMillimeter);
                }

                // Each row is as tall as its tallest measured cell, converted to points the same
                // way.
                for (int row = 0; row < renderTable.Rows.Count; row++)
                {
                    var f = renderTable.Rows[row].Style.FontBold ? fontBold : font;
                    int height = 0;
                    for (int col = 0; col < renderTable.Cols.Count; col++)
                    {
                        Size size = TextRenderer.MeasureText(renderTable.Cells[row, col].Text, f);
                        if (size.Height > height)
                            height = size.Height;
                    }
                    renderTable.Rows[row].Height = new Unit(height * 0.75, UnitTypeEnum.Point);
                }
            }
        }

        /// <summary>
        /// Tells whether any row has a current value that passes the filters and is not zero. The
        /// result is cached in rowsHasValues and never recomputed.
        /// </summary>
        private Boolean RowsWithValues()
        {
            if (!this.rowsHasValues.HasValue)
            {
                foreach (String row in this.zeilen)
                {
                    foreach (SpaltenDefinition spalte in this.spaltenBetraege.Keys)
                    {
                        if (spalte is SpaltenDefinitionWert)
                        {
                            Decimal betrag;
                            if (IsDisplayable(row, spalte, false, out betrag) && betrag != 0)
                            {
                                this.rowsHasValues = true;
                                return this.rowsHasValues.Value;
                            }
                        }
                    }
                }
                this.rowsHasValues = false;
                return this.rowsHasValues.Value;
            }
            else
                return this.rowsHasValues.Value;
        }

        /// <summary>
        /// Decides whether a row key gets a render row. Listed rows are always shown. Without
        /// prior-year checking, a row is shown when any decimal value column passes the sign
        /// filters.
        /// </summary>
        private Boolean IsDisplayableRow(String k)
        {
            if (IsDisplayAnyway(k))
                return true;
            else if (!checkVorjahreswert)
            {
                foreach (SpaltenDefinition spalte in spaltenBetraege.Keys)
                {
                    if (spalte is SpaltenDefinitionWert)
                    {
                        if (spalte.ValueIsDecimal)
                        {
                            Decimal dec;
                            if (IsDisplayable(k, spalte, false, out dec))
                                return true;
                        }
                    }
                }
                return false;
            }
            else
            {
                // With prior-year checking, a row is shown when a current value passes the filters
                // and is not zero. If the whole table has no such value, a non-zero prior-year
                // value is enough. Example: all current values 0, prior year 500 gives a shown
                // row.
                Boolean ungleichNull = false;
                Boolean ungleichNullVJ = false;

                foreach (SpaltenDefinition spalte in spaltenBetraege.Keys)
                {
                    if (spalte is SpaltenDefinitionWert)
                    {
                        if (spalte.ValueIsDecimal)
                        {
                            Decimal dec;
                            if (IsDisplayable(k, spalte, false, out dec))
                                ungleichNull = ungleichNull || dec != decimal.Zero;
                            if (IsDisplayable(k, spalte, true, out dec))
                                ungleichNullVJ = true;
                        }
                    }
                }

                if (!RowsWithValues() & ungleichNullVJ)
                    return true;
                else if (ungleichNull)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Looks up one value and tests it. For current values the flags MitPositiven, MitNegativen
        /// and MitSaldo0 decide by sign; for prior-year values any non-zero number passes. betrag
        /// receives the parsed number, or 0 when the value is rejected or missing.
        /// </summary>
        private Boolean IsDisplayable(String k, SpaltenDefinition spalte, Boolean checkVorjahreswert, out Decimal betrag)
        {
            Dictionary<String, Zellenwert> dict;
            if (this.spaltenBetraege.TryGetValue(spalte, out dict))
            {
                Zellenwert value;
                if (dict.TryGetValue(k, out value))
                {
                    if (!checkVorjahreswert)
                    {
                        // Text that is not a number parses as 0, so it passes only with MitSaldo0.
                        decimal.TryParse(value.Wert, out betrag);
                        if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitPositiven) == TabellenAnzeigeArten.MitPositiven
                            && betrag > decimal.Zero)
                            return true;

                        if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitNegativen) == TabellenAnzeigeArten.MitNegativen
                            && betrag < decimal.Zero)
                            return true;

                        if ((tabellenDefinition.Anzeige & TabellenAnzeigeArten.MitSaldo0) == TabellenAnzeigeArten.MitSaldo0
                            && betrag == decimal.Zero)
                            return true;
                    }
                    else
                    {
                        // The prior-year value ignores the sign flags; only zero is rejected.
                        Decimal.TryParse(value.Vorjahreswert, out betrag);
                        return betrag != decimal .Zero;
                    }
                }

            }
            // Rejected or missing values report 0, which CellValues then shows when null values
            // are displayed.
            betrag = default(Decimal);
            return false;
        }

        /// <summary>
        /// Uses the table's format string when set, otherwise the default text of the number.
        /// </summary>
        private String GetFormattedSaldo(Decimal betrag)
        {
            if (!String.IsNullOrEmpty(tabellenDefinition.Formatierung))
                return betrag.ToString(tabellenDefinition.Formatierung);
            else
                return betrag.ToString();
        }

        /// <summary>
        /// Formats a list of sums one per line with Environment.NewLine. A null entry becomes a
        /// single space so the line positions stay aligned. Example: [null, 5] gives " " and "5" on
        /// two lines.
        /// </summary>
        private String GetFormattedSaldo(List<Decimal?> betraege)
        {
            String saldo = String.Empty;
            Boolean isAppend = false;
            foreach (Decimal? d in betraege)
            {
                if (isAppend)
                    saldo += Environment.NewLine;
                isAppend = true;

                if (d.HasValue)
                {
                    if (!String.IsNullOrEmpty(tabellenDefinition.Formatierung))
                        saldo += d.Value.ToString(tabellenDefinition.Formatierung);
                    else
                        saldo += d.Value.ToString();
                }
                else
                    saldo += " ";
            }
            return saldo;
        }


        /// <summary>
        /// True if the key is in the text list, or parses as Int64 and is in the numeric list.
        /// </summary>
        Boolean IsDisplayAnyway(string k)
        {
            if (rowsDisplayAnywayExt.Contains(k))
                return true;
            else
            {
                Int64 value;
                if (Int64.TryParse(k, out value))
                {
                    if (rowsDisplayAnyway.Contains(value))
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Same lookup as IsDisplayAnyway, for rows whose SingleValue cells stay empty.
        /// </summary>
        Boolean IsDisplayNoText(string k)
        {
            if (rowsDisplayNoTextExt.Contains(k))
                return true;
            else
            {
                Int64 value;
                if (Int64.TryParse(k, out value))
                {
                    if (rowsDisplayNoText.Contains(value))
                        return true;
                }
                return false;
            }
        }
    }
}
