/*
 * Converts spreadsheet files into Excel 97-2003 bytes and prepares worksheets for print preview.
 * TryConvert first runs an external helper on .vts files to get a temporary .xls, then opens the
 * file with SpreadsheetGear using German culture and saves it to memory. If that throws, it runs
 * ssconvert into the same temporary path, reopens the result and removes some defined names.
 * RenderVorlage merges overflowing text cells with empty cells to their right, changing the passed
 * worksheet, and then hands it to RenderObjectCreator.
 */
using C1.C1Preview;
using SpreadsheetGear;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;

namespace Vallalia.Kanzlei.Excel
{
    public static class KorrespondenzExcel
    {
        /// <summary>
        /// Both converter paths are relative and are joined to the drive argument in TryConvert.
        /// </summary>
        private static string XLSconverterPath = "WINHMD\\PROGRAMM\\ssconvert\\bin\\ssconvert.exe";
        private static string VTSconverterPath = "WINHMD\\PROGRAMM\\ssconvert\\VTStoXLS.exe";

        /// <summary>
        /// Converts a spreadsheet file into the Excel 97-2003 format.
        /// </summary>
        /// <param name="drive">Wird nur dafür verwendet die passende ssconvert.exe rauszusuchen</param> 
        public static bool TryConvert(string drive, string source, out byte[] dest)
        {
            // Both the VTS helper and the ssconvert fallback write to this single fixed file in
            // the temp folder, which is overwritten on each run.
            string dest_path = Path.GetTempPath() + "converted.xls";

            string source_path = source;
            string xlsConverterPath = Path.Combine(drive, XLSconverterPath);
            string vtsConverterPath = Path.Combine(drive, VTSconverterPath);
            // The extension is lowercased first, so ".VTS" matches as well.
            if (Path.GetExtension(source_path).ToLower() == ".vts") // File ist keine xls-Datei, sondern eine vts-Datei
            {
                Process togndume = new Process();
                togndume.StartInfo.WindowStyle = ProcessWindowStyle.Hidden; 
                togndume.StartInfo.FileName = vtsConverterPath;
                // As in the fallback call, the paths are quoted so that a path containing
                // spaces stays a single argument.
                togndume.StartInfo.Arguments = "/quelle:\"" + source_path + "\" /ziel:\"" +   dest_path + "\"";
                // Polling HasExited holds back the SpreadsheetGear read until the helper has
                // finished writing the converted file.
                togndume.Start();
                do
                {
                } while (!togndume.HasExited); // Warten, bis Hilfsprogramm aus VTS -> XLS konvertiert
                togndume.Dispose();
                // From here on the temporary .xls is the input, so the ssconvert fallback also
                // works on it rather than on the .vts file.
                source_path = dest_path;
            }
            try
            {
               
                IWorkbook book = Factory.GetWorkbook(source_path, new CultureInfo("de-DE"));
                dest = book.SaveToMemory(FileFormat.Excel8);
                
                return true;



            }
            catch (Exception)
            {
                
                // Any failure to open or save the file leads here; ssconvert is asked to export in
                // the Excel BIFF8 format to dest_path.
                Process check = new Process();
                check.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                check.StartInfo.FileName = xlsConverterPath;
                check.StartInfo.Arguments = "-T Gnumeric_Excel:excel_biff8 \"" + source_path + "\" \"" + dest_path + "\"";
               
                check.Start();
                do
                {
                } while (!check.HasExited);
                check.Dispose();
                try
                {
                    
                    // If ssconvert wrote no usable file, this throws and the inner catch returns
                    // false.
                    IWorkbook book = Factory.GetWorkbook(dest_path, new CultureInfo("de-DE"));

                    // delete print titles and printareas
                    for (var i = 0; i < book.Names.Count; i++)
                        if (book.Names[i].Name.Contains("Sheet_Title") || book.Names[i].Name.Contains("Print_Area"))
                        {
                            // Deleting a name shifts the following names down one index, so i is
                            // stepped back to check the same index again; with names [A,
                            // Print_Area, B], deleting index 1 moves B to index 1 and the loop
                            // re-examines it.
                            book.Names[i].Delete();
                            i--;
                        }

                    dest = book.SaveToMemory(FileFormat.Excel8);
                    // The temporary file is removed only after its bytes are held in memory.
                    File.Delete(dest_path);
                    
                    return true;

                }
                catch
                {
                    // The out parameter must be assigned even on failure; callers get null
                    // together with false.
                    dest = null;
                    File.Delete(dest_path);
                    return false;
                }

            }

        }

        /// <summary>
        /// Render the opened worksheet for preview.
        /// </summary>
        /// <param name="worksheet">
        /// Worksheet to render.
        /// </param>
        /// <returns>
        /// RenderObject generated for the C1PrintPreviewControl.
        /// </returns>
        public static RenderObject RenderVorlage(IWorksheet worksheet)
        {


            if (worksheet == null)
            {
                throw new ArgumentNullException("worksheet");
            }


            // merge cells for better preview
            foreach (IRange cell in worksheet.UsedRange)
            {
                // Only non-empty text that does not wrap can spill into neighbouring columns, so
                // only such cells are widened.
                if (cell.ValueType == SpreadsheetGear.ValueType.Text && !string.IsNullOrEmpty(cell.Text) && !cell.WrapText)
                {
                    Font font;
                    // A bold italic cell is measured with both styles combined.
                    if (cell.Font.Italic)
                    {
                        font = new Font(cell.Font.Name, (float)cell.Font.Size, cell.Font.Bold ? FontStyle.Italic | FontStyle.Bold : FontStyle.Italic, GraphicsUnit.Pixel);
                    }
                    else if (cell.Font.Bold)
                    {
                        font = new Font(cell.Font.Name, (float)cell.Font.Size, FontStyle.Bold, GraphicsUnit.Pixel);
                    }
                    else
                    {
                        font = new Font(cell.Font.Name, (float)cell.Font.Size, GraphicsUnit.Pixel);
                    }
                    using (font)
                    {
                        // The text is measured with a font built from the cell's own font name,
                        // size and style.
                        float textWidth = TextRenderer.MeasureText(cell.Text, font).Width;
                        float cellWidth = (float)cell.EntireMergeArea.Width;
                        // The merge area's column count places the first neighbour checked just
                        // right of any existing merge.
                        int cellColumnCount = cell.EntireMergeArea.ColumnCount;

                        // cell is in merge area
                        if (cellWidth == 0)
                        {
                            continue;
                        }

                        // Worked example: text 150 wide in a 64-wide cell with empty 64-wide
                        // neighbours merges once to reach 128 and again to reach 192, then stops.
                        // The loop also stops at the first neighbour that holds a value or is
                        // itself merged.
                        for (int i = 0; textWidth > cellWidth; i++)
                        {
                            IRange rightCell = worksheet.Cells[cell.Row, cell.Column + cellColumnCount + i];
                            if (rightCell.ValueType != SpreadsheetGear.ValueType.Empty || rightCell.EntireMergeArea.ColumnCount != 1 || rightCell.EntireMergeArea.RowCount != 1)
                            {
                                break;
                            }

                            // Each pass merges from the original cell through the current
                            // neighbour, so the merged range grows by one column.
                            worksheet.Cells[cell.Row, cell.Column, rightCell.Row, rightCell.Column].Merge();
                            cellWidth += (float)rightCell.Width;
                        }
                    }
                }
            }

            RenderObject renderObject;
            // The creator is disposed once rendering is done; only the returned RenderObject is
            // kept.
            using (RenderObjectCreator rc = new RenderObjectCreator(worksheet))
            {
                renderObject = rc.RenderDruckliste();
            }

            return renderObject;
        }



    }




}
