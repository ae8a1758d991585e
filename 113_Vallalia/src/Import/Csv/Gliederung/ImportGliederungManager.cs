using System;

using Vallalia.BusinessLogic;
using Vallalia.Rechnungswesen;
using Vallalia.Stamm;

namespace Vallalia.Import.Csv.Gliederung
{
    using Kontenplan = Vallalia.Rechnungswesen.Kontenplan;


  /// <summary>
  /// Eigene Objekte im BO-Gliederungsmanager gekapselt<br />
  /// <br />
  /// Classname : ImportGliederungManager<br />
  /// <br />
  /// </summary>
  public static class ImportGliederungManager
  {
    #region Funktionen
    /// <inheritdoc cref="CreateImportPositionen(String,ImportSettings,Kontenplan,Int64,ArchivKennzeichnen,Int64,Sachkonten)"/>
    public static ImportGliederung CreateImportPositionen(string laufwerk, ImportSettings settings, Kontenplan kontenplan, long gliederungId, ArchivKennzeichnen toArchiv, long toMandantId)
    {
      return CreateImportPositionen(laufwerk, settings, kontenplan, gliederungId, toArchiv, toMandantId, null);
    }

    /// <summary>
    /// Liest Importdaten aus der CSV-Datei in den Datenbankpool und fasst sie zu Importpositionen zusammen.
    /// </summary>
    /// <param name="laufwerk">Zentrallaufwerk.</param>
    /// <param name="settings">Importeinstellungen für die zu lesende CSV-Datei. Ergebnis ist das Datum der letzen Veränderung.</param>
    /// <param name="kontenplan">Kontenplan auf den sich die Konten beziehen.</param>
    /// <param name="gliederungId">Id der zu ladenden Gliederung für den Import. 0 erzeugt eine neue leere Gliederung.</param>
    /// <param name="toArchiv">Archiv, auf den sich die Konten und die Gliederung beziehen. Falls nicht <c>ArchivKennzeichnen.None</c> darf auch
    /// <paramref name="toMandantId"/> nicht <c>0</c> sein.</param>
    /// <param name="toMandantId">Mandantennummer, auf der sich die Konten und die Gliederung beziehen. Falls nicht <c>0</c> darf auch <paramref name="toArchiv"/>
    /// nicht <c>ArchivKennzeichnen.None</c> sein.</param>
    /// <param name="sachkonten">Sachkonten auf die sich die Kontenzuordnung beziehen. Falls <c>null</c>, werden diese mit dem Aufruf von 
    /// <see cref="SachkontenManager.LoadSachkontenArchiv"/> oder <see cref="SachkontenManager.LoadSachkontenMandant" /> ermittelt.</param>
    /// <returns> Eine neue Instanz der <see cref="ImportGliederung"/>-Klasse, aus dem die Ergebnisse des Imports ausgelesen werden können. </returns>
    /// <exception cref="System.ArgumentException">Falls Zentrallaufwerk oder Gliederungs-Id ungültig ist.</exception>
    /// <exception cref="System.ArgumentException">Falls sowohl ein Archiv als auch ein Mandant angegeben ist.</exception>
    /// <exception cref="System.ArgumentNullException">Falls keine Importeinstellung oder Kontenplan übergeben wird.</exception>
    /// <exception cref="System.ArgumentException">Falls weder ein Archiv noch ein Mandant angegeben ist.</exception>
    public static ImportGliederung CreateImportPositionen(string laufwerk, ImportSettings settings, Kontenplan kontenplan, long gliederungId, ArchivKennzeichnen toArchiv, long toMandantId, Sachkonten sachkonten)
    {
      // All checks run before the manager pool is opened, so bad arguments never touch the
      // database.
      if (String.IsNullOrEmpty(laufwerk)) throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");
      if (settings == null) throw new ArgumentNullException("settings");
      if (kontenplan == null) throw new ArgumentNullException("kontenplan");
      if (gliederungId < 0) throw new ArgumentException("Ungültige Gliederungs-Id übergeben.", "gliederungId");
      // Exactly one of archive and client must be given; these two checks together enforce that.
      if (toArchiv != ArchivKennzeichnen.None && toMandantId != 0) throw new ArgumentException("Es wurde Archiv und Mandant angegeben, zulässig ist nur eines von beidem.");
      if (toArchiv == ArchivKennzeichnen.None && toMandantId == 0) throw new ArgumentException("Es wurde weder Archiv noch Mandant angegeben, eines von beidem muss angegeben sein.");

      Vallalia.Rechnungswesen.Gliederung boGliederung;

      using (ManagerPool managerPool = new ManagerPool(laufwerk)) // immer mit Zentrallaufwerk arbeiten
      {
        // Sachkonten einlesen falls nicht bereits übergeben
        SachkontenManager sManager = managerPool.GetManager<SachkontenManager>();
        if (sachkonten == null)
        {
          // Any positive client id selects the client accounts, otherwise the archive given in
          // toArchiv is used.
          if (toMandantId > 0)
          {
            sachkonten = sManager.LoadSachkontenMandant(toMandantId);
          }
          else
          {
            sachkonten = sManager.LoadSachkontenArchiv(toArchiv);
          }
        }
        // Assignments are loaded only if accounts exist, so an empty account list skips the extra
        // call.
        if (sachkonten.Count > 0) sManager.LoadKontenzuordnungen(sachkonten, false);
        // Gliederung einlesen oder neue erstellen
        GliederungManager gManager = managerPool.GetManager<GliederungManager>();
        // Id 0 creates a new empty structure for the client or archive instead of loading one.
        if (gliederungId == 0)
        {
          if (toMandantId > 0)
          {
            boGliederung = new Vallalia.Rechnungswesen.Gliederung(toMandantId);
          }
          else
          {
            boGliederung = new Vallalia.Rechnungswesen.Gliederung(toArchiv);
          }
        }
        else
        {
          boGliederung = gManager.LoadGliederung(gliederungId, sachkonten);
        }
        boGliederung.Auswertungsdatum = DateTime.Today;      // Report wird mit dem aktuellen Datum ausgewertet
        if (boGliederung.MandantId > 0) boGliederung.ChangedForUserEdit = true; // muss so gesetzt werden, damit es bei Archivgliederung nicht überschrieben wird
      }
      // BeginInit is called after the pool is closed and paired with EndInit below, so all
      // position changes of the import happen in one init phase.
      boGliederung.BeginInit();

      ImportGliederung gliederung = new ImportGliederung(boGliederung);

      bool isKontenzuordnungUsed = false;

      // Parser für CSV erstellen
      using (FormulaParserCalc calc = new FormulaParserCalc(settings.CsvFile))
      {
        // First pass: creates or reuses one import position per distinct position number and sets
        // every column except the account assignment.
        for (int csvRow = 0; csvRow < settings.CsvFile.RowCount; csvRow++) // alle Zeilen der CSV-Datei durchlaufen, wo auch tatsächlich Daten drin stehen
        {
          GliederungPosition position = null;  // BO-Position
          Int32 positionNummer = 0;
          ImportSettings.PropertySettings settingsPosition;       // Position
          if (settings.TryGetSettings(PositionProperty.PropertyNummer, out settingsPosition) && settingsPosition.ValidSettings)
          {
            calc.Formel = settingsPosition.FormulaSettings;
            calc.CurrentCsvRow = csvRow;
            ImportResult ergebnis;
            // Without valid number settings the number stays 0 and the row is skipped entirely.
            positionNummer = Convert.ToInt32(calc.GetPropertyValue(settingsPosition.Property, out ergebnis));
            // Only positive numbers are searched in the loaded structure; a negative number still
            // creates a new position below.
            if (positionNummer > 0) position = gliederung.Gliederung.FindPosition(positionNummer);
          }
          // A row repeating an already imported number is ignored, so the first row for a number
          // wins.
          if (positionNummer != 0 && !gliederung.TryGetImportPosition(positionNummer, out ImportGliederungPosition gliederungPosition)) // die Position darf nur einmal existieren
          {
            if (position == null)
            {
              position = gliederung.Gliederung.AddPosition(positionNummer);
            }
            gliederungPosition = new ImportGliederungPosition(position);
            gliederung.AddImportPosition(gliederungPosition);

            // Alle vorhandenen AbschlussEinstellungen der Klasse "Abschluss" einlesen und mit den Importsettings-Property vergleichen
            foreach (ImportSettings.PropertySettings settingsPos in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Gliederungsposition))
            {
              if (settingsPos.ValidSettings == false) continue;
              if (settingsPos.Property == PositionProperty.Kontenzuordnung)
              {
                // Kontenzuordnung bei den Sachkonten setzen (siehe unten, da Sachkonten noch nicht verfügbar)
                isKontenzuordnungUsed = true;
              }
              else
              {
                calc.Formel = settingsPos.FormulaSettings;
                calc.CurrentCsvRow = csvRow;
                ImportResult ergebnis;
                var value = calc.GetPropertyValue(settingsPos.Property, out ergebnis);
                // A null value leaves the position's existing value unchanged, while any import
                // result is still recorded.
                if (value != null) gliederungPosition.SetValue(settingsPos.Property, value);    // Wert setzen
                if (ergebnis != null) gliederungPosition.AddImportResult(ergebnis);
              }
            }
          }
        }
        // Kontenzuordnung bei den Sachkonten setzen
        if (isKontenzuordnungUsed)
        {
          // Second pass for the account assignment, run only if that column is mapped; it re-reads
          // the position number of every row.
          for (int csvRow = 0; csvRow < settings.CsvFile.RowCount; csvRow++) // alle Zeilen der CSV-Datei durchlaufen, wo auch tatsächlich Daten drin stehen
          {
            Int32 positionNummer = 0;
            if (settings.TryGetSettings(PositionProperty.PropertyNummer, out ImportSettings.PropertySettings settingsPosition) && settingsPosition.ValidSettings)
            {
              calc.Formel = settingsPosition.FormulaSettings;
              calc.CurrentCsvRow = csvRow;
              positionNummer = Convert.ToInt32(calc.GetPropertyValue(settingsPosition.Property, out ImportResult ergebnis));
            }
            // Rows with number 0 or a number not imported in the first pass find no position and
            // are skipped.
            if (gliederung.TryGetImportPosition(positionNummer, out ImportGliederungPosition gliederungPosition)) // importierte Positionen setzen
            {
              // Alle vorhandenen Einstellungen der Klasse "Abschluss" einlesen und mit den Importsettings-Property vergleichen
              foreach (ImportSettings.PropertySettings settingsPos in settings.GetPropertiesSettings(PropertyBase.PropertyKind.Gliederungsposition))
              {
                if (settingsPos.ValidSettings == true && settingsPos.Property == PositionProperty.Kontenzuordnung)
                {
                  calc.Formel = settingsPos.FormulaSettings;
                  calc.CurrentCsvRow = csvRow;
                  string kontonummer = string.Empty;
                  var value = calc.GetPropertyValue(settingsPos.Property, out ImportResult ergebnis);
                  // Concatenating with an empty string turns any value type into its text form for
                  // the account lookup.
                  if (value != null) kontonummer = value + string.Empty;
                  if (ergebnis != null) gliederungPosition.AddImportResult(ergebnis);
                  if (!string.IsNullOrEmpty(kontonummer))
                  {
                    // Accounts are searched only within the given chart of accounts; a number
                    // existing only in another chart yields the warning below.
                    if (sachkonten.FindKontoByPlan(kontenplan.Nummer, kontonummer) is Sachkonto sachkonto)
                    {
                      gliederungPosition.SetValue(settingsPos.Property, sachkonto); // Wert setzen
                    }
                    else
                    {
                      // A missing account only adds a warning; the position is kept and the
                      // assignment stays unset.
                      gliederungPosition.AddImportResult(new ImportResult(ImportResult.Results.Warning, "Eigenschaft '" + settingsPos.Property.Bezeichnung + "': Konto mit Kontonummer '" + kontonummer + "' im angegebenem Kontenplan nicht gefunden."));
                    }
                  }
                }
              }
            }
          }
        }
      }

      boGliederung.EndInit(); // Es u.a. über NumberUp() (siehe ArchivGliederungPositionen/MandantGliederungspositions.Post()) sichergestellt, dass Nummern in der Datenbank größer sind.
      // Cleared after EndInit so later checks of what was imported see the new positions and
      // accounts rather than stale cached values.
      boGliederung.ClearPositionCaches(); // Caches der Positionen (Konten definiert, Sachkonten definiert label, u.s.w.) zurücksetzen, da sie gecacht wurden und u.A. anhand dieser Caches im Nachgang getestet werden soll was importiert wurde.

      return gliederung;
    }
    #endregion Funktionen
  }
}
