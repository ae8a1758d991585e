/*
 * Reads municipal tax-rate sheets from an Excel workbook over OLE DB, shows each sheet in a
 * preview grid, and turns the grid rows into GemeindeHebesatz records grouped per municipality key
 * in the hebesaetze dictionary. OnShown picks one of two paths from the constructor flag.
 * ImportDatenExcel selects sheets by name and ImportiereDaten finds columns by header text, while
 * ImportDatenExcelExtra asks for a federal state per sheet and ImportiereDatenExtra reads fixed
 * column positions, resolving names against gemAdr through GetAdresse. The preview grid is the
 * hand-off between reading and parsing, so each sheet is loaded into it before its parse method
 * runs. Rows whose key already exists are merged into the stored entry, and both paths close the
 * form afterwards, leaving the result for GetImportedHebesaetze.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using Vallalia.Common.Controls;
namespace Vallalia.BankFinaGem.Loader
{
    public class FormHebesaetze : Form
    {
        /// <summary>
        /// Chooses the path in OnShown: true runs the fixed-layout import with state selection,
        /// false runs the header-driven import.
        /// </summary>
        private bool extraHebesaetze = false;
        /// <summary>
        /// Validity date stamped on every record of the fixed-layout import; the constructor
        /// overwrites this default.
        /// </summary>
        private DateTime gueltigAb = new DateTime(2011, 1, 1);
        private string filename = string.Empty;
        /// <summary>
        /// Name of the sheet being processed, kept in a field so the error handler can report which
        /// sheet failed.
        /// </summary>
        private string excelTabelle = string.Empty;
        /// <summary>
        /// Result store keyed by the full municipality key (Ags); each value collects the rates
        /// read for that municipality across all sheets.
        /// </summary>
        private Dictionary<uint, GemeindeHebesaetze> hebesaetze = new Dictionary<uint,GemeindeHebesaetze>();
        private Dictionary<ulong, uint> gvisysToAgs = new Dictionary<ulong,uint>();
        /// <summary>
        /// Municipality address table consulted by GetAdresse; when it is null or empty no row of
        /// the fixed-layout import can be matched, so nothing is added on that path.
        /// </summary>
        internal Dictionary<uint, GemeindeAdresse> gemAdr;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the raw cell text of the current sheet; the parse methods read only from this
        /// grid, not from the data reader.
        /// </summary>
        private ProfessionalFlexGrid previewDataGrid;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar tlStripProgress;
        private ToolStripStatusLabel tlStripStatusMeldung;

        public FormHebesaetze()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the import settings; the actual work is deferred to OnShown so the window and its
        /// status strip are visible while reading.
        /// </summary>
        public FormHebesaetze(string filename, bool extraFile, DateTime extraWerteGueltigAb)
            : this()
        {
            this.extraHebesaetze = extraFile;
            this.filename = filename;
            // Makes sure the import starts from an empty result dictionary.
            if (this.hebesaetze == null || this.hebesaetze.Count > 0)
                this.hebesaetze = new Dictionary<uint, GemeindeHebesaetze>();
            this.gueltigAb = extraWerteGueltigAb;
        }

        /// <summary>
        /// Runs the import once the form is on screen; both import methods end by closing the form,
        /// so showing it performs a complete import.
        /// </summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            if (this.extraHebesaetze)
                ImportDatenExcelExtra();
            else
                ImportDatenExcel();
        }

        /// <summary>
        /// Opens the workbook and, for each sheet that is not named like "externedaten", asks for a
        /// federal state; sheets with a chosen state, or whose name contains "Halbjahr" and ends in
        /// $', are loaded into the grid and parsed by ImportiereDatenExtra.
        /// </summary>
        private void ImportDatenExcelExtra()
        {
            this.previewDataGrid.Redraw = false;
            this.tlStripStatusMeldung.Text = "Datei wird gelesen...";
            this.tlStripProgress.Minimum = 0;
            // The bar's maximum is set to int.MaxValue so that assigning the running row number as
            // its value stays within range.
            this.tlStripProgress.Maximum = int.MaxValue;
            this.tlStripProgress.Enabled = true;
            this.statusStrip1.Refresh();
            this.previewDataGrid.Clear();
            this.previewDataGrid.Rows.Count = 3;
            this.previewDataGrid.Cols.Count = 3;

            OleDbConnection objConn = null;
            try
            {
                List<string> tabellen;
                // Returns both the sheet names and an open connection; a null connection is turned
                // into an exception so the shared catch block reports it.
                Funktionen.GetExcelDbConnection(this.filename, out tabellen, out objConn);
                if (objConn == null) throw new InvalidOperationException("Die Datei " + this.filename + " konnte nicht geöffnet werden.");
                uint bundeslandNummer = 0;
                for (int i = 0; i < tabellen.Count; i++)
                {
                    // Reset for each sheet so a state chosen for an earlier sheet is not reused
                    // when the dialog is cancelled.
                    bundeslandNummer = 0;
                    if (tabellen[i].ToLower().Contains("externedaten"))
                        continue;
                    // GetTabelle runs first and shows its dialog for every remaining sheet; the
                    // name test only applies when that dialog yields no state, and
                    // bundeslandNummer then stays 0.
                    if (GetTabelle(tabellen[i], out bundeslandNummer) || tabellen[i].Contains("Halbjahr") && tabellen[i].EndsWith("$'"))
                    {
                        excelTabelle = tabellen[i];
                        this.previewDataGrid.Redraw = false;
                        this.tlStripStatusMeldung.Text = "Datei wird gelesen...";
                        this.tlStripProgress.Minimum = 0;
                        this.tlStripProgress.Maximum = int.MaxValue;
                        this.tlStripProgress.Enabled = true;
                        this.statusStrip1.Refresh();
                        this.previewDataGrid.Clear();
                        this.previewDataGrid.Rows.Count = 3;
                        this.previewDataGrid.Cols.Count = 3;
                        // The grid is shrunk to one row and ten columns after Clear; the read loop
                        // below grows it to the sheet's real size.
                        this.previewDataGrid.Rows.Count = 1;
                        this.previewDataGrid.Cols.Count = 10;
                        using (OleDbCommand objCommand = new OleDbCommand(String.Format("SELECT * FROM [{0}]", excelTabelle), objConn))
                        using (OleDbDataReader reader = objCommand.ExecuteReader())
                        {
                            try
                            {
                                int row = 0;
                                int col = 0;
                                int countDS = 0;
                                while (reader.Read())
                                {
                                    CellRange cell;
                                    // Every field is turned into text: a string read when
                                    // possible, otherwise the value's ToString, and an empty
                                    // string if even that fails.
                                    object[] values = new object[reader.FieldCount];
                                    for (int x = 0; x < reader.FieldCount; x++)
                                    {
                                        if (!reader.IsDBNull(x))
                                        {
                                            try
                                            {
                                                // GetString fails on non-text columns such as
                                                // numbers; the catch falls back to the value's own
                                                // text instead of aborting the sheet.
                                                values[x] = reader.GetString(x);
                                                continue;
                                            }
                                            catch
                                            {
                                                values[x] = reader.GetValue(x).ToString();
                                                continue;
                                            }
                                        }
                                        // Reached only for DBNull fields; DBNull's text is empty,
                                        // so the cell ends up blank.
                                        try { values[x] = reader.GetValue(x).ToString(); }
                                        catch { values[x] = string.Empty; }
                                    }
                                    this.tlStripProgress.Value = row;
                                    // Grows the grid one row at a time and keeps one spare column
                                    // beyond the field count, so row n of the reader lands in grid
                                    // row n.
                                    if (previewDataGrid.Rows.Count < row + 1)
                                        this.previewDataGrid.Rows.Count = row + 1;
                                    if (previewDataGrid.Cols.Count < values.Length + 1)
                                        this.previewDataGrid.Cols.Count = values.Length + 1;

                                    for (int j = 0; j < values.Length; j++)
                                    {
                                        cell = this.previewDataGrid.GetCellRange(row, col);
                                        cell.Clip = values[j].ToString();
                                        col++;
                                    }
                                    row++;
                                    col = 0;
                                }
                                countDS++;
                                col = 0;
                            }
                            catch
                            {
                                throw;
                            }
                        }
                        this.previewDataGrid.Redraw = true;
                        this.previewDataGrid.Visible = true;
                        this.tlStripStatusMeldung.Text = "";
                        this.tlStripProgress.Minimum = 0;
                        this.tlStripProgress.Value = 0;
                        this.tlStripProgress.Maximum = 0;
                        this.tlStripProgress.Enabled = false;
                        this.statusStrip1.Refresh();
                        this.previewDataGrid.AutoSizeCols(3);
                        this.previewDataGrid.AutoSizeRows();
                        this.previewDataGrid.Refresh();

                        // The only shown call passes true for fuer2013, so the 2013 column layout
                        // is used for every sheet on this path.
                        ImportiereDatenExtra(excelTabelle, true, bundeslandNummer);
                    }
                }
                // Reached only when every sheet was processed without an exception; any exception
                // skips the remaining sheets and goes to the catch below.
                objConn.Close();
                objConn.Dispose();
                objConn = null;
            }
            catch (Exception ex)
            {
                // Shows the error together with the sheet being read at the time, then closes the
                // connection if it was opened.
                Vallalia.Common.ExceptionHandler.Show(this, ex, "Tabelle: "+ this.excelTabelle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                if (objConn != null)
                {
                    objConn.Close();
                    objConn.Dispose();
                }
            }
            // Restores the grid and status strip whether the import succeeded or failed, then
            // closes the form.
            this.previewDataGrid.Redraw = true;
            this.previewDataGrid.Visible = true;
            this.tlStripStatusMeldung.Text = "";
            this.tlStripProgress.Minimum = 0;
            this.tlStripProgress.Value = 0;
            this.tlStripProgress.Maximum = 0;
            this.tlStripProgress.Enabled = false;
            this.statusStrip1.Refresh();
            this.previewDataGrid.AutoSizeCols(3);
            this.previewDataGrid.AutoSizeRows();
            this.previewDataGrid.Refresh();
            this.Close();
        }

        /// <summary>
        /// wird genutzt zur Wahl des Bundeslandes, um Gemeindenamen eindeutiger zu ermitteln
        /// </summary>
        private bool GetTabelle(string tabelle, out uint bundeslandNummer)
        {
            // Shows the sixteen state entries in a list dialog and returns true only when one is
            // picked; the state number is cut from characters 5 and 6, so "Land 09 Bayern" gives
            // "09", parsed as 9.
            bundeslandNummer = 0;
            bool result = false;
            List<string> eintraege = new List<string>();
            eintraege.Add("Land 01 Schleswig-Holstein");
            eintraege.Add("Land 02 Hamburg");
            eintraege.Add("Land 03 Niedersachsen");
            eintraege.Add("Land 04 Bremen");
            eintraege.Add("Land 05 Nordrhein-Westfalen");
            eintraege.Add("Land 06 Hessen");
            eintraege.Add("Land 07 Rheinland-Pfalz");
            eintraege.Add("Land 08 Baden-Württemberg");
            eintraege.Add("Land 09 Bayern");
            eintraege.Add("Land 10 Saarland");
            eintraege.Add("Land 11 Berlin");
            eintraege.Add("Land 12 Brandenburg");
            eintraege.Add("Land 13 Mecklenburg-Vorpommern");
            eintraege.Add("Land 14 Sachsen");
            eintraege.Add("Land 15 Sachsen-Anhalt");
            eintraege.Add("Land 16 Thüringen");
            // The sheet name is shown in the dialog title so the user knows which sheet the choice
            // applies to.
            using (Vallalia.Fibu.ImportTool.FormListAuswahl frmList = new Vallalia.Fibu.ImportTool.FormListAuswahl(eintraege, String.Format("Auswahl für Tabelle: {0} benötigt!", tabelle)))
            {
                if (frmList.ShowDialog(this) == DialogResult.OK)
                {
                    // A dialog closed with OK but without a selection still returns false and
                    // leaves the number at 0.
                    if (frmList.SelectedIndex > -1)
                    {
                        string asd = eintraege[frmList.SelectedIndex];
                        uint temp = 0;
                        if (uint.TryParse(asd.Substring(5, 2), out temp))
                        {
                            bundeslandNummer = temp;
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Loads every sheet whose quoted name starts with 'Land or 'Anhang and ends in $' into the
        /// grid and parses it with ImportiereDaten, one sheet after another on the same connection.
        /// </summary>
        private void ImportDatenExcel()
        {
            this.previewDataGrid.Redraw = false;
            this.tlStripStatusMeldung.Text = "Datei wird gelesen...";
            this.tlStripProgress.Minimum = 0;
            this.tlStripProgress.Maximum = int.MaxValue;
            this.tlStripProgress.Enabled = true;
            this.statusStrip1.Refresh();
            this.previewDataGrid.Clear();
            this.previewDataGrid.Rows.Count = 3;
            this.previewDataGrid.Cols.Count = 3;

            OleDbConnection objConn = null;
            try
            {
                List<string> tabellen;
                Funktionen.GetExcelDbConnection(this.filename, out tabellen, out objConn);
                if (objConn == null) throw new InvalidOperationException("Die Datei " + this.filename + " konnte nicht geöffnet werden.");
                for (int i = 0; i < tabellen.Count; i++)
                {
                    // Sheet names are compared including the leading quote mark that the OLE DB
                    // driver puts around names with spaces.
                    if (tabellen[i].StartsWith("'Land") || tabellen[i].StartsWith("'Anhang"))
                    {
                        if (tabellen[i].EndsWith("$'"))
                        {
                            excelTabelle = tabellen[i];
                            this.previewDataGrid.Redraw = false;
                            this.tlStripStatusMeldung.Text = "Datei wird gelesen...";
                            this.tlStripProgress.Minimum = 0;
                            this.tlStripProgress.Maximum = int.MaxValue;
                            this.tlStripProgress.Enabled = true;
                            this.statusStrip1.Refresh();
                            this.previewDataGrid.Clear();
                            this.previewDataGrid.Rows.Count = 3;
                            this.previewDataGrid.Cols.Count = 3;
                            this.previewDataGrid.Rows.Count = 1;
                            this.previewDataGrid.Cols.Count = 10;
                            // The sheet name goes into square brackets so names containing spaces
                            // or the trailing $ work in the query.
                            using (OleDbCommand objCommand = new OleDbCommand(String.Format("SELECT * FROM [{0}]", excelTabelle), objConn))
                            using (OleDbDataReader reader = objCommand.ExecuteReader())
                            {
                                try
                                {
                                    int row = 0;
                                    int col = 0;
                                    int countDS = 0;
                                    while (reader.Read())
                                    {
                                        CellRange cell;
                                        object[] values = new object[reader.FieldCount];
                                        for (int x = 0; x < reader.FieldCount; x++)
                                        {
                                            // Unlike the fixed-layout reader, non-null fields are
                                            // read with GetString without a fallback, so a
                                            // non-text column raises an exception that ends the
                                            // whole import through the outer catch.
                                            if (!reader.IsDBNull(x))
                                                values[x] = reader.GetString(x);
                                            else
                                                values[x] = reader.GetValue(x);
                                        }
                                        this.tlStripProgress.Value = row;
                                        if (previewDataGrid.Rows.Count < row + 1)
                                            this.previewDataGrid.Rows.Count = row + 1;
                                        if (previewDataGrid.Cols.Count < values.Length + 1)
                                            this.previewDataGrid.Cols.Count = values.Length + 1;

                                        for (int j = 0; j < values.Length; j++)
                                        {
                                            cell = this.previewDataGrid.GetCellRange(row, col);
                                            cell.Clip = values[j].ToString();
                                            col++;
                                        }
                                        row++;
                                        col = 0;
                                    }
                                    countDS++;
                                    col = 0;
                                }
                                catch
                                {
                                    throw;
                                }
                            }
                            this.previewDataGrid.Redraw = true;
                            this.previewDataGrid.Visible = true;
                            this.tlStripStatusMeldung.Text = "";
                            this.tlStripProgress.Minimum = 0;
                            this.tlStripProgress.Value = 0;
                            this.tlStripProgress.Maximum = 0;
                            this.tlStripProgress.Enabled = false;
                            this.statusStrip1.Refresh();
                            this.previewDataGrid.AutoSizeCols(3);
                            this.previewDataGrid.AutoSizeRows();
                            this.previewDataGrid.Refresh();

                            // Parsing uses the grid just filled, so it must follow the read loop
                            // for the same sheet.
                            ImportiereDaten(excelTabelle);
                        }
                    }
                }
                objConn.Close();
                objConn.Dispose();
                objConn = null;
            }
            catch (Exception ex)
            {
                Vallalia.Common.ExceptionHandler.Show(this, ex, "Tabelle: "+ this.excelTabelle, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                if (objConn != null)
                {
                    objConn.Close();
                    objConn.Dispose();
                }
            }
            this.previewDataGrid.Redraw = true;
            this.previewDataGrid.Visible = true;
            this.tlStripStatusMeldung.Text = "";
            this.tlStripProgress.Minimum = 0;
            this.tlStripProgress.Value = 0;
            this.tlStripProgress.Maximum = 0;
            this.tlStripProgress.Enabled = false;
            this.statusStrip1.Refresh();
            this.previewDataGrid.AutoSizeCols(3);
            this.previewDataGrid.AutoSizeRows();
            this.previewDataGrid.Refresh();
            // The form closes itself after all sheets; the collected rates remain available
            // through GetImportedHebesaetze.
            this.Close();
        }

        /// <summary>
        /// Locates the columns by scanning grid rows for header text, then turns every row with a
        /// numeric year cell into a record and adds or merges it in hebesaetze; progress and name
        /// conflicts go to the archive log file.
        /// </summary>
        private void ImportiereDaten(string excelTabelle)
        {
            int intSpalteJahr = -1;
            int intSpalteReg = -1;
            int intSpalteLand = -1;
            int intSpalteAGS = -1;
            int intSpalteGemeinde = -1;
            int intSpalteEinw = -1;
            int intSpalteHebA = -1;
            int intSpalteHebB = -1;
            int intSpalteHebGew = -1;

            int intAktuelleSpalte = -1;
            int countDS = 0;

            // Each sheet appends to the same log file, so the file collects a run-wide history of
            // sheets, conflicts and counts.
            string outputLogFilename = System.IO.Path.Combine(Werte.ProgLw, "winhmd\\daten\\archiv\\bereitst.log");
            System.IO.File.AppendAllText(outputLogFilename, String.Format("Tabelle {0} wird eingelesen!\r\n", excelTabelle));

            //Text-String, der in der Tabellenkopfzeile = Zeile 1 ab Spalte A gesucht wird
            while (intSpalteJahr == -1 && intSpalteLand == -1 && intSpalteAGS == -1 && intSpalteGemeinde == -1 && intSpalteEinw == -1 && intSpalteHebA == -1 && intSpalteHebB == -1 && intSpalteHebGew == -1)
            {
                // Despite its name this counter is a row index: the loop examines one grid row per
                // pass and stops after the first row in which any tracked header is found.
                intAktuelleSpalte++;
                // With no header row at all, the loop ends here and all column indexes stay -1,
                // which makes the later year check skip every row.
                if (intAktuelleSpalte >= this.previewDataGrid.Rows.Count) break;
                for (int i = 0; i < this.previewDataGrid.Cols.Count; i++)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(intAktuelleSpalte, i);
                    if (cell.Clip.Contains("Jahr"))
                    {
                        // Any header cell containing "Jahr" marks the year column; the else-if
                        // chain means each cell is assigned to at most one column.
                        intSpalteJahr = i;
                    }
                    else if ((cell.Clip.Contains("Reg") && cell.Clip.Contains("12")) || (cell.Clip.Contains("GV") && cell.Clip.ToUpper().Contains("ISYS")) || (cell.Clip.Contains("Gemeinde") && cell.Clip.ToUpper().Contains("INFORMATION")) || (cell.Clip.Contains("Amtlicher") && cell.Clip.ToUpper().Contains("REGIONAL")))
                    {
                        // Several header spellings are accepted for the regional key column;
                        // finding only this column does not end the header search, because the
                        // loop condition does not test it.
                        intSpalteReg = i;
                    }
                    else if (cell.Clip.Equals("Land"))
                    {
                        // Exact matches for "Land" and "Gemeinde" keep longer headers such as
                        // "Amtlicher Gemeindeschlüssel" from being taken as the name or state
                        // column.
                        intSpalteLand = i;
                    }
                    else if (cell.Clip.Contains("AGS") || (cell.Clip.Contains("Amtlicher") && cell.Clip.ToUpper().Contains("GEMEINDE")))
                    {
                        // "Amtlicher" plus "GEMEINDE" goes to the key column, while "Amtlicher"
                        // plus "REGIONAL" was already taken by the regional key test above.
                        intSpalteAGS = i;
                    }
                    else if (cell.Clip.Equals("Gemeinde"))
                    {
                        intSpalteGemeinde = i;
                    }
                    else if (cell.Clip.Contains("Einwohner") || cell.Clip.Contains("lkerung"))
                    {
                        // Matches both "Einwohner" and headers containing "lkerung".
                        intSpalteEinw = i;
                    }
                    else if (cell.Clip.Contains("Hebesatz"))
                    {
                        // The rate header spans a group of columns, so the three rate kinds are
                        // read from the sub-headers in the row below it.
                        for (int j = 0; j < this.previewDataGrid.Cols.Count; j++)
                        {
                            cell = this.previewDataGrid.GetCellRange(intAktuelleSpalte + 1, j);
                            // A sub-header containing both "A" and "B" would count as A, because
                            // the A test runs first.
                            if (cell.Clip.Contains("Grund") && cell.Clip.Contains("A"))
                            {
                                intSpalteHebA = j;
                            }
                            else if (cell.Clip.Contains("Grund") && cell.Clip.Contains("B"))
                            {
                                intSpalteHebB = j;
                            }
                            else if (cell.Clip.Contains("Gewerbe"))
                            {
                                intSpalteHebGew = j;
                            }
                        }
                    }
                }
            }

            // Scans from the first row, including header rows; only rows whose year cell is
            // numeric are imported, which filters out headers, notes and totals.
            for (int row = 0; row < this.previewDataGrid.Rows.Count; row++)
            {
                GemeindeHebesatz hebesatz = new GemeindeHebesatz();

                if (intSpalteJahr != -1)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(row, intSpalteJahr);
                    if (!String.IsNullOrEmpty(cell.Clip) && Funktionen.IsNumeric(cell.Clip))
                    {
                        // The year text is passed on as the validity value of the record.
                        hebesatz.GueltigAbSet = cell.Clip;
                        if (intSpalteReg != -1)
                        {
                            cell = this.previewDataGrid.GetCellRange(row, intSpalteReg);
                            if (!String.IsNullOrEmpty(cell.Clip))
                            {
                                // Takes the cell's underlying data rather than its display text.
                                hebesatz.Reg12 = cell.Data.ToString();
                            }
                        }
                        else
                        {
                            // Without a regional key column the sheet's layout is treated as
                            // unknown: a message is shown and parsing of this sheet stops; rows
                            // added before this one stay in hebesaetze.
                            DialogResult dr = MessageBox.Show(this, "Es gibt Probleme beim Import der Hebesätze!", "Aufbau Hebesatzdatei geändert?", MessageBoxButtons.OK);
                            return;
                        }
                        if (intSpalteLand != -1)
                        {
                            cell = this.previewDataGrid.GetCellRange(row, intSpalteLand);
                            if (!String.IsNullOrEmpty(cell.Clip))
                            {
                                hebesatz.Land = cell.Clip;
                            }
                            if (intSpalteAGS != -1)
                            {
                                cell = this.previewDataGrid.GetCellRange(row, intSpalteAGS);
                                if (!String.IsNullOrEmpty(cell.Clip))
                                {
                                    // GetCorrectedAGS returns either a complete key or only the
                                    // municipality part of at most six digits.
                                    uint correctedAGS = GetCorrectedAGS(hebesatz.Land, cell.Clip, hebesatz.Reg12);
                                    // Values above 999999 already carry the state prefix; smaller
                                    // ones get it added: Land "05" and a corrected value 111 give
                                    // 5 * 1000000 + 111 = 5000111.
                                    if (correctedAGS > 999999)
                                        hebesatz.Ags = correctedAGS;
                                    else
                                    {
                                        hebesatz.Ags = uint.Parse(hebesatz.Land) * 1000000 + correctedAGS;
                                        Console.WriteLine(hebesatz.Ags);
                                    }
                                }
                                if (intSpalteGemeinde != -1)
                                {
                                    cell = this.previewDataGrid.GetCellRange(row, intSpalteGemeinde);
                                    if (!String.IsNullOrEmpty(cell.Clip))
                                    {
                                        hebesatz.Gemeinde = cell.Clip;
                                        hebesatz.Bezeichnung = cell.Clip;
                                    }
                                }
                                if (intSpalteEinw != -1)
                                {
                                    cell = this.previewDataGrid.GetCellRange(row, intSpalteEinw);
                                    if (!String.IsNullOrEmpty(cell.Clip))
                                    {
                                        hebesatz.Einwohner = cell.Clip;
                                    }
                                }
                                if (intSpalteHebA != -1)
                                {
                                    cell = this.previewDataGrid.GetCellRange(row, intSpalteHebA);
                                    if (!String.IsNullOrEmpty(cell.Clip))
                                    {
                                        hebesatz.HebesatzGrundA = GetCorrectedStS(cell.Clip);
                                    }
                                }
                                if (intSpalteHebB != -1)
                                {
                                    cell = this.previewDataGrid.GetCellRange(row, intSpalteHebB);
                                    if (!String.IsNullOrEmpty(cell.Clip))
                                    {
                                        hebesatz.HebesatzGrundB = GetCorrectedStS(cell.Clip);
                                    }
                                }
                                if (intSpalteHebGew != -1)
                                {
                                    cell = this.previewDataGrid.GetCellRange(row, intSpalteHebGew);
                                    if (!String.IsNullOrEmpty(cell.Clip))
                                    {
                                        hebesatz.HebesatzGewerbe = GetCorrectedStS(cell.Clip);
                                    }
                                }

                                // The first row for a key creates the entry and is the only case
                                // counted in countDS; later rows with the same key are merged
                                // below and not counted.
                                if (!hebesaetze.ContainsKey(hebesatz.Ags))
                                {
                                    hebesaetze.Add(hebesatz.Ags, new GemeindeHebesaetze());
                                    hebesaetze[hebesatz.Ags].AddHebesatz(hebesatz);
                                    countDS++;
                                }
                                else
                                {
                                    // Every stored record under this key is compared with the new
                                    // row, so one row may update several records that match by
                                    // name.
                                    foreach (KeyValuePair<GemeindeHebesatzKey, GemeindeHebesatz> kvp in hebesaetze[hebesatz.Ags].Hebesaetze)
                                    {
                                        GemeindeHebesatz gh = kvp.Value;
                                        // Records match by equal name or by
                                        // Funktionen.ErsteZeichenIdentisch; a record that matches
                                        // neither is left unchanged and logged as a competing
                                        // name.
                                        if (gh.Gemeinde.Equals(hebesatz.Gemeinde) || Funktionen.ErsteZeichenIdentisch(gh.Gemeinde, hebesatz.Gemeinde))
                                        {
                                            // A rate of 0 stands for an empty or non-numeric cell
                                            // and never overwrites. Otherwise the current rate
                                            // moves into the Alt field and the new one takes its
                                            // place: stored 380 with Alt 0 and new 400 give 400
                                            // with Alt 380. A new rate equal to the stored rate or Alt
                                            // value leaves both fields as they are.
                                            if (hebesatz.HebesatzGewerbe != 0 )
                                            {
                                                if ((gh.HebesatzGewerbeAlt == 0 || gh.HebesatzGewerbeAlt != hebesatz.HebesatzGewerbe) && gh.HebesatzGewerbe != hebesatz.HebesatzGewerbe)
                                                {
                                                    gh.HebesatzGewerbeAlt = gh.HebesatzGewerbe;
                                                    gh.HebesatzGewerbe = hebesatz.HebesatzGewerbe;
                                                }
                                            }
                                            if (hebesatz.HebesatzGrundA != 0)
                                            {
                                                if ((gh.HebesatzGrundAAlt == 0 || gh.HebesatzGrundAAlt != hebesatz.HebesatzGrundA) && gh.HebesatzGrundA != hebesatz.HebesatzGrundA)
                                                {
                                                    gh.HebesatzGrundAAlt = gh.HebesatzGrundA;
                                                    gh.HebesatzGrundA = hebesatz.HebesatzGrundA;
                                                }
                                            }
                                            if (hebesatz.HebesatzGrundB != 0 && (gh.HebesatzGrundBAlt == 0 || gh.HebesatzGrundBAlt != hebesatz.HebesatzGrundB) && gh.HebesatzGrundB != hebesatz.HebesatzGrundB)
                                            {
                                                gh.HebesatzGrundBAlt = gh.HebesatzGrundB;
                                                gh.HebesatzGrundB = hebesatz.HebesatzGrundB;
                                            }
                                        }
                                        else
                                        {
                                            Console.Out.WriteLine(gh.Gemeinde + " konkurriert mit " + hebesatz.Gemeinde);
                                            System.IO.File.AppendAllText(outputLogFilename, gh.Gemeinde + " konkurriert mit " + hebesatz.Gemeinde+"\r\n");
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Logs how many new municipality keys this sheet added.
            System.IO.File.AppendAllText(outputLogFilename, String.Format("   es wurden {0} Zeilen gelesen!\r\n", countDS));
        }

        /// <summary>
        /// Reads a fixed column layout from the grid, resolves each municipality name to an address
        /// entry to obtain its key, and adds or merges the record exactly like ImportiereDaten;
        /// fuer2013 switches start row, end row and rate columns.
        /// </summary>
        private void ImportiereDatenExtra(string excelTabelle, bool fuer2013, uint bundeslandZwingend)
        {
            // Default layout: name in column 0, population in column 1, rates in columns 4, 7 and
            // 10, data from row 11 to row 507.
            int intSpalteGemeinde = 0;
            int intSpalteEinw = 1;
            int intSpalteHebA = 4;
            int intSpalteHebB = 7;
            int intSpalteHebGew = 10;
            int intAktuelleSpalte = 11;
            int intEndeDaten = 507;
            int wichtigstesBundesland = 0;//enthält das Bundesland, zu dem das Gros der Daten gehört (zur Ermittlung eindeutiger Gemeindenamen)

            // For 2013 sheets data starts at row 2, ends at row 210, and the rate columns are 7
            // for Grundsteuer A, 6 for B and 5 for Gewerbe.
            if (fuer2013) 
            {
                intAktuelleSpalte = 2;
                intEndeDaten = 210;
                intSpalteHebA = 7;
                intSpalteHebB = 6;
                intSpalteHebGew = 5;
            } 
            // A state chosen for the sheet fixes the lookup state from the start; with 0 it is
            // only set later by state heading rows in the default layout.
            if (bundeslandZwingend > 0) wichtigstesBundesland = (int) bundeslandZwingend; 

            // Answering No leaves this sheet unparsed and writes nothing to the log; the caller
            // then continues with the next sheet.
            if (MessageBox.Show(this, "Haben Sie alle Angaben überprüft und sind die Parameter (Spalten und Start-Zeile in Ordnung?", "Datei OK?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            { return; }

            int countDS = 0;

            string outputLogFilename = System.IO.Path.Combine(Werte.ProgLw, "winhmd\\daten\\archiv\\bereitst.log");
            System.IO.File.AppendAllText(outputLogFilename, String.Format("Tabelle {0} wird eingelesen!\r\n", excelTabelle));

            // With the 2013 settings the loop runs from row 2 through row 211, limited by the grid
            // size checked next.
            for (int row = intAktuelleSpalte; row <= intEndeDaten + 1; row++)//wg Summen eine Zeile länger einlesen
            {
                if (row >= this.previewDataGrid.Rows.Count) break;

                GemeindeHebesatz hebesatz = new GemeindeHebesatz();

                if (intSpalteGemeinde != -1)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(row, intSpalteGemeinde);
                    if (!String.IsNullOrEmpty(cell.Clip))
                    {
                        hebesatz.Gemeinde = cell.Clip;
                        hebesatz.Bezeichnung = cell.Clip;
                    }
                }
                if (intSpalteEinw != -1)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(row, intSpalteEinw);
                    if (!String.IsNullOrEmpty(cell.Clip))
                    {
                        hebesatz.Einwohner = cell.Clip;
                    }
                }
                // In the 2013 layout the first row without a population value ends the sheet, so
                // the state-heading branch below is reached only in the default layout.
                if (fuer2013 && string.IsNullOrEmpty(hebesatz.Einwohner))
                    break;

                // In the default layout a row without population before the end row is a state
                // heading; its name sets the state used for the following name lookups.
                if (string.IsNullOrEmpty(hebesatz.Einwohner) && row < intEndeDaten)//für alle Bundesweiten Werte mit zusätzlichem Bundesland da es Dubletten gibt die zusammenpassen aber zwischen Bundesländern konkurrieren!
                {
                    Console.WriteLine(string.Format("GetBundesland: {0}", hebesatz.Gemeinde));
                    if (!string.IsNullOrEmpty(hebesatz.Gemeinde))
                    {
                        // GetBundesLand runs outside the try below, so an unknown state name ends
                        // the whole import through the caller's catch.
                        wichtigstesBundesland = GetBundesLand(hebesatz.Gemeinde);
                    }
                } else {
                Console.WriteLine(string.Format("GetAdresse: {0}", hebesatz.Gemeinde));
                // Any exception in matching or merging, including cancelling a lookup that then
                // throws, drops only this row because of the empty catch.
                try
                {
                // Looks up the name within the current state; a null result skips the row, so
                // unmatched municipalities are not imported.
                GemeindeAdresse gAdr = GetAdresse(hebesatz.Gemeinde, wichtigstesBundesland);
                if (gAdr == null) // Gemeinde stimmt nicht mit einem Eintrag der Gemeindeadressen überein
                {
                    continue;
                }
                // Key, changed key, regional key and the official name are taken from the address
                // entry, replacing the name as written in the sheet.
                hebesatz.GueltigAbSet = gueltigAb;
                hebesatz.Ags = gAdr.Ags;
                hebesatz.ChangedAgs = gAdr.ChangedAgs;
                hebesatz.Gemeinde = gAdr.GemeindeName;
                // Formats the state as two digits, so state 5 is stored as "05".
                hebesatz.Land = wichtigstesBundesland.ToString("00");
                hebesatz.Reg12 = gAdr.Reg12;
                if (intSpalteHebA != -1)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(row, intSpalteHebA);
                    if (!String.IsNullOrEmpty(cell.Clip))
                    {
                        hebesatz.HebesatzGrundA = GetCorrectedStS(cell.Clip);
                    }
                }
                if (intSpalteHebB != -1)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(row, intSpalteHebB);
                    if (!String.IsNullOrEmpty(cell.Clip))
                    {
                        hebesatz.HebesatzGrundB = GetCorrectedStS(cell.Clip);
                    }
                }
                if (intSpalteHebGew != -1)
                {
                    CellRange cell = this.previewDataGrid.GetCellRange(row, intSpalteHebGew);
                    if (!String.IsNullOrEmpty(cell.Clip))
                    {
                        hebesatz.HebesatzGewerbe = GetCorrectedStS(cell.Clip);
                    }
                }

                // New keys are added and counted; existing keys are merged with the same rules as
                // in ImportiereDaten, including the handling of a zero rate.
                if (!hebesaetze.ContainsKey(hebesatz.Ags))
                {
                    hebesaetze.Add(hebesatz.Ags, new GemeindeHebesaetze());
                    hebesaetze[hebesatz.Ags].AddHebesatz(hebesatz);
                    countDS++;
                }
                else
                {
                    foreach (KeyValuePair<GemeindeHebesatzKey, GemeindeHebesatz> kvp in hebesaetze[hebesatz.Ags].Hebesaetze)
                    {
                        GemeindeHebesatz gh = kvp.Value;
                        if (gh.Gemeinde.Equals(hebesatz.Gemeinde) || Funktionen.ErsteZeichenIdentisch(gh.Gemeinde, hebesatz.Gemeinde))
                        {
                            if (hebesatz.HebesatzGewerbe != 0)
                            {
                                if ((gh.HebesatzGewerbeAlt == 0 || gh.HebesatzGewerbeAlt != hebesatz.HebesatzGewerbe) && gh.HebesatzGewerbe != hebesatz.HebesatzGewerbe)
                                {
                                    gh.HebesatzGewerbeAlt = gh.HebesatzGewerbe;
                                    gh.HebesatzGewerbe = hebesatz.HebesatzGewerbe;
                                }
                            }
                            if (hebesatz.HebesatzGrundA != 0)
                            {
                                if ((gh.HebesatzGrundAAlt == 0 || gh.HebesatzGrundAAlt != hebesatz.HebesatzGrundA) && gh.HebesatzGrundA != hebesatz.HebesatzGrundA)
                                {
                                    gh.HebesatzGrundAAlt = gh.HebesatzGrundA;
                                    gh.HebesatzGrundA = hebesatz.HebesatzGrundA;
                                }
                            }
                            if (hebesatz.HebesatzGrundB != 0 && (gh.HebesatzGrundBAlt == 0 || gh.HebesatzGrundBAlt != hebesatz.HebesatzGrundB) && gh.HebesatzGrundB != hebesatz.HebesatzGrundB)
                            {
                                gh.HebesatzGrundBAlt = gh.HebesatzGrundB;
                                gh.HebesatzGrundB = hebesatz.HebesatzGrundB;
                            }
                        }
                        else
                        {
                            // Names under the same key that do not match are logged as competing
                            // and left unchanged.
                            Console.Out.WriteLine(gh.Gemeinde + " konkurriert mit " + hebesatz.Gemeinde);
                            System.IO.File.AppendAllText(outputLogFilename, gh.Gemeinde + " konkurriert mit " + hebesatz.Gemeinde + "\r\n");
                        }
                    }
                }
            }
            catch { }
        }
        }
            // Written after every row was processed, giving the number of new keys this sheet
            // added.
            System.IO.File.AppendAllText(outputLogFilename, String.Format("   es wurden {0} Zeilen gelesen!\r\n", countDS));
        }

        /// <summary>
        /// Returns the first address in gemAdr order, within state pBundesland, whose name matches
        /// exactly, by prefix in either direction, after normalizing "St. " and " i.H.", or on the
        /// first eight characters; if none matches, the user picks from all entries of that state.
        /// </summary>
        private GemeindeAdresse GetAdresse(string pGemeinde, int pBundesland)
        {
            //per Workflow die wenigen Bundesländer beachten, die Gemeinden namentlich mehrfach haben
            if (gemAdr != null && gemAdr.Count > 0)
            {
                // Collects every address of the state under "Ags - Name" so the fallback dialog
                // can show and map them back; a repeated label throws on Add.
                Dictionary<string, GemeindeAdresse> adressen = new Dictionary<string, GemeindeAdresse>();
                foreach (KeyValuePair<uint, GemeindeAdresse> kvp in gemAdr)
                {
                    int bundeslandNr = 0;
                    // A state number that cannot be parsed counts as 0, so such entries only match
                    // a lookup with state 0.
                    int.TryParse(kvp.Value.BundeslandNr, out bundeslandNr);
                    if (pBundesland.Equals(bundeslandNr))
                    {
                        adressen.Add(kvp.Value.Ags.ToString() + " - " + kvp.Value.GemeindeName, kvp.Value);
                        // A sheet name longer than the registered one still matches through the
                        // prefix test, such as an added suffix after the name.
                        if (pGemeinde.Equals(kvp.Value.GemeindeName))
                    {// TargetGemeinde anhand Name im Dict gefunden
                        return kvp.Value;
                    }
                        else if (pGemeinde.StartsWith(kvp.Value.GemeindeName))
                        {
                            return kvp.Value;
                        }
                        else if(kvp.Value.GemeindeName.StartsWith(pGemeinde))
                        {
                            return kvp.Value;
                        }
                        else
                        {
                            // Normalizes two spellings in the sheet name before comparing again:
                            // "St. " becomes "St " and " i.H." is removed.
                            string gmnde = pGemeinde;
                            if (gmnde.Contains("St. "))
                            {
                                gmnde = gmnde.Replace("St. ", "St ");
                            }
                            if (gmnde.Contains(" i.H."))
                            {
                                gmnde = gmnde.Replace(" i.H.", "");
                            }
                            if (gmnde.Equals(kvp.Value.GemeindeName))
                            {
                                return kvp.Value;
                            }
                            else if (gmnde.StartsWith(kvp.Value.GemeindeName))
                            {
                                return kvp.Value;
                            }
                            else if (kvp.Value.GemeindeName.StartsWith(gmnde))
                            {
                                return kvp.Value;
                            }
                            else if (gmnde.Length > 8 && kvp.Value.GemeindeName.Length > 8 && gmnde.Substring(0, 8).StartsWith(kvp.Value.GemeindeName.Substring(0, 8)))
                            {
                                   // Equal first eight characters are enough here: "Neustadt an
                                   // der Weinstraße" and "Neustadt a.d.Weinstraße" both start with
                                   // "Neustadt", so the first such entry of the state is returned.
                                   return kvp.Value;
                            }
                        }
                    }
                }
                // Reached only when no entry of the state matched, so the list then holds every
                // address of that state.
                System.Collections.Generic.List<string> eintraege = new List<string>();
                foreach (KeyValuePair<string, GemeindeAdresse> kvp in adressen)
                {
                    eintraege.Add(kvp.Key);
                }

                using (Vallalia.Fibu.ImportTool.FormListAuswahl frmEintraege = new Vallalia.Fibu.ImportTool.FormListAuswahl(eintraege, "Wählen Sie den korrespondierenden Eintrag für " + pGemeinde + " aus!"))
                {
                    if (frmEintraege.ShowDialog(this) == DialogResult.OK)
                    {
                        // The selected text is used as the key into the collected addresses; an
                        // empty or unknown selection falls through to null.
                        if (!String.IsNullOrEmpty(frmEintraege.SelectedText) && adressen.ContainsKey(frmEintraege.SelectedText))
                        {
                            return adressen[frmEintraege.SelectedText];
                        }
                    }
                }
            }
            // Also the result when gemAdr is null or empty, which makes the caller skip the row.
            return null;
        }
        /// <summary>
        /// Maps a state heading to its number through substring tests in a fixed order and throws
        /// NotSupportedException for any other text.
        /// </summary>
        private int GetBundesLand(String pBundeslandName)
        {
            if (pBundeslandName.Contains("Schleswig") && pBundeslandName.Contains("Holstein"))
            {
                return 1;
            }
            else if (pBundeslandName.Contains("Hamburg"))
            {
                return 2;
            }
            else if (pBundeslandName.Contains("Niedersachsen"))
            {
                return 3;
            }
            else if (pBundeslandName.Contains("Bremen"))
            {
                return 4;
            }
            else if (pBundeslandName.Contains("Nordrhein") && pBundeslandName.Contains("Westfalen"))
            {
                return 5;
            }
            else if (pBundeslandName.Contains("Hessen"))
            {
                return 6;
            }
            else if (pBundeslandName.Contains("Rheinland") && pBundeslandName.Contains("Pfalz"))
            {
                return 7;
            }
            else if (pBundeslandName.Contains("Baden") && pBundeslandName.Contains("Württemberg"))
            {
                return 8;
            }
            else if (pBundeslandName.Contains("Bayern"))
            {
                return 9;
            }
            else if (pBundeslandName.Contains("Saarland"))
            {
                return 10;
            }
            else if (pBundeslandName.Contains("Berlin"))
            {
                return 11;
            }
            else if (pBundeslandName.Contains("Brandenburg"))
            {
                return 12;
            }
            else if (pBundeslandName.Contains("Mecklenburg") && pBundeslandName.Contains("Vorpommern"))
            {
                return 13;
            }
            else if (pBundeslandName.Equals("Sachsen"))
            {
                // Only the exact text "Sachsen" gives 14; "Niedersachsen" has already returned 3
                // above, and "Sachsen-Anhalt" falls through to 15.
                return 14;
            }
            else if (pBundeslandName.Contains("Sachsen") && pBundeslandName.Contains("Anhalt"))
            {
                return 15;
            }
            else if (pBundeslandName.Contains("Thüringen"))
            {
                return 16;
            }
            else
                throw new NotSupportedException("Bundesland " + pBundeslandName + " nicht gefunden!");
        }

        /// <summary>
        /// Turns a rate cell into an unsigned number after removing spaces, so "4 10" becomes 410;
        /// text that Funktionen.IsNumeric rejects yields 0, which the merge logic treats as no
        /// value.
        /// </summary>
        private uint GetCorrectedStS(string steuersatz)
        {
            uint steuersatzID = 0;
            if (steuersatz.Contains(" "))
            {
                steuersatz = steuersatz.Replace(" ", "");
            }
            if (Funktionen.IsNumeric(steuersatz))
            {
                steuersatzID = uint.Parse(steuersatz);
            }
            return steuersatzID;
        }

        /// <summary>
        /// Normalizes a municipality key cell to either a full key of more than six digits or a
        /// six-digit municipality part without the state prefix; the caller adds the prefix to
        /// results up to 999999.
        /// </summary>
        private uint GetCorrectedAGS(string land, string vorgabeAgs, string gviSys)
        {
            // A numeric value longer than six characters is taken as a complete key and converted
            // directly.
            if (Funktionen.IsNumeric(vorgabeAgs) && vorgabeAgs.Length > 6)
            {
                return Funktionen.GetUintFromString(vorgabeAgs);
            }
            // bundesland ggf. normalisieren (damit testweise die Länge sicher stimmt)
            while (land.StartsWith("0") && land.Length > 2)
            {
                // Strips leading zeros only while more than two characters remain, so "005"
                // becomes "05" and "05" itself is kept.
                land = land.Substring(1);
            }

            double number;
            // The parsed number is kept for exponent notation and for the fallback at the end;
            // text that does not parse leaves it at 0.
            double.TryParse(vorgabeAgs, out number);
            // Values given in exponent notation are replaced by the number's plain text so the
            // digit checks below see real digits.
            if (vorgabeAgs.Contains("e+"))
                vorgabeAgs = number.ToString();
            string vorg = number.ToString();
            if (vorgabeAgs.Contains(" "))
            {
                vorgabeAgs = vorgabeAgs.Replace(" ", "");
            }
            // Removes a leading state number: Land "05" with "05111000" leaves "111000", which the
            // caller turns into 5111000.
            if (vorgabeAgs.Length > 6 && vorgabeAgs.StartsWith(land))
            {
                vorgabeAgs = vorgabeAgs.Substring(land.Length);
            }
            // Only values still longer than six characters get a second trim; if none of the rules
            // below fits, NotSupportedException ends the import through the caller's catch.
            if (vorgabeAgs.Length > 6)
            {
                if (vorgabeAgs.StartsWith(land))//wegbrechen offensichtlicher zusätzlicher Zahlen am Anfang
                {
                    vorgabeAgs = vorgabeAgs.Substring(land.Length);
                    if (vorgabeAgs.Length > 6)//wegbrechen offensichtlicher zusätzlicher Zahlen hinten
                    {
                        vorgabeAgs = vorgabeAgs.Substring(0, 6);
                    }
                }
                else if (land == "07" && vorgabeAgs.Length == 8)
                {
                    // For state "07" an eight-digit value loses its fifth and sixth digits:
                    // "12345678" becomes "123478".
                    vorgabeAgs = vorgabeAgs.Substring(0, 4) + vorgabeAgs.Substring(6);
                }
                else if (vorgabeAgs.Substring(6) == "0" || vorgabeAgs.Substring(6) == "00" || vorgabeAgs.Substring(6) == "000" || vorgabeAgs.Substring(6) == "0000")
                {//wegbrechen offensichtlicher zusätzlicher Zahlen hinten
                    // One to four trailing zeros after the sixth digit are cut off, so "1234560"
                    // becomes "123456".
                    vorgabeAgs = vorgabeAgs.Substring(0, 6);
                }
                else if (land == "03" || land == "12" || land == "14")
                {
                    // For states "03", "12" and "14" any overlong value is cut to its first six
                    // digits.
                    vorgabeAgs = vorgabeAgs.Substring(0, 6);
                }
                else
                {
                    throw new NotSupportedException("vorgabeAgs!");
                }
            }
            else if (vorgabeAgs.Length < 6)
            {
                // Short values are left-padded to six digits: "111" becomes "000111", parsed as
                // 111.
                vorgabeAgs = "000000" + vorgabeAgs;
                vorgabeAgs = vorgabeAgs.Substring(vorgabeAgs.Length - 6);
            }

            uint vorgabeAgsCorrected;
            // If the trimmed text is still not a valid number, the parsed double's text is cut or
            // padded to six digits instead; when that also fails the result is 0.
            if (!uint.TryParse(vorgabeAgs, out vorgabeAgsCorrected))
            {
                if (vorg.Contains(" "))
                {
                    vorg = vorg.Replace(" ", "");
                }
                if (vorg.Length > 6)
                    vorg = vorg.Substring(0, 6);
                else if (vorg.Length < 6)
                {
                    vorg = "000000" + vorg;
                    vorg = vorg.Substring(vorg.Length - 6);
                }
                uint.TryParse(vorg, out vorgabeAgsCorrected);
            }
            return vorgabeAgsCorrected;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes by the caller affect this form's
        /// data.
        /// </summary>
        internal Dictionary<uint, GemeindeHebesaetze> GetImportedHebesaetze()
        {
            return this.hebesaetze;
        }

        /// <summary>
        /// Disposes the designer component container together with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the preview grid and the status strip with its progress bar and message label,
        /// and sets the window size and title.
        /// </summary>
        private void InitializeComponent()
        {
            this.previewDataGrid = new ProfessionalFlexGrid();
            this.statusStrip1 = new StatusStrip();
            this.tlStripProgress = new ToolStripProgressBar();
            this.tlStripStatusMeldung = new ToolStripStatusLabel();
            ((System.ComponentModel.ISupportInitialize)(this.previewDataGrid)).BeginInit();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // previewDataGrid
            // 
            this.previewDataGrid.ColumnInfo = "10,1,0,0,0,85,Columns:";
            this.previewDataGrid.Cursor = Cursors.Default;
            this.previewDataGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.previewDataGrid.Location = new Point(1, 26);
            this.previewDataGrid.Name = "previewDataGrid";
            this.previewDataGrid.Rows.DefaultSize = 17;
            this.previewDataGrid.Size = new Size(827, 331);
            this.previewDataGrid.TabIndex = 0;
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.tlStripProgress,
            this.tlStripStatusMeldung});
            this.statusStrip1.Location = new Point(0, 363);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(827, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tlStripProgress
            // 
            this.tlStripProgress.Name = "tlStripProgress";
            this.tlStripProgress.Size = new Size(100, 16);
            // 
            // tlStripStatusMeldung
            // 
            this.tlStripStatusMeldung.Name = "tlStripStatusMeldung";
            this.tlStripStatusMeldung.Size = new Size(109, 17);
            this.tlStripStatusMeldung.Text = "toolStripStatusLabel1";
            // 
            // FormHebesaetze
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(827, 385);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.previewDataGrid);
            this.Name = "FormHebesaetze";
            this.Text = "Hebesätze verarbeiten";
            ((System.ComponentModel.ISupportInitialize)(this.previewDataGrid)).EndInit();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
