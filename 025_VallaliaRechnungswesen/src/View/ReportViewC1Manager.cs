/*
 * Converts a ReportTableList into a C1PrintDocument. CreatePrintDocument walks the list's tables
 * in order and gives the first table's header and footer to the default page layout. Each later
 * table's layout is attached to the table before it as a new-page layout change. CreatePageLayout
 * applies paper, margins and watermark and hands header and footer to GenerateHeaderFooter.
 * CreateRenderObject maps one ReportTable, recursing into inner tables, and then calls
 * CheckBordersHorizontal to rework rows with double lines or text-only borders. Both public
 * builders switch off the static UsePrinterForDefaultPageSettings flag and restore it in a finally
 * block.
 */
using System;
using System.Collections.Generic;
using C1.C1Preview;
using Vallalia.Rechnungswesen.Data;
using System.Drawing;
using Vallalia.Language;
using Vallalia.Kanzlei;
using Vallalia.Kanzlei.Media;
using DrariRia;
using Vallalia.Beratung;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace Vallalia.Rechnungswesen.View
{
    /// <summary>
    /// Declares no fields of its own apart from the border constant, so every builder call works
    /// only from the ReportTableList it is given.
    /// </summary>
    public class ReportViewC1Manager : ReportViewBaseManager
    {
        const double borderMultiplikator = 0.3;

        /// <summary>
        /// Passes the string straight to the base constructor and does no setup of its own.
        /// </summary>
        public ReportViewC1Manager(string laufwerk)
            : base(laufwerk)
        { 

        }

        public ReportViewC1Manager(Vallalia.ManagerPool managerPool)
            : base(managerPool)
        {
        }

        /// <summary>
        /// Builds a new PageLayout on every call, one per table transition. Paper, margins and
        /// watermark always come from tableList.Settings, so layouts within one document differ
        /// only in the header and footer picked by the two ids.
        /// </summary>
        private PageLayout CreatePageLayout(ReportTableList tableList, HeaderFooterPrintdocument doc, long headerId, long footerId)
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");

            if (doc == null)
                throw new ArgumentNullException("doc");


            PageLayout pageLayout = new PageLayout();
            pageLayout.PageSettings = new C1PageSettings();
            pageLayout.PageSettings.PaperKind = tableList.Settings.PaperKind;

            // Explicit width and height are set only for Custom paper; for any other PaperKind the
            // size follows from the kind itself.
            if (pageLayout.PageSettings.PaperKind == System.Drawing.Printing.PaperKind.Custom)
            {
                pageLayout.PageSettings.Width = new Unit(tableList.Settings.PageWidth, UnitTypeEnum.Document);
                pageLayout.PageSettings.Height = new Unit(tableList.Settings.PageHeight, UnitTypeEnum.Document);
            }

            pageLayout.PageSettings.Landscape = tableList.Settings.Landscape;
            // Margins use document units, the same unit CreatePrintDocument sets as the document's
            // DefaultUnit.
            pageLayout.PageSettings.LeftMargin = new Unit(tableList.Settings.MarginLeft, UnitTypeEnum.Document);
            pageLayout.PageSettings.RightMargin = new Unit(tableList.Settings.MarginRight, UnitTypeEnum.Document);
            pageLayout.PageSettings.TopMargin = new Unit(tableList.Settings.MarginTop, UnitTypeEnum.Document);
            pageLayout.PageSettings.BottomMargin = new Unit(tableList.Settings.MarginBottom, UnitTypeEnum.Document);


            // Runs before the watermark is set. It adds nothing when both ids are 0, as
            // CreatePrintDocumentInfoNoData passes.
            GenerateHeaderFooter(tableList, doc, pageLayout, headerId, footerId);

            // The watermark is fixed light grey Arial 68, centred and rotated 30 degrees in
            // landscape or 60 in portrait; an empty or null Watermark setting leaves the layout
            // without one.
            if (!string.IsNullOrEmpty(tableList.Settings.Watermark))
            {
                RenderText watermark = new RenderText(tableList.Settings.Watermark, new Font("Arial", 68),
                Color.FromArgb(214, 214, 214));
                watermark.Style.TextAlignHorz = AlignHorzEnum.Center;
                watermark.Style.TextAlignVert = AlignVertEnum.Center;
                watermark.Style.TextAngle = ((float)(tableList.Settings.Landscape ? 30 : 60));
                pageLayout.Watermark = watermark;
            }

            return pageLayout; 
        }

        /// <summary>
        /// Attaches the header and footer identified by the two ids to pageLayout. An id above 0 is
        /// loaded, and any other id means none. The parser object from GetHeaderFooterParser
        /// supplies the language culture for generation.
        /// </summary>
        private void GenerateHeaderFooter(ReportTableList tableList, HeaderFooterPrintdocument doc, PageLayout pageLayout, long headerId, long footerId)
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");

            if (pageLayout == null)
                throw new ArgumentNullException("pageLayout");

            // The early return covers only both ids being 0; negative ids fall through, load
            // nothing, and end at the null check below.
            if (headerId == 0 && footerId == 0)
                return;


            HeaderFooter header = headerId > 0 ? LoadHeaderFooter(tableList, headerId) : null,
                         footer = footerId > 0 ? LoadHeaderFooter(tableList, footerId) : null;

            // Also returns when LoadHeaderFooter yields null for both ids, so an unknown id
            // silently produces a page without header or footer.
            if (header == null && footer == null)
                return;

            Baustein baustein;
            bool isTempBaustein;
            // Returns the parser object plus a flag telling whether it was created only for this
            // call.
            GetHeaderFooterParser(tableList, out baustein, out isTempBaustein);

            if (baustein != null)
            {
                // The conditional using disposes the object only when it is temporary; using on a
                // null expression does nothing, so a non-temporary one is left alive after this
                // block.
                using (isTempBaustein ? baustein : null)
                {
                    if (header != null)
                    {
                        // Both checks take the header by ref and may replace the instance, so
                        // GenerateC1HeaderFooter receives whatever object they leave; the footer
                        // below goes through the same sequence.
                        CheckConsistentFont(tableList, ref header);
                        CheckDruckdatumAndTitle(tableList, ref header, baustein);
                        HeaderFooterManagement.GenerateC1HeaderFooter(doc, pageLayout, header, baustein, baustein.LanguageCulture);
                    }

                    if (footer != null)
                    {
                        CheckConsistentFont(tableList, ref footer);
                        CheckDruckdatumAndTitle(tableList, ref footer, baustein);

                        HeaderFooterManagement.GenerateC1HeaderFooter(doc, pageLayout, footer, baustein, baustein.LanguageCulture); 
                    }
                }
            }
        }

        /// <summary>
        /// Creates a RenderTable with exactly as many rows and columns as the ReportTable, so data
        /// indices can address render cells directly. Columns and rows are set up first, then
        /// cells, then the border post-pass. Inner tables are converted through a recursive call.
        /// </summary>
        private RenderObject CreateRenderObject(ReportTable dataTable, C1PrintDocument doc)
        {
            if (dataTable == null)
                throw new ArgumentNullException("dataTable");

            if (doc == null)
                throw new ArgumentNullException("doc");

            RenderTable renderTable = new RenderTable(dataTable.Rows.Count, dataTable.Columns.Count);
            // Lets the table break across pages both across columns and down rows.
            renderTable.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
            renderTable.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
            // This "auto" width is overwritten further down by the summed column widths.
            renderTable.Width = "auto";

            renderTable.Style.FontName = dataTable.ParentList.Settings.FontName;
            renderTable.Style.FontSize = dataTable.ParentList.Settings.FontSize;

            // Cells get 0.5 document units of horizontal padding and none vertically, while the
            // table itself has no padding.
            renderTable.CellStyle.Padding.Left = new Unit(0.5, UnitTypeEnum.Document);
            renderTable.CellStyle.Padding.Right = new Unit(0.5, UnitTypeEnum.Document);
            renderTable.CellStyle.Padding.Top = Unit.Empty;
            renderTable.CellStyle.Padding.Bottom = Unit.Empty;

            renderTable.Style.Padding.Left = Unit.Empty;
            renderTable.Style.Padding.Right = Unit.Empty;
            renderTable.Style.Padding.Top = Unit.Empty;
            renderTable.Style.Padding.Bottom = Unit.Empty;

            // Marks the first RowHeaders.Count rows as a page-header group so they repeat on each
            // page, e.g. 2 header rows repeat rows 0 and 1.
            if (dataTable.RowHeaders.Count > 0)
                renderTable.RowGroups[0, dataTable.RowHeaders.Count].PageHeader = true;

            foreach (ReportTableRow dataRow in dataTable.Rows)
            {
                // Hidden rows are kept but made invisible rather than removed, so render row
                // indices stay equal to dataRow.Index.
                TableRow renderRow = renderTable.Rows[dataRow.Index];
                renderRow.CanSplit = true;

                if (!dataRow.Visible)
                    renderRow.Visible = false;
            }

            // Only visible columns add to the total width, while hidden columns still receive
            // their own width and are just hidden.
            uint width = 0;

            foreach (ReportTableColumn dataCol in dataTable.Columns)
            {
                TableCol renderCol = renderTable.Cols[dataCol.Index];
                renderCol.CanSplit = true;
                renderCol.Width = new Unit(dataCol.Width, UnitTypeEnum.Document);

                if (!dataCol.Visible)
                    renderCol.Visible = false;
                else
                    width += dataCol.Width;

                // Column alignment sets the default for all cells of the column; values outside
                // the three cases leave the library default.
                switch (dataCol.AlignmentHorz)
                {
                    case ReportAlignmentHorz.Left:
                        renderCol.Style.TextAlignHorz = AlignHorzEnum.Left;
                        break;
                    case ReportAlignmentHorz.Center:
                        renderCol.Style.TextAlignHorz = AlignHorzEnum.Center;
                        break;
                    case ReportAlignmentHorz.Right:
                        renderCol.Style.TextAlignHorz = AlignHorzEnum.Right;
                        break;
                }

                switch (dataCol.AlignmentVert)
                {
                    case ReportAlignmentVert.Top:
                        renderCol.Style.TextAlignVert = AlignVertEnum.Top;
                        break;
                    case ReportAlignmentVert.Center:
                        renderCol.Style.TextAlignVert = AlignVertEnum.Center;
                        break;
                    case ReportAlignmentVert.Bottom:
                        renderCol.Style.TextAlignVert = AlignVertEnum.Bottom;
                        break;
                }
            }

            // A table with an OuterCell loses one unit of total width, e.g. visible columns of 40
            // and 60 give 100, or 99 with an OuterCell.
            if (dataTable.OuterCell != null)
                width--;

            renderTable.Width = new Unit(width, UnitTypeEnum.Document);

            // Cells covered by a merge (MergeStartCell is another cell) are skipped, so only the
            // start cell's content and style reach the render table; cells of hidden columns are
            // skipped too.
            foreach (ReportTableCell dataCell in dataTable.Cells)
            {
                if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell)
                    continue;

                if (!dataCell.Column.Visible) 
                    continue;

                TableCell renderCell = renderTable.Cells[dataCell.Row.Index, dataCell.Column.Index];

                // An inner table and an image may both be added to the same cell area; in that
                // case the cell's text value is not rendered.
                if(dataCell.InnerTable != null || dataCell.Image != null)
                {
                    if (dataCell.InnerTable != null)
                        renderCell.Area.Children.Add(CreateRenderObject(dataCell.InnerTable, doc));
                    
                    if (dataCell.Image != null)
                        CreateImage(dataCell, renderCell, doc); 
                }
                else if (string.IsNullOrEmpty(dataCell.Value) || dataCell.Value == "\xD\xA")
                {
                    // An empty value or a lone CR LF becomes a single space, so the cell still
                    // holds text content.
                    renderCell.Text = " ";
                }
                else 
                {
                    
                    renderCell.Text = dataCell.Value;

                    // Right-aligned text ending in a space gets 0.8 mm right padding instead of
                    // the table's 0.5 units; the cell's alignment falls back to its column's when
                    // it has none.
                    if (dataCell.Value.EndsWith(" "))
                    {
                        if (dataCell.AlignmentHorz.GetValueOrDefault(dataCell.Column.AlignmentHorz) == ReportAlignmentHorz.Right)
                            renderCell.CellStyle.Padding.Right = new Unit("0.8mm");
                    }
                    

                    // Each style flag is tested separately, so a combined value such as Bold |
                    // Italic sets both; Regular leaves the table defaults.
                    if (dataCell.FontStyle != System.Drawing.FontStyle.Regular)
                    {
                        renderCell.Style.FontBold = ((dataCell.FontStyle & FontStyle.Bold) == FontStyle.Bold);
                        renderCell.Style.FontItalic = ((dataCell.FontStyle & FontStyle.Italic) == FontStyle.Italic);
                        renderCell.Style.FontStrikeout = ((dataCell.FontStyle & FontStyle.Strikeout) == FontStyle.Strikeout);
                        renderCell.Style.FontUnderline = ((dataCell.FontStyle & FontStyle.Underline) == FontStyle.Underline);
                    }

                    // A cell alignment is written only when it differs from its column's, because
                    // the column style already supplies the matching case.
                    if (dataCell.AlignmentHorz.HasValue)
                    {
                        if (dataCell.Column.AlignmentHorz != dataCell.AlignmentHorz.Value)
                        {
                            switch (dataCell.AlignmentHorz.Value)
                            {
                                case ReportAlignmentHorz.Left:
                                    renderCell.Style.TextAlignHorz = AlignHorzEnum.Left;
                                    break;
                                case ReportAlignmentHorz.Center:
                                    renderCell.Style.TextAlignHorz = AlignHorzEnum.Center;
                                    break;
                                case ReportAlignmentHorz.Right:
                                    renderCell.Style.TextAlignHorz = AlignHorzEnum.Right;
                                    break;

                            }
                        }
                    }

                    if (dataCell.AlignmentVert.HasValue)
                    {
                        if (dataCell.AlignmentVert.Value != dataCell.Column.AlignmentVert)
                        {
                            switch (dataCell.AlignmentVert.Value)
                            {
                                case ReportAlignmentVert.Top:
                                    renderCell.Style.TextAlignVert = AlignVertEnum.Top;
                                    break;
                                case ReportAlignmentVert.Center:
                                    renderCell.Style.TextAlignVert = AlignVertEnum.Center;
                                    break;
                                case ReportAlignmentVert.Bottom:
                                    renderCell.Style.TextAlignVert = AlignVertEnum.Bottom;
                                    break;
                            }
                        }
                    }

                    // Font size and name are overridden only where they differ from the list
                    // settings already applied to the table style.
                    if (dataCell.FontSize != dataTable.ParentList.Settings.FontSize)
                        renderCell.Style.FontSize = dataCell.FontSize;

                    if (dataCell.FontName != dataTable.ParentList.Settings.FontName)
                        renderCell.Style.FontName = dataCell.FontName;
                }

                // Colours, borders, spans and tags apply to every cell that reached this point,
                // including cells holding images or inner tables.
                if (!dataCell.ForeColor.IsEmpty)
                    renderCell.Style.TextColor = dataCell.ForeColor;

                if (!dataCell.BackColor.IsEmpty)
                    renderCell.Style.BackColor = dataCell.BackColor;

                if (dataCell.BorderLeft != 0)
                    renderCell.Style.Borders.Left = new LineDef(new Unit(dataCell.BorderLeft * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                if (dataCell.BorderRight != 0)
                    renderCell.Style.Borders.Right = new LineDef(new Unit(dataCell.BorderRight * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                if (dataCell.BorderTop != 0)
                    renderCell.Style.Borders.Top = new LineDef(new Unit(dataCell.BorderTop * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                if (dataCell.BorderBottom != 0)
                    renderCell.Style.Borders.Bottom = new LineDef(new Unit(dataCell.BorderBottom * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                // ColSpan counts the extra columns, so ColSpan 2 makes the render cell span 3
                // columns, and 0 leaves it single.
                if (dataCell.ColSpan > 0)
                    renderCell.SpanCols = dataCell.ColSpan + 1;

                // The data cell is kept as the render cell's tag only when it carries Userdata.
                if(dataCell.Userdata != null)
                    renderCell.Tag = dataCell;
            }

            // Must run after the cells are filled, because it reads each cell's RenderObject and
            // inserts rows into renderTable.
            CheckBordersHorizontal(dataTable, renderTable);

            return renderTable;
        }

        /// <summary>
        /// The image's Width and Height numbers are used directly as millimetres, e.g. an image 40
        /// wide and 20 high is laid out 40 mm by 20 mm, then aligned inside the cell.
        /// </summary>
        private void CreateImage(ReportTableCell dataCell, TableCell renderCell, C1PrintDocument doc)
        {
            C1.C1Preview.RenderImage renderImage = new RenderImage(doc, dataCell.Image);
            renderImage.Width = new Unit(dataCell.Image.Width, UnitTypeEnum.Mm);
            renderImage.Height = new Unit(dataCell.Image.Height, UnitTypeEnum.Mm);

            switch (dataCell.ImageAlignmentHort)
            {
                case ReportAlignmentHorz.Left:
                    renderImage.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Left;
                    break;
                case ReportAlignmentHorz.Center:
                    renderImage.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Center;
                    break;
                case ReportAlignmentHorz.Right:
                    renderImage.Style.ImageAlign.AlignHorz = ImageAlignHorzEnum.Right;
                    break;
            }

            switch (dataCell.ImageAlignmentVert)
            {
                case ReportAlignmentVert.Top:
                    renderImage.Style.ImageAlign.AlignVert = ImageAlignVertEnum.Top;
                    break;
                case ReportAlignmentVert.Center:
                    renderImage.Style.ImageAlign.AlignVert = ImageAlignVertEnum.Center;
                    break;
                case ReportAlignmentVert.Bottom:
                    renderImage.Style.ImageAlign.AlignVert = ImageAlignVertEnum.Bottom;
                    break;
            }

            renderCell.Area.Children.Add(renderImage);
        }

        /// <summary>
        /// Walks rows from bottom to top, so a spacer row inserted below row i never shifts rows
        /// still to be visited, and dataTable.Rows[i] keeps matching render row i.
        /// </summary>
        private void CheckBordersHorizontal(ReportTable dataTable, RenderTable renderTable)
        {
            for (int i = renderTable.Rows.Count - 1; i >= 0; i--)
            {
                TableRow renderRow = renderTable.Rows[i];
                ReportTableRow dataRow = dataTable.Rows[i];
                
                // Both flags are gathered from merge start cells of the row and from the single
                // row of any one-row inner table in it; inner tables with more rows are not
                // inspected.
                bool hasBorderHorzOnlyText = false;
                bool hasDoubleLine = false;
                
                foreach (ReportTableColumn dataCol in dataTable.Columns)
                {
                    ReportTableCell dataCell = dataTable.GetCell(dataRow, dataCol);

                    if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell)
                        continue;

                    hasDoubleLine = hasDoubleLine || (dataCell.BorderBottom != 0 && dataCell.BorderBottomDoubleLine);

                    hasBorderHorzOnlyText = hasBorderHorzOnlyText
                                                || ((dataCell.BorderTop != 0 || dataCell.BorderBottom != 0)
                                                    && dataCell.BorderHorzOnlyText);

                    if (dataCell.InnerTable != null && dataCell.InnerTable.Rows.Count == 1)
                    {
                        ReportTable innerTable = dataCell.InnerTable;

                        foreach (ReportTableColumn innerCol in innerTable.Columns)
                        {
                            ReportTableCell innerCell = innerTable.GetCell(innerTable.Rows[0], innerCol);

                            if (innerCell.MergeStartCell != null && innerCell.MergeStartCell != innerCell)
                                continue;

                            hasDoubleLine = hasDoubleLine || (innerCell.BorderBottom != 0 && innerCell.BorderBottomDoubleLine);

                            hasBorderHorzOnlyText = hasBorderHorzOnlyText
                                                    || ((innerCell.BorderTop != 0 || innerCell.BorderBottom != 0)
                                                        && innerCell.BorderHorzOnlyText);
                        }
                    }
                }

                if (hasBorderHorzOnlyText || hasDoubleLine)
                {
                    // The spacer-row path is taken only when the row has no text-only border; if
                    // both occur, the nested-table path below draws double lines inside each cell
                    // instead.
                    if (!hasBorderHorzOnlyText && hasDoubleLine)
                    {
                        #region doppelte Linie

                        // Stays -1 until the first double-line cell is found, so a row gets at
                        // most one spacer row whatever number of cells need it.
                        int newRowIndex = -1; 

                        foreach (ReportTableColumn dataCol in dataTable.Columns)
                        {
                            ReportTableCell dataCell = dataTable.GetCell(dataRow, dataCol);

                            if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell)
                                continue;

                            if (dataCell.BorderBottom == 0 || !dataCell.BorderBottomDoubleLine)
                                continue;

                            if (newRowIndex == -1)
                            {
                                // For the last row the table is grown by one; otherwise a row is
                                // inserted directly below row i.
                                if (i + 1 == renderTable.Rows.Count)
                                    renderTable.Rows.Count++;
                                else
                                    renderTable.Rows.Insert(i + 1);

                                newRowIndex = i + 1;
                                // The spacer is 3 pixels high; its bottom border, under the
                                // original cell's bottom border, forms the second line.
                                renderTable.Rows[newRowIndex].Height = new Unit(3, UnitTypeEnum.Pixel);

                                // Copies column spans from row i so spacer cells line up under
                                // merged cells above.
                                for(int j=0; j< renderTable.Cols.Count; j++)
                                {
                                    if (renderTable.Cells[i, j].SpanCols > 1)
                                        renderTable.Cells[newRowIndex, j].SpanCols = renderTable.Cells[i, j].SpanCols;
                                }
                            }

                            // Each double-line cell gets its second line in the spacer cell of the
                            // same column.
                            renderTable.Cells[newRowIndex, dataCell.Column.Index].Style.Borders.Bottom =
                                new LineDef(new Unit(dataCell.BorderBottom * borderMultiplikator, UnitTypeEnum.Document), Color.Black);
                        }

                        #region Border Left/Right

                        // True whenever a spacer was inserted, since newRowIndex is then at least
                        // 1.
                        if (newRowIndex > 0)
                        {
                            // Carries left and right borders through the spacer so vertical lines
                            // are not broken. Single bottom borders move down to the spacer and
                            // are cleared on the original row, so single and double lines end at
                            // the same height. This loop does not skip cells covered by a merge.
                            foreach (ReportTableColumn dataCol in dataTable.Columns)
                            {
                                ReportTableCell dataCell = dataTable.GetCell(dataRow, dataCol);
                                TableCell renderCell = renderTable.Cells[newRowIndex, dataCell.Column.Index];

                                if (dataCell.BorderLeft != 0)
                                    renderCell.Style.Borders.Left = new LineDef(new Unit(dataCell.BorderLeft * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                                if (dataCell.BorderRight != 0)
                                    renderCell.Style.Borders.Right = new LineDef(new Unit(dataCell.BorderRight * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                                if (dataCell.BorderBottom != 0 && !dataCell.BorderBottomDoubleLine)
                                {
                                    renderCell.Style.Borders.Bottom = new LineDef(new Unit(dataCell.BorderBottom * borderMultiplikator, UnitTypeEnum.Document), Color.Black);

                                    renderCell = renderTable.Cells[newRowIndex - 1, dataCell.Column.Index];
                                    renderCell.Style.Borders.Bottom = LineDef.Empty;
                                }
                            }
                        }

                        #endregion
                        #endregion
                    }
                    else if (hasBorderHorzOnlyText)
                    {
                        #region Border Horizontal Only Text
                        // For each merge start cell without an inner table, the cell's own top and
                        // bottom borders are cleared and its content is rebuilt inside a one-cell
                        // nested table that carries those borders.
                        foreach (ReportTableColumn dataCol in dataTable.Columns)
                        {
                            ReportTableCell dataCell = dataTable.GetCell(dataRow, dataCol);

                            if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell)
                                continue;

                            if (dataCell.InnerTable != null)
                                continue;


                            TableCell renderCell = renderTable.Cells[dataCell.Row.Index, dataCell.Column.Index];
                            renderCell.Style.Borders.Top =  LineDef.Empty;
                            renderCell.Style.Borders.Bottom = LineDef.Empty;

                            // Only cells with a RenderObject are wrapped; a clone of it becomes
                            // the content of the nested table and the original is removed further
                            // down.
                            if (renderCell.RenderObject != null)
                            {
                                RenderObject renderText = renderCell.RenderObject.Clone();

                                RenderTable tableHorzText = new RenderTable();
                                tableHorzText.SplitHorzBehavior = SplitBehaviorEnum.SplitIfNeeded;
                                tableHorzText.SplitVertBehavior = SplitBehaviorEnum.SplitIfNeeded;
                               
                                tableHorzText.CellStyle.Padding.All = Unit.Empty;
                                tableHorzText.Style.Padding.All = Unit.Empty;

                                tableHorzText.Rows.Count = 1;
                                tableHorzText.Cols.Count = 1;

                                // Alignment is copied from the cell style so the content sits
                                // where it did before wrapping.
                                tableHorzText.CellStyle.TextAlignHorz = renderCell.CellStyle.TextAlignHorz;
                                tableHorzText.CellStyle.TextAlignVert = renderCell.CellStyle.TextAlignVert;

                                if (dataCell.BorderTop != 0)
                                    tableHorzText.Cells[0, 0].Style.Borders.Top = new LineDef(new Unit(dataCell.BorderTop * borderMultiplikator, UnitTypeEnum.Document), Color.Black);
                                
                                tableHorzText.Cells[0, 0].RenderObject = renderText;
                                tableHorzText.Cells[0, 0].CellStyle.Padding.Left = new Unit(0.5, UnitTypeEnum.Document);
                                tableHorzText.Cells[0, 0].CellStyle.Padding.Right = new Unit(0.5, UnitTypeEnum.Document);

                                var rt = renderText as RenderText;
                                if (rt != null && !string.IsNullOrEmpty(rt.Text) && rt.Text.EndsWith(" "))
                                {
                                    // The nested cell uses 0.9 mm here, while CreateRenderObject
                                    // uses 0.8 mm for the same trailing-space case.
                                    if (dataCell.AlignmentHorz.GetValueOrDefault(dataCell.Column.AlignmentHorz) == ReportAlignmentHorz.Right)
                                        tableHorzText.Cells[0, 0].CellStyle.Padding.Right = new Unit("0.9mm");
                                }

                                if (dataCell.BorderBottom != 0)
                                {
                                    tableHorzText.Cells[0, 0].Style.Borders.Bottom = new LineDef(new Unit(dataCell.BorderBottom * borderMultiplikator, UnitTypeEnum.Document), Color.Black);
                                    
                                    // A double line adds a second 3-pixel row inside the nested
                                    // table, with its own bottom border.
                                    if (dataCell.BorderBottomDoubleLine)
                                    {
                                        tableHorzText.Rows.Count++;
                                        tableHorzText.Rows[tableHorzText.Rows.Count - 1].Height = new Unit(3, UnitTypeEnum.Pixel);
                                        tableHorzText.Cells[tableHorzText.Rows.Count - 1, 0].Style.Borders.Bottom =
                                            new LineDef(new Unit(dataCell.BorderBottom * borderMultiplikator, UnitTypeEnum.Document), Color.Black);
                                    }
                                }

                                // With BorderHorzOnlyText, the nested column width is bound to the
                                // expression "<name>.width" of the auto-sized content, so the
                                // lines span only the text width. Cells without the flag, in a row
                                // where another cell has it, keep a full-width nested table.
                                if (dataCell.BorderHorzOnlyText)
                                {
                                    renderText.Name = CreateQualifiedName();
                                    renderText.Width = Unit.Auto;
                                    tableHorzText.Cols[0].Width = renderText.Name + ".width";
                                    
                                    tableHorzText.Width = Unit.Auto;
                                }

                                // Clearing the cell's object and padding leaves the nested table
                                // as the cell's only content.
                                renderCell.RenderObject = null;
                                renderCell.Area.Style.Padding.All = Unit.Empty;
                                renderCell.Area.Children.Add(tableHorzText);
                            }
                        }

                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// The first table's header and footer ids feed the default layout. Every table but the
        /// last gets LayoutChangeAfter with the next table's layout, so each following table starts
        /// on a new page. With three tables: default from T0, T0 switches to T1's layout, T1 to
        /// T2's, and T2 to none. An empty Tables list gives an empty body with no default layout
        /// set.
        /// </summary>
        public C1PrintDocument CreatePrintDocument(Vallalia.Rechnungswesen.Data.ReportTableList tableList)
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");

            
            // The static flag is turned off so page settings come from the built layouts and not
            // from a printer; finally restores the saved value even when building throws.
            bool p = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            try
            {
                
                HeaderFooterPrintdocument doc = new HeaderFooterPrintdocument();
                // Sets "#:" and ":#" as the document's tag delimiters;
                // CreatePrintDocumentInfoNoData does not set these.
                doc.TagOpenParen = "#:"; 
                doc.TagCloseParen = ":#";
                doc.StartSeitennummerierung = tableList.Settings.StartSeitennummerierung;
                doc.DocumentInfo.Title = ReportManager.CreateQualifiedDocumentName(tableList.Report.Bezeichnung);
                doc.DefaultUnit = UnitTypeEnum.Document;

                for (int i = 0; i < tableList.Tables.Count; i++)
                {
                    if (i == 0)
                    {
                        long hId = tableList.GetHeaderFooterId(tableList.Tables[i], true);
                        long fId = tableList.GetHeaderFooterId(tableList.Tables[i], false);
                        doc.PageLayouts.Default = CreatePageLayout(tableList, doc, hId, fId);
                    }

                    RenderObject t = CreateRenderObject(tableList.Tables[i], doc);

                    if (i < tableList.Tables.Count - 1)
                    {
                        long hId = tableList.GetHeaderFooterId(tableList.Tables[i + 1], true);
                        long fId = tableList.GetHeaderFooterId(tableList.Tables[i + 1], false);
                        t.LayoutChangeAfter = new LayoutChangeNewPage(CreatePageLayout(tableList, doc, hId, fId));
                    }

                    doc.Body.Children.Add(t);
                }

                return doc;
            }
            finally
            {
                C1PrintDocument.UsePrinterForDefaultPageSettings = p;
            }
        }
        
        /// <summary>
        /// Hidden from editor member lists. Builds a one-page document using the list's page
        /// settings, with ids 0 so no header or footer, and a centred bold German message saying no
        /// values were found for the report.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1PrintDocument CreatePrintDocumentInfoNoData(ReportTableList tableList)
        {
            if (tableList == null)
                throw new ArgumentNullException("tableList");

            bool p = C1PrintDocument.UsePrinterForDefaultPageSettings;
            C1PrintDocument.UsePrinterForDefaultPageSettings = false;
            try
            {
                HeaderFooterPrintdocument doc = new HeaderFooterPrintdocument();
                doc.StartSeitennummerierung = tableList.Settings.StartSeitennummerierung;
                doc.DocumentInfo.Title = ReportManager.CreateQualifiedDocumentName(tableList.Report.Bezeichnung);
                doc.DefaultUnit = UnitTypeEnum.Document;

                doc.PageLayouts.Default = CreatePageLayout(tableList, doc, 0, 0);

                RenderText message = new RenderText("Es wurden keine Werte für die Auswertung gefunden!");
                message.Style.FontName = tableList.Settings.FontName;
                message.Style.FontSize = tableList.Settings.FontSize;
                message.Style.FontBold = true;

                message.Style.TextAlignHorz = AlignHorzEnum.Center;

                doc.Body.Children.Add(message);

                return doc;
            }
            finally
            {
                C1PrintDocument.UsePrinterForDefaultPageSettings = p;
            }
        }

        /// <summary>
        /// Returns "TC_" followed by a new GUID with every non-alphanumeric character removed, i.e.
        /// the 32 hex digits without hyphens. This gives a unique object name that can appear
        /// inside a width expression such as "&lt;name&gt;.width".
        /// </summary>
        static string CreateQualifiedName()
        {
            Regex rgx = new Regex("[^a-zA-Z0-9]");
            return "TC_" + rgx.Replace(System.Guid.NewGuid().ToString(), string.Empty);
        }
    }

}
