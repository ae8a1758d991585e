/*
 * Turns a SpreadsheetGear worksheet into a C1 preview render object: a RenderArea whose page
 * layout copies the sheet's paper size, margins, header and footer, and which holds one
 * RenderTable that mirrors the sheet's cells. The constructor clamps the row and column limits to
 * the used range and the print area. RenderDruckliste then walks worksheet.Cells, calling
 * SetRowCols first to size each row and column once and to detect "#end#" markers, then SetCells
 * to copy colors, alignment, font, borders, merges and text. The checked lists and
 * endRow/endColumn are shared between the walk and SetRowCols and change while it runs.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using C1.C1Preview;
using SpreadsheetGear;
using SpreadsheetGear.Drawing;

namespace Vallalia.Kanzlei.Excel
{
    internal sealed class RenderObjectCreator : IDisposable
    {
        /// <summary>
        /// Cleared to null by Dispose(true), so the object cannot render after disposal.
        /// </summary>
        private IWorksheet worksheet;
        /// <summary>
        /// Upper bounds for worksheet row and column indexes; the constructor only ever lowers
        /// them. Comparisons elsewhere use &lt;=, so the index equal to the bound is still
        /// processed.
        /// </summary>
        private int maxRows = 200;
        private int maxColumns = 15;
        /// <summary>
        /// Stay -1 until SetRowCols finds a "#end#" marker; from then on the walk skips rows or
        /// columns at or beyond the marker index.
        /// </summary>
        private int endRow;
        private int endColumn;
        /// <summary>
        /// Worksheet column and row indexes that SetRowCols has already sized, so each row height
        /// and column width is set only once.
        /// </summary>
        readonly System.Collections.Generic.List<int> checkedCols;
        readonly System.Collections.Generic.List<int> checkedRows;
        /// <summary>
        /// The bounds become one past the last used or printed index. Example: a used range
        /// starting at row 0 with 50 rows gives maxRows 50; a print area of A1:H30 then lowers it
        /// to 30 and maxColumns to 8.
        /// </summary>
        internal RenderObjectCreator(IWorksheet worksheet)
        {
            this.worksheet = worksheet;
            this.checkedCols = new System.Collections.Generic.List<int>();
            this.checkedRows = new System.Collections.Generic.List<int>();
            this.endRow = -1;
            this.endColumn = -1;
            IRange usedRange = worksheet.UsedRange;
            if (this.maxRows > usedRange.Row + usedRange.RowCount)
            {
                this.maxRows = usedRange.Row + usedRange.RowCount;
            }
            if (this.maxColumns > usedRange.Column + usedRange.ColumnCount)
            {
                this.maxColumns = usedRange.Column + usedRange.ColumnCount;
            }
            if (!string.IsNullOrEmpty(worksheet.PageSetup.PrintArea))
            {
                IRange range = this.worksheet.Range[this.worksheet.PageSetup.PrintArea];
                if (this.maxRows > range.Row + range.RowCount)
                {
                    this.maxRows = range.Row + range.RowCount;
                }
                if (this.maxColumns > range.Column + range.ColumnCount)
                {
                    this.maxColumns = range.Column + range.ColumnCount;
                }
            }
        }

        /// <summary>
        /// Dispose(false) touches nothing, so finalization releases no state.
        /// </summary>
        ~RenderObjectCreator()
        {
            this.Dispose(false);
        }
        /// <summary>
        /// Creates the borderless, auto-sized table that receives the sheet's cells, with 1 pixel
        /// padding per cell and horizontal splitting allowed when it does not fit the page.
        /// </summary>
        private RenderTable CreateNewTable()
        {
            RenderTable renderTable = new RenderTable();
            renderTable.Width = Unit.Auto;
            renderTable.Height = Unit.Auto;
            renderTable.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            renderTable.Style.Borders.All = LineDef.Empty;
            renderTable.CellStyle.Borders.All = LineDef.Empty;
            Offsets padding = new Offsets(new Unit(1.0, UnitTypeEnum.Pixel));
            renderTable.CellStyle.Padding = padding;
            return renderTable;
        }

        /// <summary>
        /// Builds the whole printout. The page layout is attached as LayoutChangeBefore of the
        /// returned area, so it applies when that area starts; the table is filled cell by cell
        /// from the worksheet walk below.
        /// </summary>
        public RenderObject RenderDruckliste()
        {

            RenderArea renderArea = new RenderArea();
            LayoutChangeNewPage layoutChangeNewPage = new LayoutChangeNewPage();
            layoutChangeNewPage.PageLayout = new PageLayout();
            layoutChangeNewPage.PageLayout.PageSettings = new C1PageSettings();

            // The paper size name is parsed into a PaperKind by name, ignoring case. Landscape
            // appends "Rotated", so A4 becomes A4Rotated. Any name with no matching PaperKind
            // throws and falls back to A4.
            try
            {
                if (worksheet.PageSetup.Orientation == SpreadsheetGear.PageOrientation.Portrait)
                    layoutChangeNewPage.PageLayout.PageSettings.PaperKind = (System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), worksheet.PageSetup.PaperSize.ToString(), true);
                else
                {
                    layoutChangeNewPage.PageLayout.PageSettings.PaperKind = (System.Drawing.Printing.PaperKind)Enum.Parse(typeof(System.Drawing.Printing.PaperKind), worksheet.PageSetup.PaperSize.ToString() + "Rotated", true);
                }
            }
            catch
            {
                layoutChangeNewPage.PageLayout.PageSettings.PaperKind = System.Drawing.Printing.PaperKind.A4;
            }
            using (Graphics.FromHwnd(IntPtr.Zero)) // Dummy, um Margins von SpreadsheetGear besser zu treffen
            {
                // Margins are copied as points; they are overwritten with 0 below when a header or
                // footer table takes over that space.
                layoutChangeNewPage.PageLayout.PageSettings.LeftMargin = new Unit(worksheet.PageSetup.LeftMargin, UnitTypeEnum.Point);
                layoutChangeNewPage.PageLayout.PageSettings.RightMargin = new Unit(worksheet.PageSetup.RightMargin, UnitTypeEnum.Point);
                layoutChangeNewPage.PageLayout.PageSettings.TopMargin = new Unit(worksheet.PageSetup.TopMargin, UnitTypeEnum.Point);
                layoutChangeNewPage.PageLayout.PageSettings.BottomMargin = new Unit(worksheet.PageSetup.BottomMargin, UnitTypeEnum.Point);
            }
            // Only built when at least one of the three header texts is set.
            if (!string.IsNullOrEmpty(worksheet.PageSetup.LeftHeader) || !string.IsNullOrEmpty(worksheet.PageSetup.CenterHeader) || !string.IsNullOrEmpty(worksheet.PageSetup.RightHeader))
            {
                // Benutztdefinierten Header anlegen
                RenderTable tableHeader = new RenderTable(2, 3);
                tableHeader.Cells[1, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
                tableHeader.Cells[1, 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                tableHeader.Cells[1, 2].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
                tableHeader.Cells[1, 0].Text = worksheet.PageSetup.LeftHeader;
                tableHeader.Cells[1, 1].Text = worksheet.PageSetup.CenterHeader;
                tableHeader.Cells[1, 2].Text = worksheet.PageSetup.RightHeader;
                // Row 0 reserves the header margin above the text; row 1 holds the three texts.
                // Example: TopMargin 72 and HeaderMargin 36 give two 36pt rows, together the
                // original 72pt. If TopMargin is not larger, row 1 keeps its automatic height.
                tableHeader.Rows[0].Height = new Unit(worksheet.PageSetup.HeaderMargin, UnitTypeEnum.Point);
                tableHeader.Rows[1].Style.TextAlignVert = AlignVertEnum.Top;
                if (worksheet.PageSetup.TopMargin > worksheet.PageSetup.HeaderMargin)
                {
                    tableHeader.Rows[1].Height = new Unit(worksheet.PageSetup.TopMargin - worksheet.PageSetup.HeaderMargin, UnitTypeEnum.Point); // Die Topmargin im Dokumente komisch, deshalb die entsprechende Differenz
                }

                layoutChangeNewPage.PageLayout.PageHeader = tableHeader;
                // The header table now fills the top margin, so the page margin itself is zeroed.
                layoutChangeNewPage.PageLayout.PageSettings.TopMargin = new Unit(0);
            }
            // Mirror of the header: row 0 holds the texts aligned to its bottom, with height
            // BottomMargin − FooterMargin; row 1 reserves the footer margin below them.
            if (!string.IsNullOrEmpty(worksheet.PageSetup.LeftFooter) || !string.IsNullOrEmpty(worksheet.PageSetup.CenterFooter) || !string.IsNullOrEmpty(worksheet.PageSetup.RightFooter))
            {
                // Benutztdefinierten Footer anlegen
                RenderTable tableFooter = new RenderTable(2, 3);
                tableFooter.Cells[0, 0].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Left;
                tableFooter.Cells[0, 1].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Center;
                tableFooter.Cells[0, 2].Style.TextAlignHorz = C1.C1Preview.AlignHorzEnum.Right;
                tableFooter.Cells[0, 0].Text = worksheet.PageSetup.LeftFooter;
                tableFooter.Cells[0, 1].Text = worksheet.PageSetup.CenterFooter;
                tableFooter.Cells[0, 2].Text = worksheet.PageSetup.RightFooter;
                if (worksheet.PageSetup.BottomMargin > worksheet.PageSetup.FooterMargin)
                {
                    tableFooter.Rows[0].Height = new Unit(worksheet.PageSetup.BottomMargin - worksheet.PageSetup.FooterMargin, UnitTypeEnum.Point);
                }
                tableFooter.Rows[0].Style.TextAlignVert = AlignVertEnum.Bottom;
                tableFooter.Rows[1].Height = new Unit(worksheet.PageSetup.FooterMargin, UnitTypeEnum.Point);
                layoutChangeNewPage.PageLayout.PageFooter = tableFooter;
                layoutChangeNewPage.PageLayout.PageSettings.BottomMargin = new Unit(0);
            }


            renderArea.LayoutChangeBefore = layoutChangeNewPage;

            RenderTable renderTable = this.CreateNewTable();
            // Maps worksheet row indexes to table row indexes in first-seen order. Rows skipped by
            // the end checks never get an entry, so the table has no gap for them. Columns are not
            // mapped and use the worksheet column index directly.
            Dictionary<int, int> rowMapping = new Dictionary<int, int>();
            foreach (IRange ir in worksheet.Cells)
            {
                // Stops the walk once a cell lies beyond both limits, or once both end markers
                // have been found.
                if (ir.Row > maxRows && ir.Column > maxColumns)
                    break;
                if (endRow > -1 && endColumn > -1)
                    break;
                // After a marker is found, cells at or past it are skipped but the walk goes on
                // for the remaining rows or columns.
                if (endRow > -1 && ir.Row >= endRow)
                    continue;
                if (endColumn > -1 && ir.Column >= endColumn)
                    continue;
                if (!rowMapping.ContainsKey(ir.Row))
                {
                    rowMapping.Add(ir.Row, rowMapping.Count);
                }
                // SetRowCols runs before the range check because it applies its own <= limits. The
                // cell that holds an "#end#" marker still reaches SetCells, since the end checks
                // above ran before the marker was found.
                SetRowCols(renderTable, rowMapping[ir.Row], ir);
                if (ir.Row > maxRows || ir.Column > maxColumns)
                    continue;
                SetCells(renderTable, rowMapping[ir.Row], ir);
            }
            renderArea.Children.Add(renderTable);
            return renderArea;
        }

        /// <summary>
        /// Copies one worksheet cell's formatting and text into the table cell at the mapped row
        /// and the same column index. Undefined fill and font colors fall back to white and black.
        /// </summary>
        private void SetCells(RenderTable table, int tableRow, IRange ir)
        {
            TableCell tableCell = table.Cells[tableRow, ir.Column];
            if (ir.Interior.ColorDefined)
            {
                tableCell.Style.BackColor = SpreadsheetGear.Drawing.Color.GetDrawingColor(ir.Interior.Color);
            }
            else
            {
                tableCell.Style.BackColor = System.Drawing.Color.White;
            }
            if (ir.Font.ColorDefined)
            {
                tableCell.Style.TextColor = SpreadsheetGear.Drawing.Color.GetDrawingColor(ir.Font.Color);
            }
            else
            {
                tableCell.Style.TextColor = System.Drawing.Color.Black;
            }
            AlignHorzEnum alignHorz;
            AlignVertEnum alignVert;
            this.GetAlignment(ir, out alignHorz, out alignVert);
            // Alignment is set on both CellStyle and Style, so the cell and its content agree.
            tableCell.CellStyle.TextAlignHorz = alignHorz;
            tableCell.Style.TextAlignHorz = alignHorz;
            tableCell.CellStyle.TextAlignVert = alignVert;
            tableCell.Style.TextAlignVert = alignVert;
            tableCell.Style.Font = this.GetFont(ir.Font);
            // GetBorder leaves out double edges; they are drawn below as pairs of lines inside a
            // RenderArea that becomes the cell's render object.
            tableCell.CellStyle.Borders = this.GetBorder(ir);
            // Area für doppelte Linie
            RenderArea renderArea = new RenderArea();
            // A double top edge becomes two full-width lines at 0.1mm and 0.6mm from the top,
            // 0.5mm apart.
            if (ir.Borders[BordersIndex.EdgeTop].LineStyle == LineStyle.Double)
            {
                RenderLine renderLineTop = new RenderLine();
                renderLineTop.X = 0;
                renderLineTop.Y = 0;
                renderLineTop.Line.X1 = 0;
                renderLineTop.Line.Y1 = (Unit)"0.1mm";
                renderLineTop.Line.X2 = (Unit)"parent.width";
                renderLineTop.Line.Y2 = (Unit)"0.1mm";
                renderLineTop.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLineTop);
                RenderLine renderLine = new RenderLine();
                renderLine.X = 0;
                renderLine.Y = 0;
                renderLine.Line.X1 = 0;
                renderLine.Line.Y1 = (Unit)"0.6mm";
                renderLine.Line.X2 = (Unit)"parent.width";
                renderLine.Line.Y2 = (Unit)"0.6mm";
                renderLine.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLine);
            }

            // The bottom pair is drawn only when the cell below reports no top edge; otherwise
            // that edge is left to the cell below, so a shared edge is not drawn twice. The lines
            // lie at the bottom and 0.5mm above it.
            if (ir.Borders[BordersIndex.EdgeBottom].LineStyle == LineStyle.Double && worksheet.Cells[ir.Row + 1, ir.Column].Borders[BordersIndex.EdgeTop].LineStyle == LineStyle.None)
            {
                RenderLine renderLineBottom = new RenderLine();
                renderLineBottom.X = 0;
                renderLineBottom.Y = 0;
                renderLineBottom.Line.X1 = 0;
                renderLineBottom.Line.Y1 = (Unit)"parent.height";
                renderLineBottom.Line.X2 = (Unit)"parent.width";
                renderLineBottom.Line.Y2 = (Unit)"parent.height";
                renderLineBottom.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLineBottom);
                RenderLine renderLine = new RenderLine();
                renderLine.X = 0;
                renderLine.Y = 0;
                renderLine.Line.X1 = (Unit)"0";
                renderLine.Line.Y1 = (Unit)"parent.height - 0.5mm";
                renderLine.Line.X2 = (Unit)"parent.width";
                renderLine.Line.Y2 = (Unit)"parent.height - 0.5mm";
                renderLine.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLine);
            }

            // A double left edge becomes two full-height lines at 0.1mm and 0.6mm from the left.
            if (ir.Borders[BordersIndex.EdgeLeft].LineStyle == LineStyle.Double)
            {
                RenderLine renderLineLeft = new RenderLine();
                renderLineLeft.X = 0;
                renderLineLeft.Y = 0;
                renderLineLeft.Line.X1 = (Unit)"0.1mm";
                renderLineLeft.Line.Y1 = 0;
                renderLineLeft.Line.X2 = (Unit)"0.1mm";
                renderLineLeft.Line.Y2 = (Unit)"parent.height";
                renderLineLeft.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLineLeft);
                RenderLine renderLine = new RenderLine();
                renderLine.X = 0;
                renderLine.Y = 0;
                renderLine.Line.X1 = (Unit)"0.6mm";
                renderLine.Line.Y1 = (Unit)"0";
                renderLine.Line.X2 = (Unit)"0.6mm";
                renderLine.Line.Y2 = (Unit)"parent.height";
                renderLine.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLine);
            }

            // Same rule as the bottom edge: the right pair is drawn only when the cell to the
            // right reports no left edge.
            if (ir.Borders[BordersIndex.EdgeRight].LineStyle == LineStyle.Double && worksheet.Cells[ir.Row, ir.Column + 1].Borders[BordersIndex.EdgeLeft].LineStyle == LineStyle.None)
            {
                RenderLine renderLineRight = new RenderLine();
                renderLineRight.X = 0;
                renderLineRight.Y = 0;
                renderLineRight.Line.X1 = (Unit)"parent.width";
                renderLineRight.Line.Y1 = 0;
                renderLineRight.Line.X2 = (Unit)"parent.width";
                renderLineRight.Line.Y2 = (Unit)"parent.height";
                renderLineRight.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLineRight);
                RenderLine renderLine = new RenderLine();
                renderLine.X = 0;
                renderLine.Y = 0;
                renderLine.Line.X1 = (Unit)"parent.width - 0.5mm";
                renderLine.Line.Y1 = (Unit)"0";
                renderLine.Line.X2 = (Unit)"parent.width - 0.5mm";
                renderLine.Line.Y2 = (Unit)"parent.height";
                renderLine.Style.ShapeLine = LineDef.Default;
                renderArea.Children.Add(renderLine);
            }
            // The render object is attached only if at least one double edge produced lines.
            if (renderArea.Children.Count > 0)
                tableCell.RenderObject = renderArea;

            // Merged Area
            if (ir.MergeArea.RowCount > 1 && ir.MergeArea.Row == ir.Row)
            {
                tableCell.SpanRows = ir.MergeArea.RowCount;

            }
            if (ir.MergeArea.ColumnCount > 1 && ir.MergeArea.Column == ir.Column)
            {
                tableCell.SpanCols = ir.MergeArea.ColumnCount;
            }
            // Uses the cell's displayed text, not its raw value.
            tableCell.Text = ir.Text;
        }

        /// <summary>
        /// Sets each worksheet row's height and column's width once, and reads the control markers.
        /// Row control lives in column 0: a logical FALSE hides the row, and text starting with
        /// "#end#" (trimmed, any case) sets endRow. Column control lives in row 0 in the same way.
        /// These checks only run on the first cell seen for a row or column, so they only work when
        /// that first cell is in column 0 or row 0.
        /// </summary>
        private void SetRowCols(RenderTable table, int tableRow, IRange ir)
        {
            if (!checkedRows.Contains(ir.Row) && ir.Row <= maxRows)
            {
                checkedRows.Add(ir.Row);
                Boolean rowVisible = true;
                if (ir.Column == 0)
                {
                    if (ir.ValueType == SpreadsheetGear.ValueType.Logical)
                    {
                        if (!((bool)ir.Value))
                            rowVisible = false;
                    }
                    else if (ir.ValueType == SpreadsheetGear.ValueType.Text && !string.IsNullOrEmpty(ir.Text) && ir.Text.Trim().StartsWith("#end#", StringComparison.OrdinalIgnoreCase))
                    {
                        endRow = ir.Row;
                    }
                }
                // Hidden rows and rows from the end marker on get Unit.Empty instead of the sheet
                // height in points. This includes the marker row itself, since endRow equals its
                // index.
                if (!rowVisible || (endRow > -1 && ir.Row >= endRow))
                    table.Rows[tableRow].Height = Unit.Empty;
                else
                    table.Rows[tableRow].Height = new Unit(ir.Height, UnitTypeEnum.Point);
            }
            if (!checkedCols.Contains(ir.Column) && ir.Column <= maxColumns)
            {
                checkedCols.Add(ir.Column);
                if (ir.Row == 0 && ir.ValueType == SpreadsheetGear.ValueType.Text && !string.IsNullOrEmpty(ir.Text) && ir.Text.Trim().StartsWith("#end#", StringComparison.OrdinalIgnoreCase))
                {
                    endColumn = ir.Column;
                }
                // Columns from the end marker on get Unit.Empty. Other columns use the sheet width
                // minus 1pt. Example: a 48pt column becomes 47pt.
                if (endColumn > -1 && ir.Column >= endColumn)
                    table.Cols[ir.Column].Width = Unit.Empty;
                else
                    table.Cols[ir.Column].Width = new Unit(ir.Width - 1.0, UnitTypeEnum.Point);
            }
        }

        /// <summary>
        /// Builds a new System.Drawing.Font for each cell, with Arial 8 as the default for an
        /// undefined name or size. Each style flag applies only when it is both defined and set; of
        /// the underline styles, only Single maps to Underline.
        /// </summary>
        private System.Drawing.Font GetFont(IFont iFont)
        {
            System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
            string name = "Arial";
            float size = 8;
            if (iFont.NameDefined)
            {
                name = iFont.Name;
            }
            if (iFont.SizeDefined)
            {
                size = (float)iFont.Size;
            }
            if (iFont.BoldDefined && iFont.Bold)
            {
                fontStyle |= System.Drawing.FontStyle.Bold;
            }
            if (iFont.ItalicDefined && iFont.Italic)
            {
                fontStyle |= System.Drawing.FontStyle.Italic;
            }
            if (iFont.UnderlineDefined && iFont.Underline == UnderlineStyle.Single)
            {
                fontStyle |= System.Drawing.FontStyle.Underline;
            }
            if (iFont.StrikethroughDefined && iFont.Strikethrough)
            {
                fontStyle |= System.Drawing.FontStyle.Strikeout;
            }
            return new System.Drawing.Font(name, size, fontStyle);
        }

        /// <summary>
        /// Maps sheet alignment to C1 alignment. General alignment puts numbers on the right and
        /// everything else on the left, much like Excel's display. Every vertical setting other
        /// than Top and Bottom, including any undefined one, ends up centered.
        /// </summary>
        private void GetAlignment(IRange ir, out AlignHorzEnum alignHorz, out AlignVertEnum alignVert)
        {
            if (ir.HorizontalAlignment == HAlign.Left)
            {
                alignHorz = AlignHorzEnum.Left;
            }
            else if (ir.HorizontalAlignment == HAlign.Right)
            {
                alignHorz = AlignHorzEnum.Right;
            }
            else if (ir.HorizontalAlignment == HAlign.Center)
            {
                alignHorz = AlignHorzEnum.Center;
            }
            else if (ir.HorizontalAlignment == HAlign.General && ir.ValueType == SpreadsheetGear.ValueType.Number)
            {
                alignHorz = AlignHorzEnum.Right;
            }
            else
            {
                alignHorz = AlignHorzEnum.Left;
            }
            if (ir.VerticalAlignment == VAlign.Top)
            {
                alignVert = AlignVertEnum.Top;
            }
            else if (ir.VerticalAlignment == VAlign.Bottom)
            {
                alignVert = AlignVertEnum.Bottom;
            }
            else if (ir.VerticalAlignment == VAlign.Center)
            {
                alignVert = AlignVertEnum.Center;
            }
            else
            {
                alignVert = AlignVertEnum.Center;
            }
        }
        /// <summary>
        /// Returns C1 borders for single-line edges only: None and Double are left out. Bottom and
        /// right follow the same neighbor rule as in SetCells, so only the cell below or to the
        /// right draws a shared edge when it reports one.
        /// </summary>
        private Borders GetBorder(IRange ir)
        {
            Borders borders = new Borders();
            if (ir.Borders[BordersIndex.EdgeTop].LineStyle != LineStyle.None && ir.Borders[BordersIndex.EdgeTop].LineStyle != LineStyle.Double)
            {
                borders.Top = new LineDef(new Unit(this.GetBorderWidth(ir.Borders[BordersIndex.EdgeTop]), UnitTypeEnum.Point), SpreadsheetGear.Drawing.Color.GetDrawingColor(ir.Borders[BordersIndex.EdgeTop].Color));
            }
            if (ir.Borders[BordersIndex.EdgeLeft].LineStyle != LineStyle.None && ir.Borders[BordersIndex.EdgeLeft].LineStyle != LineStyle.Double)
            {
                borders.Left = new LineDef(new Unit(this.GetBorderWidth(ir.Borders[BordersIndex.EdgeLeft]), UnitTypeEnum.Point), SpreadsheetGear.Drawing.Color.GetDrawingColor(ir.Borders[BordersIndex.EdgeLeft].Color));
            }
            if (ir.Borders[BordersIndex.EdgeBottom].LineStyle != LineStyle.None && ir.Borders[BordersIndex.EdgeBottom].LineStyle != LineStyle.Double && worksheet.Cells[ir.Row + 1, ir.Column].Borders[BordersIndex.EdgeTop].LineStyle == LineStyle.None)
            {
                borders.Bottom = new LineDef(new Unit(this.GetBorderWidth(ir.Borders[BordersIndex.EdgeBottom]), UnitTypeEnum.Point), SpreadsheetGear.Drawing.Color.GetDrawingColor(ir.Borders[BordersIndex.EdgeBottom].Color));
            }
            if (ir.Borders[BordersIndex.EdgeRight].LineStyle != LineStyle.None && ir.Borders[BordersIndex.EdgeRight].LineStyle != LineStyle.Double && worksheet.Cells[ir.Row, ir.Column + 1].Borders[BordersIndex.EdgeLeft].LineStyle == LineStyle.None)
            {
                borders.Right = new LineDef(new Unit(this.GetBorderWidth(ir.Borders[BordersIndex.EdgeRight]), UnitTypeEnum.Point), SpreadsheetGear.Drawing.Color.GetDrawingColor(ir.Borders[BordersIndex.EdgeRight].Color));
            }
            return borders;
        }
        /// <summary>
        /// Border weight in points: hairline 0.25, thin 1, medium 2, thick 3. An edge with no line,
        /// or any other weight, gives 0.
        /// </summary>
        private float GetBorderWidth(IBorder ib)
        {
            if (ib.LineStyle != LineStyle.None)
            {
                if (ib.Weight == BorderWeight.Hairline)
                {
                    return 0.25f;
                }
                if (ib.Weight == BorderWeight.Medium)
                {
                    return 2f;
                }
                if (ib.Weight == BorderWeight.Thick)
                {
                    return 3f;
                }
                if (ib.Weight == BorderWeight.Thin)
                {
                    return 1f;
                }
            }
            return 0f;
        }

        /// <summary>
        /// Suppresses finalization because Dispose(true) has already cleared the state.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only managed references are held, so nothing happens when the finalizer calls this with
        /// false.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.worksheet = null;
                this.checkedCols.Clear();
                this.checkedRows.Clear();
            }
        }

    }
}
