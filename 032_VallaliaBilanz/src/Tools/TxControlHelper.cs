/*
 * Prepares RTF tables for a C1Preview print document with TX Text Control. FormatC1Rtf takes one
 * of two paths: with a supplied ITxServerTextControl the RTF is loaded into it, page size and
 * margins are set and the table work is left to its FormatRtfTableFromBilanzauswertung call;
 * without one, a temporary TxControl is created and this code itself widens nested table cells,
 * unifies fonts per row, styles rows marked #SUMME#, clears cell text distances, removes document
 * targets and swaps images marked by a text enclosed in # signs for converted WMF files before
 * saving back to RTF. CheckTx20NewPages works on the generated print document and turns page-break
 * layout changes into NewPage marker text. GetWMF and TryDeleteFile run the external converter and
 * clean up its temporary files.
 */
using C1.C1Preview;
using Vallalia.Kanzlei.Text;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using TXTextControl;
namespace Vallalia.Bilanz.Tools
{
    internal static class TxControlHelper
    {
        /// <summary>
        /// Marker text inserted into the print document where a page break stood.
        /// </summary>
        internal const string NewPage = "#NP#";
        /// <summary>
        /// Only acts when a text control is supplied, the same case in which FormatC1Rtf takes the
        /// FormatC1RtfTx20 path.
        /// </summary>
        internal static void CheckTx20NewPages(ITxServerTextControl txControl, C1PrintDocument doc, IAuswertungsEinstellungen auswertungsEinstellungen)
        {
            if (txControl != null)
            {
                bool regenerate = false;
                // The body children are copied first because the loop inserts new children into
                // the same collection.
                List<RenderObject> obj = new List<RenderObject>();
                foreach (RenderObject ro in doc.Body.Children) { obj.Add(ro); }
                foreach (RenderObject ro in obj)
                {
                    if (ro.LayoutChangeAfter is LayoutChangeNewPage)
                    {
                        // The page-break layout change is removed and a RenderText holding NewPage
                        // is inserted directly after the object; IndexOf is looked up fresh
                        // because earlier inserts shift the positions.
                        ro.LayoutChangeAfter = null;
                        int i = doc.Body.Children.IndexOf(ro);
                        doc.Body.Children.Insert(i + 1, new RenderText(NewPage));
                        regenerate = true;
                    }
                }
                // Generate runs once, and only if at least one object was changed.
                if (regenerate)
                {
                    doc.Generate();
                }
            }
        }
        public static string FormatC1Rtf(ITxServerTextControl txControl, IAuswertungsEinstellungen auswertungsEinstellungen, string rtf)
        {
            if (txControl == null)
            {
                return FormatC1RtfTx15(auswertungsEinstellungen, rtf);
            }
            return FormatC1RtfTx20(txControl, auswertungsEinstellungen, rtf);
        }
        private static string FormatC1RtfTx20(ITxServerTextControl txControl, IAuswertungsEinstellungen auswertungsEinstellungen, string rtf)
        {
            // The supplied control's content is replaced by the loaded RTF; page size and margins
            // from the settings are set before the table formatting call, and the result is saved
            // back into rtf.
            txControl.LoadFromString(rtf, true);
            txControl.PageSize = new System.Drawing.Size(auswertungsEinstellungen.PageSettings.PaperSize.Width, auswertungsEinstellungen.PageSettings.PaperSize.Height);
            txControl.PageMargins = new System.Drawing.Printing.Margins(auswertungsEinstellungen.PageSettings.Margins.Left, auswertungsEinstellungen.PageSettings.Margins.Right, auswertungsEinstellungen.PageSettings.Margins.Top, auswertungsEinstellungen.PageSettings.Margins.Bottom);
            txControl.FormatRtfTableFromBilanzauswertung(auswertungsEinstellungen.IndentLeft, auswertungsEinstellungen.IsTKontenBilanzWithHeader);
            txControl.SaveToString(out rtf, true);
            return rtf;
        }
        private static string FormatC1RtfTx15(IAuswertungsEinstellungen auswertungsEinstellungen, string rtf)
        {
            // The control exists only for this conversion and is disposed at the end of the using
            // block.
            using (TXTextControl.TextControl txControl = new TxControl())
            {
                // Creating a Graphics object makes the control create its window handle before
                // anything is loaded.
                txControl.CreateGraphics().Dispose();
                txControl.AllowUndo = false;
                txControl.Load(rtf, TXTextControl.StringStreamType.RichTextFormat);
                txControl.PageSize = new System.Drawing.Size(auswertungsEinstellungen.PageSettings.PaperSize.Width, auswertungsEinstellungen.PageSettings.PaperSize.Height);
                txControl.PageMargins.Bottom = auswertungsEinstellungen.PageSettings.Margins.Bottom;
                txControl.PageMargins.Left = auswertungsEinstellungen.PageSettings.Margins.Left;
                txControl.PageMargins.Top = auswertungsEinstellungen.PageSettings.Margins.Top;
                txControl.PageMargins.Right = auswertungsEinstellungen.PageSettings.Margins.Right;
                txControl.Landscape = auswertungsEinstellungen.PageSettings.Landscape;
                foreach (TXTextControl.Table table in txControl.Tables)
                {
                    /// Wenn es mehrere verschachtelte Tabellen gibt, dann den Einrückwert (IndentLeft) auf die linke Spalte aufaddieren
                    /// (wenn IsTKontenBilanzWithHeader dann nur bei 4 Spalten ansonsten bei 6 Spalten, wenn ohne Header, dann nur Anpassung bei 2 Spalten
                    /// Damit in txControl der Einrückwert Berücksichtigt wird, da beim RowGrouping durch C1Preview dieser nicht angewendet wird.
                    int nestedTablesCount = table.NestedTables.Count;
                    if (nestedTablesCount > 0)
                    {
                        // Widening applies to an outer table with a single cell, or with two cells
                        // when IndentLeft is positive; the cell whose left text distance is read
                        // is (1,1) or (1,2) respectively.
                        if (table.Cells.Count == 1 || (auswertungsEinstellungen.IndentLeft > 0 && table.Cells.Count == 2))
                        {
                            TXTextControl.TableCell cell = table.Cells.Count != 1 ? table.Cells.GetItem(1, 2) : table.Cells.GetItem(1, 1);
                            // This distance is read here, before the later pass that sets every
                            // text distance to zero.
                            int cellLeftTextDistance = cell.CellFormat.LeftTextDistance;
                            int cellTop = cell.CellFormat.TopTextDistance;
                            int cellBottom = cell.CellFormat.BottomTextDistance;
                            foreach (TXTextControl.Table subtable in table.NestedTables)
                            {
                                Dictionary<int, List<TXTextControl.TableCell>> dic = new Dictionary<int, List<TXTextControl.TableCell>>();
                                foreach (TXTextControl.TableCell subcell in subtable.Cells)
                                {
                                    if (!dic.ContainsKey(subcell.Row)) { dic.Add(subcell.Row, new List<TXTextControl.TableCell>()); }
                                    dic[subcell.Row].Add(subcell);
                                }
                                foreach (int i in dic.Keys)
                                {
                                    // The outer cell's left text distance is spread evenly over
                                    // the cells of each nested row, truncated to int: with a
                                    // distance of 300, a row of 3 cells gets 100 added to each
                                    // cell and a row of 4 gets 75 each.
                                    int breiteZuAdd = (int)((double)cellLeftTextDistance / (double)dic[i].Count);
                                    foreach (TXTextControl.TableCell cc in dic[i]) { cc.Width = cc.Width + breiteZuAdd; }
                                }
                            }
                        }
                        bool headers = auswertungsEinstellungen.IsTKontenBilanzWithHeader;
                        // For these cell and row counts the rest of the work for this table is
                        // skipped, so neither the font pass nor the sum styling runs for it.
                        if ((!headers && table.Cells.Count == 4 && table.Rows.Count != 1) || (headers && table.Cells.Count == 6 && table.Rows.Count != 2)) { continue; }
                    }
                    // A nested one-row table of three cells with an empty middle cell is stretched
                    // to fit the outer cell that encloses it.
                    if (table.Cells.Count == 3 && table.Rows.Count == 1 && nestedTablesCount == 0 && table.OuterTable != null && string.IsNullOrEmpty(table.Cells.GetItem(1, 2).Text))
                    {
                        TXTextControl.TableCell cell_first = table.Cells.GetItem(1, 1);
                        int cell_w = 0;
                        foreach (TXTextControl.TableCell cell in table.OuterTable.Cells)
                        {
                            // The enclosing outer cell is the one whose text range holds the first
                            // cell's start and ends after the first cell's end; if several match,
                            // the last one's width is used.
                            if (cell_first.Start >= cell.Start && (cell_first.Start + cell_first.Length) < cell.Start + cell.Length)
                            {
                                cell_w = cell.Width; //actual cell width
                            }
                        }
                        Dictionary<int, List<TXTextControl.TableCell>> dic_actual = new Dictionary<int, List<TXTextControl.TableCell>>();
                        foreach (TXTextControl.TableCell cell in table.Cells)
                        {
                            if (!dic_actual.ContainsKey(cell.Row)) { dic_actual.Add(cell.Row, new List<TXTextControl.TableCell>()); }
                            dic_actual[cell.Row].Add(cell);
                        }
                        foreach (int key in dic_actual.Keys)
                        {
                            int esum = 0;
                            foreach (TXTextControl.TableCell c in dic_actual[key]) { esum = esum + c.Width; }

                            // Half the free width plus all but 100 of the middle cell's width goes
                            // to the third cell, and the middle cell shrinks to 100. Example:
                            // outer width 3000 and cells 1000, 500, 1000 give esum 2500 and
                            // breiteZuAdd 250 + 500 - 100 = 650, so the cells become 1000, 100,
                            // 1650.
                            int breiteZuAdd = ((cell_w - esum) / 2) + dic_actual[key][1].Width - 100;
                            dic_actual[key][1].Width = 100;
                            dic_actual[key][2].Width = dic_actual[key][2].Width + breiteZuAdd;
                        }
                    }
                    // Per-row font pass: the font of the first non-empty cell in a row is the
                    // candidate, and if every other non-empty cell matches it, the whole row,
                    // empty cells included, gets that font when the row ends.
                    int currentRow = -1;
                    string cfontName = null;
                    int cfontSize = -1;
                    bool cFontSizeFontNameDifferent = false;
                    bool sumRow = false;
                    foreach (TXTextControl.TableCell cell in table.Cells)
                    {
                        // A change of row number flushes the previous row; nothing is flushed
                        // before the first row because currentRow is still -1.
                        if (currentRow != cell.Row && currentRow != -1)
                        {
                            if (!cFontSizeFontNameDifferent && (!string.IsNullOrEmpty(cfontName) || cfontSize != -1))
                            {
                                table.Rows.GetItem(currentRow).Select();
                                if (txControl.Selection.FontSize != cfontSize)
                                {
                                    txControl.Selection.FontSize = cfontSize;
                                }
                                if (txControl.Selection.FontName != cfontName)
                                {
                                    txControl.Selection.FontName = cfontName;
                                }
                            }
                            cfontSize = -1;
                            cfontName = null;
                            cFontSizeFontNameDifferent = false;
                            // Sum styling runs after the font step, so the font size of 20 it sets
                            // is not overwritten by the row's font.
                            if (sumRow)
                            {
                                DesignLastRowAsSum(txControl, table, currentRow);
                            }
                            sumRow = false;
                        }
                        // A cell holding only #SUMME#, in any letter case, marks its row as a sum
                        // row; the marker text is removed so it does not appear in the output, and
                        // the emptied cell no longer counts for the font comparison.
                        if (string.Equals(cell.Text, "#SUMME#", StringComparison.CurrentCultureIgnoreCase))
                        {
                            cell.Text = string.Empty;
                            if (!sumRow)
                            {
                                sumRow = true;
                            }
                        }
                        if (!string.IsNullOrEmpty(cell.Text))
                        {
                            txControl.InputPosition = new TXTextControl.InputPosition(cell.Start);
                            // Sizes below 50 are multiplied by 20 so they compare on the same
                            // scale as larger values: 10 becomes 200, while 200 stays 200.
                            int fs = (txControl.Selection.FontSize >= 50 ? txControl.Selection.FontSize : txControl.Selection.FontSize * 20);
                            // The first non-empty cell of a row sets the candidate; any later cell
                            // with another name or size marks the row as mixed, and the row's
                            // fonts are then left untouched.
                            if (cfontName == null && ((txControl.Selection.FontName != cfontName || fs != cfontSize)))
                            {
                                cfontName = txControl.Selection.FontName;
                                cfontSize = fs;
                            }
                            else if ((txControl.Selection.FontName != cfontName || fs != cfontSize))
                            {
                                cFontSizeFontNameDifferent = true;
                            }
                        }
                        if (currentRow != cell.Row)
                        {
                            currentRow = cell.Row;
                        }
                    }
                    // The last row never sees a row change inside the loop, so it is flushed here
                    // with the same steps.
                    if (currentRow != -1)
                    {
                        if (!cFontSizeFontNameDifferent && (!string.IsNullOrEmpty(cfontName) || cfontSize != -1))
                        {
                            table.Rows.GetItem(currentRow).Select();
                            if (txControl.Selection.FontSize != cfontSize)
                            {
                                txControl.Selection.FontSize = cfontSize;
                            }
                            if (txControl.Selection.FontName != cfontName)
                            {
                                txControl.Selection.FontName = cfontName;
                            }
                            cfontSize = -1;
                            cfontName = null;
                            cFontSizeFontNameDifferent = false;
                        }
                        if (sumRow)
                        {
                            DesignLastRowAsSum(txControl, table, currentRow);
                        }
                        sumRow = false;
                    }
                }
                // Every column's text distances are set to zero in all tables, after the width
                // steps above have read the left distances.
                foreach (TXTextControl.Table table in txControl.Tables)
                {
                    foreach (TXTextControl.TableColumn col in table.Columns)
                    {
                        col.CellFormat.LeftTextDistance = 0;
                        col.CellFormat.RightTextDistance = 0;
                        col.CellFormat.TopTextDistance = 0;
                        col.CellFormat.BottomTextDistance = 0;
                    }
                }
                // The targets are copied into a list first so removal does not run over the
                // collection being enumerated; afterwards the document has no targets left.
                List<TXTextControl.DocumentTarget> dt2 = new List<TXTextControl.DocumentTarget>();
                foreach (TXTextControl.DocumentTarget dt in txControl.DocumentTargets) { dt2.Add(dt); }
                foreach (TXTextControl.DocumentTarget dt in dt2) { txControl.DocumentTargets.Remove(dt); }

                List<TXTextControl.Image> images = new List<TXTextControl.Image>();
                List<string> tempFiles = new List<string>();
                // Each image's paragraph is centered, and the images are collected so the next
                // loop can remove and add images without enumerating txControl.Images.
                foreach (TXTextControl.Image img in txControl.Images)
                {
                    images.Add(img);
                    txControl.InputPosition = new TXTextControl.InputPosition(img.TextPosition);
                    txControl.Selection.ParagraphFormat.Alignment = TXTextControl.HorizontalAlignment.Center;
                }

                foreach (TXTextControl.Image img in images)
                {
                    // A one-character selection at the image position decides whether a # marker
                    // text starts there; only then is the marker selected and the image replaced.
                    txControl.Selection = new TXTextControl.Selection(img.TextPosition, 1);
                    if (string.Compare(txControl.Selection.Text, "#", true) == 0)
                    {
                        // The selection grows one character at a time until it ends with # again
                        // or stops growing, for example at the end of the text; the first step
                        // always runs, so the opening # alone does not end the search.
                        int prevLength;
                        do
                        {
                            prevLength = txControl.Selection.Length;
                            // select the text
                            txControl.Selection.Length = txControl.Selection.Length + 1;
                        } while (!txControl.Selection.Text.EndsWith("#") && txControl.Selection.Length > prevLength);
                        // Without a closing # the image is left in place.
                        if (!txControl.Selection.Text.EndsWith("#"))
                        {
                            continue;
                        }

                        string t = txControl.Selection.Text;
                        int startpos = img.TextPosition;
                        int length = t.Length;
                        // The old image is removed from the document, but its Size is still read
                        // below for the scaling.
                        txControl.Images.Remove(img);
                        txControl.Selection = new TXTextControl.Selection(startpos - 1, length);
                        // The enclosing # signs are stripped, leaving the file path that is handed
                        // to the converter.
                        t = t.Remove(0, 1);
                        t = t.Remove(t.Length - 1, 1);

                        // load the image
                        t = GetWMF(t);

                        // Only a converted file replaces the marker; its path is recorded so the
                        // file is deleted after saving.
                        if (!string.IsNullOrEmpty(t))
                        {
                            tempFiles.Add(t);
                            // add to RTF document
                            TXTextControl.Image image = new TXTextControl.Image(t, 3);
                            image.SaveMode = TXTextControl.ImageSaveMode.SaveAsData;

                            // The new image goes one position before startpos, and the marker text
                            // after it is then cleared.
                            txControl.Images.Add(image, startpos - 1);
                            txControl.Selection = new TXTextControl.Selection(startpos, length);
                            txControl.Selection.Text = string.Empty;
                            // The scaling percentages keep the old image's displayed size: an old
                            // height of 2000 and a new height of 1000 give a vertical scaling of
                            // 200.
                            image.VerticalScaling = (int)((float)img.Size.Height / (float)image.Size.Height * 100.0F);
                            image.HorizontalScaling = (int)((float)img.Size.Width / (float)image.Size.Width * 100.0F);
                        }
                    }
                }
                txControl.Save(out rtf, TXTextControl.StringStreamType.RichTextFormat);
                // The temporary WMF files are deleted only after Save has written the document;
                // SaveAsData stores the image data in the RTF itself.
                foreach (string tempFile in tempFiles) { TryDeleteFile(tempFile); }
            }
            return rtf;
        }

        /// <summary>
        /// Styles a sum row: its minimum height is cleared and its text set to size 20; when the
        /// table is nested, each outer row holding it also gets minimum height 0.
        /// </summary>
        private static void DesignLastRowAsSum(TXTextControl.TextControl textControl, TXTextControl.Table table, int lastRow)
        {
            TXTextControl.TableRow ro = table.Rows.GetItem(lastRow);

            ro.MinimumHeight = 0;
            ro.Select();
            textControl.Selection.FontSize = 20;

            TXTextControl.Table st = table.OuterTable;
            if (st != null)
            {
                TXTextControl.TableCell firstCell = table.Cells.GetItem(1, 1);
                foreach (TXTextControl.TableCell cell in st.Cells)
                {
                    // Uses the same range test as the width step above to find the outer cells
                    // that hold this table.
                    if (firstCell.Start >= cell.Start && (firstCell.Start + firstCell.Length) < cell.Start + cell.Length)
                    {
                        TXTextControl.TableRow row = st.Rows.GetItem(cell.Row);
                        if (row != null)
                        {
                            row.MinimumHeight = 0;
                        }
                    }
                }
                if (table.Rows.Count <= lastRow)
                {
                    TXTextControl.TableRow row = table.Rows.GetItem(lastRow);
                    if (row != null)
                    {
                        row.Select();
                        textControl.Selection.FontSize = 20;
                    }
                }
            }
            if (table.Rows.Count <= lastRow)
            {
                TXTextControl.TableRow row = table.Rows.GetItem(lastRow);
                if (row != null)
                {
                    row.Select();
                    textControl.Selection.FontSize = 20;
                    textControl.Selection.ParagraphFormat.Alignment = TXTextControl.HorizontalAlignment.Left;
                }
            }
        }
        /// <summary>
        /// Converts the given file with emf2wmf.exe from the local assembly folder into a new
        /// temporary file. Returns that path after waiting up to 5 seconds, or an empty string when
        /// the converter is missing or does not finish in time.
        /// </summary>
        private static string GetWMF(string file)
        {
            string winmenueTempDir = Vallalia.Config.Winmenue.LocalAssemblyDir;
            string emf2wmfexe = Path.Combine(winmenueTempDir, @"emf2wmf.exe");
            if (!System.IO.File.Exists(emf2wmfexe))
            {
                return string.Empty;
            }
            // GetTempFileName creates the empty target file; on success the caller owns it and
            // deletes it after saving.
            string tempFileWMF = Path.GetTempFileName();

            using (Process p = new Process())
            {
                // Double quotes are removed from the input path and both paths are passed quoted,
                // so spaces in either path stay within one argument.
                p.StartInfo = new System.Diagnostics.ProcessStartInfo(emf2wmfexe, string.Format("\"{0}\" \"{1}\"", (file ?? string.Empty).Replace("\"", string.Empty), tempFileWMF));
                p.StartInfo.UseShellExecute = true;
                p.StartInfo.CreateNoWindow = true;
                p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                p.Start();
                if (!p.WaitForExit(5000))
                {
                    TryDeleteFile(tempFileWMF);
                    return string.Empty;
                }
            }
            return tempFileWMF;
        }
        /// <summary>
        /// Only IOException is ignored; any other exception from the delete still reaches the
        /// caller.
        /// </summary>
        private static void TryDeleteFile(string path)
        {
            try
            {
                File.Delete(path);
            }
            catch (IOException)
            {
            }
        }
        /// <summary>
        /// TextControl subclass used as the temporary conversion control; any exception from
        /// message handling is written to the trace together with the message and the current
        /// stack, then rethrown unchanged.
        /// </summary>
        [System.ComponentModel.DesignerCategory("code")]
        private class TxControl : TXTextControl.TextControl
        {
            protected override void WndProc(ref System.Windows.Forms.Message message)
            {
                try
                {
                    base.WndProc(ref message);
                }
                catch (Exception ex0)
                {
                    StackTrace st = new StackTrace();
                    Trace.TraceError("WndProc: " + message + Environment.NewLine + ex0.GetType().Name + ": " + ex0.Message + Environment.NewLine + "Stack: " + st.ToString());
                    throw;
                }
            }
        }
    }
}
