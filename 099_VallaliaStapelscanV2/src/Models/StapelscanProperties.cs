using System;
using System.IO;
using Vallalia.Utils.Ini;

namespace Vallalia.Stapelscan.V2.Models
{
  /// <summary>
  /// Einstellungen und Verzeichnisse des Stapelscans.
  /// </summary>
  internal class StapelscanProperties
  {

    private const string StapelscanDirC = "beleg.master";
    private const string DebitorDirC = "debitor";
    private const string KreditorDirC = "kreditor";
    private const string BelegDirC = "kosten";
    private const string ArchivDirC = "archiv";
    private string _workingdir;
    private readonly StapelscanMode _mode;
    private int _archivDays;



    /// <summary>
    /// Gibt die NICHT-anpassbaren Standardeinstellungen wieder.
    /// </summary>
    internal StapelscanProperties(int mdnr, bool colorScanAllowed, long maxStackSize)
    {
      Mdnr = mdnr;
      ColorScanAllowed = colorScanAllowed;
      MaxStackSize = maxStackSize;
      _mode = StapelscanMode.Mandant;
      // LoadFromFile runs last because it reads Mode and may overwrite the working directory and
      // other defaults set above.
      LoadFromFile(mdnr);
    }


    internal StapelscanProperties(int mdnr, string workingdir, StapelscanMode mode, bool colorScanAllowed, long maxStackSize)
    {

      // In every mode except Mandant, the working directory must be non-empty and must already
      // exist. Mandant mode takes its working directory from the settings file instead.
      if (mode != StapelscanMode.Mandant && string.IsNullOrEmpty(workingdir))
      {
        throw new ArgumentException("workingdir");
      }

      if (mode != StapelscanMode.Mandant && !Directory.Exists(workingdir))
      {
        throw new ArgumentException("workingdir");
      }

      _workingdir = workingdir;
      _mode = mode;
      Mdnr = mdnr;
      ColorScanAllowed = colorScanAllowed;
      MaxStackSize = maxStackSize;
      // In Mandant mode, the working directory passed in may be replaced by the value stored in
      // the INI file.
      LoadFromFile(mdnr);
    }


    /// <summary>
    /// Der Modus der Anwendungssteuerung (Mandant oder WorkingDir).
    /// </summary>
    public StapelscanMode Mode
    {
      get { return _mode; }
    }


    /// <summary>
    /// Pfad der Stapelscan-Verzeichnisverzeichnisse.
    /// Zusammengesetzt aus dem Arbeitsverzeichnis und dem Namen des Stapelscan-Verzeichnisses.
    /// </summary>
    public string StapelscanDir
    {
      // All category and archive paths are derived from this path. Path.Combine throws while the
      // working directory is still null.
      get { return Path.Combine(_workingdir, StapelscanDirC); }
    }


    /// <summary>
    /// Gibt das aktuelle Arbeitsverzeichnis wieder, oder legt dieses fest.
    /// AUSSCHÖLIESSLICH IM MANDANT-MODUS (StapelscanMode.Mandant) WAHR!
    /// </summary>
    public string WorkingDir
    {

      get { return _workingdir; }
      set
      {
        // Only Mandant mode stores the working directory in the settings file, so only that mode
        // may change it.
        if (Mode != StapelscanMode.Mandant)
        {
          throw new InvalidOperationException("Das setzen des Arbeitsverzeichnis ist nur im Mandant-Modus erlaubt.");
        }
        _workingdir = value;
      }
    }


    /// <summary>
    /// Debitoren Verzeichnispfad.
    /// </summary>
    public string DebitorenDir
    {
      get { return Path.Combine(StapelscanDir, DebitorDirC); }
    }


    /// <summary>
    /// Kreditoren Verzeichnispfad.
    /// </summary>
    public string KreditorenDir
    {
      get { return Path.Combine(StapelscanDir, KreditorDirC); }
    }


    /// <summary>
    /// Belege Verzeichnispfad.
    /// </summary>
    public string BelegeDir
    {
      get { return Path.Combine(StapelscanDir, BelegDirC); }
    }


    /// <summary>
    /// Archiv Verzeichnispfad.
    /// </summary>
    public string ArchivDir
    {
      get { return Path.Combine(StapelscanDir, ArchivDirC); }
    }


    /// <summary>
    /// Gibt den Stapel-Kategorie-Pfad zurück.
    /// </summary>
    public string GetCategoryPath(BmCategoryType category)
    {

      switch (category)
      {
        case BmCategoryType.Kreditor:
          return KreditorenDir;
        case BmCategoryType.Debitor:
          return DebitorenDir;
        case BmCategoryType.Beleg:
          return BelegeDir;
        default:
          // None and any other value map to the base stack folder.
          return StapelscanDir;
      }
    }


    /// <summary>
    /// Prüft ob die benötigten Basisverzeichnisse vorhanden sind. Wenn nicht, wird das Verzeichnis angelegt.
    /// </summary>
    public void CheckFolders()
    {

      if (!Directory.Exists(StapelscanDir))
        Directory.CreateDirectory(StapelscanDir);

      if (!Directory.Exists(DebitorenDir))
        Directory.CreateDirectory(DebitorenDir);

      if (!Directory.Exists(KreditorenDir))
        Directory.CreateDirectory(KreditorenDir);

      if (!Directory.Exists(BelegeDir))
        Directory.CreateDirectory(BelegeDir);

      if (!Directory.Exists(ArchivDir))
        Directory.CreateDirectory(ArchivDir);
    }


    /// <summary>
    /// Gibt an ob die die Rückseiten automatisch übernommen werden sollen.
    /// </summary>
    public bool AutomaticBackpage { get; set; }


    /// <summary>
    /// Gibt die Größe der Vorschauen in Stapel-Dateien an.
    /// </summary>
    public int ThumbnailSize { get; set; }


    /// <summary>
    /// Archiv-Tage:
    /// == 0: Alle bereits verarbeiteten Belegscandateien werden GELÖSCHT.
    /// bis zu 360 Tage: Alle bereits verarbeiteten ARCHIVIERT.
    /// -1: KEIN ARCHIVIEREN
    /// </summary>
    public int ArchivDays
    {
      get { return _archivDays; }
      set
      {
        // The allowed range is -1 to 360 inclusive. A settings file with a value outside it does
        // not reach this throw, because LoadFromFile substitutes -1 first.
        if (value < -1 || value > 360)
        {
          throw new InvalidOperationException("Ungültiger Wert.");
        }

        _archivDays = value;
      }
    }


    /// <summary>
    /// Hilfibits um zu ermitteln, dass automatisch Dateien archiviert werden sollen.
    /// </summary>
    public bool ArchivTransferedDocuments
    {
      // Only 0 yields false, meaning processed documents are deleted. Both -1 and any positive day
      // count yield true.
      get { return ArchivDays == -1 || ArchivDays > 0; }
    }



    /// <summary>
    /// Hartcodierte Mandantennummer, falls z.B. keine Mandantgefäße verwendet werden.
    /// Hierdurch kann determiniert werden, welche Einstellung zur Anwendung kommen sollen.
    /// </summary>
    public int Mdnr { get; set; }


    /// <summary>
    /// Kennt dieser Mandant Farb-DMS? Wird in der <see cref="e:StapelscanProperties"/> benötigt.
    /// </summary>
    public bool ColorScanAllowed { get; private set; }


    /// <summary>
    /// Die maximale Größe eines Belegstapels in MB.
    /// </summary>
    public long MaxStackSize { get; private set; }


    /// <summary>
    /// Der zuletzt gewählte Eingabebereich. Wird in der <see cref="e:StapelscanProperties"/> gesetzt.
    /// </summary>
    public BmCategoryType LastSelectedCategory { get; set; }


    /// <summary>
    /// Sollen Belege beim Verarbeiten kopiert werden?.
    /// </summary>
    public bool ImportCopyInsteadOfMove { get; set; }


    /// <summary>
    /// Lädt die <see cref="e:StapelscanProperties"/> aus einer Referenzdatei.
    /// </summary>
    private void LoadFromFile(int mdnr)
    {

      if (!File.Exists(CfgPath()))
      {
        // Without a settings file, the only value set here is archive days of -1. The other
        // settings keep their defaults.
        ArchivDays = -1;
        return;
      }

      var doc = new IniDocument(CfgPath());

      if (!doc.Sections.Contains("Einstellungen"))
      {
        return;
      }

      var mainSection = doc.Sections["Einstellungen"];

      if (Mode == StapelscanMode.Mandant)
      {
        // In Mandant mode, the stored working directory replaces whatever the constructor set.
        _workingdir = mainSection.GetValue("WorkingDir");
      }

      bool tmpBool;
      if (bool.TryParse(mainSection.GetValue("AutomaticBackpage"), out tmpBool))
      {
        AutomaticBackpage = tmpBool;
      }

      int tmpInt;
      const int defaultThumbSize = 300;
      if (int.TryParse(mainSection.GetValue("ThumbnailSize"), out tmpInt))
      {
        // Values above 800 fall back to 300. Values that fail to parse leave ThumbnailSize
        // unchanged.
        if (tmpInt > 800)
        {
          tmpInt = defaultThumbSize;
        }

        ThumbnailSize = tmpInt;
      }

      // Archivtage:
      const int archivDaysDefault = -1;
      if (int.TryParse(mainSection.GetValue("ArchivDays"), out tmpInt))
      {
        if (tmpInt >= -1 && tmpInt <= 360)
        {
          ArchivDays = tmpInt;
        }
        else
        {
          // Out-of-range or unparsable values become -1 here, so the throwing setter is never
          // triggered by file content.
          ArchivDays = archivDaysDefault;
        }
      }
      else
      {
        ArchivDays = archivDaysDefault;
      }

      if (bool.TryParse(mainSection.GetValue("ImportCopyInsteadOfMove"), out tmpBool))
      {
        ImportCopyInsteadOfMove = tmpBool;
      }

      // The last selected category is stored per Mdnr. Each Mdnr has its own section, named by the
      // number.
      if (!doc.Sections.Contains(mdnr.ToString()))
      {
        return;
      }

      if (int.TryParse(doc.Sections[mdnr.ToString()].GetValue("LastSelectedCategory"), out tmpInt))
      {

        // The value is truncated to a byte before the enum cast. Example: 257 becomes 1.
        var enumVal = (BmCategoryType)((byte)tmpInt);

        // A stored None is replaced by Debitor, so a loaded category is never None.
        LastSelectedCategory = enumVal == BmCategoryType.None
          ? BmCategoryType.Debitor
          : enumVal;
      }
    }


    public void SaveToFile()
    {

      if (!File.Exists(CfgPath()))
      {
        // Creates an empty file, so the IniDocument below always opens an existing file.
        using (File.Create(CfgPath())) { }
      }

      var doc = new IniDocument(CfgPath());

      if (!doc.Sections.Contains("Einstellungen"))
      {
        doc.Sections.Add(new IniSection("Einstellungen"));
      }

      var mainSection = doc.Sections["Einstellungen"];

      if (Mode == StapelscanMode.Mandant)
      {
        // The working directory is written only in Mandant mode, matching LoadFromFile, which
        // reads it only in that mode.
        mainSection.Set("WorkingDir", _workingdir);
      }
      mainSection.Set("AutomaticBackpage", AutomaticBackpage.ToString());
      mainSection.Set("ThumbnailSize", ThumbnailSize.ToString());
      mainSection.Set("ArchivDays", ArchivDays.ToString());
      mainSection.Set("ImportCopyInsteadOfMove", ImportCopyInsteadOfMove.ToString());

      if (!doc.Sections.Contains(Mdnr.ToString()))
      {
        doc.Sections.Add(new IniSection(Mdnr.ToString()));
      }

      var mdSection = doc.Sections[Mdnr.ToString()];
      // The enum is stored as its number, which LoadFromFile parses back through the byte cast.
      mdSection.Set("LastSelectedCategory", ((int)LastSelectedCategory).ToString());
      doc.Save(CfgPath());
    }


    /// <summary>
    /// Gibt den Konfigurationspfad wieder.
    /// </summary>
    private static string CfgPath()
    {

      var path = Path.Combine(
        Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
        "vallalia");

      path = Path.Combine(path, "Stapelscan");

      // Creates the settings folder under the roaming application data folder as a side effect of
      // every call. Callers may rely on the folder existing afterwards.
      if (!Directory.Exists(path)) { 
        Directory.CreateDirectory(path);
      }

      path = Path.Combine(path, "Settings.cfg");

      return path;
    }






    /// <summary>
    /// Prüft ob das Dokument in einer Stapel-Kategorie vorkommen darf.
    /// Wurzelverzeichnis := false
    /// </summary>
    public static bool ItemAllowedInCategory(string documentPath) {

      // Verzeichnisse nicht zulassen.
      var ext = Path.GetExtension(documentPath);
      // A path with no extension yields an empty string, not null, so it fails the comparison
      // below and returns false.
      if(ext == null) { return false; }
      var extLower = ext.ToLower();

      // The comparison is case-insensitive, so ".TIF" and ".Pdf" are accepted as well.
      if (extLower == ".tiff" || extLower == ".tif" || extLower == ".pdf") {
        return true;
      }

      return false;
    }





    public static bool FilenameLengthOk(string documentPath)
    {
      const int maxFilenameLength = 100;

      // The file must exist. A missing file throws instead of returning false.
      if (!File.Exists(documentPath))
      {
        throw new FileNotFoundException(documentPath + " not found!");
      }

      var fi = new FileInfo(documentPath);
      // Only the file name including its extension is counted, not the folder. A name of exactly
      // 100 characters still passes.
      return fi.Name.Length <= maxFilenameLength;
    }

  }
}
