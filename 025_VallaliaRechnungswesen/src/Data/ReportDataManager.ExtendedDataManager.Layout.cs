/*
 * Measures report tables against the printable page and adjusts their layout. A row's height comes
 * from its tallest visible unmerged cell, which is either text or a nested table, and row heights
 * are summed into table heights. Table heights are compared with the page area left after margins
 * and the rendered header and footer heights. Column auto sizing widens CellText-expanding columns
 * to their widest content, then refits expandable page columns and re-cuts cell texts. Row
 * heights, checked rows and header/footer heights are cached in instance dictionaries, and
 * rowHeights and checkedAutoSizeRows are only valid until column widths change, which is why a
 * widening pass ends with AutoSizeColumnsReset.
 */
using Vallalia;
using Vallalia.ComponentModel;
using Vallalia.Kanzlei;
using Vallalia.Rechnungswesen.Design;
using DrariRia;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;

namespace Vallalia.Rechnungswesen.Data
{
    public partial class ReportDataManager : IDisposable, INotifyStatusChanged
    {
        #region ExtendedDataManager

        public abstract partial class ExtendedDataManager : IDisposable
        {
            /// <summary>
            /// Sums the cached row heights of every row; each row height is narrowed to float
            /// before it is added, so the total carries float precision.
            /// </summary>
            public double GetTableHeight(ReportTable table)
            {
                if (table == null) throw new ArgumentNullException("table");
                double height = 0;
                foreach (ReportTableRow row in table.Rows)
                {
                    height += (float)this.GetRowHeight(row);
                }
                return height;
            }

            /// <summary>
            /// Returns the cached value when there is one. Otherwise it takes the maximum over the
            /// visible columns: a cell with an inner table counts that table's full height plus
            /// 0.5, and any other cell counts its text height plus 0.5. Example: cells measuring
            /// 4.2 and 6.1 give 6.6. The cache is not refreshed when contents or widths change;
            /// AutoSizeColumnsReset clears it.
            /// </summary>
            public double GetRowHeight(ReportTableRow row)
            {
                if (row == null) throw new ArgumentNullException("row");
                double height;
                if (!this.rowHeights.TryGetValue(row, out height))
                {
                    height = 0;
                    foreach (ReportTableColumn col in row.Table.Columns)
                    {
                        if (col.Visible)
                        {
                            ReportTableCell cell = row.Table.GetCell(row, col);
                            // Cells merged into another cell are skipped, so merged content is
                            // measured once, at the merge start cell.
                            if (cell.MergeStartCell == null || cell.MergeStartCell == cell)
                            {
                                double cellHeight = 0;
                                if (cell.InnerTable != null)
                                {
                                    // Recursing through GetTableHeight also fills the cache for
                                    // the inner table's rows.
                                    cellHeight = GetTableHeight(cell.InnerTable) + 0.5;
                                }
                                else
                                {
                                    cellHeight = (float)this.DataManager.GetTextHeight(cell) + 0.5F;
                                }
                                if (height < cellHeight)
                                {
                                    height = cellHeight;
                                }
                            }
                        }
                    }
                    // A row with no visible columns is cached with height 0.
                    this.rowHeights.Add(row, height);
                }
                return height;
            }

            /// <summary>
            /// Gibt true zurück wenn aktuelle Tabelle größer als eine Seite ist.
            /// </summary>
            public bool IsTableToLarge(ReportTable table, int lessHeightMm)
            {
                // The result is also true when the height exactly equals the usable height;
                // lessHeightMm shrinks the page area before the comparison.
                if (table == null) throw new ArgumentNullException("table");
                return GetTableHeight(table) >= GetUseablePageSize(table, lessHeightMm).Height;
            }

            /// <summary>
            /// Decides whether the part of the table on its last page fills that page to within
            /// lessHeightMm of the bottom. The header rows' height is removed pageCount-1 times,
            /// where pageCount is the whole number of page heights in the table. The rest is
            /// reduced by whole page heights, and the remainder is tested against the band from
            /// page height minus lessHeightMm up to page height. Example with page 250, header rows
            /// 10 and lessHeightMm 20: a table of 480 gives pageCount 1, no deduction and remainder
            /// 230, so true; a table of 600 gives 590 after deduction and remainder 90, so false.
            /// </summary>
            public bool IsTableSplitFavorable(ReportTable table, uint lessHeightMm)
            {
                double tableHeight = this.GetTableHeight(table);
                Size size = this.GetUseablePageSize(table, 0);
                double rowsRemoveCount = 0;
                foreach (ReportTableRow row in table.RowHeaders)
                {
                    rowsRemoveCount += this.GetRowHeight(row);
                }
                uint dummy = (uint)size.Height;
                // Integer division truncates. A table shorter than one page yields 0, and then the
                // header sum is subtracted unscaled because the multiplication below is skipped.
                int pageCount = (int)tableHeight / (int)dummy;
                if (pageCount > 0)
                {
                    rowsRemoveCount *= (uint)(pageCount - 1);
                }
                tableHeight -= rowsRemoveCount;

                // Afterwards the value is greater than 0 and at most one page height, or it is
                // unchanged when it was already within one page.
                while (tableHeight > size.Height)
                {
                    tableHeight -= dummy;
                }

                if (tableHeight >= (uint)(size.Height - (int)lessHeightMm) && tableHeight <= (uint)size.Height)
                {
                    return true;
                }
                return false;
            }

            /// <summary>
            /// Width and height are swapped for landscape, and margins are removed from both. The
            /// height alone also loses lessHeightMm and the header and footer heights, which are
            /// measured at the resulting usable width. Example: portrait 210 by 297 with left/right
            /// margins 20/15, top/bottom 25/25 and a header 12 high gives 175 wide and 297-25-25-12
            /// = 235 high.
            /// </summary>
            public Size GetUseablePageSize(ReportTable table, int lessHeightMm)
            {
                int width = this.TableList.Settings.Landscape ? this.TableList.Settings.PageHeight : this.TableList.Settings.PageWidth;
                width -= this.TableList.Settings.MarginLeft;
                width -= this.TableList.Settings.MarginRight;

                int height = this.TableList.Settings.Landscape ? this.TableList.Settings.PageWidth : this.TableList.Settings.PageHeight;
                height -= this.TableList.Settings.MarginTop;
                height -= this.TableList.Settings.MarginBottom;
                height -= lessHeightMm;

                // An id of zero or below means no header or footer is assigned; the flag picks the
                // header (true) or the footer (false).
                long headerId = table.ParentList.GetHeaderFooterId(table, true);
                long footerId = table.ParentList.GetHeaderFooterId(table, false);
                if (headerId > 0)
                {
                    height -= this.GetHeaderFooterHeight(table.ParentList, headerId, width);
                }
                if (footerId > 0)
                {
                    height -= this.GetHeaderFooterHeight(table.ParentList, footerId, width);
                }
                return new Size(width, height);
            }

            /// <summary>
            /// Heights are cached by id alone, so the width and language of the first call decide
            /// the value that later calls get for that id. A deleted record, or one without a
            /// variant for the list's culture, is cached with height 0. Otherwise each box's rich
            /// text is rendered at its box width, and the tallest box, truncated to a whole number,
            /// is the height.
            /// </summary>
            private int GetHeaderFooterHeight(ReportTableList tableList, long headerFooterId, int pageWidth)
            {
                int height;
                if (!this.headerFooterHeights.TryGetValue(headerFooterId, out height))
                {
                    height = 0;
                    HeaderFooter headerFooter = this.DataManager.Pool.GetManager<HeaderFooterManager>().LoadHeaderFooter(headerFooterId);
                    // Language variants are loaded on demand, only when the list has a culture and
                    // they are not loaded yet.
                    if (tableList.LanguageCulture != null && !headerFooter.LanguagesLoaded)
                    {
                        this.DataManager.Pool.GetManager<HeaderFooterManager>().LoadHeaderFooterLanguages(new HeaderFooter[] { headerFooter }, false);
                    }
                    IHeaderFooter headerFooterLanguage = headerFooter.GetHeaderFooter(tableList.LanguageCulture);
                    if (headerFooterLanguage != null && !headerFooter.Geloescht)
                    {
                        // Font overrides are applied to the language variant before measuring, so
                        // the height reflects the list's font name and size settings.
                        if (tableList.Settings.HeaderFooterSameFontName)
                        {
                            HeaderFooterManagement.SetConsistentFont(headerFooterLanguage, tableList.Settings.FontName);
                        }
                        if (tableList.Settings.HeaderFooterSameFontSize)
                        {
                            HeaderFooterManagement.SetConsistentFont(headerFooterLanguage, tableList.Settings.FontSize);
                        }
                        Dictionary<int, string> rtfBoxes = new Dictionary<int, string>();
                        Dictionary<int, int> rtfWidthBoxes = new Dictionary<int, int>();
                        HeaderFooterBoxes boxTyp = headerFooter.BoxTyp;
                        // Box widths take WidthBoxLeft and WidthBoxRight as fractions of the page
                        // width, and the middle box gets the rest. Example: width 180 with three
                        // boxes, left 0.25 and right 0.2, gives 45, 99 and 36. Any other BoxTyp
                        // adds no boxes and leaves the height at 0.
                        switch (boxTyp)
                        {
                            case HeaderFooterBoxes.One:
                                rtfBoxes.Add(1, headerFooterLanguage.RtfMiddle);
                                rtfWidthBoxes.Add(1, pageWidth);
                                break;
                            case HeaderFooterBoxes.Two:
                                rtfBoxes.Add(1, headerFooterLanguage.RtfLeft);
                                rtfBoxes.Add(2, headerFooterLanguage.RtfMiddle);
                                int two1 = (int)(pageWidth * (double)headerFooter.WidthBoxLeft);
                                rtfWidthBoxes.Add(1, two1);
                                rtfWidthBoxes.Add(2, pageWidth - two1);
                                break;
                            case HeaderFooterBoxes.Three:
                                rtfBoxes.Add(1, headerFooterLanguage.RtfLeft);
                                rtfBoxes.Add(2, headerFooterLanguage.RtfMiddle);
                                rtfBoxes.Add(3, headerFooterLanguage.RtfRight);
                                int three1 = (int)(pageWidth * (double)headerFooter.WidthBoxLeft);
                                int three3 = (int)(pageWidth * (double)headerFooter.WidthBoxRight);
                                rtfWidthBoxes.Add(1, three1);
                                rtfWidthBoxes.Add(2, pageWidth - three1 - three3);
                                rtfWidthBoxes.Add(3, three3);
                                break;
                        }
                        // The static default is switched off so the measuring document does not
                        // take its default page settings from the printer. The finally block
                        // restores this process-wide value even if rendering throws.
                        bool useDefaultPrinter = C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings;
                        C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = false;
                        try
                        {
                            using (C1.C1Preview.C1PrintDocument doc = new C1.C1Preview.C1PrintDocument())
                            {
                                // Millimetre units match the box widths passed below, so the
                                // calculated height comes back in the same unit.
                                doc.DefaultUnit = C1.C1Preview.UnitTypeEnum.Mm;
                                doc.ResolvedUnit = C1.C1Preview.UnitTypeEnum.Mm;
                                foreach (int boxTypIndex in rtfBoxes.Keys)
                                {
                                    if (!string.IsNullOrEmpty(rtfBoxes[boxTypIndex]))
                                    {
                                        C1.C1Preview.RenderRichText rrtfBox = new C1.C1Preview.RenderRichText(rtfBoxes[boxTypIndex]);
                                        rrtfBox.Width = new C1.C1Preview.Unit(rtfWidthBoxes[boxTypIndex], C1.C1Preview.UnitTypeEnum.Mm);
                                        doc.Body.Children.Add(rrtfBox);
                                        // Height is calculated for the fixed box width with
                                        // automatic height. Each box is added to the body and
                                        // removed again after measuring, so boxes are measured one
                                        // at a time.
                                        C1.C1Preview.SizeD rtfSize = rrtfBox.CalcSize(new C1.C1Preview.Unit(rtfWidthBoxes[boxTypIndex], C1.C1Preview.UnitTypeEnum.Mm), C1.C1Preview.Unit.Auto);
                                        if (!rtfSize.IsEmpty)
                                        {
                                            if (height < rtfSize.Height)
                                            {
                                                height = (int)rtfSize.Height;
                                            }
                                        }
                                        doc.Body.Children.Remove(rrtfBox);
                                    }
                                }
                                doc.Clear();
                            }
                        }
                        finally
                        {
                            C1.C1Preview.C1PrintDocument.UsePrinterForDefaultPageSettings = useDefaultPrinter;
                        }
                    }
                    this.headerFooterHeights.Add(headerFooterId, height);
                }
                return height;
            }

            /// <summary>
            /// Transferiert die angegebenen Zeilen in eine neue Tabelle.
            /// Wenn <paramref name="removeRowsFromOldTable"/> gleich true ist, werden die Zeilen zusätzlich aus der alten Tabelle entfernt.
            /// </summary>
            public Dictionary<ReportTableRow, ReportTableRow> TransferRows(ReportTable newTable, IEnumerable<ReportTableRow> transferRows, bool removeRowsFromOldTable)
            {
                if (newTable == null) throw new ArgumentNullException("newTable");
                if (transferRows == null) throw new ArgumentNullException("transferRows");
                // Returns a map from each source row to its copy. Rows are sorted by Index first,
                // so the new table gets them in source order whatever order the caller used. An
                // empty input returns an empty map without touching either table. A row given
                // twice makes the map's Add throw after its copy has already been appended.
                Dictionary<ReportTableRow, ReportTableRow> newRows = new Dictionary<ReportTableRow, ReportTableRow>();
                List<ReportTableRow> list = new List<ReportTableRow>(transferRows);
                if (list.Count == 0) return newRows;
                list.Sort(
                    delegate(ReportTableRow x, ReportTableRow y)
                    {
                        return (x.Index.CompareTo(y.Index));
                    }
                );
                foreach (ReportTableRow row in list)
                {
                    ReportTableRow newRow = newTable.AddRow();
                    foreach (ReportTableColumn col in newTable.Columns)
                    {
                        ReportTableCell cellNewTable = newTable.GetCell(newRow, col);
                        // The source column is chosen by the new column's Index, so the source
                        // table needs at least as many columns as the new table, laid out in the
                        // same order.
                        ReportTableCell cellOldTable = row.Table.GetCell(row, row.Table.Columns[col.Index]);
                        cellNewTable.Assign(cellOldTable);
                    }
                    if (removeRowsFromOldTable)
                    {
                        // Removal follows the copy of each row; the order was fixed before any
                        // removal took place.
                        row.Table.RemoveRow(row);
                    }
                    newRows.Add(row, newRow);
                }
                return newRows;
            }

            protected virtual IEnumerable<ReportColumn> GetExpandableCheckColumns(bool checkInnerTables)
            {
                // With inner tables, the ReportColumns behind every table's columns are joined to
                // the report's own columns, with duplicates removed.
                if (checkInnerTables) return tableList.Report.Columns.Union(tableList.GetAllTables().SelectMany(x => x.Columns).Select(x => x.ReportColumn).Distinct()).Distinct();
                else return tableList.Report.Columns;
            }

            public void AutoSizeColumns()
            {
                AutoSizeColumns(false);
            }

            public void AutoSizeColumns(bool checkInnerTables)
            {
                // With inner tables, GetAllTables is walked in reverse order; otherwise only the
                // list's Tables are used. The last argument makes the measuring pass count inner
                // tables as cell content.
                IEnumerable<ReportTable> tablesAutoSize = (checkInnerTables ? tableList.GetAllTables().Reverse() : tableList.Tables);
                AutoSizeColumns(tablesAutoSize, GetExpandableCheckColumns(checkInnerTables), true, checkInnerTables);
            }

            /// <summary>
            /// Measures each not-yet-checked row of the given tables for the given columns and
            /// keeps, per report column, the widest width that exceeds the current width. That
            /// width is written to the matching column of every given table. When
            /// checkCuttingAllTablesAndAutoSizeExpanding is true, expandable page columns are
            /// refitted and cell texts re-cut across the whole list; otherwise only in the given
            /// tables.
            /// </summary>
            public void AutoSizeColumns(IEnumerable<ReportTable> tablesAutoSize, IEnumerable<ReportColumn> columnsAutoSize, bool checkCuttingAllTablesAndAutoSizeExpanding, bool checkInnerTableWidth)
            {
                Dictionary<ReportColumn, uint> expandColumns = new Dictionary<ReportColumn, uint>();
                List<ReportColumn> list = new List<ReportColumn>(columnsAutoSize);
                foreach (ReportTable table in tablesAutoSize)
                {
                    // Rows already measured for this table are skipped, so repeated calls only
                    // look at rows added since the last AutoSizeColumnsReset.
                    if (!this.checkedAutoSizeRows.TryGetValue(table, out Dictionary<ReportTableRow, object> checkedRows))
                    {
                        checkedRows = new Dictionary<ReportTableRow, object>();
                        this.checkedAutoSizeRows.Add(table, checkedRows);
                    }
                    foreach (ReportTableRow row in table.Rows)
                    {
                        if (!checkedRows.ContainsKey(row))
                        {
                            checkedRows.Add(row, null);
                            foreach (ReportColumn check in list)
                            {
                                ReportTableColumn column = table.FindColumn(check);
                                if (column != null && column.Visible && column.ExpandWidth == ReportExpands.CellText)
                                {
                                    ReportTableCell cell = table.GetCell(row, column);
                                    if (!string.IsNullOrEmpty(cell.Value) || (checkInnerTableWidth && cell.InnerTable != null))
                                    {
                                        // Any cell with a merge reference is skipped here, even
                                        // one whose merge start is itself, whereas GetRowHeight
                                        // does measure such a cell.
                                        if (cell.MergeStartCell == null)
                                        {
                                            float cellWidth;
                                            if (!checkInnerTableWidth || cell.InnerTable == null)
                                            {
                                                // Text width plus 1; a nested table counts the
                                                // summed widths of its visible columns instead.
                                                cellWidth = this.DataManager.GetTextWidth(cell) + 1F;
                                            }
                                            else
                                            {
                                                cellWidth = 0f;
                                                foreach (ReportTableColumn innerColumn in cell.InnerTable.Columns.Where(x => x.Visible))
                                                {
                                                    // INFO: Prozentangabe sollt vom Anwender bewusst gewählt werden/bekannt sein, deshalb nicht hier berücksichtigen.
                                                    cellWidth += innerColumn.Width;
                                                }
                                            }
                                            cellWidth += cell.BorderLeft + cell.BorderRight;
                                            // The width is truncated before comparing. Against a
                                            // column width of 12, a width of 12.7 becomes 12 and
                                            // leaves the column unchanged, while 13.2 becomes 13
                                            // and widens the column to 13.
                                            if ((uint)cellWidth > column.Width)
                                            {
                                                if (!expandColumns.ContainsKey(check))
                                                {
                                                    expandColumns.Add(check, (uint)cellWidth);
                                                }
                                                else if (expandColumns[check] < cellWidth)
                                                {
                                                    expandColumns[check] = (uint)cellWidth;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                // When no column needs widening, the method returns without refitting or
                // re-cutting, and the caches, including the checked rows, are kept.
                if (expandColumns.Count == 0)
                {
                    return;
                }
                foreach (ReportColumn check in expandColumns.Keys)
                {
                    foreach (ReportTable table in tablesAutoSize)
                    {
                        ReportTableColumn column = table.FindColumn(check);
                        if (column != null)
                        {
                            // Every given table that has this report column gets the recorded
                            // width, even where its own column was already wider.
                            column.Width = expandColumns[check];
                        }
                    }
                }
                // Page columns are refitted over tableList.Tables in the broad case, while
                // re-cutting below uses GetAllTables.
                foreach (ReportTable table in checkCuttingAllTablesAndAutoSizeExpanding ? tableList.Tables : tablesAutoSize)
                {
                    table.AutoSizeExpandablePageColumns();
                }
                foreach (ReportTable table in (checkCuttingAllTablesAndAutoSizeExpanding ? tableList.GetAllTables() : tablesAutoSize))
                {
                    foreach (ReportTableCell cell in table.Cells)
                    {
                        if (!string.IsNullOrEmpty(cell.Value))
                        {
                            // Texts are re-cut against the new widths through the data manager's
                            // CheckCuttingText.
                            cell.Value = this.dataManager.CheckCuttingText(cell, cell.Value);
                        }
                    }
                }
                // Clears measurements taken with the old widths.
                AutoSizeColumnsReset();
            }

            /// <summary>
            /// Dictionary leeren, falls zu einem späteren Zeitpunkt nachträglich weitere Spalten berechnet/hinzugefügt werden sollen.
            /// </summary>
            public void AutoSizeColumnsReset()
            {
                // Row heights depend on column widths, so both caches must be rebuilt once widths
                // change; headerFooterHeights is kept.
                this.rowHeights.Clear();
                this.checkedAutoSizeRows.Clear();
            }

            protected string GetTextUebertrag(System.Globalization.CultureInfo languageCulture)
            {
                return Vallalia.Languages.LTexte.GetText(1, languageCulture);
            }

            public virtual void DoRaster(bool ignoreSettings)
            {
                // Striping is skipped unless the list's Raster option is on or ignoreSettings is
                // true.
                if (!ignoreSettings && !this.TableList.Raster) return;
                DoRaster(this.TableList.Tables);
            }

            public void DoRaster(IEnumerable<ReportTable> tables)
            {
                if (tables == null) throw new ArgumentNullException("tables");
                Color graycolorrow = Color.FromArgb(255, 232, 232, 232);
                foreach (ReportTable table in tables)
                {
                    foreach (ReportTableRow row in table.Rows)
                    {
                        // Striping starts at the first row after the header rows and covers every
                        // second row. With 2 header rows, indexes 2, 4 and 6 get the light gray
                        // background.
                        if (row.Index >= table.RowHeaders.Count && ((row.Index - table.RowHeaders.Count) % 2) == 0)
                        {
                            foreach (ReportTableColumn col in table.Columns)
                            {
                                table.GetCell(row, col).BackColor = graycolorrow;
                            }
                        }
                    }
                }
            }

            public void Dispose()
            {
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Drops the references to the data manager and table list and empties rowHeights and
            /// headerFooterHeights; layout methods that reach DataManager or TableList cannot be
            /// used afterwards.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (disposing)
                {
                    this.dataManager = null;
                    this.tableList = null;
                    this.rowHeights.Clear();
                    this.headerFooterHeights.Clear();
                }
            }
        }
        #endregion
    }
}
