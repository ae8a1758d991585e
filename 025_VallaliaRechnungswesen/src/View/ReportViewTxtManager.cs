/*
 * Lays out a ReportTableList as tables in a TX Text Control server document. The public
 * CreateTable first applies page size, margins and header/footer from the first table. It then
 * builds each ReportTable as a native table, recursing into nested inner tables and placing cell
 * images. Between two tables it adds a form feed when their header/footer ids match, or a new
 * section with its own page settings when they differ. After a table's cells are filled,
 * CheckBordersHorizontal reworks rows with double bottom borders or text-only horizontal lines,
 * and invisible columns are removed. Every table id comes from FindFreeTableId, which keeps
 * counting upward in a field shared by all calls on one instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using SpreadsheetGear;
using System.Drawing;
using System.Windows.Forms;

using DrariRia;
using Vallalia.DALC;
using Vallalia.DALC.DataSets;
using Vallalia.Kanzlei;
using Vallalia.Data;
using Vallalia.Terminals;
using Vallalia.ConverterService;
using Vallalia.Medien;
using Vallalia.Connector;
using Vallalia.Languages;
using Vallalia.Auftraege;
using Vallalia.Korrespondenz;
using Vallalia.Kanzlei.Text;
using Vallalia.Kanzlei.Forms;
using Vallalia.Rechnungswesen.Data;
using Vallalia.Beratung;
using Vallalia.Kanzlei.Forms.Exporters;
using Vallalia.Kanzlei.Text20;

namespace Vallalia.Rechnungswesen.View
{
    #region ReportViewTxtManager

    public class ReportViewTxtManager : ReportViewBaseManager
	{
        #region Fields

        /// <summary>
        /// Each border width from the report model is multiplied by this factor before it is given
        /// to the text control, so a border of 2 becomes 28.
        /// </summary>
        private const int borderMultiplikator = 14;
        /// <summary>
        /// Last table id handed out. FindFreeTableId pre-increments it, so the first id probed is
        /// 101. The value persists across calls on the same instance, so ids below it are never
        /// probed again.
        /// </summary>
        private int checkAboveFreeTableId = 100;
        #endregion

        #region Contructors

		/// <summary>
		/// Both constructors only forward to the base manager, which provides the Laufwerk and Pool
		/// members used when measuring text in CheckBordersHorizontal.
		/// </summary>
		public ReportViewTxtManager(string laufwerk) : base(laufwerk)
		{
		}

        public ReportViewTxtManager(Vallalia.ManagerPool managerPool) : base(managerPool)
        {            
		}
		#endregion
        #region PageSettings

        /// <summary>
        /// Header and footer ids are taken from the first table only. With an empty table list both
        /// ids are 0, and GenerateHeaderFooter then adds no header or footer.
        /// </summary>
        public void SetPageSettings(ReportTableList tableList, ITxServerTextControl txt)
        {
            long headerId = tableList.Tables.Count > 0 ? tableList.GetHeaderFooterId(tableList.Tables[0], true) : 0;
            long footerId = tableList.Tables.Count > 0 ? tableList.GetHeaderFooterId(tableList.Tables[0], false) : 0;

            SetPageSettings(tableList, txt, headerId, footerId);
        }


        /// <summary>
        /// Configures the current section; CreateTable calls it again after each AddSection, so it
        /// always acts on the section that was just added.
        /// </summary>
        private void SetPageSettings(ReportTableList tableList, ITxServerTextControl txt, long headerId, long footerId)
        {
            if (tableList == null) throw new ArgumentNullException("tableList");
            if (txt == null) throw new ArgumentNullException("txt");

            ITxSection txSection = txt.Sections.GetItem();

            // Landscape is cleared before the page size is assigned and set from the settings
            // afterwards, so the width/height pair is applied with the flag off.
            txSection.Format.Landscape = false;
            txSection.Format.PageSize = new Size(ReportUtils.ConvertMmToInHs(tableList.Settings.PageWidth), ReportUtils.ConvertMmToInHs(tableList.Settings.PageHeight));
            txSection.Format.Landscape = tableList.Settings.Landscape;
            // Margins takes left, right, top, bottom in that order; each value is converted from
            // the millimetre settings with ConvertMmToInHs.
            txSection.Format.PageMargins = new System.Drawing.Printing.Margins(ReportUtils.ConvertMmToInHs(tableList.Settings.MarginLeft), ReportUtils.ConvertMmToInHs(tableList.Settings.MarginRight), ReportUtils.ConvertMmToInHs(tableList.Settings.MarginTop), ReportUtils.ConvertMmToInHs(tableList.Settings.MarginBottom));

            // Page numbering is restarted only when a header or footer was actually generated and
            // the start page is above 1. The start number itself is written into the page number
            // fields inside GenerateHeaderFooter.
            if (GenerateHeaderFooter(tableList, txt, txSection, headerId, footerId))
            {
                // Bei ungleich Seite 1 muss die Seitennummerierung noch überarbeitet werden
                if (tableList.Settings.StartSeitennummerierung > 1)
                {
                    txSection.Format.RestartPageNumbering = true;
                } // if (...)
            } // if (...)
        } // SetPageSettings

        /// <summary>
        /// Returns false when neither id is set or neither header/footer could be loaded. It
        /// returns true once at least one was loaded, even if no parser is obtained and nothing is
        /// added. Existing headers and footers are always removed first, so calling it again on a
        /// section does not stack them.
        /// </summary>
        private bool GenerateHeaderFooter(ReportTableList tableList, ITxServerTextControl txt, ITxSection sec, long headerId, long footerId)
        {
            if (tableList == null) throw new ArgumentNullException("tableList");
            if (txt == null) throw new ArgumentNullException("txt");
            if (sec == null) throw new ArgumentNullException("sec");

            // Kopfzeilen/Fußzeilen entfernen
            sec.HeadersAndFooters.RemoveAll();

            // Keine Kopf- und Fußzeilen definiert
            if (headerId == 0 && footerId == 0) return false;

            // Kopfzeile holen
            HeaderFooter header = headerId > 0 ? LoadHeaderFooter(tableList, headerId) : null;

            // Fußzeile holen
            HeaderFooter footer = footerId > 0 ? LoadHeaderFooter(tableList, footerId) : null;

            // Leere Kopf- und Fußzeilen
            if (header == null && footer == null) return false;

            // Textbausteinfunktionen holen
            bool disposeParser;
            ParseBaustein20 parser;
            // The out flag tells whether this method owns the parser. using on a null reference is
            // a no-op in C#, so a parser that is not owned is left undisposed.
            GetHeaderFooterParser<ParseBaustein20>(tableList, out parser, out disposeParser);
            // The parser is also used through its Baustein base type, which supplies Kuerzel and
            // LanguageCulture for generating the header/footer text.
            Baustein baustein = parser;

            if (parser != null)
                using (disposeParser ? parser : null)
                {
                    if (header != null)
                    {
                        // Both checks take the header by ref and may replace it before it is
                        // rendered.
                        CheckConsistentFont(tableList, ref header);
                        CheckDruckdatumAndTitle(tableList, ref header, baustein);
                        // Adds a header with the same three flags that GetItem uses on the next
                        // line; the first flag true selects the header, false on the footer path
                        // selects the footer.
                        sec.HeadersAndFooters.Add(true, false, false);
                        ITxHeaderFooter txtHeader;
                        txtHeader = sec.HeadersAndFooters.GetItem(true, false, false);
                        if (txtHeader != null)
                        {
                            // The header must be activated before content is generated into it and
                            // deactivated afterwards. ConnectedToPrevious = false keeps this
                            // section's header independent of the one in the previous section.
                            txtHeader.Activate();
                            txtHeader.ConnectedToPrevious = false;
                            HeaderFooterManagement.GenerateTxt20HeaderFooter(txt, sec, txtHeader, header, baustein.Kuerzel, baustein.LanguageCulture);
                            HeaderFooterManagement.ParseTxt20HeaderFooter(txt, sec, txtHeader, parser);


                            // Seitennummerierung bearbeiten wie in WritePageLayout_3
                            if (tableList.Settings.StartSeitennummerierung > 1)
                            {
                                // Only current-page fields get the start number; fields showing
                                // the total page count are left unchanged. With
                                // StartSeitennummerierung 5, the first page of the section shows
                                // 5.
                                foreach (ITxPageNumberField pgField in txtHeader.PageNumberFields)
                                {
                                    if (!pgField.ShowNumberOfPages)
                                        pgField.StartNumber = (int)tableList.Settings.StartSeitennummerierung;
                                } // foreach (...)
                            } // if (...)

                            txtHeader.Deactivate();


                        } // if (...)
                    } // (header != null)

                    if (footer != null)
                    {
                        // Same sequence as the header branch, applied to the footer slot.
                        CheckConsistentFont(tableList, ref footer);
                        CheckDruckdatumAndTitle(tableList, ref footer, baustein);
                        sec.HeadersAndFooters.Add(false, false, false);
                        ITxHeaderFooter txtFooter;
                        txtFooter = sec.HeadersAndFooters.GetItem(false, false, false);
                        if (txtFooter != null)
                        {
                            txtFooter.Activate();
                            txtFooter.ConnectedToPrevious = false;
                            HeaderFooterManagement.GenerateTxt20HeaderFooter(txt, sec, txtFooter, footer, baustein.Kuerzel, baustein.LanguageCulture);
                            HeaderFooterManagement.ParseTxt20HeaderFooter(txt, sec, txtFooter, parser);


                            // Seitennummerierung bearbeiten wie in WritePageLayout_3
                            if (tableList.Settings.StartSeitennummerierung > 1)
                            {
                                // Same start-number rule as for the header: fields showing the
                                // page total keep their value.
                                foreach (ITxPageNumberField pgField in txtFooter.PageNumberFields)
                                {
                                    if (!pgField.ShowNumberOfPages)
                                        pgField.StartNumber = (int)tableList.Settings.StartSeitennummerierung;
                                } // foreach (...)
                            } // if (...)

                            txtFooter.Deactivate();
                        } // if (...)
                    } // if (footer != null)
                } // Using

            return true;
        } // GenerateHeaderFooter

        #endregion
        #region Tables

        /// <summary>
        /// Entry point for a report with data. The order matters: page settings first, then each
        /// table, with a separator only between tables and never after the last one.
        /// </summary>
        public void CreateTable(ReportTableList tableList, ITxServerTextControl txt)
        {
            if (tableList == null) throw new ArgumentNullException("tableList");
            if (txt == null) throw new ArgumentNullException("txt");

            // Seitenlayout setzen
            SetPageSettings(tableList, txt);

            ITxTable table = null;
            for (int i = 0; i < tableList.Tables.Count; i++)
            {
                // A null result means the table could not be added; no separator or section is
                // inserted after it.
                table = CreateTable(tableList.Tables[i], txt);
                if (table != null && i < tableList.Tables.Count - 1)
                {
                    // Selecting the table and then collapsing the selection one position past its
                    // end puts the caret after the table. For example, a selection starting at 0
                    // with length 50 moves the caret to 51, where the separator is written.
                    table.Select();
                    txt.Select(txt.Selection.Start + txt.Selection.Length + 1, 0);

                    long headerId = tableList.GetHeaderFooterId(tableList.Tables[i], true);
                    long footerId = tableList.GetHeaderFooterId(tableList.Tables[i], false);
                    long nextHeaderId = tableList.GetHeaderFooterId(tableList.Tables[i + 1], true);
                    long nextFooterId = tableList.GetHeaderFooterId(tableList.Tables[i + 1], false);

                    // Kopf- und Fußzeilenlayout identisch > Seitenumbruch einfügen
                    if (headerId == nextHeaderId && footerId == nextFooterId)
                        txt.Selection.Text = "\f";

                    // Neuen Abschnitt einfügen
                    else
                    {
                        txt.AddSection(true);

                        // Seitenlayout setzen
                        SetPageSettings(tableList, txt, nextHeaderId, nextFooterId);

                    } // else
                } // (table != null && i != tableList.Tables.Count - 1)
            } // for (...)
        } // CreateTable

        /// <summary>
        /// Builds one table at the current caret position, with one text-control row and column for
        /// each model row and column, invisible columns included; those are removed at the end.
        /// Text-control indices are 1-based and model indices 0-based, hence the +1 throughout.
        /// Returns null when the table cannot be added or found. Also called recursively for inner
        /// tables placed inside a cell.
        /// </summary>
        private ITxTable CreateTable(ReportTable dataTable, ITxServerTextControl txt)
        {
            // A fresh id keeps the new table distinct from tables created earlier, including the
            // outer table when this call is nested.
            int checkFreeTableId = FindFreeTableId(txt);
            if (!txt.Tables.Add(dataTable.Rows.Count, dataTable.Columns.Count, checkFreeTableId)) return null;
            ITxTable txTable = txt.Tables.GetItem(checkFreeTableId);
            if (txTable == null) return null;

            txTable.Select();
            // The font size from the settings is scaled by 20 before it is given to the control,
            // so a setting of 10 becomes 200.
            txt.Selection.FontSize = (int)(dataTable.ParentList.Settings.FontSize * 20); // Font Size für die gesamte Tabelle setzen
            txt.Selection.FontName = dataTable.ParentList.Settings.FontName;

            // Spaltenköpfe setzen
            if (dataTable.RowHeaders.Count > 0)
                foreach (ReportTableRow row in dataTable.RowHeaders)
                {
                    // Each listed model row is marked as a header row in the text control.
                    txTable.GetRow(row.Index + 1).IsHeader = true;
                }

            // Abstand wird bestimmt durch die Abstände in der Kopf-/Fußzeile
            foreach (ReportTableColumn column in dataTable.Columns)
            {
                // Width and cell spacing are set per column. The cast drops any fractional part
                // before conversion, so a width of 25.7 converts as 25.
                ITxTableColumn txColumn = txTable.GetColumn(column.Index + 1);

                txColumn.Width = ReportUtils.ConvertMmToTwips((int)column.Width);
                txColumn.CellFormat.LeftTextDistance = 28;
                txColumn.CellFormat.RightTextDistance = 28;
                txColumn.CellFormat.TopTextDistance = 0;
                txColumn.CellFormat.BottomTextDistance = 0;

                // Default leaves the control's alignment unchanged. Horizontal alignment is a
                // paragraph property, so the column is selected and the selection's paragraph
                // format is set.
                if (column.AlignmentHorz != ReportAlignmentHorz.Default)
                {
                    txColumn.Select();
                    switch (column.AlignmentHorz)
                    {
                        case ReportAlignmentHorz.Left: txt.Selection.ParagraphFormat.Alignment = StringAlignment.Near; break;
                        case ReportAlignmentHorz.Center: txt.Selection.ParagraphFormat.Alignment = StringAlignment.Center; break;
                        case ReportAlignmentHorz.Right: txt.Selection.ParagraphFormat.Alignment = StringAlignment.Far; break;
                    } // switch
                } // if (...)

                // Ausrichtung
                if (column.AlignmentVert != ReportAlignmentVert.Default)
                {
                    // Vertical alignment is a cell property and needs no selection.
                    switch (column.AlignmentVert)
                    {
                        case ReportAlignmentVert.Top: txColumn.CellFormat.VerticalAlignment = StringAlignment.Near; break;
                        case ReportAlignmentVert.Center: txColumn.CellFormat.VerticalAlignment = StringAlignment.Center; break;
                        case ReportAlignmentVert.Bottom: txColumn.CellFormat.VerticalAlignment = StringAlignment.Far; break;
                    } // switch
                } // if (...)
            } // foreach (...)

            // Zellen setzen
            bool gettingCurrentCellSettings = false;
            // Cells are handled in model order. gettingCurrentCellSettings is set after a cell
            // that received an inner table or an image. It forces the next non-empty text cell
            // through the formatting block, where the table font size is reapplied, and is reset
            // there.
            foreach (ReportTableCell cell in dataTable.Cells)
            {
                // Only the first cell of a merge range, or an unmerged cell whose MergeStartCell
                // is null, is processed. Cells covered by a merge are skipped.
                if (cell.MergeStartCell != null && cell.MergeStartCell != cell) continue;

                ITxTableCell txCell = txTable.GetCell(cell.Row.Index + 1, cell.Column.Index + 1);
                // A cell that hosts an inner table or image gets no inner spacing. A placeholder
                // space is written so the cell can be selected and set to font size 10. The caret
                // is collapsed to the cell start and the text is cleared, leaving the insertion
                // point where the nested content goes.
                if (cell.InnerTable != null || cell.Image != null)
                {
                    txCell.CellFormat.LeftTextDistance = 0;
                    txCell.CellFormat.RightTextDistance = 0;
                    txCell.CellFormat.TopTextDistance = 0;
                    txCell.CellFormat.BottomTextDistance = 0;

                    txCell.Text = " ";
                    txCell.Select();
                    txt.Selection.FontSize = 10;
                    txt.Select(txCell.Start, 0);

                    txCell.Text = string.Empty;

                    // Inner-Tabelle erzeugen
                    ITxTable txInnerTable = null;
                    if (cell.InnerTable != null || cell.Image != null)
                    {
                        // The recursive call creates the inner table at the caret, which is now
                        // inside this cell.
                        if (cell.InnerTable != null)
                            txInnerTable = CreateTable(cell.InnerTable, txt);
                        else
                            txInnerTable = null;


                        // Grafik einfügen
                        if (cell.Image != null)
                            CreateImage(cell, txTable, txCell, txt, txInnerTable);

                        gettingCurrentCellSettings = true;
                    } // if (...)


                }
                else if (!string.IsNullOrEmpty(cell.Value))
                {
                    // Null or empty values skip this branch entirely, so such cells get neither
                    // text formatting nor a per-cell vertical alignment.
                    txCell.Text = cell.Value;

                    // Standard-Format hat sich aufgrund eines Zellenformates geändert
                    if (gettingCurrentCellSettings || cell.FontStyle != FontStyle.Regular || (cell.AlignmentHorz != null && cell.Column.AlignmentHorz != cell.AlignmentHorz) ||
                        cell.FontSize != dataTable.ParentList.Settings.FontSize || cell.FontName != dataTable.ParentList.Settings.FontName || !cell.ForeColor.IsEmpty)
                    {
                        // The selection starts one position before the cell start and spans the
                        // cell length. CheckBordersHorizontal uses the same range for a cell.
                        txt.Select(txCell.Start - 1, txCell.Length);
                        if (cell.FontStyle != FontStyle.Regular)
                        {
                            // FontStyle is a flag set, so each flag is tested separately. Bold |
                            // Italic turns on both.
                            if ((cell.FontStyle & FontStyle.Bold) == FontStyle.Bold) txt.Selection.Bold = true;
                            if ((cell.FontStyle & FontStyle.Italic) == FontStyle.Italic) txt.Selection.Italic = true;
                            if ((cell.FontStyle & FontStyle.Strikeout) == FontStyle.Strikeout) txt.Selection.Strikeout = true;
                            if ((cell.FontStyle & FontStyle.Underline) == FontStyle.Underline) txt.Selection.Underline = TxFontUnderlineStyle.Single;
                        } // if (...)

                        if (!cell.ForeColor.IsEmpty) txt.Selection.ForeColor = cell.ForeColor;

                        // A cell alignment overrides only when it differs from the column's, since
                        // the column alignment is already applied.
                        if (cell.AlignmentHorz != null && cell.Column.AlignmentHorz != cell.AlignmentHorz)
                        {
                            switch (cell.AlignmentHorz.Value)
                            {
                                case ReportAlignmentHorz.Left: txt.Selection.ParagraphFormat.Alignment = StringAlignment.Near; break;
                                case ReportAlignmentHorz.Center: txt.Selection.ParagraphFormat.Alignment = StringAlignment.Center; break;
                                case ReportAlignmentHorz.Right: txt.Selection.ParagraphFormat.Alignment = StringAlignment.Far; break;
                            } // switch
                        } // if (...)

                        // Font Size
                        if (cell.FontSize != dataTable.ParentList.Settings.FontSize) txt.Selection.FontSize = (int)(cell.FontSize * 20);
                        else if (gettingCurrentCellSettings) txt.Selection.FontSize = (int)(dataTable.ParentList.Settings.FontSize * 20);

                        // Font
                        if (cell.FontName != dataTable.ParentList.Settings.FontName) txt.Selection.FontName = cell.FontName;

                        gettingCurrentCellSettings = false;
                    } // if (...)

                    // Ausrichtung
                    if (cell.AlignmentVert != null && cell.AlignmentVert.Value != cell.Column.AlignmentVert)
                    {
                        switch (cell.AlignmentVert.Value)
                        {
                            case ReportAlignmentVert.Top: txCell.CellFormat.VerticalAlignment = StringAlignment.Near; break;
                            case ReportAlignmentVert.Center: txCell.CellFormat.VerticalAlignment = StringAlignment.Center; break;
                            case ReportAlignmentVert.Bottom: txCell.CellFormat.VerticalAlignment = StringAlignment.Far; break;
                        } // switch
                    } // if (...)

                } // else if (...)

                // Hintergrundfarbe
                if (!cell.BackColor.IsEmpty)
                    txCell.CellFormat.BackColor = cell.BackColor;

                    // Ränder
                    if (cell.BorderLeft != 0) txCell.CellFormat.LeftBorderWidth = cell.BorderLeft * borderMultiplikator;
                    if (cell.BorderRight != 0) txCell.CellFormat.RightBorderWidth = cell.BorderRight * borderMultiplikator;
                    if (cell.BorderTop != 0) txCell.CellFormat.TopBorderWidth = cell.BorderTop * borderMultiplikator;
                    if (cell.BorderBottom != 0) txCell.CellFormat.BottomBorderWidth = cell.BorderBottom * borderMultiplikator;

                    // ColSpan counts extra columns to the right of the start cell. In a 4-column
                    // table, a cell in column 2 with ColSpan 2 merges columns 2 through 4, because
                    // 2 + 2 <= 4. A span that would pass the last column is not merged at all.
                    if (cell.ColSpan > 0 && txCell.Column + cell.ColSpan <= txTable.CountColumns)
                    {
                        ITxTableCell txCell2 = txTable.GetCell(txCell.Row, txCell.Column + cell.ColSpan);
                        if (txCell2 != null)
                        {
                            // The target cell gets a placeholder space so the selection from the
                            // start cell through the target cell can be built. After MergeCells, a
                            // trailing line break plus that space is trimmed from the merged cell.
                            txCell2.Text = " ";
                            txt.Select(txCell.Start - 1, txCell2.Start - txCell.Start + txCell2.Length);
                            txTable.MergeCells();
                            if (txCell.Text.EndsWith("\r\n "))
                                txCell.Text = txCell.Text.Remove(txCell.Text.Length - 3);
                        } // if (...)

                        // Eventuelle Trennungszeichen entfernen
                    } // if (...)

            } // foreach (...)

            // Rahmen auf horizontale Linien prüfen
            CheckBordersHorizontal(dataTable, txt, txTable);

            // Nicht sichtbare Spalten ausblenden
            for (int i = dataTable.Columns.Count - 1; i >= 0; i--)
                if (!dataTable.Columns[i].Visible)
                {
                    ITxTableColumn txColumn = txTable.GetColumn(i + 1);
                    txColumn.Select();
                    txTable.RemoveColumn();
                } // if (...)

            return txTable;
        } // CreateTable

        /// <summary>
        /// Creates the image from the model cell and stores it as data in the document. With an
        /// inner table present, the image goes into a new row appended to that table. Otherwise it
        /// is inserted at the start of the cell.
        /// </summary>
        private void CreateImage(ReportTableCell dataCell, ITxTable txTable, ITxTableCell txCell, ITxServerTextControl txt, ITxTable tableAboveInCell)
        {
            ITxImage image = txt.Images.Create(dataCell.Image);
            image.SaveModeSaveAsData = true;

            if (tableAboveInCell != null)
            {
                // letzte Zeile holen
                int row = tableAboveInCell.CountRows;
                // The first cell of the inner table's last row gets a temporary space if it is
                // empty, so the caret can be placed after its start before the row is added.
                ITxTableCell cellTemp = tableAboveInCell.GetCell(row, 1);
                bool checkIfTextWasSet = false;
                if (string.IsNullOrEmpty(cellTemp.Text))
                {
                    cellTemp.Text = " ";
                    checkIfTextWasSet = true;
                } // if (...)

                txt.Select(cellTemp.Start + 1, 0);
                // The row count must grow by exactly one; otherwise the method returns without
                // inserting the image, and the temporary space stays in place.
                if (!tableAboveInCell.AddRow(false, 1) || tableAboveInCell.CountRows != row + 1) return;

                if (checkIfTextWasSet) cellTemp.Text = string.Empty;

                int newRow = row + 1;
                int columns = tableAboveInCell.CountColumns;

                ITxTableCell cellNewRow = tableAboveInCell.GetCell(newRow, 1);

                // With several columns, the first and last cells of the new row get placeholder
                // spaces and the range between them is selected. A trailing line break plus space
                // is trimmed from the first cell.
                if (columns > 1)
                {
                    cellNewRow.Text = " ";
                    ITxTableCell lastCellNewRow = tableAboveInCell.GetCell(newRow, columns);
                    if (lastCellNewRow != null)
                    {
                        lastCellNewRow.Text = " ";
                        txt.Select(cellNewRow.Start - 1, lastCellNewRow.Start - cellNewRow.Start + lastCellNewRow.Length);
                        if (cellNewRow.Text.EndsWith("\r\n "))
                            cellNewRow.Text = cellNewRow.Text.Remove(cellNewRow.Text.Length - 3);
                    } // if (...)

                    // Eventuelle Trennungszeichen entfernen
                } // if (...)

                // The cell is fetched again after its text changed. The input position is set at
                // the location of its first character, or the cell is selected when no character
                // exists there.
                cellNewRow = tableAboveInCell.GetCell(newRow, 1);
                ITxTextChar txChar;
                txChar = txt.TextChars[cellNewRow.Start];
                if (txChar != null) txt.SetInputPosition(txChar.Bounds.Location);
                else cellNewRow.Select();
                // The image is added at the input position with inline and behind-text insertion
                // modes and a point of 0,0.
                txt.Images.Add(image, new Point(0, 0), txt.InputPosition.TextPosition, new[] { TxImageInsertionMode.AtCurrentPositionInline, TxImageInsertionMode.BehindText });
            }
            else
            {
                // Without an inner table, the input position is moved to the cell's first
                // character, or the cell is selected, before the image is added with -1 as
                // position.
                ITxTextChar txChar = txt.TextChars[txCell.Start];
                if (txChar != null) txt.SetInputPosition(txChar.Bounds.Location);
                else txCell.Select();
                txt.Images.Add(image, -1);
            } // else
        } // CreateImage


        /// <summary>
        /// Used instead of CreateTable when there is no data. It applies the same page settings,
        /// then writes a bold, centred message in a single 1x1 table using the report font. If the
        /// table cannot be added, the page settings remain and nothing else is written.
        /// </summary>
        public void CreateTableInfoNoData(ReportTableList tableList, ITxServerTextControl txt)
        {
            if (tableList == null) throw new ArgumentNullException("tableList");
            if (txt == null) throw new ArgumentNullException("txt");

            // Seitenlayout setzen
            SetPageSettings(tableList, txt);

            int checkFreeTableId = FindFreeTableId(txt);
            if (!txt.Tables.Add(1, 1, checkFreeTableId)) return;
            ITxTable txTable = txt.Tables.GetItem(checkFreeTableId);
            if (txTable == null) return;

            txTable.Select();
            txt.Selection.FontSize = (int)(tableList.Settings.FontSize * 20);
            txt.Selection.FontName = tableList.Settings.FontName;
            txt.Selection.Bold = true;
            txt.Selection.ParagraphFormat.Alignment = StringAlignment.Center;

            txTable.GetCell(1, 1).Text = "Es wurden keine Werte für die Auswertung gefunden!";
        } // CreateTableInfoNoData

        /// <summary>
        /// Walks rows from last to first because rows may be inserted below the current row. Rows
        /// above it keep their numbers, so dataTable.Rows[row - 1] still matches. The control's row
        /// count must equal the model's when this starts.
        /// </summary>
        private void CheckBordersHorizontal(ReportTable dataTable, ITxServerTextControl txt, ITxTable txTable)
        {
            for (int row = txTable.CountRows; row >= 1; row--)
            {
                ITxTableRow txRow = txTable.GetRow(row);
                ReportTableRow dataRow = dataTable.Rows[row - 1];
                // Both flags are gathered over the merge start cells of the row, plus the single
                // row of any one-row inner table.
                bool hasBordersHorizontal = false, hasBordersBottomDouble = false;
                foreach (ReportTableColumn column in dataTable.Columns)
                {
                    ReportTableCell dataCell = dataTable.GetCell(dataRow, column);
                    if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell) continue;
                    hasBordersBottomDouble = hasBordersBottomDouble || dataCell.BorderBottom != 0 && dataCell.BorderBottomDoubleLine;
                    hasBordersHorizontal = hasBordersHorizontal || ((dataCell.BorderTop != 0 || dataCell.BorderBottom != 0) && dataCell.BorderHorzOnlyText);
                    if (dataCell.InnerTable != null &&
                        dataCell.InnerTable.Rows.Count == 1 // Verhindern, dass bei mehreren Zeilen in dataCell.InnertTable hier Absturz erfolgt!
                        )
                    {

                        ReportTable tab = dataCell.InnerTable;
                        foreach (ReportTableColumn col in tab.Columns)
                        {
                            ReportTableCell c = tab.GetCell(tab.Rows[0], col);
                            if (c.MergeStartCell != null && c.MergeStartCell != c) continue;
                            hasBordersBottomDouble = hasBordersBottomDouble || c.BorderBottom != 0 && c.BorderBottomDoubleLine;
                            hasBordersHorizontal = hasBordersHorizontal || ((c.BorderTop != 0 || c.BorderBottom != 0) && c.BorderHorzOnlyText);
                            continue;
                        } // foreach (...)
                    } // if (...)

                } // foreach (...)
                // Rows with neither a double bottom line nor text-only horizontal lines stay as
                // they are.
                if (!hasBordersHorizontal && !hasBordersBottomDouble) continue;
                // Double bottom line without text-only lines: an extra row is inserted below.
                // Cells with a double bottom border keep it on the original row and get the same
                // border on the new row, which yields two parallel lines.
                if (!hasBordersHorizontal & hasBordersBottomDouble)
                {
                    // weitere Zeile einfügen zur Realisierung der Wiederholung von doppelten Linien
                    int newRow = -1;
                    foreach (ReportTableColumn column in dataTable.Columns)
                    {
                        ReportTableCell dataCell = dataTable.GetCell(dataRow, column);
                        if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell) continue;
                        if (dataCell.InnerTable != null || !(dataCell.BorderBottom != 0 && dataCell.BorderBottomDoubleLine))
                            continue;

                        // The extra row is added only once, at the first matching cell. The caret
                        // is put inside that cell so AddRow inserts after the current row, and the
                        // new row gets font size 10. If AddRow fails, the whole method returns and
                        // earlier rows stay unprocessed.
                        if (newRow == -1)
                        {
                            ITxTableCell cell = txTable.GetCell(row, dataCell.Column.Index + 1);
                            txt.Select(cell.Start + 1, 0);
                            if (!txTable.AddRow(false, 1)) return;
                            newRow = row + 1;
                            txTable.GetRow(newRow).Select();
                            txt.Selection.FontSize = 10;
                        } // if (...)

                        txTable.GetCell(newRow, dataCell.Column.Index + 1).CellFormat.BottomBorderWidth = dataCell.BorderBottom * borderMultiplikator;

                    } // foreach (...)

                    // newRow is at least 2 whenever a row was added, since row is at least 1; it
                    // stays -1 otherwise. Left and right borders are copied to the new row for
                    // every column.
                    if (newRow > 1) // muss neu hinzugefügt worden sein
                        foreach (ReportTableColumn column in dataTable.Columns)
                        {
                            ReportTableCell dataCell = dataTable.GetCell(dataRow, column);

                            ITxTableCell cell = txTable.GetCell(newRow, dataCell.Column.Index + 1);
                            if (dataCell.BorderLeft != 0) cell.CellFormat.LeftBorderWidth = dataCell.BorderLeft * borderMultiplikator;
                            if (dataCell.BorderRight != 0) cell.CellFormat.RightBorderWidth = dataCell.BorderRight * borderMultiplikator;

                            // Unteren Rahmen aus ursprünglicher Zeile entfernen
                            if (dataCell.BorderBottom != 0 && !dataCell.BorderBottomDoubleLine)
                            {
                                cell.CellFormat.BottomBorderWidth = dataCell.BorderBottom * borderMultiplikator;
                                cell = txTable.GetCell(newRow - 1, dataCell.Column.Index + 1);
                                cell.CellFormat.BottomBorderWidth = 0;
                            } // if (...)

                        } // foreach (...)

                } // if (...)
                else if (hasBordersHorizontal)
                {
                    // One ReportDataManager per row is used to measure cell text width at 96 dpi
                    // and is disposed after the row.
                    using (var reportDataManager = new Vallalia.Rechnungswesen.Data.ReportDataManager(
                        Laufwerk, dpi: 96,
                        managerPool: Pool, connectionPool: null))
                    {


                        foreach (ReportTableColumn column in dataTable.Columns)
                        {
                            ReportTableCell dataCell = dataTable.GetCell(dataRow, column);
                            if (dataCell.MergeStartCell != null && dataCell.MergeStartCell != dataCell) continue;
                            if (dataCell.InnerTable != null) continue;

                            // Each merge start cell without an inner table is rebuilt: its content
                            // is cut out, a one-column inner table is created in it, and the
                            // content plus borders are moved into that table.
                            ITxTableCell txCell = txTable.GetCell(dataCell.Row.Index + 1, dataCell.Column.Index + 1);
                            byte[] data = null;
                            if (string.IsNullOrEmpty(txCell.Text)) txCell.Text = " ";
                            else
                            {
                                // Non-empty content is saved with formatting in the control's
                                // internal binary format; data stays null for an empty cell.
                                txt.Select(txCell.Start - 1, txCell.Length);
                                txt.Selection.SaveToBinaryInternFormat(true, out data);
                                txCell.Text = " ";
                            }
                            // Same pattern as for nested cells in CreateTable: a space, font size
                            // 10, caret at the cell start, then the text is cleared.
                            txCell.Text = " ";
                            txCell.Select();
                            txt.Selection.FontSize = 10;
                            txt.Select(txCell.Start, 0);

                            txCell.Text = string.Empty;
                            // The outer cell loses its top/bottom borders and spacing, because the
                            // lines are now drawn by the inner table.
                            txCell.CellFormat.TopBorderWidth = 0;
                            txCell.CellFormat.BottomBorderWidth = 0;
                            txCell.CellFormat.TopTextDistance = 0;
                            txCell.CellFormat.BottomTextDistance = 0;
                            txCell.CellFormat.LeftTextDistance = 0;
                            txCell.CellFormat.RightTextDistance = 0;

                            int checkFreeTableId = FindFreeTableId(txt);
                            // The inner table has one row, or two when the row has a double bottom
                            // line, so the second line can be drawn on row 2.
                            if (txt.Tables.Add(1 + (hasBordersBottomDouble ? 1 : 0), 1, checkFreeTableId))
                            {
                                ITxTable txInnerTable = txt.Tables.GetItem(checkFreeTableId);
                                if (txInnerTable != null)
                                {
                                    // Every cell of the new inner table is cleared before
                                    // formatting.
                                    for (int tableRow = 1; tableRow <= txInnerTable.CountRows; tableRow++)
                                        for (int tableColumn = 1; tableColumn <= txInnerTable.CountColumns; tableColumn++)
                                            txInnerTable.GetCell(tableRow, tableColumn).Text = string.Empty;

                                    // The inner column starts with no spacing and no borders;
                                    // borders are then set only where the model cell has them.
                                    ITxTableColumn tableColumn1 = txInnerTable.GetColumn(1);
                                    tableColumn1.CellFormat.LeftTextDistance = 0;
                                    tableColumn1.CellFormat.RightTextDistance = 0;
                                    tableColumn1.CellFormat.TopTextDistance = 0;
                                    tableColumn1.CellFormat.BottomTextDistance = 0;
                                    tableColumn1.CellFormat.LeftBorderWidth = 0;
                                    tableColumn1.CellFormat.RightBorderWidth = 0;
                                    tableColumn1.CellFormat.TopBorderWidth = 0;
                                    tableColumn1.CellFormat.BottomBorderWidth = 0;

                                    ITxTableCell innerCell = txInnerTable.GetCell(1, 1);
                                    // The saved content is loaded back over a placeholder space in
                                    // the first inner cell, so the text keeps its formatting.
                                    if (data != null)
                                    {
                                        innerCell.Text = " ";
                                        txt.Select(innerCell.Start - 1, innerCell.Length);
                                        txt.Selection.LoadFromBinaryInternFormat(true, data);
                                    }
                                    // The same horizontal spacing as the table columns in
                                    // CreateTable is restored around the text.
                                    innerCell.CellFormat.LeftTextDistance = 28;
                                    innerCell.CellFormat.RightTextDistance = 28;

                                    if (dataCell.BorderTop != 0)
                                        txInnerTable.GetCell(1, 1).CellFormat.TopBorderWidth = dataCell.BorderTop * borderMultiplikator;

                                    // The second row is only a spacer for the lower double line
                                    // and is set to font size 10.
                                    if (hasBordersBottomDouble)
                                    {
                                        txInnerTable.GetRow(2).Select();
                                        txt.Selection.FontSize = 10;
                                    } // if (...)
                                    // The bottom border goes on row 1. With a double line it goes
                                    // on row 2 as well, giving two lines. If another cell caused
                                    // the second row but this cell has no double line, that row
                                    // stays without a border.
                                    if (dataCell.BorderBottom != 0)
                                    {
                                        txInnerTable.GetCell(1, 1).CellFormat.BottomBorderWidth = dataCell.BorderBottom * borderMultiplikator;
                                        if (dataCell.BorderBottomDoubleLine)
                                            txInnerTable.GetCell(2, 1).CellFormat.BottomBorderWidth = dataCell.BorderBottom * borderMultiplikator;

                                    } // if (...)


                                    // With BorderHorzOnlyText the inner column is narrowed to the
                                    // measured text width plus 2 before ConvertMmToTwips, so the
                                    // lines span only the text. For example, a measured 30.4 is
                                    // cast to 30, giving 32. Without it, the inner table keeps its
                                    // default width.
                                    if (dataCell.BorderHorzOnlyText)
                                    {
                                        int width = 0;
                                        int height = (int)reportDataManager.GetTextWidth(dataCell) + 2 + width;
                                        txInnerTable.GetColumn(1).Width = ReportUtils.ConvertMmToTwips(height);
                                    } // if (...)
                                } // if (...)
                            } // if (...)
                        } // foreach (...)
                    } // Using
                } // else if (...)
            } // for (...)
        } // CheckBordersHorizontal

        /// <summary>
        /// Returns the first id above the last one handed out that no existing table uses. For
        /// example, with the counter at 100 and ids 101 and 102 taken, it returns 103; the next
        /// call starts probing at 104. The counter is updated as a side effect.
        /// </summary>
        private int FindFreeTableId(ITxServerTextControl txt)
        {
            if (txt == null) throw new ArgumentNullException("txt");

            ITxTableCollection txTables;
            do
            {
                txTables = txt.Tables;
            } while (txTables.GetItem(++checkAboveFreeTableId) != null);

            return checkAboveFreeTableId;
        } // FindFreeTableId



        #endregion
    } // class ReportViewTxtManager

    #endregion
}
