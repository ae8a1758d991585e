/*
 * Imports master data for municipalities, trade-tax rates (Hebesätze), tax offices and banks from
 * Excel sheets, XML exports and fixed-width text files into dictionaries keyed by numbers.
 * PruefenStartbedingungen must run first: it stores the ini and structure-database paths in the
 * static Werte, and the text and XML importers read those paths. The Excel paths load a sheet into
 * an off-screen ProfessionalFlexGrid with ImportDatenExcel, then a parser reads that grid by row
 * and column. When the constructor loads an earlier StammdatenUpdate, UebernehmeHebesaetzeAlt and
 * UebernehmeGemeindeAdressenAlt each merge its entries into fresh imports once, guarded by two
 * flags. Clashing keys are printed to the console and appended to bereitst.log.
 */
using Vallalia.BankFinaGem.Loader.Importers;
using C1.Win.C1FlexGrid;
using Vallalia.Common;
using Vallalia.Common.Controls;
using Vallalia.Fibu;
using Vallalia.Fibu.ImportTool;
using Vallalia.Serialization;
using Vallalia.Utils.Ini;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Xml;

namespace Vallalia.BankFinaGem.Loader
{
  /// <summary>
  /// Holds the state of one import session: the preview grid that the Excel parsers share, the
  /// column layouts read from the ini files, and the earlier update with its two once-only merge
  /// flags.
  /// </summary>
  public class ImportManager
  {
    /// <summary>
    /// Filled from the [AnredeschluesselGemeinden] ini section by both municipality importers;
    /// numeric keys only, and the first value read for a key wins.
    /// </summary>
    private Dictionary<uint, string> anredeSchluessel;
    /// <summary>
    /// Start offsets of the fixed-width municipality columns, from [GemeindeAdressenSpalten];
    /// ImportGemeindeAdressen turns the keys into slice positions.
    /// </summary>
    private Dictionary<uint, string> spaltenGemeindeAdressen;
    /// <summary>
    /// Start offsets of the fixed-width tax-office columns, from [FADatenSpalten], used the same
    /// way by ImportFADatenText.
    /// </summary>
    private Dictionary<uint, string> spaltenFADaten;
    /// <summary>
    /// Owner window for the rate dialog opened in ImportHebesaetze.
    /// </summary>
    private IWin32Window parentWindow;
    /// <summary>
    /// Recreated on every ImportDatenExcel call and never added to a form here; it serves as an
    /// in-memory table that the Excel parsers read by row and column index.
    /// </summary>
    private ProfessionalFlexGrid previewDataGrid;
    /// <summary>
    /// True when new data should be merged with the update loaded in the constructor; it gates the
    /// calls to the two merge methods.
    /// </summary>
    private bool changeAndAddNew;
    /// <summary>
    /// Stays null when addToExisting is false; the merge methods dereference it only after their
    /// flag checks, and those flags are then already true.
    /// </summary>
    private StammdatenUpdate oldUpdate;
    /// <summary>
    /// False means the old rates are still waiting to be merged; UebernehmeHebesaetzeAlt sets it to
    /// true after its first run, so later calls do nothing.
    /// </summary>
    private bool hebesaetzeAltUebernommen;
    /// <summary>
    /// The same once-only guard for municipality addresses in UebernehmeGemeindeAdressenAlt.
    /// </summary>
    private bool gemeindenAltUebernommen;

    /// <summary>
    /// Stores the program drive and four derived file paths in the static Werte, then checks that
    /// each file exists. At the first missing file it shows a warning and returns false, so at most
    /// one message appears. It returns true only when all four exist.
    /// </summary>
    public static bool PruefenStartbedingungen(IWin32Window owner, string progLw)
    {
      Werte.ProgLw = progLw;
      // Each path is ProgLw joined with a fixed subfolder and file name; for ProgLw "D:\Prog" the
      // first becomes "D:\Prog\WINHMD\DATEN\archiv\gemeindenimporter.ini". The mixed case of
      // "archiv" and "ARCHIV" makes no difference for Windows file lookup.
      Werte.GemEinstellungsDatei = Path.Combine(Werte.ProgLw, "WINHMD\\DATEN\\archiv", "gemeindenimporter.ini");
      Werte.GemStrukturDB = Path.Combine(Werte.ProgLw, "WINHMD\\DATEN\\ARCHIV", "gem01str.mdb");
      Werte.FADatEinstellungsDatei = Path.Combine(Werte.ProgLw, "WINHMD\\DATEN\\archiv", "fadatenimporter.ini");
      Werte.FADatStrukturDB = Path.Combine(Werte.ProgLw, "WINHMD\\DATEN\\ARCHIV", "fad01str.mdb");
      // The checks run in a fixed order: municipality ini, municipality structure database,
      // tax-office ini, tax-office structure database. Later files are not checked once an earlier
      // one is missing.
      if (!File.Exists(Werte.GemEinstellungsDatei))
      {
        IWin32Window owner1 = owner;
        string message = "Die Datei " + Werte.GemEinstellungsDatei + " kann nicht gefunden werden!" + "\r\n" + "Diese ist für die Funktion des Programms erforderlich!";
        string caption = "Programm wird beendet";
        MessageBoxButtons buttons = MessageBoxButtons.OK;
        MessageBoxIcon icon = MessageBoxIcon.Exclamation;
        // The dialog only has an OK button, so its result is discarded; the caption tells the user
        // that the program will end.
        int dialogResult = (int)MessageBox.Show(owner1, message, caption, buttons, icon);
        return false;
      }
      if (!File.Exists(Werte.GemStrukturDB))
      {
        IWin32Window owner1 = owner;
        string message = "Die Datei " + Werte.GemStrukturDB + " kann nicht gefunden werden!" + "\r\n" + "Diese ist für die Funktion des Programms erforderlich!";
        string caption = "Programm wird beendet";
        MessageBoxButtons buttons = MessageBoxButtons.OK;
        MessageBoxIcon icon = MessageBoxIcon.Exclamation;
        int dialogResult = (int)MessageBox.Show(owner1, message, caption, buttons, icon);
        return false;
      }
      if (!File.Exists(Werte.FADatEinstellungsDatei))
      {
        IWin32Window owner1 = owner;
        string message = "Die Datei " + Werte.FADatEinstellungsDatei + " kann nicht gefunden werden!" + "\r\n" + "Diese ist für die Funktion des Programms erforderlich!";
        string caption = "Programm wird beendet";
        MessageBoxButtons buttons = MessageBoxButtons.OK;
        MessageBoxIcon icon = MessageBoxIcon.Exclamation;
        int dialogResult = (int)MessageBox.Show(owner1, message, caption, buttons, icon);
        return false;
      }
      if (!File.Exists(Werte.FADatStrukturDB))
      {
        IWin32Window owner1 = owner;
        string message = "Die Datei " + Werte.FADatStrukturDB + " kann nicht gefunden werden!" + "\r\n" + "Diese ist für die Funktion des Programms erforderlich!";
        string caption = "Programm wird beendet";
        MessageBoxButtons buttons = MessageBoxButtons.OK;
        MessageBoxIcon icon = MessageBoxIcon.Exclamation;
        int dialogResult = (int)MessageBox.Show(owner1, message, caption, buttons, icon);
        return false;
      }
      return true;
    }

    /// <summary>
    /// Sets the program drive again without recomputing the ini paths, so those still come from
    /// PruefenStartbedingungen. With addToExisting set, it tries to read an earlier
    /// StammdatenUpdate from oldFileName and arranges for it to be merged into the following
    /// imports.
    /// </summary>
    public ImportManager(IWin32Window parent, string vallaliaLw, bool addToExisting, string oldFileName)
    {
      this.parentWindow = parent;
      Werte.ProgLw = vallaliaLw;
      this.changeAndAddNew = addToExisting;
      if (addToExisting)
      {
        bool oldUpdateLoaded = false;
        if (!string.IsNullOrEmpty(oldFileName))
        {
          if (File.Exists(oldFileName))
          {
            // The formatter resolves types through its Binder, here an AllowedTypesBinder
            // instance; any exception from reading or deserializing is not caught here and reaches
            // the caller.
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new AllowedTypesBinder();
            // The file is opened with FileShare.None, so this fails with an IOException if another
            // process holds it open.
            using (FileStream fileStream = new FileStream(oldFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
            {
              // The "as" cast yields null when the stream holds some other type; that case is then
              // treated the same as a missing file.
              this.oldUpdate = binaryFormatter.Deserialize(fileStream) as StammdatenUpdate;
              if (this.oldUpdate != null)
                oldUpdateLoaded = true;
              else
                this.oldUpdate = null;
            }
          }
        }
        // When nothing usable was loaded, an empty update is created and both flags are set,
        // because there is nothing to merge. Only a loaded update clears the flags, which makes
        // each merge method run once.
        if (!oldUpdateLoaded)
        {
          this.oldUpdate = new StammdatenUpdate();
          this.gemeindenAltUebernommen = true;
          this.hebesaetzeAltUebernommen = true;
        }
        else
        {
          this.gemeindenAltUebernommen = false;
          this.hebesaetzeAltUebernommen = false;
        }
      }
      else
      {
        // Without addToExisting, both flags start true, so the merge methods return at once even
        // if they are called directly.
        this.gemeindenAltUebernommen = true;
        this.hebesaetzeAltUebernommen = true;
      }
    }

    /// <summary>
    /// Reads one worksheet of an Excel file into a new preview grid: every cell becomes a string,
    /// and the first row the reader returns lands in grid row 0. The art argument picks the sheet
    /// by name pattern. Errors are shown through ExceptionHandler and not rethrown, so on failure
    /// the caller finds an empty or partly filled grid.
    /// </summary>
    private void ImportDatenExcel(string filename, ImportArten art)
    {
      // The grid built on the previous call is replaced, so parsers always see only the sheet that
      // was read last.
      this.previewDataGrid = new ProfessionalFlexGrid();
      this.previewDataGrid.Cursor = Cursors.Default;
      this.previewDataGrid.DrawMode = DrawModeEnum.OwnerDraw;
      this.previewDataGrid.Location = new System.Drawing.Point(1, 26);
      this.previewDataGrid.Name = "previewDataGrid";
      this.previewDataGrid.Rows.DefaultSize = 17;
      this.previewDataGrid.Size = new System.Drawing.Size(827, 331);
      this.previewDataGrid.TabIndex = 0;
      // Redraw stays off while cells are filled, to avoid repainting on every write; it is turned
      // back on at the end.
      this.previewDataGrid.Redraw = false;
      string sheetname = string.Empty;
      this.previewDataGrid.Clear();
      this.previewDataGrid.Rows.Count = 3;
      this.previewDataGrid.Cols.Count = 3;
      try
      {
        List<string> list;
        OleDbConnection excelDbConnection;

        // Returns the workbook's sheet names in list and an open connection; a null connection
        // means the workbook could not be opened, and the method returns early.
        Funktionen.GetExcelDbConnection(filename, out list, out excelDbConnection);

        if (excelDbConnection is null)
        {
          // This return leaves the 3x3 empty grid with Redraw still off, because the closing block
          // after the try is skipped.
          return;
        }

        try
        {

        // Every matching name overwrites sheetname, so when several sheets match, the last one in
        // the list wins.
        foreach (var str in list)
        {
          if (ImportArten.Hebesaetze == art)
          {
            // Sheet names containing special characters come back quoted, as in 'Land …$'; the
            // rate sheet is expected in that quoted form.
            if (str.StartsWith("'Land") && str.EndsWith("$'"))
            {
              sheetname = str;
            }
          }
          else if (ImportArten.Banken == art)
          {
            if (str.StartsWith("Daten") && str.EndsWith("$"))
            {
              sheetname = str;
            }
          }
          else if (ImportArten.Finanzaemter == art)
          {
            if (str.StartsWith("Finanz") && str.EndsWith("$"))
            {
              sheetname = str;
            }
          }
          else if (ImportArten.OFD == art)
          {
            // The OFD sheet is accepted both plain (vorgesetzt…$) and quoted ('vorgesetzt…$').
            if ((str.StartsWith("vorgesetzt") && str.EndsWith("$")) || (str.StartsWith("'vorgesetzt") && str.EndsWith("$'")))
            {
              sheetname = str;
            }
          }
          else
          {
            // For any other import kind, every name matches, so the last sheet in the list is
            // taken.
            sheetname = str;
          }
        }

        // Fallback when no pattern matched: a single sheet is used directly, and with several the
        // user picks one. If the dialog is cancelled, sheetname stays empty and no data is read.
        if (string.IsNullOrEmpty(sheetname) && list.Count > 0)
        {
          if (list.Count == 1)
          {
            sheetname = list.First();
          }
          else
          {
            using (var fla = new FormListAuswahl(list, "Auswahl der Excel-Tabelle"))
            {
              if (fla.ShowDialog() == DialogResult.OK)
              {
                sheetname = fla.SelectedText;
              }
            }
          }
        }

        if (!string.IsNullOrEmpty(sheetname))
        {
          this.previewDataGrid.Redraw = false;
          this.previewDataGrid.Clear();
          this.previewDataGrid.Rows.Count = 3;
          this.previewDataGrid.Cols.Count = 3;
          // Net effect of these four steps: one row and ten columns, so the grid always has at
          // least ten columns even for narrower sheets.
          this.previewDataGrid.Rows.Count = 1;
          this.previewDataGrid.Cols.Count = 10;
          // Any "]" in the sheet name is doubled so that the name stays inside the bracket quoting
          // of the SELECT statement.
          using (OleDbCommand cmd = new OleDbCommand("SELECT * FROM [" + sheetname.Replace("]", "]]") + "]", excelDbConnection))
          using (var reader = cmd.ExecuteReader())
          {
            try
            {
              int rowIndex = 0;
              int i = 0;
              while (reader.Read())
              {
                // Every field is converted with ToString, so DBNull becomes an empty string and
                // numbers and dates take their default string form.
                string[] values = new string[reader.FieldCount];
                for (int index = 0; index < reader.FieldCount; ++index)
                  values[index] = reader.GetValue(index).ToString();
                // The grid grows as rows arrive, and its column count is kept at least one more
                // than the field count; for example, 14 fields give 15 columns, while 6 fields
                // leave the minimum of 10.
                if (this.previewDataGrid.Rows.Count < rowIndex + 1)
                  this.previewDataGrid.Rows.Count = rowIndex + 1;
                if (this.previewDataGrid.Cols.Count < values.Length + 1)
                  this.previewDataGrid.Cols.Count = values.Length + 1;
                foreach (string str in values)
                {
                  // Cells are written from column 0 on, in reader field order; i is reset to 0
                  // after each row.
                  CellRange range = this.previewDataGrid.GetCellRange(rowIndex, i);
                  range.Clip = str;
                  ++i;
                }
                ++rowIndex;
                i = 0;
              }
            }
            catch
            {
              // On a read error the grid is cut back to its first row, so no partial data remains
              // below it, and the exception goes to the outer handler.
              this.previewDataGrid.Rows.Count = 1;
              throw;
            }
          }

          // After a successful read, columns are sized from grid row 3 on and rows to their
          // content; the same block runs once more after the outer try.
          this.previewDataGrid.Redraw = true;
          this.previewDataGrid.Visible = true;
          this.previewDataGrid.AutoSizeCols(3);
          this.previewDataGrid.AutoSizeRows();
          this.previewDataGrid.Refresh();
        }
        }
        finally
        {
          // The connection is closed and disposed whether reading succeeded or threw, after the
          // sheet has been selected.
          excelDbConnection.Close();
          excelDbConnection.Dispose();
        }
      }
      catch (Exception ex)
      {
        // Shows the error to the user and swallows it; callers such as ImportBanken keep going
        // with whatever the grid holds.
        ExceptionHandler.Show(ex);
      }
      // Runs on both the success and the error path (not after the early return), so the grid
      // always ends visible with redraw enabled.
      this.previewDataGrid.Redraw = true;
      this.previewDataGrid.Visible = true;
      this.previewDataGrid.AutoSizeCols(3);
      this.previewDataGrid.AutoSizeRows();
      this.previewDataGrid.Refresh();
    }

    /// <summary>
    /// Turns the bank sheet in previewDataGrid into BankDaten entries. It first finds the header
    /// row by matching cell texts to columns, then reads each row below it. Rows are kept only when
    /// the bank code parses to a non-zero number and the row has Merkmal "1" or a BIC. Missing
    /// columns leave their fields unset.
    /// </summary>
    private void ImportiereDatenBanken(ref Dictionary<BankKey, BankDaten> banken)
    {
      // Passed by ref so that a null dictionary can be replaced by a new one that the caller then
      // sees.
      if (banken == null)
        banken = new Dictionary<BankKey, BankDaten>();
      int hdrIndex = -1;
      int blzIndex = -1;
      int eigeneBlzIndex = -1;
      int bezeichnungIndex = -1;
      int plzIndex = -1;
      int ortIndex = -1;
      int kurzbezIndex = -1;
      int panIndex = -1;
      int bicIndex = -1;
      int prufzifferformelIndex = -1;
      int datensatzIndex = -1;
      int aendkennzIndex = -1;
      int loeschankIndex = -1;
      int nachfolgeblzIndex = -1;
      int ibanregelIndex = -1;
      // Key clashes found below are appended to this log under the program drive.
      string path = Path.Combine(Werte.ProgLw, "winhmd\\daten\\archiv\\bereitst.log");
      // Scans row by row for the header. The search stops at the first row where at least one of
      // bank code, BIC, name, city or postal code was recognised. For example, with row 0 empty
      // and the headers in row 1, hdrIndex ends at 1 and data is read from row 2 on.
      while (blzIndex == -1 && bicIndex == -1 && bezeichnungIndex == -1 && ortIndex == -1 && plzIndex == -1)
      {
        ++hdrIndex;
        // With no recognisable header, hdrIndex reaches Rows.Count, and the data loop below reads
        // nothing.
        if (hdrIndex >= this.previewDataGrid.Rows.Count)
          break;
        for (int col = 0; col < this.previewDataGrid.Cols.Count; ++col)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(hdrIndex, col);
          // First naming scheme. The else-if order matters: "leitzahl" together with "öschung" or
          // "achfolge" marks the deletion or successor column, and only a "leitzahl" header with
          // neither becomes the bank code column.
          if (cellRange.Clip.Contains("leitzahl") && !cellRange.Clip.Contains("öschung") && !cellRange.Clip.Contains("achfolge"))
            blzIndex = col;
          else if (cellRange.Clip.Contains("leitzahl") && cellRange.Clip.Contains("öschung"))
            loeschankIndex = col;
          else if (cellRange.Clip.Contains("leitzahl") && cellRange.Clip.Contains("achfolge"))
            nachfolgeblzIndex = col;
          else if (cellRange.Clip.Equals("Merkmal"))
            eigeneBlzIndex = col;
          else if (cellRange.Clip.Contains("Bezeichnung"))
            bezeichnungIndex = col;
          else if (cellRange.Clip.Equals("Kurzbezeichnung"))
            kurzbezIndex = col;
          else if (cellRange.Clip.Contains("PLZ"))
            plzIndex = col;
          else if (cellRange.Clip.Contains("Ort"))
            ortIndex = col;
          else if (cellRange.Clip.Contains("PAN"))
            panIndex = col;
          else if (cellRange.Clip.Contains("BIC"))
            bicIndex = col;
          else if (cellRange.Clip.Contains("erechnungs"))
            prufzifferformelIndex = col;
          else if (cellRange.Clip.Contains("atensatz"))
            datensatzIndex = col;
          else if (cellRange.Clip.Contains("ennzeichen"))
            aendkennzIndex = col;
          else if (cellRange.Clip.ToLower().Contains("iban") && cellRange.Clip.ToLower().Contains("regel"))
            ibanregelIndex = col;
        }
        // If any of the seven main columns is still missing, the same row is scanned again with a
        // second set of header spellings; a match there overwrites an index already found.
        if (blzIndex == -1 || bicIndex == -1 || bezeichnungIndex == -1 || ortIndex == -1 || (plzIndex == -1 || eigeneBlzIndex == -1) || ibanregelIndex == -1)
        {
          for (int col = 0; col < this.previewDataGrid.Cols.Count; ++col)
          {
            CellRange cellRange = this.previewDataGrid.GetCellRange(hdrIndex, col);
            if (cellRange.Clip.Equals("BLZ"))
              blzIndex = col;
            else if (cellRange.Clip.Contains("Löschungsankündigung"))
              loeschankIndex = col;
            else if (cellRange.Clip.Contains("Nachfolgeblz"))
              nachfolgeblzIndex = col;
            else if (cellRange.Clip.Equals("eigene BLZ"))
              eigeneBlzIndex = col;
            else if (cellRange.Clip.Contains("Bezeichnung"))
              bezeichnungIndex = col;
            else if (cellRange.Clip.Equals("Kurzbezeichnung"))
              kurzbezIndex = col;
            else if (cellRange.Clip.Contains("PLZ"))
              plzIndex = col;
            else if (cellRange.Clip.Contains("ORT"))
              ortIndex = col;
            else if (cellRange.Clip.Contains("PAN"))
              panIndex = col;
            else if (cellRange.Clip.Contains("BIC"))
              bicIndex = col;
            else if (cellRange.Clip.Contains("Prüfziffer"))
              prufzifferformelIndex = col;
            else if (cellRange.Clip.Contains("lfd Nr"))
              datensatzIndex = col;
            else if (cellRange.Clip.Contains("ennzeichen"))
              aendkennzIndex = col;
            else if (cellRange.Clip.Contains("IBAN"))
              ibanregelIndex = col;
          }
        }
      }
      // Each row below the header becomes one BankDaten; empty cells leave the property at its
      // default.
      for (int row = hdrIndex + 1; row < this.previewDataGrid.Rows.Count; ++row)
      {
        BankDaten bankDaten = new BankDaten();
        // Each column is copied only when its index was found and the cell is not empty.
        if (aendkennzIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, aendkennzIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Aenderungskennzeichen = cellRange.Clip;
        }
        if (loeschankIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, loeschankIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Bankleitzahlloeschung = cellRange.Clip;
        }
        if (bezeichnungIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, bezeichnungIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Bezeichnung = cellRange.Clip;
        }
        if (bicIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, bicIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.BIC = cellRange.Clip;
        }
        if (blzIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, blzIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Bankleitzahl = cellRange.Clip;
        }
        if (datensatzIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, datensatzIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Datensatznummer = cellRange.Clip;
        }
        if (ibanregelIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, ibanregelIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.IbanRegel = cellRange.Clip;
        }
        if (kurzbezIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, kurzbezIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Kurzbezeichnung = cellRange.Clip;
        }
        if (eigeneBlzIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, eigeneBlzIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Merkmal = cellRange.Clip;
        }
        if (nachfolgeblzIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, nachfolgeblzIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.NachfolgeBankleitzahl = cellRange.Clip;
        }
        if (ortIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, ortIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Ort = cellRange.Clip;
        }
        if (panIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, panIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.PAN = cellRange.Clip;
        }
        if (plzIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, plzIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.PLZ = cellRange.Clip;
        }
        if (prufzifferformelIndex != -1)
        {
          CellRange cellRange = this.previewDataGrid.GetCellRange(row, prufzifferformelIndex);
          if (!string.IsNullOrEmpty(cellRange.Clip))
            bankDaten.Pruefzifferberechnungsmethode = cellRange.Clip;
        }
        // The numeric bank code, together with the BIC, forms the BankKey; a code that
        // GetUintFromString turns into 0 drops the row.
        uint uintFromString = Funktionen.GetUintFromString(bankDaten.Bankleitzahl);
        if (uintFromString != 0U)
        {
          BankKey key = new BankKey(uintFromString, bankDaten.BIC);
          // Rows without the Merkmal "1" and without a BIC are dropped.
          if (bankDaten.Merkmal == "1" || !string.IsNullOrEmpty(bankDaten.BIC))
          {
            // The first row for a key is stored. A later row with the same key replaces it only
            // when the later row has a BIC and the stored one has none; otherwise the stored row
            // stays and the clash is logged.
            if (!banken.ContainsKey(key))
            {
              banken.Add(key, bankDaten);
            }
            else
            {
              BankDaten banken1 = banken[key];
              if (!string.IsNullOrEmpty(bankDaten.BIC) && string.IsNullOrEmpty(banken1.BIC))
              {
                banken[key] = bankDaten;
              }
              else
              {
                // The clash is printed and also appended to bereitst.log with CRLF, so entries
                // from earlier runs stay in the file.
                Console.Out.WriteLine(banken1.Bankleitzahl + " konkurriert mit " + bankDaten.Bankleitzahl);
                File.AppendAllText(path, banken1.Bankleitzahl + " konkurriert mit " + bankDaten.Bankleitzahl + "\r\n");
              }
            }
          }
        }
      }
    }
        /// <summary>
        /// Parses the tax-office XML export in two passes: pass 0 reads Finanzamt elements, pass 1
        /// reads VorgesetzteFinanzbehoerde elements. Each element becomes one FinanzamtsDaten built
        /// from its attributes and child lists. Records with a BuFaNr go into finanzaemter keyed by
        /// that number, all others into ofds. Any exception, including the NotSupportedException
        /// thrown for unknown values, makes the result false.
        /// </summary>
        public bool ImportFADatenXml(string dateiFinanzaemter, out Dictionary<uint, FinanzamtsDaten> finanzaemter, out List<FinanzamtsDaten> ofds)
        {
            // Clashing tax-office numbers are appended to this log.
            var logpath = Path.Combine(Werte.ProgLw, "winhmd\\daten\\archiv\\bereitst.log");
            var result = false;
            // Both outputs are created before the try, so after a failure they still hold the
            // records read up to that point.
            finanzaemter = new Dictionary<uint, FinanzamtsDaten>();
            ofds = new List<FinanzamtsDaten>();
            try
            {
                XmlDocument xml = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                xml.XmlResolver = null;
                xml.Load(dateiFinanzaemter);
                XmlNamespaceManager xmlNsMgr = new XmlNamespaceManager(xml.NameTable);
                // Binds the prefix "dummy" to the export's namespace, so XPath can address its
                // elements; without a prefix the queries would find no namespaced nodes.
                xmlNsMgr.AddNamespace("dummy", "http://www.itzbund.de/GEMFA/Export/01");
                // Pass 0 reads FinanzamtListe/Finanzamt and pass 1 reads
                // VorgesetzteFinanzbehoerdeListe/VorgesetzteFinanzbehoerde, both with the same
                // field code.
                for (int fazaehler = 0; fazaehler < 2; fazaehler++)
                {// je 1x für Finanzämter und OFDs
                    string fatyp = fazaehler == 0 ? "Finanzamt" : "VorgesetzteFinanzbehoerde";
                    // "//" finds list elements at any depth, so several lists of the same kind are
                    // all read.
                    XmlNodeList nodelist = xml.DocumentElement.SelectNodes("//dummy:" + fatyp + "Liste", xmlNsMgr);
                    int zaehler = 0;
                    foreach (XmlNode aemter in nodelist)
                    {
                        foreach (XmlNode amt in aemter.SelectNodes("dummy:" + fatyp, xmlNsMgr))
                        {
                            zaehler++;
                            FinanzamtsDaten fadaten = new FinanzamtsDaten();
                            // zaehler is only printed to the console as progress.
                            Console.WriteLine(zaehler);
                            // An element with attributes but no child nodes is skipped completely,
                            // even if it carries a BuFaNr.
                            if (amt.HasChildNodes)
                            {
                                // Only the four known attributes are read; any other attribute on
                                // the office element is ignored.
                                foreach (XmlAttribute attr in amt.Attributes)
                                {
                                    if (attr.Name == "BuFaNr")
                                    {
                                        Console.WriteLine(" - " + attr.Value);
                                        fadaten.BUFA_Nr = attr.Value;
                                    }
                                    else if (attr.Name == "Verteiler")
                                    {
                                        fadaten.IstVerteiler = attr.Value;
                                    }
                                    else if (attr.Name == "FinanzbehoerdeId")
                                    {
                                        fadaten.FinanzbehoerdeId = attr.Value;
                                    }
                                    else if (attr.Name == "Name")
                                    {
                                        fadaten.Finanzamtsname = attr.Value;
                                    }
                                }
                                // Each address entry's xsi:type marks it as post-office box or
                                // street address. That choice affects only PLZ, and only if the
                                // type attribute comes before PLZ in the entry's attribute order.
                                foreach (XmlNode liste in amt.SelectNodes("dummy:AdresseListe", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            // The box flag starts false for every entry, so an
                                            // entry without a type is treated as a street address.
                                            bool postfach = false;
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                                if (a.Name == "xsi:type" && a.Value == "PostfachType")
                                                {
                                                    postfach = true;
                                                }
                                                else if (a.Name == "xsi:type" && a.Value == "HausanschriftType")
                                                {
                                                    postfach = false;
                                                }
                                                else if (a.Name == "xsi:type")
                                                {
                                                    // Any other address type aborts the whole import
                                                    // through the outer catch.
                                                    throw new NotSupportedException(a.Value);
                                                }
                                                else if (a.Name == "Strasse")
                                                {
                                                    // The street is rebuilt from each entry that has
                                                    // Strasse, so the last such entry wins. House number
                                                    // and suffix are appended with a space, for example
                                                    // "Hauptstr" + " 5" + " a" giving "Hauptstr 5 a".
                                                    fadaten.Strasse = a.Value;
                                                }
                                                else if (a.Name == "HausNr")
                                                {
                                                    fadaten.Strasse += " " + a.Value;
                                                }
                                                else if (a.Name == "HausNrZusatz")
                                                {
                                                    fadaten.Strasse += " " + a.Value;
                                                }
                                                else if (a.Name == "Postfachnummer")
                                                {
                                                    fadaten.Postfach_Nr = a.Value;
                                                }
                                                else if (a.Name == "PLZ")
                                                {
                                                    // A box PLZ is overwritten by each box entry, while
                                                    // the street PLZ keeps the first non-blank value.
                                                    if (postfach == true)
                                                    {
                                                        fadaten.PLZ_Postfach = a.Value;
                                                    }
                                                    else if (postfach == false && string.IsNullOrWhiteSpace(fadaten.PLZ))
                                                    {
                                                        fadaten.PLZ = a.Value;
                                                    }
                                                }
                                                else if (a.Name == "Ort")
                                                {
                                                    // Like the street PLZ, the first non-blank city is
                                                    // kept and later ones are ignored.
                                                    if (string.IsNullOrWhiteSpace(fadaten.Ort))
                                                    {
                                                        fadaten.Ort = a.Value;
                                                    }
                                                }
                                            }
                                        }
                                }
                                foreach (XmlNode liste in amt.SelectNodes("dummy:KontaktListe", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            // Holds the contact kind from Bezeichnung, for the
                                            // Inhalt attribute of the same entry: 1 telephone, 2
                                            // fax, 3 mail, 4 URL. It is reset to 0 for each entry.
                                            int morebetrayal = 0;
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                                if (a.Name == "Bezeichnung")
                                                {
                                                    if (a.Value == "Tel")
                                                    {
                                                        morebetrayal = 1;
                                                    }
                                                    else if (a.Value == "Fax")
                                                    {
                                                        morebetrayal = 2;
                                                    }
                                                    else if (a.Value == "Mail")
                                                    {
                                                        morebetrayal = 3;
                                                    }
                                                    else if (a.Value == "URL")
                                                    {
                                                        morebetrayal = 4;
                                                    }
                                                    else
                                                    {
                                                        // An unknown contact kind aborts the import.
                                                        throw new NotSupportedException(a.Value);
                                                    }
                                                }
                                                else if (a.Name == "Inhalt")
                                                {
                                                    // Inhalt depends on Bezeichnung having come first in
                                                    // attribute order; with the kind still 0, the else
                                                    // branch throws.
                                                    if (morebetrayal == 1)
                                                    {
                                                        fadaten.Telefon = a.Value;
                                                    }
                                                    else if (morebetrayal == 2)
                                                    {
                                                        fadaten.FAX = a.Value;
                                                    }
                                                    else if (morebetrayal == 3)
                                                    {
                                                        // Mail and URL are written both to the plain field
                                                        // and to the _neuerDS field, which ImportFADatenText
                                                        // fills on its own.
                                                        fadaten.EMail_Adresse = a.Value;
                                                        fadaten.EMail_Adresse_neuerDS = a.Value;
                                                    }
                                                    else if (morebetrayal == 4)
                                                    {
                                                        fadaten.URL = a.Value;
                                                        fadaten.URL_neuerDS = a.Value;
                                                    }
                                                    else
                                                    {
                                                        throw new NotSupportedException(a.Value);
                                                    }
                                                }
                                            }
                                        }
                                }
                                foreach (XmlNode liste in amt.SelectNodes("dummy:BankverbindungListe", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            // Decided before each entry's attributes are read: the
                                            // first bank entry fills the _1 fields, and every
                                            // later entry, once IBAN_1 is set, fills the _oertlich
                                            // fields, with the last one winning.
                                            bool hatlokalezv = !string.IsNullOrEmpty(fadaten.IBAN_1);
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                                if (a.Name == "IBAN")
                                                {
                                                    if (hatlokalezv == false)
                                                    {
                                                        fadaten.IBAN_1 = a.Value;
                                                    }
                                                    else
                                                    {
                                                        fadaten.IBAN_oertlich = a.Value;
                                                    }
                                                }
                                                else if (a.Name == "BIC")
                                                {
                                                    if (hatlokalezv == false)
                                                    {
                                                        fadaten.BIC_1 = a.Value;
                                                    }
                                                    else
                                                    {
                                                        fadaten.BIC_oertlich = a.Value;
                                                    }
                                                }
                                                else if (a.Name == "Finanzinstitut")
                                                {
                                                    if (hatlokalezv == false)
                                                    {
                                                        fadaten.Bankbezeichnung_1 = a.Value;
                                                    }
                                                    else
                                                    {
                                                        fadaten.Bankbezeichnung_oertlich = a.Value;
                                                    }
                                                }
                                                else if (a.Name == "Kontoinhaber")
                                                {
                                                    if (hatlokalezv == false)
                                                    {
                                                        fadaten.Kontoinhaber_1_BUFA_Nr = a.Value;
                                                    }
                                                    else
                                                    {
                                                        fadaten.Kontoinhaber_oertlich_BUFA_Nr = a.Value;
                                                    }
                                                }
                                            }
                                        }
                                }
                                // Opening-hour texts are joined with no separator; the empty
                                // attribute loop does nothing.
                                foreach (XmlNode liste in amt.SelectNodes("dummy:OeffnungszeitListe", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                            }
                                            // InnerText takes the text of all descendants, so
                                            // nested parts are run together as well.
                                            fadaten.Oeffnungszeiten += entry.InnerText;
                                        }
                                }
                                foreach (XmlNode liste in amt.SelectNodes("dummy:BemerkungListe", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                            }
                                            // Remarks are joined in the same way, with no
                                            // separator.
                                            fadaten.Bemerkung += entry.InnerText;
                                        }
                                }
                                // A superior-authority list with children sets the reference from
                                // each child's VorgesetzteFinanzbehoerdeRef attribute, then
                                // appends the list's whole text. An element without children has
                                // the reference read from its own attributes. Any other attribute
                                // throws.
                                foreach (XmlNode liste in amt.SelectNodes("dummy:VorgesetzteFinanzbehoerde", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                                if (a.Name == "VorgesetzteFinanzbehoerdeRef")
                                                {
                                                    fadaten.VorgesetzteFinanzbehoerde = a.Value;
                                                }
                                                else
                                                {
                                                    throw new NotSupportedException(a.Name + " - " + a.Value);
                                                }
                                            }
                                            // This appends liste.InnerText, the text of the whole
                                            // list, once for each child entry.
                                            fadaten.VorgesetzteFinanzbehoerde += liste.InnerText;
                                        }
                                    else
                                    {
                                        foreach (XmlAttribute a in liste.Attributes)
                                        {
                                            if (a.Name == "VorgesetzteFinanzbehoerdeRef")
                                            {
                                                fadaten.VorgesetzteFinanzbehoerde = a.Value;
                                            }
                                            else
                                            {
                                                throw new NotSupportedException(a.Name + " - " + a.Value);
                                            }
                                        }
                                    }
                                }
                                // Each GemeindeRef is added to the office's GemeindenRef
                                // collection, in document order; any other attribute throws.
                                foreach (XmlNode liste in amt.SelectNodes("dummy:GemeindeListe", xmlNsMgr))
                                {
                                    if (liste.HasChildNodes)
                                        foreach (XmlNode entry in liste.ChildNodes)
                                        {
                                            foreach (XmlAttribute a in entry.Attributes)
                                            {
                                                if (a.Name == "GemeindeRef")
                                                {
                                                    fadaten.GemeindenRef.Add(a.Value);
                                                }
                                                else
                                                {
                                                    throw new NotSupportedException(a.Name + " - " + a.Value);
                                                }
                                            }
                                        }
                                }

                                // A record with a BuFaNr is keyed by GetUintFromString of that
                                // number; one without it, the normal case in the
                                // superior-authority pass, goes to ofds.
                                if (fadaten != null && !String.IsNullOrEmpty(fadaten.BUFA_Nr))
                                {
                                    uint BuFaNr = Funktionen.GetUintFromString(fadaten.BUFA_Nr);
                                    if (!finanzaemter.ContainsKey(BuFaNr))
                                    {
                                        finanzaemter.Add(BuFaNr, fadaten);
                                    }
                                    else
                                    {
                                        // Only records with a BuFaNr enter the dictionary, so for
                                        // a repeated number the first record stays and each later
                                        // one is logged as a clash.
                                        var temp = finanzaemter[BuFaNr];
                                        if (!String.IsNullOrEmpty(fadaten.BUFA_Nr) && String.IsNullOrEmpty(temp.BUFA_Nr))
                                        {
                                            finanzaemter[BuFaNr] = fadaten;
                                        }
                                        else
                                        {
                                            Console.Out.WriteLine(temp.BUFA_Nr + " konkurriert mit " + fadaten.BUFA_Nr);
                                            File.AppendAllText(logpath, temp.BUFA_Nr + " konkurriert mit " + fadaten.BUFA_Nr + "\r\n");
                                        }
                                    }
                                }
                                else if(fadaten != null)
                                {
                                    ofds.Add(fadaten);
                                }
                            }

                        }
                    }
                }
                // Reached only when both passes finish without an exception.
                result = true;
            }
            catch
            {
                // Every exception is swallowed; the caller learns of the failure only through
                // false.
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Reads the tax-office sheet in previewDataGrid by fixed column positions: column 0 is the
        /// state, 1 the office number, 3 to 27 the remaining fields. Column 2 is not read. The grid
        /// must have been filled by ImportDatenExcel with ImportArten.Finanzaemter first.
        /// </summary>
        private void ImportiereDatenFinanzAemter(ref Dictionary<uint, FinanzamtsDaten> finanzaemter)
    {
      string path = Path.Combine(Werte.ProgLw, "winhmd\\daten\\archiv\\bereitst.log");
      if (finanzaemter == null)
        finanzaemter = new Dictionary<uint, FinanzamtsDaten>();
      // The loop starts at 1 because grid row 0 is taken as the header row.
      for (int index = unchecked (0 + 1); index < this.previewDataGrid.Rows.Count; ++index)
      {
        FinanzamtsDaten finanzamtsDaten = new FinanzamtsDaten();
        finanzamtsDaten.Bundesland = this.previewDataGrid.GetCellRange(index, 0).Clip;
        finanzamtsDaten.BUFA_Nr = this.previewDataGrid.GetCellRange(index, 1).Clip;
        finanzamtsDaten.Finanzamtsname = this.previewDataGrid.GetCellRange(index, 3).Clip;
        finanzamtsDaten.Strasse = this.previewDataGrid.GetCellRange(index, 4).Clip;
        finanzamtsDaten.PLZ = this.previewDataGrid.GetCellRange(index, 5).Clip;
        finanzamtsDaten.Ort = this.previewDataGrid.GetCellRange(index, 6).Clip;
        finanzamtsDaten.Telefon = this.previewDataGrid.GetCellRange(index, 7).Clip;
        finanzamtsDaten.FAX = this.previewDataGrid.GetCellRange(index, 8).Clip;
        finanzamtsDaten.PLZ_Grosskunden = this.previewDataGrid.GetCellRange(index, 9).Clip;
        finanzamtsDaten.PLZ_Postfach = this.previewDataGrid.GetCellRange(index, 10).Clip;
        finanzamtsDaten.Postfach_Nr = this.previewDataGrid.GetCellRange(index, 11).Clip;
        finanzamtsDaten.BLZ_oertlich = this.previewDataGrid.GetCellRange(index, 12).Clip;
        finanzamtsDaten.Kontonummer_oertlich = this.previewDataGrid.GetCellRange(index, 13).Clip;
        finanzamtsDaten.Bankbezeichnung_oertlich = this.previewDataGrid.GetCellRange(index, 14).Clip;
        finanzamtsDaten.IBAN_oertlich = this.previewDataGrid.GetCellRange(index, 15).Clip;
        finanzamtsDaten.BIC_oertlich = this.previewDataGrid.GetCellRange(index, 16).Clip;
        finanzamtsDaten.Kontoinhaber_oertlich_BUFA_Nr = this.previewDataGrid.GetCellRange(index, 17).Clip;
        finanzamtsDaten.BLZ_1 = this.previewDataGrid.GetCellRange(index, 18).Clip;
        finanzamtsDaten.Kontonummer_1 = this.previewDataGrid.GetCellRange(index, 19).Clip;
        finanzamtsDaten.Bankbezeichnung_1 = this.previewDataGrid.GetCellRange(index, 20).Clip;
        finanzamtsDaten.IBAN_1 = this.previewDataGrid.GetCellRange(index, 21).Clip;
        finanzamtsDaten.BIC_1 = this.previewDataGrid.GetCellRange(index, 22).Clip;
        finanzamtsDaten.Kontoinhaber_1_BUFA_Nr = this.previewDataGrid.GetCellRange(index, 23).Clip;
        finanzamtsDaten.Oeffnungszeiten = this.previewDataGrid.GetCellRange(index, 24).Clip;
        finanzamtsDaten.EMail_Adresse = this.previewDataGrid.GetCellRange(index, 25).Clip;
        finanzamtsDaten.URL = this.previewDataGrid.GetCellRange(index, 26).Clip;
        finanzamtsDaten.Hauptstelle_BUFA_Nr = this.previewDataGrid.GetCellRange(index, 27).Clip;
        // The key is GetUintFromString of the office number; a clash keeps the stored record
        // unless the stored one has an empty number and the new one has one.
        uint uintFromString = Funktionen.GetUintFromString(finanzamtsDaten.BUFA_Nr);
        if (!finanzaemter.ContainsKey(uintFromString))
        {
          finanzaemter.Add(uintFromString, finanzamtsDaten);
        }
        else
        {
          FinanzamtsDaten temp = finanzaemter[uintFromString];
          // This is the keep-and-log branch: the new record has no number, or the stored one
          // already has one.
          if (string.IsNullOrEmpty(finanzamtsDaten.BUFA_Nr) || !string.IsNullOrEmpty(temp.BUFA_Nr))
          {
            Console.Out.WriteLine(temp.BUFA_Nr + " konkurriert mit " + finanzamtsDaten.BUFA_Nr);
            File.AppendAllText(path, temp.BUFA_Nr + " konkurriert mit " + finanzamtsDaten.BUFA_Nr + "\r\n");
          }
          else
          {
            finanzaemter[uintFromString] = finanzamtsDaten;
          }
        }
      }
    }

    /// <summary>
    /// Shows FormHebesaetze for the given file as a modal dialog and returns the rates it
    /// collected, keyed like the municipality dictionary it receives. Unless the file is an extra
    /// file, old rates are merged in afterwards. The result is false when the dialog throws.
    /// </summary>
    public bool ImportHebesaetze(string dateiRealSteuerHebesaetze, Dictionary<uint, GemeindeAdresse> gemeindeAdressen, out Dictionary<uint, GemeindeHebesaetze> gemHebesaetze, bool extraFileHebesaetze, DateTime extraWerteGueltigAb)
    {
      bool success = true;
      gemHebesaetze = new Dictionary<uint, GemeindeHebesaetze>();
      // A missing file is thrown as FileNotFoundException before the try, so it reaches the caller
      // instead of turning into a false result.
      if (string.IsNullOrEmpty(dateiRealSteuerHebesaetze) || !File.Exists(dateiRealSteuerHebesaetze))
        throw new FileNotFoundException("Die angegebene Datei kann nicht gelesen werden. Sorgen Sie dafür dass sie existiert!", dateiRealSteuerHebesaetze);
      try
      {
        using (FormHebesaetze fh = new FormHebesaetze(dateiRealSteuerHebesaetze, extraFileHebesaetze, extraWerteGueltigAb))
        {
          // The dialog gets the municipality addresses through its public gemAdr field before it
          // is shown.
          fh.gemAdr = gemeindeAdressen;
          fh.ShowDialog(parentWindow);
          // The imported rates are collected after the dialog closes, whatever the user clicked.
          gemHebesaetze = fh.GetImportedHebesaetze();
        }
      }
      catch
      {
        // After a failure, gemHebesaetze stays the empty dictionary created above, but the old
        // rates can still be merged into it below.
        success = false;
      }
      // Extra files are not combined with the old update; only a main import triggers the
      // once-only merge.
      if (changeAndAddNew && !extraFileHebesaetze)
        this.UebernehmeHebesaetzeAlt(ref gemHebesaetze);
      return success;
    }

    /// <summary>
    /// Merges the rates of the loaded old update into gemHebesaetze: municipalities that are
    /// missing are added whole. For ones already present, old rate sets that are missing are added,
    /// and zero rates in matching sets are filled from the old set. Runs once for each
    /// ImportManager.
    /// </summary>
    public void UebernehmeHebesaetzeAlt(ref Dictionary<uint, GemeindeHebesaetze> gemHebesaetze)
    {
      // Returns at once after the first merge, and also when no old update was loaded.
      if (hebesaetzeAltUebernommen)
        return;
      if (gemHebesaetze == null)
        gemHebesaetze = new Dictionary<uint, GemeindeHebesaetze>();
      // With no old rates, only the flag is set.
      if (this.oldUpdate.GemHebesaetze != null && this.oldUpdate.GemHebesaetze.Count > 0)
      {
        foreach (var entry in this.oldUpdate.GemHebesaetze)
        {
          // A municipality that only the old update has is added with its old value object.
          if (!gemHebesaetze.ContainsKey(entry.Key))
          {
            gemHebesaetze.Add(entry.Key, entry.Value);
          }
          else
          {
            var existing = gemHebesaetze[entry.Key];
            foreach (var fSatz in entry.Value.Hebesaetze)
            {
              var oldSatz = fSatz.Value;
              // ContainsSatz and GetHebesatz decide what counts as the same rate set; an old set
              // without a match is added as it is.
              if (!existing.ContainsSatz(oldSatz))
              {
                existing.AddHebesatz(oldSatz);
              }
              else
              {// vorhandene Hebesätze ergänzen, falls nötig
                var gefunden = existing.GetHebesatz(oldSatz);
                if (gefunden != null)
                {
                  // Only zero values are filled, and new non-zero values are never overwritten.
                  // For example, new rates (0, 0, 500) against old rates (400, 300, 480) for
                  // trade, land A and land B become (400, 300, 500).
                  if (gefunden.HebesatzGewerbe == 0 && oldSatz.HebesatzGewerbe != 0)
                  {
                    gefunden.HebesatzGewerbe = oldSatz.HebesatzGewerbe;
                  }
                  if (gefunden.HebesatzGrundA == 0 && oldSatz.HebesatzGrundA != 0)
                  {
                    gefunden.HebesatzGrundA = oldSatz.HebesatzGrundA;
                  }
                  if (gefunden.HebesatzGrundB == 0 && oldSatz.HebesatzGrundB != 0)
                  {
                    gefunden.HebesatzGrundB = oldSatz.HebesatzGrundB;
                  }
                }
              }
            }
          }
        }
      }

      // Set even when nothing was merged, so later calls do nothing.
      this.hebesaetzeAltUebernommen = true;
    }

    /// <summary>
    /// Reads the municipality ini for the global record length and the two key tables, then reads
    /// municipalities from the XML export, keyed by their AGS. The state number comes from the name
    /// of each enclosing Bundesland element. Errors in the XML part are shown in a message box and
    /// make the result false; old addresses are merged afterwards when merging is on.
    /// </summary>
    public bool ImportGemeindeAdressenXml(string dateiGemeinden, out Dictionary<uint, GemeindeAdresse> gemAdressen)
    {
      bool success = true;
      gemAdressen = new Dictionary<uint, GemeindeAdresse>();
      // Both tables are rebuilt on every call, so keys from an earlier import do not linger.
      this.anredeSchluessel = new Dictionary<uint, string>();
      this.spaltenGemeindeAdressen = new Dictionary<uint, string>();
      EinstellungenTypes einstellungenTypes = EinstellungenTypes.None;
      // The ini is read with code page 1250 outside the try, so a missing file or a bad Satzlaenge
      // value reaches the caller as an exception.
      TextReader reader = new StreamReader(Werte.GemEinstellungsDatei, Encoding.GetEncoding(1250), false);
      IniReader iniReader = new IniReader(reader);
      // A small state machine: each section header selects the kind of the properties that follow,
      // and properties under an unknown section, or before any section, are skipped.
      while (iniReader.Read())
      {
        switch (iniReader.Type)
        {
          case IniType.Comment:
            continue;
          case IniType.Section:
            switch (iniReader.Name)
            {
              case "AllgemeineDatenGemeinden":
                einstellungenTypes = EinstellungenTypes.Allgemein;
                continue;
              case "AnredeschluesselGemeinden":
                einstellungenTypes = EinstellungenTypes.Anredeschluessel;
                continue;
              case "GemeindeAdressenSpalten":
                einstellungenTypes = EinstellungenTypes.Spalten;
                continue;
              default:
                continue;
            }
          case IniType.Property:
            switch (einstellungenTypes)
            {
              case EinstellungenTypes.None:
                continue;
              case EinstellungenTypes.Allgemein:
                if (iniReader.Name.Equals("Satzlaenge"))
                  Werte.satzlaengeStammdatei = uint.Parse(iniReader.Value);
                continue;
              case EinstellungenTypes.Anredeschluessel:
                uint anredeNr;
                // Non-numeric keys and repeated keys are ignored; the first value for a number
                // wins.
                if (uint.TryParse(iniReader.Name, out anredeNr) && !this.anredeSchluessel.ContainsKey(anredeNr))
                  this.anredeSchluessel.Add(anredeNr, iniReader.Value);
                continue;
              case EinstellungenTypes.Spalten:
                uint spaltenNr;
                if (uint.TryParse(iniReader.Name, out spaltenNr) && !this.spaltenGemeindeAdressen.ContainsKey(spaltenNr))
                  this.spaltenGemeindeAdressen.Add(spaltenNr, iniReader.Value);
                continue;
              default:
                continue;
            }
          default:
            continue;
        }
      }
      // Both readers are closed explicitly because they are not in a using block; an exception
      // above would leave them open.
      iniReader.Close();
      reader.Close();
      iniReader.Dispose();
      reader.Dispose();
      try
      {
        XmlDocument xml = new XmlDocument();
        xml.XmlResolver = null;
        xml.Load(dateiGemeinden);

        XmlNamespaceManager xmlNsMgr = new XmlNamespaceManager(xml.NameTable);
        xmlNsMgr.AddNamespace("dummy", "http://www.itzbund.de/GEMFA/Export/01");

        // With no document element the list is null, and the foreach below throws; the catch
        // reports this like any other error.
        XmlNodeList nodelist = xml.DocumentElement?.SelectNodes("//dummy:BundeslandListe", xmlNsMgr);
        int zaehler = 0;
        foreach (XmlNode bundeslaender in nodelist)
        {
          foreach(XmlNode bundesland in bundeslaender.SelectNodes("dummy:Bundesland", xmlNsMgr))
          {
            string BLNr = string.Empty;
            // A Bundesland element without children is skipped.
            if (bundesland.HasChildNodes)
            {
              foreach (XmlAttribute av in bundesland.Attributes)
              {
                if (av.Name == "Name")
                {
                  // The written-out state name is mapped to its two-digit number, which every
                  // municipality in this element receives.
                  BLNr = GetBundeslandNummer(av.Value);
                }
              }

              foreach (XmlNode GemeindeListe in bundesland.SelectNodes("dummy:GemeindeListe", xmlNsMgr))
              {
                if (GemeindeListe.HasChildNodes)
                {
                  foreach (XmlNode Gemeindennode in GemeindeListe.ChildNodes)
                  {
                    // Every child of a GemeindeListe is taken as a municipality; zaehler is only
                    // printed as progress.
                    zaehler++;
                    GemeindeAdresse adresse = new GemeindeAdresse();
                    adresse.BundeslandNr = BLNr;
                    Console.WriteLine(zaehler);
                    // Each known attribute fills one field; any unknown attribute throws
                    // NotSupportedException and stops the whole import.
                    foreach (XmlAttribute av in Gemeindennode.Attributes)
                    {
                      switch(av.Name)
                      {
                        case "GemeindeId": adresse.GemeindeId = av.Value; break;
                        case "AGS": adresse.Ags = Funktionen.GetUintFromString(av.Value); break;
                        case "Kreis": adresse.KreisNr = av.Value; break;
                        // The municipality PLZ fills both the name PLZ and the address PLZ; an
                        // address entry with its own PLZ later overrides the address PLZ.
                        case "PLZ": adresse.GemeindeNamePLZ = adresse.OrtPLZ = av.Value; break;
                        case "Name": adresse.GemeindeName = av.Value; break;
                        case "Anrede": adresse.AnredeBezeichnung = av.Value; break;
                        default: throw new NotSupportedException(av.Name + " - " + av.Value);
                      }
                    }
                    // Address children are read in document order, so the last entry decides the
                    // street and city.
                    if (Gemeindennode.HasChildNodes)
                      foreach (XmlNode entry in Gemeindennode.ChildNodes)
                      {
                        foreach (XmlAttribute av in entry.Attributes)
                          if (av.Name == "xsi:type")
                          {
                            // Only box and street address types are accepted; the type itself is
                            // not stored.
                            if (av.Value != "PostfachType" && av.Value != "HausanschriftType")
                                throw new NotSupportedException(av.Value);
                          }
                          else if (av.Name == "Strasse")
                          {
                              adresse.GemeindeStrasse = av.Value;
                          }
                          else if (av.Name == "HausNr")
                          {
                              adresse.GemeindeStrasse += " " + av.Value;
                          }
                          else if (av.Name == "Postfachnummer")
                          {
                              // A box number replaces the street with "Postfach " and the number,
                              // for example "Postfach 120"; a later street entry overwrites it
                              // again.
                              adresse.GemeindeStrasse = "Postfach " + av.Value;
                          }
                          else if (av.Name == "PLZ")
                          {
                              adresse.OrtPLZ = av.Value;
                          }
                          else if (av.Name == "Ort")
                          {
                              adresse.GemeindeOrt = av.Value;
                          }
                          else if (av.Name == "xmlns:xsi")
                          {
                          }
                          else
                          {
                              throw new NotSupportedException("Adresse: " + av.Name + " -> " + av.Value);

                          }
                      }
                    // Add throws on a repeated AGS, which ends the import in the catch below; the
                    // addresses added so far stay in gemAdressen.
                    gemAdressen.Add(adresse.Ags, adresse);
                  }
                }
              }

            }
          }
        }
      }
      catch (Exception ex)
      {
        // The message shows the error text and, when present, the inner exception's ToString
        // output; a null inner exception adds an empty line.
        int dialogResult = (int) MessageBox.Show("Der Fehler:\r\n" + ex.Message + "\r\ntrat durch\r\n" + ex.InnerException + "\r\nauf.", "unbehandelter Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        success = false;
      }
      // Runs on success and on failure, so old addresses are merged into a partly filled
      // dictionary too.
      if (changeAndAddNew)
        this.UebernehmeGemeindeAdressenAlt(ref gemAdressen);
      return success;
    }
    /// <summary>
    /// Maps a written-out state name to its two-digit number by testing lower-case substrings in a
    /// fixed order; the first match wins, and "00" means no match.
    /// </summary>
    private string GetBundeslandNummer(string bundeslandAusgeschrieben)
    {
      string BLNr;
      // Each test lowercases the input again, so the matching is case-insensitive.
      if (bundeslandAusgeschrieben.ToLower().Contains("hamburg"))
      {
        BLNr = "02";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("bremen"))
      {
        BLNr = "04";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("schleswig"))
      {
        BLNr = "01";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("niedersa"))
      {
        BLNr = "03";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("nordrhein"))
      {
        // "nordrhein" is tested before "rheinland", so a name with both parts gets 05, while
        // "Rheinland-Pfalz" gets 07.
        BLNr = "05";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("hessen"))
      {
        BLNr = "06";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("rheinland"))
      {
        BLNr = "07";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("baden"))
      {
        BLNr = "08";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("bayern"))
      {
        BLNr = "09";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("saarla"))
      {
        BLNr = "10";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("berlin"))
      {
        BLNr = "11";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("branden"))
      {
        BLNr = "12";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("meckle"))
      {
        BLNr = "13";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("anhalt"))
      {
        // "anhalt" is tested before "sachsen", so "Sachsen-Anhalt" gets 15 and plain "Sachsen"
        // gets 14; "niedersa" is already caught earlier with 03.
        BLNr = "15";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("sachsen"))
      {
        BLNr = "14";
      }
      else
      if (bundeslandAusgeschrieben.ToLower().Contains("ringen"))
      {
        // "ringen" matches Thüringen in both its umlaut and its "ue" spelling.
        BLNr = "16";
      }
      else
      {
        // Names matching none of the tests get "00".
        BLNr = "00";
      }
      return BLNr;
    }
    /// <summary>
    /// Reads municipalities from a fixed-width text file whose column start offsets come from the
    /// [GemeindeAdressenSpalten] section of the ini. Each line is cut into fields, and the first 13
    /// fields fill the address. The AGS key is formed from state, district and municipality number.
    /// The ini handling and the error reporting match ImportGemeindeAdressenXml.
    /// </summary>
    public bool ImportGemeindeAdressen(string dateiGemeinden, out Dictionary<uint, GemeindeAdresse> gemAdressen)
    {
      bool success = true;
      gemAdressen = new Dictionary<uint, GemeindeAdresse>();
      this.anredeSchluessel = new Dictionary<uint, string>();
      this.spaltenGemeindeAdressen = new Dictionary<uint, string>();
      EinstellungenTypes einstellungenTypes = EinstellungenTypes.None;
      TextReader reader = new StreamReader(Werte.GemEinstellungsDatei, Encoding.GetEncoding(1250), false);
      IniReader iniReader = new IniReader(reader);
      while (iniReader.Read())
      {
        switch (iniReader.Type)
        {
          case IniType.Comment:
            continue;
          case IniType.Section:
            switch (iniReader.Name)
            {
              case "AllgemeineDatenGemeinden":
                einstellungenTypes = EinstellungenTypes.Allgemein;
                continue;
              case "AnredeschluesselGemeinden":
                einstellungenTypes = EinstellungenTypes.Anredeschluessel;
                continue;
              case "GemeindeAdressenSpalten":
                einstellungenTypes = EinstellungenTypes.Spalten;
                continue;
              default:
                continue;
            }
          case IniType.Property:
            switch (einstellungenTypes)
            {
              case EinstellungenTypes.None:
                continue;
              case EinstellungenTypes.Allgemein:
                if (iniReader.Name.Equals("Satzlaenge"))
                  Werte.satzlaengeStammdatei = uint.Parse(iniReader.Value);
                continue;
              case EinstellungenTypes.Anredeschluessel:
                uint anredeNr;
                if (uint.TryParse(iniReader.Name, out anredeNr) && !this.anredeSchluessel.ContainsKey(anredeNr))
                  this.anredeSchluessel.Add(anredeNr, iniReader.Value);
                continue;
              case EinstellungenTypes.Spalten:
                uint spaltenNr;
                if (uint.TryParse(iniReader.Name, out spaltenNr) && !this.spaltenGemeindeAdressen.ContainsKey(spaltenNr))
                  this.spaltenGemeindeAdressen.Add(spaltenNr, iniReader.Value);
                continue;
              default:
                continue;
            }
          default:
            continue;
        }
      }
      iniReader.Close();
      reader.Close();
      iniReader.Dispose();
      reader.Dispose();
      // Offsets are taken in the order the dictionary yields its keys. The slicing below needs
      // them ascending, because each field runs to the next field's start; a smaller next offset
      // would make Substring throw.
      List<int> startindizes = new List<int>();
      foreach (uint key in this.spaltenGemeindeAdressen.Keys)
      {
        int index = (int) key;
        startindizes.Add(index);
      }
      try
      {
        // The data file is read in code page 1250, unless a byte-order mark names another
        // encoding.
        using (StreamReader textReader = new StreamReader(dateiGemeinden, Encoding.GetEncoding(1250), true))
        {
        while (!textReader.EndOfStream)
        {
          string str = textReader.ReadLine();
          string[] felder = new string[startindizes.Count];
          // A line is used when its length equals the record length from the ini, or when it is at
          // least 50 characters; shorter lines are skipped.
          if (str.Length == (int) Werte.satzlaengeStammdatei || str.Length >= 50)
          {
            // Example with offsets 0, 2, 5, 9 and a 60-character line: field 0 gets characters
            // 0–1, field 1 gets 2–4, field 2 gets 5–8, and the last field gets everything from 9
            // to the end.
            for (int index = 0; index < felder.Length; ++index)
            {
              if (index == felder.Length - 1)
              {
                if (str.Length > startindizes[index])
                  felder[index] = str.Substring(startindizes[index]);
              }
              else if (str.Length > startindizes[index])
              {
                // A field whose next offset lies beyond the line's end takes the rest of the line.
                if (str.Length > startindizes[index + 1])
                  felder[index] = str.Substring(startindizes[index], startindizes[index + 1] - startindizes[index]);
                else
                  felder[index] = str.Substring(startindizes[index]);
              }
              // Once the line ends before a field's start offset, the remaining fields stay null.
              if (str.Length < startindizes[index])
                break;
            }
            GemeindeAdresse gemeindeAdresse = new GemeindeAdresse();
            for (int index = 0; index < felder.Length; ++index)
            {
              // Null fields become empty strings, so every property gets a string.
              if (felder[index] == null)
                felder[index] = string.Empty;
              switch (index)
              {
                case 0:
                gemeindeAdresse.BundeslandNr = felder[index];
                continue;
                case 1:
                gemeindeAdresse.KreisNr = felder[index];
                continue;
                case 2:
                gemeindeAdresse.GemeindeNr = felder[index];
                continue;
                case 3:
                gemeindeAdresse.Bundesfinanzamtnummer = felder[index];
                continue;
                case 4:
                gemeindeAdresse.GemeindeNamePLZ = felder[index];
                continue;
                case 5:
                gemeindeAdresse.GemeindeName = felder[index];
                continue;
                case 6:
                gemeindeAdresse.OrtPLZ = felder[index];
                continue;
                case 7:
                gemeindeAdresse.GemeindeOrt = felder[index];
                continue;
                case 8:
                gemeindeAdresse.AnredeSchluesselGemeinde = felder[index];
                continue;
                case 9:
                gemeindeAdresse.AnredeBezeichnung = felder[index];
                continue;
                case 10:
                gemeindeAdresse.GemeindeStrasse = felder[index];
                continue;
                case 11:
                gemeindeAdresse.GemeindeKreisname = felder[index];
                continue;
                case 12:
                gemeindeAdresse.GemeindeAmtsgerichtSchluessel = felder[index];
                continue;
                default:
                continue;
              }
            }
            // The AGS is the digits of state, district and municipality number joined, for example
            // "09" + "162" + "000" giving 9162000. Padding inside the joined digits makes
            // uint.Parse throw, and the import then stops.
            string s = gemeindeAdresse.BundeslandNr + gemeindeAdresse.KreisNr + gemeindeAdresse.GemeindeNr;
            gemeindeAdresse.Ags = uint.Parse(s);
            // A repeated AGS throws, and the import ends there with the lines read so far.
            gemAdressen.Add(gemeindeAdresse.Ags, gemeindeAdresse);
          }
        }
        textReader.Close();
        }
      }
      catch (Exception ex)
      {
        int dialogResult = (int) MessageBox.Show("Der Fehler:\r\n" + ex.Message + "\r\ntrat durch\r\n" + ex.InnerException + "\r\nauf.", "unbehandelter Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        success = false;
      }
      if (changeAndAddNew)
        this.UebernehmeGemeindeAdressenAlt(ref gemAdressen);
      return success;
    }

    /// <summary>
    /// Adds every old address whose AGS is missing from gemAdressen; freshly imported addresses are
    /// never replaced. Runs once for each ImportManager, like the rate merge.
    /// </summary>
    public void UebernehmeGemeindeAdressenAlt(ref Dictionary<uint, GemeindeAdresse> gemAdressen)
    {
      if (this.gemeindenAltUebernommen)
        return;
      if (gemAdressen == null)
        gemAdressen = new Dictionary<uint, GemeindeAdresse>();
      if (this.oldUpdate.GemAdressen != null && this.oldUpdate.GemAdressen.Count > 0)
      {
        foreach (var entry in this.oldUpdate.GemAdressen)
        {
          if (!gemAdressen.ContainsKey(entry.Key))
          {
            gemAdressen.Add(entry.Key, entry.Value);
          }

        }
      }
      // Set even when the old update had no addresses.
      gemeindenAltUebernommen = true;
    }
    /// <summary>
    /// Reads tax offices from a fixed-width file using the tax-office ini, which gives the record
    /// length and the column start offsets, and keys each record by its office number. Field
    /// positions map to properties by index, and unlisted indices are ignored. Old data is not
    /// merged in this path.
    /// </summary>
    public bool ImportFADatenText(string dateiFinanzaemter, out Dictionary<uint, FinanzamtsDaten> finanzaemter)
    {
      bool success = true;
      finanzaemter = new Dictionary<uint, FinanzamtsDaten>();
      this.spaltenFADaten = new Dictionary<uint, string>();
      EinstellungenTypes einstellungenTypes = EinstellungenTypes.None;
      // This ini is read in code page 1252, unlike the municipality ini, and also outside the try.
      TextReader reader = new StreamReader(Werte.FADatEinstellungsDatei, Encoding.GetEncoding(1252), false);
      IniReader iniReader = new IniReader(reader);
      while (iniReader.Read())
      {
        switch (iniReader.Type)
        {
          case IniType.Comment:
            continue;
          case IniType.Section:
            switch (iniReader.Name)
            {
              case "AllgemeineDatenFA":
                einstellungenTypes = EinstellungenTypes.Allgemein;
                continue;
              case "FADatenSpalten":
                einstellungenTypes = EinstellungenTypes.Spalten;
                continue;
              default:
                continue;
            }
          case IniType.Property:
            switch (einstellungenTypes)
            {
              case EinstellungenTypes.None:
                continue;
              case EinstellungenTypes.Allgemein:
                if (iniReader.Name.Equals("Satzlaenge"))
                  Werte.satzlaengeStammdatei = uint.Parse(iniReader.Value);
                continue;
              case EinstellungenTypes.Spalten:
                uint spaltenNr;
                if (uint.TryParse(iniReader.Name, out spaltenNr) && !this.spaltenFADaten.ContainsKey(spaltenNr))
                  this.spaltenFADaten.Add(spaltenNr, iniReader.Value);
                continue;
              default:
                continue;
            }
          default:
            continue;
        }
      }
      iniReader.Close();
      reader.Close();
      iniReader.Dispose();
      reader.Dispose();
      List<int> startindizes = new List<int>();
      foreach (uint key in this.spaltenFADaten.Keys)
      {
        int index = (int) key;
        startindizes.Add(index);
      }
      try
      {
        // The data file uses the system default ANSI code page unless a byte-order mark names
        // another encoding.
        using (StreamReader streamReader = new StreamReader(dateiFinanzaemter, Encoding.Default, true))
        {
        while (!streamReader.EndOfStream)
        {
          string str = streamReader.ReadLine();
          string[] felder = new string[startindizes.Count];
          // A line is used when its length equals the record length or is at least 1000
          // characters.
          if (str.Length == (int) Werte.satzlaengeStammdatei || str.Length >= 1000)
          {
            for (int index = 0; index < felder.Length; ++index)
            {
              if (index == felder.Length - 1)
              {
                if (str.Length > startindizes[index])
                  felder[index] = str.Substring(startindizes[index]);
              }
              else if (str.Length > startindizes[index])
              {
                // The test simplifies to the line reaching past the next offset, the same rule as
                // in the municipality reader.
                if (str.Length > startindizes[index] + startindizes[index + 1] - startindizes[index])
                  felder[index] = str.Substring(startindizes[index], startindizes[index + 1] - startindizes[index]);
                else
                  felder[index] = str.Substring(startindizes[index]);
              }
              if (str.Length < startindizes[index])
                break;
            }
            FinanzamtsDaten finanzamtsDaten = new FinanzamtsDaten();
            // Only the listed indices are used, for example 0 for the office number, 8 for the
            // name and 12 for the street; fields at other positions, such as 1 to 7, are read and
            // dropped.
            for (int index = 0; index < felder.Length; ++index)
            {
              if (index == 0)
                finanzamtsDaten.BUFA_Nr = felder[index];
              else if (index == 8)
                finanzamtsDaten.Finanzamtsname = felder[index];
              else if (index == 10)
                finanzamtsDaten.Ergaenzung_FAName = felder[index];
              else if (index == 12)
                finanzamtsDaten.Strasse = felder[index];
              else if (index == 14)
                finanzamtsDaten.PLZ = felder[index];
              else if (index == 16)
                finanzamtsDaten.Ort = felder[index];
              else if (index == 18)
                finanzamtsDaten.Bundesland = felder[index];
              else if (index == 19)
                finanzamtsDaten.Telefon = felder[index];
              else if (index == 20)
                finanzamtsDaten.FAX = felder[index];
              else if (index == 21)
                finanzamtsDaten.PLZ_Grosskunden = felder[index];
              else if (index == 22)
                finanzamtsDaten.PLZ_Postfach = felder[index];
              else if (index == 23)
                finanzamtsDaten.Postfach_Nr = felder[index];
              else if (index == 24)
                finanzamtsDaten.BLZ_1 = felder[index];
              else if (index == 25)
                finanzamtsDaten.Kontonummer_1 = felder[index];
              else if (index == 26)
                finanzamtsDaten.Bankbezeichnung_1 = felder[index];
              else if (index == 27)
                finanzamtsDaten.IBAN_1 = felder[index];
              else if (index == 28)
                finanzamtsDaten.BIC_1 = felder[index];
              else if (index == 29)
                finanzamtsDaten.Kontoinhaber_1_BUFA_Nr = felder[index];
              else if (index == 30)
                finanzamtsDaten.BLZ_oertlich = felder[index];
              else if (index == 31)
                finanzamtsDaten.Kontonummer_oertlich = felder[index];
              else if (index == 32)
                finanzamtsDaten.Bankbezeichnung_oertlich = felder[index];
              else if (index == 33)
                finanzamtsDaten.IBAN_oertlich = felder[index];
              else if (index == 34)
                finanzamtsDaten.BIC_oertlich = felder[index];
              else if (index == 35)
                finanzamtsDaten.Kontoinhaber_oertlich_BUFA_Nr = felder[index];
              else if (index == 36)
                finanzamtsDaten.Oeffnungszeiten = felder[index];
              else if (index == 37)
                finanzamtsDaten.EMail_Adresse_neuerDS = felder[index];
              else if (index == 38)
                finanzamtsDaten.URL_neuerDS = felder[index];
              else if (index == 39)
                finanzamtsDaten.Bemerkung = felder[index];
              else if (index == 40)
                finanzamtsDaten.Hauptstelle_BUFA_Nr = felder[index];
              else if (index == 41)
                finanzamtsDaten.Hauptstelle_Aussenstellen = felder[index];
            }
            // uint.Parse accepts leading and trailing blanks but throws on an empty field, and a
            // repeated number makes Add throw; both end the import with a message.
            uint key = uint.Parse(finanzamtsDaten.BUFA_Nr);
            finanzaemter.Add(key, finanzamtsDaten);
          }
        }
        streamReader.Close();
        }
      }
      catch (Exception ex)
      {
        int dialogResult = (int) MessageBox.Show("Der Fehler:\r\n" + ex.Message + "\r\ntrat durch\r\n" + ex.InnerException + "\r\nauf.", "unbehandelter Fehler", MessageBoxButtons.OK, MessageBoxIcon.Hand);
        success = false;
      }
      return success;
    }

    /// <summary>
    /// Reads the tax-office sheet and then the superior-authority sheet of the same workbook into
    /// one dictionary. Each pass rebuilds the preview grid. Sheet-reading errors are shown and
    /// swallowed inside ImportDatenExcel, so false here only reports a parser exception.
    /// </summary>
    public bool ImportFADatenExcel(string dateiFinanzaemter, out Dictionary<uint, FinanzamtsDaten> finanzaemter)
    {
      bool success = true;
      finanzaemter = new Dictionary<uint, FinanzamtsDaten>();
      try
      {
        // Fills the grid from the Finanz… sheet for ImportiereDatenFinanzAemter.
        this.ImportDatenExcel(dateiFinanzaemter, ImportArten.Finanzaemter);
        this.ImportiereDatenFinanzAemter(ref finanzaemter);
                // The second call replaces the grid with the vorgesetzt… sheet before the superior
                // authorities are added.
                this.ImportDatenExcel(dateiFinanzaemter, ImportArten.OFD);
                this.ImportiereDatenOfd(ref finanzaemter);
            }
      catch
      {
        success = false;
      }
      return success;
    }
        /// <summary>
        /// Adds superior authorities from the OFD sheet to the same dictionary as the tax offices.
        /// Their key is "99" followed by column 2; existing entries are never replaced, and every
        /// clash is logged. Grid row 0 is skipped as the header.
        /// </summary>
        private void ImportiereDatenOfd(ref Dictionary<uint, FinanzamtsDaten> finanzaemter)
        {
            string path = Path.Combine(Werte.ProgLw, "winhmd\\daten\\archiv\\bereitst.log");
            if (finanzaemter == null)
                finanzaemter = new Dictionary<uint, FinanzamtsDaten>();
            for (int index = unchecked(0 + 1); index < this.previewDataGrid.Rows.Count; ++index)
            {
                FinanzamtsDaten finanzamtsDaten = new FinanzamtsDaten();
                finanzamtsDaten.Bundesland = this.previewDataGrid.GetCellRange(index, 2).Clip;
                // The prefix keeps these keys apart from real office numbers: column 2 holding
                // "09" gives "9909", which is then turned into the key by GetUintFromString.
                finanzamtsDaten.BUFA_Nr = "99" + this.previewDataGrid.GetCellRange(index, 2).Clip;
                finanzamtsDaten.Finanzamtsname = this.previewDataGrid.GetCellRange(index, 4).Clip;
                finanzamtsDaten.Strasse = this.previewDataGrid.GetCellRange(index, 5).Clip;
                finanzamtsDaten.PLZ = this.previewDataGrid.GetCellRange(index, 6).Clip;
                finanzamtsDaten.Ort = this.previewDataGrid.GetCellRange(index, 7).Clip;
                finanzamtsDaten.Telefon = this.previewDataGrid.GetCellRange(index, 11).Clip;
                finanzamtsDaten.FAX = this.previewDataGrid.GetCellRange(index, 12).Clip;
                finanzamtsDaten.PLZ_Grosskunden = this.previewDataGrid.GetCellRange(index, 10).Clip;
                finanzamtsDaten.PLZ_Postfach = this.previewDataGrid.GetCellRange(index, 8).Clip;
                finanzamtsDaten.Postfach_Nr = this.previewDataGrid.GetCellRange(index, 9).Clip;
                finanzamtsDaten.EMail_Adresse = this.previewDataGrid.GetCellRange(index, 14).Clip;
                finanzamtsDaten.URL = this.previewDataGrid.GetCellRange(index, 13).Clip;
                uint uintFromString = Funktionen.GetUintFromString(finanzamtsDaten.BUFA_Nr);
                if (!finanzaemter.ContainsKey(uintFromString))
                {
                    finanzaemter.Add(uintFromString, finanzamtsDaten);
                }
                else
                {
                    // Both branches keep the stored record and only differ in the logged wording:
                    // "inkonsistent" when the stored record has no number and the new one does,
                    // otherwise "konkurriert".
                    FinanzamtsDaten temp = finanzaemter[uintFromString];
                    if (!string.IsNullOrEmpty(finanzamtsDaten.BUFA_Nr) && String.IsNullOrEmpty(temp.BUFA_Nr))
                    {
                        Console.Out.WriteLine(temp.BUFA_Nr + " inkonsistent mit " + finanzamtsDaten.BUFA_Nr);
                        File.AppendAllText(path,temp.BUFA_Nr + " inkonsistent mit " + finanzamtsDaten.BUFA_Nr + "\r\n");
                    }
                    else
                    {
                        Console.Out.WriteLine(temp.BUFA_Nr + " konkurriert mit " + finanzamtsDaten.BUFA_Nr);
                        File.AppendAllText(path, temp.BUFA_Nr + " konkurriert mit " + finanzamtsDaten.BUFA_Nr + "\r\n");
                    }
                }
            }
        }
        /// <summary>
        /// Loads the bank sheet into the grid and parses it. Always returns true, because read
        /// errors are shown by ImportDatenExcel and not reported here; exceptions from the parser
        /// still reach the caller.
        /// </summary>
        public bool ImportBanken(string dateiBanken, out Dictionary<BankKey, BankDaten> banken)
    {
      banken = new Dictionary<BankKey, BankDaten>();
      this.ImportDatenExcel(dateiBanken, ImportArten.Banken);
      this.ImportiereDatenBanken(ref banken);
      return true;
    }

    /// <summary>
    /// Reads a main rate file and an optional additional file with AddisonHebesatzImporter, then
    /// gives it the caller's municipality and rate dictionaries. message comes from the last
    /// ReadImportFile call that ran.
    /// </summary>
    public bool ImportHebesaetzeAddison (string path, string additionalPath, Dictionary<uint, GemeindeAdresse> gemeinden, Dictionary<uint, GemeindeHebesaetze> hebesaetze, out string message)
    {

      var importer = new AddisonHebesatzImporter();
      // The main file is read with the flag false; if it fails, the method stops before the
      // additional file.
      if (!importer.ReadImportFile(path, false, out message))
      {
        return false;
      }
      if (!string.IsNullOrWhiteSpace(additionalPath))
      {
        // The additional file is read only when a path is given, with the flag true; if it fails,
        // the method returns false before the dictionaries are passed on.
        if (!importer.ReadImportFile(additionalPath, true, out message))
        {
          return false;
        }
      }

      // The dictionaries are passed as references, so any changes AddMissingHebesaetze makes are
      // visible to the caller.
      importer.AddMissingHebesaetze(gemeinden, hebesaetze);

      return true;
    }
  }
}
