/*
 * Loads notice-type definitions from two semicolon-separated files on a data drive and caches the
 * result per drive. GetDefinition checks the cache under a lock and otherwise calls
 * LoadDefinition, which builds both file paths and passes them to the two-file overload. That
 * overload works in three passes: it reads the header rows into definitions, attaches each row
 * definition to its owning definition, and then checks every tax mapping against the rows that
 * exist. The order matters because rows can only be attached once their owners exist, and mappings
 * can only be checked once all rows are attached.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using Vallalia.Data;

namespace Vallalia.Stamm.Kanzlei
{
  public static class BescheidDefinitionManager
  {
    /// <summary>
    /// The lock is held for the whole load, so concurrent callers asking for the same drive trigger
    /// only one load.
    /// </summary>
    static readonly object syncRoot = new object();
    /// <summary>
    /// Keys ignore case, so drive strings differing only in letter case share one cached entry.
    /// </summary>
    static Dictionary<string, BescheidDefinitions> loaded;
    const string bescheidCsv = @"WINHMD\DATEN\kan\bescheide.csv";
    const string aufbauCsv = @"WINHMD\DATEN\kan\bschwert.csv";

    /// <summary>
    /// Liefert die Bescheiddefinition für die angegebenes Datanverzeichnis
    /// </summary>
    /// <param name="laufwerk">datanverzeichnis</param>
    /// <returns>Definition der Bescheidtypen</returns>
    public static BescheidDefinitions GetDefinition(string laufwerk)
    {
      lock (syncRoot)
      {
        if (BescheidDefinitionManager.loaded == null)
        {
          // On the first call the new dictionary is empty, so the lookup is skipped and control
          // falls through to loading.
          BescheidDefinitionManager.loaded = new Dictionary<string, BescheidDefinitions>(StringComparer.OrdinalIgnoreCase);
        }
        else if (BescheidDefinitionManager.loaded.TryGetValue(laufwerk, out var existing))
        {
          return existing;
        }

        // If loading throws, Add is never reached, so nothing is cached and the next call tries
        // again.
        var newOne = LoadDefinition(laufwerk);
        BescheidDefinitionManager.loaded.Add(laufwerk, newOne);
        return newOne;
      }
    }

    /// <summary>
    /// Lädt die Bescheiddefinition aus den Dateien des angegebenen Daten-Laufwerks/Netzlaufwerks.
    /// </summary>
    /// <param name="laufwerk">Daten-Laufwerk oder Netzlaufwerk</param>
    /// <returns>Bescheiddefinition</returns>
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public static BescheidDefinitions LoadDefinition(string laufwerk)
    {
      string bescheide = Path.Combine(laufwerk, bescheidCsv);
      string bes_zeilen = Path.Combine(laufwerk, aufbauCsv);

      return LoadDefinition(bescheide, bes_zeilen);
    }

    /// <summary>
    /// Erzeugt eine neue Bescheiddefinition.
    /// </summary>
    /// <param name="bescheidCsv">Datei mit den Bescheidköpfen (also eine Zeile pro Bescheidtyp)</param>
    /// <param name="zeilenCsv">Datei mit den Zeilendefinitionen der Bescheide</param>
    /// <returns>Definition aller Bescheide</returns>
    /// <remarks>Es ist nicht Aufgabe dieser Methode, die Bescheid-Definitionen im Dateisystem zu suchen (dafür gibt es LoadDefinition)</remarks>
    [EditorBrowsableAttribute(EditorBrowsableState.Advanced)]
    public static BescheidDefinitions LoadDefinition(string bescheidCsv, string zeilenCsv)
    {
      if (!File.Exists(bescheidCsv) || !File.Exists(zeilenCsv))
        throw new ArgumentException("Die Dateien der Bescheiddefinitionen wurden nicht gefunden.");

      string[] lines;
      try
      {
        // Encoding.Default reads the files in the system's ANSI code page.
        lines = File.ReadAllLines(bescheidCsv, Encoding.Default);
      }
      catch (IOException ex)
      {
        throw new ArgumentException("Die Definition der Bescheide kann nicht eingelesen werden.", ex);
      }

      var defs = new BescheidDefinitions();
      // Starting at index 1 skips the header line.
      for (int i = 1; i < lines.Length; i++)
      {
        string[] cols = lines[i].Split(';');

        BescheidDefinition bdef;
        // A positive id gives a plain BescheidDefinition, while zero or a negative id gives a
        // BerechnungDefinition; a repeated id makes defs.Add throw.
        if (Convert.ToInt32(cols[0]) > 0)
        {
          bdef = new BescheidDefinition(cols);
        }
        else
        {
          bdef = new BerechnungDefinition(cols);
        }
        defs.Add(bdef);
      }

      try
      {
        lines = File.ReadAllLines(zeilenCsv, Encoding.Default);
      }
      catch (IOException ex)
      {
        throw new ArgumentException("Die Definition der Bescheidzeilen kann nicht eingelesen werden.", ex);
      }

      for (int i = 1; i < lines.Length; i++)
      {
        string line = lines[i];
        // Empty lines are skipped only in the row file, not in the header file.
        if (string.IsNullOrEmpty(line)) continue;
        string[] cols = line.Split(';');

        // Rows whose id does not parse or whose definition is unknown are dropped without an
        // error.
        if (int.TryParse(cols[0], out var id) && defs.TryGetDefinition(id, out var defRow))
        {
          var row = new BescheidRow(defRow, cols);
          defRow.AddRow(row);
        }
      }

      foreach (var def in defs)
      {
        BescheidDefinition definition;
        // Mapped row ids of definition 40 are checked against the rows of definition 1.
        if (def.Id == 40)
        {
          defs.TryGetDefinition(1, out definition);
        }
        else
        {
          definition = def;
        }

        //Mapping prüfen:
        for (var nzErst = BescheidNzErstArt.Steuer; (int)nzErst <= 8; nzErst++)
        {
          // With i equal to 0 the first (Nachzahlung) value is read, otherwise the second; 0 means
          // unset and is skipped.
          for (int i = 0; i < 2; i++)
          {
            int id = def.GetSteuerMapping(nzErst, i == 0);
            if (id <= 0) continue;
            if (!definition.TryGetRow(id, out var row)) throw new InvalidDataException($"Mapping {nzErst} auf die Zeile {id} ist im Bescheid {def.Id} {def.Bezeichnung} ungültig.");
          }
        }
      }

      return defs;
    }
  }
}
