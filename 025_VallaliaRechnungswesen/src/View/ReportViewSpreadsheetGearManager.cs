/*
 * Turns report table lists into SpreadsheetGear workbooks, with one worksheet per report table.
 * CreateWorkbook(tableList) builds an empty workbook and hands it to FillWorkbook. For each sheet,
 * FillWorksheet lays out the cells through the recursive GetAllCells, which flattens inner tables
 * into neighbouring rows and columns, writes each cell through FillRange, and then puts the header
 * text above the table. The maxInnerColumns cache is shared by these calls and cleared at the
 * start of every FillWorkbook. Each public method that touches a workbook takes the WorkbookSet
 * lock only if the caller does not already hold it, and releases only a lock it took itself, so
 * the methods can be nested inside a caller's locked block.
 */
using Vallalia.Rechnungswesen.Data;
using DrariRia;
using SpreadsheetGear;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Drawing;
using Vallalia.Beratung;

namespace Vallalia.Rechnungswesen.View
{
	/// <summary>
	/// Managerklasse für die Auswertungsdaten. Sie ist für die Verwaltung der Auswertungsdaten zuständig.
	/// </summary>
    public class ReportViewSpreadsheetGearManager : ReportViewBaseManager
    {
        /// <summary>
        /// Zwischenspeicher für die maximale Anzahl an Spalten innerer Tabellen je Spalte.
        /// </summary>
        private readonly Dictionary<ReportTableColumn, int> maxInnerColumns = new Dictionary<ReportTableColumn, int>();

        /// <summary>
        /// Erzeugt eine neue Instanz von <see cref="ReportViewSpreadsheetGearManager"/> mit dem angegebenen Laufwerk.
        /// </summary>
        /// <param name="laufwerk">Das Laufwerk für SQL.</param>
        public ReportViewSpreadsheetGearManager(string laufwerk)
            : base(laufwerk)
        {
        }

        /// <summary>
        /// Erzeugt eine neue Instanz von <see cref="ReportViewSpreadsheetGearManager"/> mit dem angegebenen <see cref="ManagerPool"/>.
        /// </summary>
        /// <param name="managerPool">Der <see cref="ManagerPool"/> der anderen Manager-Instanzen.</param>
        public ReportViewSpreadsheetGearManager(ManagerPool managerPool)
            : base(managerPool)
        {
        }

        /// <summary>
        /// Erzeugt eine neue Excel Workbook Instanz.
        /// </summary>
        /// <returns>Eine neue Excel Workbook.</returns>
        private IWorkbook CreateWorkbook()
        {
            // The workbook uses the current culture, so number and date handling follows the
            // user's locale.
            IWorkbook workbook = Factory.GetWorkbook(CultureInfo.CurrentCulture);
            // Background and automatic calculation are switched off so that writing many cells
            // does not trigger recalculation after each write.
            workbook.WorkbookSet.BackgroundCalculation = false;
            workbook.WorkbookSet.Calculation = Calculation.Manual;
            // The new workbook comes with default sheets; these are swapped for a single empty
            // placeholder sheet before any report sheets are added.
            DeleteWorksheets(workbook);
            return workbook;
        }

        /// <summary>
        /// Löscht alle Blätter eines Excel Workbook.
        /// </summary>
        /// <param name="workbook">Die Excel Workbook.</param>
        public static void DeleteWorksheets(IWorkbook workbook)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }
            // The lock is only released at the end if it was taken here, so a caller that already
            // holds the WorkbookSet lock keeps it.
            bool needToRelease = false;
            if (!workbook.WorkbookSet.HasLock)
            {
                workbook.WorkbookSet.GetLock();
                needToRelease = true;
            }
            // The placeholder name must not clash with an existing sheet; each match against the
            // current candidate moves it on to "Leer 1", "Leer 2" and so on.
            string sheetName = "Leer";
            int nextNr = 0;
            // Copying the sheets into a list first lets them be deleted afterwards without
            // changing the collection while it is being enumerated.
            List<IWorksheet> worksheets = new List<IWorksheet>();
            foreach (IWorksheet sheet in workbook.Worksheets)
            {
                worksheets.Add(sheet);
                if (string.Equals(sheet.Name, sheetName, StringComparison.OrdinalIgnoreCase))
                {
                    sheetName = string.Format("Leer {0}", ++nextNr);
                }
            }
            // The placeholder is added before the deletions so that the workbook still has a sheet
            // once every earlier sheet is gone.
            workbook.Worksheets.Add().Name = sheetName;
            foreach (IWorksheet w in worksheets)
            {
                // Any sheet that is no longer part of the collection is skipped rather than
                // deleted a second time.
                if (workbook.Worksheets.Contains(w))
                {
                    w.Delete();
                }
            }
            if (needToRelease)
            {
                workbook.WorkbookSet.ReleaseLock();
            }
        }

        /// <summary>
        /// Saves the workbook under the given file name and format, holding the WorkbookSet lock
        /// while it writes.
        /// </summary>
        public static void SaveToFile(IWorkbook workbook, string fileName, FileFormat format)
        {
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentException("keinen Dateinamen angegeben.", "fileName");
            }
            bool needToRelease = false;
            if (!workbook.WorkbookSet.HasLock)
            {
                workbook.WorkbookSet.GetLock();
                needToRelease = true;
            }

            // The try/finally releases a lock taken here even when SaveAs throws, for example on a
            // path that cannot be written.
            try
            {
                workbook.SaveAs(fileName, format);
            }
            finally
            {
                if (needToRelease)
                {
                    workbook.WorkbookSet.ReleaseLock();
                }
            }
        }

        /// <summary>
        /// Erzeugt eine Instanz von <see cref="IWorkbook"/> und füllt sie mit der übergebenen Instanz von <see cref="ReportTableList"/>.
        /// </summary>
        /// <param name="tableList">Die Instanz von <see cref="ReportTableList"/>.</param>
        /// <returns>Eine Instanz von <see cref="IWorkbook"/>.</returns>
        public IWorkbook CreateWorkbook(Vallalia.Rechnungswesen.Data.ReportTableList tableList)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }

            // The private overload returns a workbook with manual calculation and only the empty
            // placeholder sheet, so the report sheets are added next to that sheet.
            IWorkbook workbook = CreateWorkbook();
            FillWorkbook(tableList, workbook, "Auswertung ");

            return workbook;

        }

        /// <summary>
        /// Adds one worksheet per table in the list, named with the given prefix and a running
        /// number, and selects the first sheet it added. Sheets that are already in the workbook
        /// are kept.
        /// </summary>
        public void FillWorkbook(Vallalia.Rechnungswesen.Data.ReportTableList tableList, IWorkbook workbook, string sheetPraefix)
        {
            // The per-column inner-table widths are cached only for the length of one fill, so
            // stale entries from an earlier table list cannot affect the layout.
            maxInnerColumns.Clear();
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }
            if (string.IsNullOrEmpty(sheetPraefix))
            {
                throw new ArgumentException("Kein Präfix angegeben.", "sheetPraefix");
            }
            bool needToRelease = false;
            if (!workbook.WorkbookSet.HasLock)
            {
                workbook.WorkbookSet.GetLock();
                needToRelease = true;
            }
            try
            {
                // Looks for existing sheets named prefix plus a number. If the number is greater
                // than nextNr, nextNr becomes that number plus one. Example: an existing
                // "Auswertung 3" sets nextNr to 4, and the pre-increment below then names the
                // first new sheet "Auswertung 5".
                int nextNr = 0;

                foreach (IWorksheet sheet in workbook.Worksheets)
                {
                    int nr;
                    if (sheet.Name.StartsWith(sheetPraefix, StringComparison.OrdinalIgnoreCase) && int.TryParse(sheet.Name.Substring(sheetPraefix.Length), out nr) && nr > nextNr)
                    {
                        nextNr = nr + 1;

                    }
                }
                IWorksheet first = null;
                foreach (ReportTable table in tableList.Tables)
                {
                    IWorksheet worksheet = workbook.Worksheets.Add();
                    worksheet.Name = string.Format("{0}{1}", sheetPraefix, ++nextNr);
                    // The list's default font is set for the whole sheet, so FillRange only has to
                    // override it for cells whose font differs.
                    worksheet.Cells.Font.Name = tableList.Settings.FontName;
                    worksheet.Cells.Font.Size = tableList.Settings.FontSize;
                    FillWorksheet(table, worksheet);
                    // Columns are auto-fitted before wrapping is switched on, so widths follow the
                    // full text. Rows are fitted after that, so their heights follow the wrapped
                    // text.
                    worksheet.Cells.Columns.AutoFit();
                    worksheet.Cells.WrapText = true;
                    worksheet.Cells.Rows.AutoFit();
                    // Two units of padding are added to every used column and row that has a
                    // positive size; columns and rows with zero size stay hidden.
                    foreach (IRange col in worksheet.UsedRange.Columns)
                    {
                        if (col.ColumnWidth > 0)
                        {
                            col.ColumnWidth += 2;
                        }
                    }
                    foreach (IRange row in worksheet.UsedRange.Rows)
                    {
                        if (row.RowHeight > 0)
                        {
                            row.RowHeight += 2;
                        }
                    }

                    // Remembers the first sheet added in this call so that it can be made the
                    // selected sheet after the loop.
                    if (first == null)
                    {
                        first = worksheet;
                    }

                }
                // The workbook opens on the first report sheet rather than on the placeholder or a
                // sheet from earlier.
                first.Select();
            }
            finally
            {
                if (needToRelease)
                {
                    workbook.WorkbookSet.ReleaseLock();
                }
            }
        }

        /// <summary>
        /// Füllt das angegebene Excel Blatt mit der Auswertungstabelle.
        /// </summary>
        /// <param name="table">Die Auswertungstabelle.</param>
        /// <param name="worksheet">Das Excel Blatt.</param>
        private void FillWorksheet(ReportTable table, IWorksheet worksheet)
        {
            // Row indices 1 and 2 are kept free above the table. The header boxes go into
            // subHeaderRow 1, and the table cells start at firstRow 3. Columns start at index 1.
            int minCol = 1, firstRow = 3, subHeaderRow = 1, subHeaderMinCol = minCol;
            int currRow = firstRow, currMaxCol = subHeaderMinCol;
            // After the call, currRow is one row past the table and currMaxCol is one column past
            // the rightmost column used, inner tables included.
            List<KeyValuePair<Point, ReportTableCell>> cells = GetAllCells(table, ref currRow, ref currMaxCol);
            // The cell positions hold the row in Point.X and the column in Point.Y, so this sorts
            // the cells by row only.
            cells.Sort((x, y) =>
             {
                 return x.Key.X.CompareTo(y.Key.X);
             });
            foreach (KeyValuePair<Point, ReportTableCell> kvp in cells)
            {
                int row = kvp.Key.X, col = kvp.Key.Y;
                ReportTableCell cell = kvp.Value;
                IRange range = worksheet.Cells[row, col];
                FillRange(cell, range);
                // A positive ColSpan merges the cell with the ColSpan columns to its right on the
                // same row.
                if (cell.ColSpan > 0)
                {
                    worksheet.Cells[row, col, row, col + cell.ColSpan].Merge();
                }
            }
            // Turns the "one past the last" value from GetAllCells into the last used column,
            // which becomes the right edge of the header boxes.
            currMaxCol--;

            // The header is only loaded for a positive id, and the header/footer parser is only
            // fetched when a header was found.
            long headerId = table.ParentList.GetHeaderFooterId(table, true);
            HeaderFooter hf = headerId > 0 ? LoadHeaderFooter(table.ParentList, headerId) : null;
            if (hf != null)
            {
                Baustein baustein; bool needToDispose;
                GetHeaderFooterParser<Baustein>(table.ParentList, out baustein, out needToDispose);
                if (baustein != null)
                {
                    // A using statement accepts null, so the parser is only disposed when
                    // GetHeaderFooterParser reported that the caller owns it.
                    using (needToDispose ? baustein : null)
                    {
                        CheckConsistentFont(table.ParentList, ref hf);
                        CheckDruckdatumAndTitle(table.ParentList, ref hf, baustein);
                        IHeaderFooter head = hf.GetHeaderFooter(table.ParentList.LanguageCulture);
                        switch (hf.BoxTyp)
                        {
                            // One box: the whole header row from subHeaderMinCol to the last table
                            // column is merged into one range, and the middle text is centred in
                            // it.
                            case HeaderFooterBoxes.One:
                                {
                                    IRange range = worksheet.Cells[subHeaderRow, subHeaderMinCol, subHeaderRow, currMaxCol];
                                    range.Merge();
                                    range.Value = ParseHeader(baustein, head.RtfMiddle);
                                    range.HorizontalAlignment = HAlign.Center;
                                }
                                break;
                            case HeaderFooterBoxes.Two:
                                {
                                    // Two boxes split the columns in half. Example:
                                    // subHeaderMinCol 1 and currMaxCol 7 give width 3, so the left
                                    // box covers columns 1–3 and the right box 4–7. If the table
                                    // spans a single column, width is 0; it is forced to 1 and the
                                    // right edge is moved two columns out, giving left 1–1 and
                                    // right 2–3.
                                    int cmc = currMaxCol;
                                    int width = (currMaxCol - subHeaderMinCol) / 2;
                                    if (width == 0) { width = 1; cmc += 2; }
                                    IRange rangeLeft = worksheet.Cells[subHeaderRow, subHeaderMinCol, subHeaderRow, subHeaderMinCol + width - 1];
                                    // A single-cell range is not merged; merging is only needed
                                    // when a box covers more than one column.
                                    if (rangeLeft.ColumnCount > 1)
                                    {
                                        rangeLeft.Merge();
                                    }
                                    rangeLeft.Value = ParseHeader(baustein, head.RtfLeft);

                                    IRange rangeRight = worksheet.Cells[subHeaderRow, subHeaderMinCol + width, subHeaderRow, cmc];
                                    if (rangeRight.ColumnCount > 1)
                                    {
                                        rangeRight.Merge();
                                    }
                                    // The right box of the two-box layout shows the RtfMiddle
                                    // text, right-aligned.
                                    rangeRight.Value = ParseHeader(baustein, head.RtfMiddle);
                                    rangeLeft.HorizontalAlignment = HAlign.Left;
                                    rangeRight.HorizontalAlignment = HAlign.Right;
                                }
                                break;
                            case HeaderFooterBoxes.Three:
                                {
                                    // Three boxes split the columns in thirds. Example: columns 1
                                    // to 7 give width 2, so left covers 1–2, middle 3–4 and right
                                    // 5–7, and the right box takes the remainder. If width comes
                                    // out as 0, it becomes 1 and the right edge moves three
                                    // columns out: with currMaxCol 2 the boxes are 1–1, 2–3 and
                                    // 4–5.
                                    int cmc = currMaxCol;
                                    int width = (currMaxCol - subHeaderMinCol) / 3;
                                    if (width == 0) { width = 1; cmc += 3; }
                                    IRange rangeLeft = worksheet.Cells[subHeaderRow, subHeaderMinCol, subHeaderRow, subHeaderMinCol + width - 1];
                                    if (rangeLeft.ColumnCount > 1)
                                    {
                                        rangeLeft.Merge();
                                    }
                                    rangeLeft.Value = ParseHeader(baustein, head.RtfLeft);

                                    IRange rangeMid = worksheet.Cells[subHeaderRow, subHeaderMinCol + width, subHeaderRow, cmc - width - 1];
                                    if (rangeMid.ColumnCount > 1)
                                    {
                                        rangeMid.Merge();
                                    }
                                    rangeMid.Value = ParseHeader(baustein, head.RtfMiddle);

                                    IRange rangeRight = worksheet.Cells[subHeaderRow, cmc - width, subHeaderRow, cmc];
                                    if (rangeRight.ColumnCount > 1)
                                    {
                                        rangeRight.Merge();
                                    }
                                    rangeRight.Value = ParseHeader(baustein, head.RtfRight);
                                    rangeLeft.HorizontalAlignment = HAlign.Left;
                                    rangeMid.HorizontalAlignment = HAlign.Center;
                                    rangeRight.HorizontalAlignment = HAlign.Right;
                                }
                                break;
                        }
                    }
                }
            }
            // Freezes the rows above the table plus the table's row-header rows, so the column
            // headings stay visible while scrolling.
            worksheet.WindowInfo.SplitRows = table.RowHeaders.Count + firstRow;
            worksheet.WindowInfo.FreezePanes = true;
        }

        /// <summary>
        /// Formatiert die angegebene Kopf/Fußzeile, so dass sie durch den <see cref="IRange.Value"/> Setter verwendet werden kann.
        /// </summary>
        /// <param name="baustein">Eine Instanz von <see cref="Baustein"/>.</param>
        /// <param name="rtf">Die Kopf/Fußzeile die Formatiert werden soll.</param>
        /// <returns>Die formatierte Kopf/Fußzeile.</returns>
        private string ParseHeader(Baustein baustein, string rtf)
        {
            // Turns header/footer RTF into the text that goes into a cell. Null or empty input is
            // returned as it is.
            if (string.IsNullOrEmpty(rtf))
            {
                return rtf;
            }
            // remove page placeholders first
            // page no
            string pageNoDotNet = "#" + BausteinKuerzelTyp.PageNo.Nummer + "#";
            string pageNoOffice = "#" + BausteinKuerzelTyp.PageNo.Kuerzel + "#";
            // page count
            string pageCountDotNet = "#" + BausteinKuerzelTyp.PageCount.Nummer + "#";
            string pageCountOffice = "#" + BausteinKuerzelTyp.PageCount.Kuerzel + "#";
            // replace...
            rtf = rtf.Replace(pageNoDotNet, string.Empty);
            rtf = rtf.Replace(pageNoOffice, string.Empty);
            rtf = rtf.Replace(pageCountDotNet, string.Empty);
            rtf = rtf.Replace(pageCountOffice, string.Empty);
            // ParseBausteine is only called when a '#' is still left after the page placeholders
            // are gone, so text without placeholders skips it.
            if (rtf.Contains("#"))
            {
                rtf = baustein.ParseBausteine(rtf, TextTyp.HtmlAccessRTF);
            }
            // The RTF is loaded into a text control and saved back out of it, and that output
            // becomes the cell value.
            using (InternalTextControl tx = InternalTextControl.CreateTx20(false))
            {
                tx.LoadFromString(rtf, true);
                tx.SaveToString(out rtf, false);
            }
            // Strips every trailing CR/LF pair so the cell does not end in blank lines; for
            // example "Titel\r\n\r\n" becomes "Titel".
            while (rtf.EndsWith("\r\n"))
            {
                rtf = rtf.Remove(rtf.Length - "\r\n".Length);
            }

            return rtf;
        }

        /// <summary>
        /// Bereitet das angegebene Excel Range mit den Werten der angegebenen Zelle vor.
        /// </summary>
        /// <param name="cell">Die Auswertungszelle.</param>
        /// <param name="range">Das Excel Range.</param>
        private void FillRange(ReportTableCell cell, IRange range)
        {
            // Only plain cells get a value. Cells that hold an inner table or an image get no
            // value here, but still receive the colour and border settings below.
            if (cell.InnerTable == null && cell.Image == null)
            {
                // A single space is written for empty values and for cells whose row or column is
                // hidden. The hidden value is not shown, but the cell still takes part in
                // formatting and sizing.
                if (string.IsNullOrEmpty(cell.Value) || !cell.Row.Visible || !cell.Column.Visible)
                {
                    range.Value = " ";
                }
                else
                {
                    if (!string.IsNullOrEmpty(cell.Value))
                    {
                        // The leading apostrophe makes the spreadsheet keep the value as text, so
                        // values that look like numbers or dates are not converted or reformatted.
                        range.Value = "'" + cell.Value;
                        // The font is only set on the cell when it differs from the list default,
                        // which FillWorkbook already applied to the whole sheet.
                        if (cell.FontName != cell.Table.ParentList.Settings.FontName)
                        {
                            range.Font.Name = cell.FontName;
                        }
                        if (cell.FontSize != cell.Table.ParentList.Settings.FontSize)
                        {
                            range.Font.Size = cell.FontSize;
                        }
                        // Regular style needs no change. Any other style sets each of bold,
                        // italic, strikethrough and underline from its flag, so flags that are not
                        // set are switched off explicitly.
                        if (cell.FontStyle != System.Drawing.FontStyle.Regular)
                        {
                            range.Font.Bold = (cell.FontStyle & System.Drawing.FontStyle.Bold) != 0;
                            range.Font.Italic = (cell.FontStyle & System.Drawing.FontStyle.Italic) != 0;
                            range.Font.Strikethrough = (cell.FontStyle & System.Drawing.FontStyle.Strikeout) != 0;
                            range.Font.Underline = (cell.FontStyle & System.Drawing.FontStyle.Underline) != 0 ? UnderlineStyle.Single : UnderlineStyle.None;
                        }
                        // The cell's own alignment wins; the column's alignment is used only when
                        // the cell has none. Any other value leaves the range at its default
                        // alignment.
                        switch (cell.AlignmentHorz ?? cell.Column.AlignmentHorz)
                        {
                            case ReportAlignmentHorz.Left:
                                range.HorizontalAlignment = HAlign.Left;
                                break;
                            case ReportAlignmentHorz.Center:
                                range.HorizontalAlignment = HAlign.Center;
                                break;
                            case ReportAlignmentHorz.Right:
                                range.HorizontalAlignment = HAlign.Right;
                                break;
                            default:
                                break;
                        }
                        switch (cell.AlignmentVert ?? cell.Column.AlignmentVert)
                        {
                            case ReportAlignmentVert.Top:
                                range.VerticalAlignment = VAlign.Top;
                                break;
                            case ReportAlignmentVert.Center:
                                range.VerticalAlignment = VAlign.Center;
                                break;
                            case ReportAlignmentVert.Bottom:
                                range.VerticalAlignment = VAlign.Bottom;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            // The text colour is applied to every cell, including inner-table and image cells,
            // unless the colour is empty.
            if (!cell.ForeColor.IsEmpty)
            {
                range.Font.Color = cell.ForeColor;
            }
            if (cell.BorderLeft != 0) // 0: no border (WindowColExtendedBorder.Keine of another version)
            {
                range.Borders[BordersIndex.EdgeLeft].LineStyle = LineStyle.Continuous;
                range.Borders[BordersIndex.EdgeLeft].Weight = BorderWeight.Thin;
            }
            if (cell.BorderRight != 0) // 0: no border (WindowColExtendedBorder.Keine of another version)
            {
                range.Borders[BordersIndex.EdgeRight].LineStyle = LineStyle.Continuous;
                range.Borders[BordersIndex.EdgeRight].Weight = BorderWeight.Thin;
            }
            if (cell.BorderTop != 0) // 0: no border (WindowColExtendedBorder.Keine of another version)
            {
                range.Borders[BordersIndex.EdgeTop].LineStyle = LineStyle.Continuous;
                range.Borders[BordersIndex.EdgeTop].Weight = BorderWeight.Thin;
            }
            if (cell.BorderBottom != 0) // 0: no border (WindowColExtendedBorder.Keine of another version)
            {
                range.Borders[BordersIndex.EdgeBottom].LineStyle = LineStyle.Continuous;
                // A bottom border marked as a double line is drawn medium instead of thin; the
                // other edges are always thin.
                range.Borders[BordersIndex.EdgeBottom].Weight = cell.BorderBottomDoubleLine ? BorderWeight.Medium : BorderWeight.Thin;
            }
        }

        /// <summary>
        /// Sucht rekursiv alle Inhalte der angegebenen Auswertungstabelle.
        /// </summary>
        /// <param name="table">Die Auswertungstabelle.</param>
        /// <param name="startRow">Die aktuelle Zeile für die nächste innere Tabelle</param>
        /// <param name="startCol">Die aktuelle Spalte für die nächste innere Tabelle</param>
        /// <returns>Alle Inhalte der Auswertungstabelle.</returns>
        private List<KeyValuePair<Point, ReportTableCell>> GetAllCells(ReportTable table, ref int startRow, ref int startCol)
        {
            // Lays out a table recursively in sheet coordinates. Each column gets a fixed start
            // column taken from the first row. A plain cell occupies one position and reserves
            // MaxInnerColumns+1 columns. An inner table is placed at the same row and column and
            // may push the next outer row further down. On return, startRow and startCol are one
            // past the last row and column used.
            List<KeyValuePair<Point,ReportTableCell>> allCells = new List<KeyValuePair<Point, ReportTableCell>>();
            // Maps each column to its start column on the sheet, so every row places that column's
            // cells at the same sheet column.
            Dictionary<ReportTableColumn, int> colIndex = new Dictionary<ReportTableColumn, int>();
            int maxCol = startCol;
            int currRow = startRow;
            foreach (ReportTableRow row in table.Rows)
            {
                int nextRow = currRow;
                int currCol = startCol;
                foreach (ReportTableColumn col in table.Columns)
                {
                    int idx;
                    // The first row records the start column of each column. Later rows jump back
                    // to the recorded position, which lines up columns that are wider because of
                    // an inner table.
                    if (!colIndex.TryGetValue(col, out idx))
                    {
                        colIndex.Add(col, currCol);
                    } 
                    else
                    {
                        currCol = idx;
                    }

                    ReportTableCell cell = table.GetCell(row, col);
                    if (cell.InnerTable == null)
                    {
                        allCells.Add(new KeyValuePair<Point, ReportTableCell>(new Point(currRow, currCol), cell));
                        // Leaves room for the widest inner table found anywhere in this column, so
                        // plain cells and inner tables in the same column line up.
                        currCol += MaxInnerColumns(col) + 1;
                    } 
                    else
                    {
                        // The inner table starts at the current row and column. The recursive call
                        // moves currCol past its columns and innerRow past its rows. Example: an
                        // outer row at row 3 with a plain column at 1 and a 2×2 inner table fills
                        // (3,1), then (3,2), (3,3), (4,2) and (4,3), and returns row 5 and column
                        // 4.
                        int innerRow = currRow;
                        allCells.AddRange(GetAllCells(cell.InnerTable, ref innerRow, ref currCol));
                        if (nextRow < innerRow)
                        {
                            nextRow = innerRow;
                        }
                    }
                    if (maxCol < currCol)
                    {
                        maxCol = currCol;
                    }
                }
                // A row with no inner table that grew taller moves on by one. Otherwise the next
                // outer row starts below the tallest inner table, whose end row is already one
                // past its last row.
                currRow = nextRow + (nextRow == currRow ? 1 : 0);
            }
            startCol = maxCol;
            startRow = currRow;
            return allCells;
        }

        /// <summary>
        /// Überprüft die Anzahl an Spalten einer inneren Tabelle in der 
        /// angegeben Spalte. Das Ergebnis wird zwischengespeichert.
        /// </summary>
        /// <param name="col">Die Spalte.</param>
        /// <returns>Die maximale Anzahl an Spalten.</returns>
        private int MaxInnerColumns(ReportTableColumn col)
        {
            // Returns how many columns the widest inner table in this column has, or 0 if the
            // column holds none. The value is cached per column until the next FillWorkbook clears
            // the cache.
            int max;
            if (maxInnerColumns.TryGetValue(col, out max)) 
            { 
                return max; 
            }
            max = 0;
            // Scans all rows of the column's own table, so the result is the same for every row
            // that uses this column.
            foreach (ReportTableRow row in col.Table.Rows)
            {
                ReportTableCell cell = col.Table.GetCell(row, col);
                if (cell.InnerTable != null && max < cell.InnerTable.Columns.Count)
                {
                    max = cell.InnerTable.Columns.Count;
                }
            }
            maxInnerColumns.Add(col, max);
            return max;
        }

        /// <summary>
        /// Erzeugt eine Instanz von <see cref="IWorkbook"/> und füllt sie mit der Instanz von <see cref="ReportTableList"/> welche mitteilt, dass keine Daten vorhanden sind.
        /// </summary>
        /// <param name="tableList">Die Instanz von <see cref="ReportTableList"/>.</param>
        /// <returns>Eine Instanz von <see cref="IWorkbook"/>.</returns>
        public IWorkbook CreateWorkbookInfoNoData(ReportTableList tableList)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }

            // The returned workbook holds the empty placeholder sheet from the private
            // CreateWorkbook and the "Keine Werte" sheet with the message.
            IWorkbook workbook = CreateWorkbook();
            FillWorkbookInfoNoData(tableList, workbook, "Keine Werte");

            return workbook;
        }

        /// <summary>
        /// Adds a sheet with the given name that carries only a bold message saying no values were
        /// found, in the list's default font.
        /// </summary>
        public void FillWorkbookInfoNoData(ReportTableList tableList, IWorkbook workbook, string sheetName)
        {
            if (tableList == null)
            {
                throw new ArgumentNullException("tableList");
            }
            if (workbook == null)
            {
                throw new ArgumentNullException("workbook");
            }
            if (string.IsNullOrEmpty(sheetName))
            {
                throw new ArgumentException("Keinen Blattnamen angegeben.", "sheetName");
            }
            bool needToRelease = false;
            if (!workbook.WorkbookSet.HasLock)
            {
                workbook.WorkbookSet.GetLock();
                needToRelease = true;
            }
            IWorksheet worksheet = workbook.Worksheets.Add();
            worksheet.Name = sheetName;
            // The message goes into the cell at row and column index 2. Only that cell gets the
            // list's font and bold, because the sheet-wide font is not set here.
            worksheet.Cells[2, 2].Value = "Es wurden keine Werte für die Auswertung gefunden!";
            worksheet.Cells[2, 2].Font.Name = tableList.Settings.FontName;
            worksheet.Cells[2, 2].Font.Size = tableList.Settings.FontSize;
            worksheet.Cells[2, 2].Font.Bold = true;
            if (needToRelease)
            {
                workbook.WorkbookSet.ReleaseLock();
            }
        }
    }
}
