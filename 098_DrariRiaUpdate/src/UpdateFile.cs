/*
 * Defines a fixed catalogue of master-data archive files and answers, for a given drive, where
 * each file lives, which version it carries and whether the licences on that drive allow it. The
 * static constructor creates every entry once and collects them in Files in the order of its Add
 * calls. Each path template holds a "[LW]" placeholder that GetFileName replaces with the drive.
 * GetFileVersion and LizenzOk work on that resolved drive and cache their answers per drive string
 * in per-instance dictionaries, so the first call for a drive does the work and later calls only
 * look it up.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Vallalia.Common;
using Vallalia.IO;

namespace DrariRia.Update
{
  /// <summary>
  /// Shows the stored path template, placeholder included, in the debugger.
  /// </summary>
  [DebuggerDisplay("{FileName}")]
  public sealed class UpdateFile
  {
    #region Properties

    /// <summary>
    /// Each of these is assigned exactly once by the static constructor, which also adds it to
    /// Files; touching any of them runs that constructor first.
    /// </summary>
    public static readonly UpdateFile Banken;
    public static readonly UpdateFile Finanzaemter;
    public static readonly UpdateFile Gemeinden;
    public static readonly UpdateFile Laender;
    public static readonly UpdateFile AfaArten;
    public static readonly UpdateFile Rechtsformen;
    public static readonly UpdateFile Konten;
    public static readonly UpdateFile GliederungenBilanz1;
    public static readonly UpdateFile GliederungenBilanz2;
    public static readonly UpdateFile GliederungenBilanz3;
    public static readonly UpdateFile GliederungenBwa;
    public static readonly UpdateFile GliederungenEBilanz;
    public static readonly UpdateFile GliederungenDiFin;
    public static readonly UpdateFile GliederungenBericht;
    public static readonly UpdateFile Fachbereiche;
    public static readonly UpdateFile HeaderFooter;
    public static readonly UpdateFile Auswertungen;
    public static readonly UpdateFile InfoBrief;
    public static readonly UpdateFile Textanlagen;
    public static readonly UpdateFile Kontenzuordnungen;
    public static readonly UpdateFile Mahnbrief;
    public static readonly UpdateFile UStVAKontenzuordnungen;
    public static readonly UpdateFile UStVAVerbuchung;

    /// <summary>
    /// Order follows the Add calls below, not the field declarations: Fachbereiche comes before the
    /// Gliederungen entries.
    /// </summary>
    internal static readonly ReadOnlyCollection<UpdateFile> Files;

    private readonly string fileName;
    private readonly bool isVallaliaBinaryFile;
    /// <summary>
    /// Keyed by the drive string passed to GetFileVersion and never cleared, so a successful read
    /// happens once per drive for the life of the process, even if the file later changes on disk.
    /// </summary>
    private readonly Dictionary<string, Version> fileVersions;
    /// <summary>
    /// Empty means no licence is required; otherwise any one of these keys is enough.
    /// </summary>
    private readonly List<VallaliaLizenzKey> lizenzen;
    /// <summary>
    /// Per-drive cache of LizenzOk results, also never cleared.
    /// </summary>
    private readonly Dictionary<string, bool> lizenzenOk;

    #endregion

    #region Constructors

    static UpdateFile()
    {
      List<UpdateFile> files = new List<UpdateFile>();
      // The templates put "[LW]" directly before "winhmd" with no backslash, so GetFileName takes
      // its second branch and the drive argument must supply the separator itself.
      files.Add(Banken = new UpdateFile(@"[LW]winhmd\daten\archiv\banken.hbf", true, null));
      files.Add(Finanzaemter = new UpdateFile(@"[LW]winhmd\daten\archiv\finanzae.hbf", true, null));
      files.Add(Gemeinden = new UpdateFile(@"[LW]winhmd\daten\archiv\bfg.hbf", true, null));
      files.Add(Laender = new UpdateFile(@"[LW]winhmd\daten\archiv\laender.hbf", true, null));
      files.Add(AfaArten = new UpdateFile(@"[LW]winhmd\daten\archiv\AfaArten.hbf", true, null));
      files.Add(Rechtsformen = new UpdateFile(@"[LW]winhmd\daten\archiv\rechtsformen.hbf", true, null));
      files.Add(Konten = new UpdateFile(@"[LW]winhmd\daten\archiv\konten.hbf", true, null)); 
      // The name comes from another class, which is given the "[LW]" placeholder as its drive
      // argument so that GetFileName can still substitute the real drive later.
      files.Add(Fachbereiche = new UpdateFile(FachbereicheExportFile.GetFileName(@"[LW]"), true, null));
      files.Add(GliederungenBilanz1 = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungen.hbf", true, null));
      files.Add(GliederungenBilanz2 = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungen2.hbf", true, null));
      files.Add(GliederungenBilanz3 = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungen3.hbf", true, null));
      files.Add(GliederungenBwa = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungenbwa.hbf", true, null));
      // Only the E-Bilanz, DiFin and Bericht Gliederungen entries carry licence keys; every other
      // entry passes null and LizenzOk always allows it.
      files.Add(GliederungenEBilanz = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungenebilanz.hbf", true,
                                                     new[] { VallaliaLizenzKey.EBilanz }));
      files.Add(GliederungenDiFin = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungendifin.hbf", true,
                                                     new[] { VallaliaLizenzKey.AbschlussDigitalFinanzbericht }));
      files.Add(GliederungenBericht = new UpdateFile(@"[LW]winhmd\daten\archiv\gliederungenbericht.hbf", true,
                                                     new[] { VallaliaLizenzKey.Bericht2015 }));
      files.Add(HeaderFooter = new UpdateFile(@"[LW]winhmd\daten\archiv\kopffusszeilen.hbf", true, null));
      files.Add(Auswertungen = new UpdateFile(@"[LW]winhmd\daten\archiv\auswertungen.hbf", true, null));
      files.Add(InfoBrief = new UpdateFile(@"[LW]winhmd\daten\archiv\infobriefvorlagen.hbf", true, null));
      files.Add(Textanlagen = new UpdateFile(@"[LW]winhmd\daten\archiv\textanlagen.hbf", true, null));
      files.Add(Kontenzuordnungen = new UpdateFile(@"[LW]winhmd\daten\archiv\kontenzuordnung.hbf", true, null));
      files.Add(Mahnbrief = new UpdateFile(@"[LW]winhmd\daten\archiv\mahnbriefvorlagen.hbf", true, null));
      files.Add(UStVAKontenzuordnungen = new UpdateFile(@"[LW]winhmd\daten\archiv\ustvakontenzuordnung.hbf", true, null));
      files.Add(UStVAVerbuchung = new UpdateFile(@"[LW]winhmd\daten\archiv\ustvaverbuchung.hbf", true, null));

      Files = new ReadOnlyCollection<UpdateFile>(files);
    }

    private UpdateFile(string fileName, bool isVallaliaBinaryFile, IEnumerable<VallaliaLizenzKey> lizenzen)
    {
      this.fileName = fileName;
      this.isVallaliaBinaryFile = isVallaliaBinaryFile;
      // A null sequence becomes an empty list, and the keys are copied into a new list rather than
      // keeping the caller's array.
      this.lizenzen = new List<VallaliaLizenzKey>(lizenzen ?? new VallaliaLizenzKey[0]);
      this.fileVersions = new Dictionary<string, Version>();
      this.lizenzenOk = new Dictionary<string, bool>();
    }
    #endregion

    public string FileName
    {
      get { return fileName; }
    }

    public bool IsVallaliaBinaryFile
    {
      get { return isVallaliaBinaryFile; }
    }

    /// <summary>
    /// Replaces every "[LW]" in the template with the drive. If the template starts with "[LW]\",
    /// the backslash is replaced along with it, so a drive ending in a separator does not produce a
    /// doubled one. With "C:\", "[LW]\x.hbf" becomes "C:\x.hbf", and
    /// "[LW]winhmd\daten\archiv\banken.hbf" becomes "C:\winhmd\daten\archiv\banken.hbf".
    /// </summary>
    public string GetFileName(string laufwerk)
    {
      if (fileName.StartsWith(@"[LW]\"))
        return fileName.Replace(@"[LW]\", laufwerk);
      else
        return fileName.Replace(@"[LW]", laufwerk);
    }

    /// <summary>
    /// Returns null without reading anything when the entry is not a Vallalia binary file.
    /// Otherwise the first call for a drive reads the header of the resolved path and caches
    /// whatever version GetFileInfo wrote, null included. If the read throws, nothing is cached and
    /// the next call tries again.
    /// </summary>
    public Version GetFileVersion(string laufwerk)
    {
      Version version = null;
      if (IsVallaliaBinaryFile && !fileVersions.TryGetValue(laufwerk, out version))
      {
        string sourceQuellinfo;
        Version sourceEnvironmentVersion;
        // Only the version is kept; the source info and the environment version are discarded.
        VallaliaBinaryFile.GetFileInfo(GetFileName(laufwerk), out sourceQuellinfo, out sourceEnvironmentVersion, out version);
        fileVersions.Add(laufwerk, version);
      }
      return version;
    }

    #region Lizenzen
    /// <summary>
    /// True when the entry needs no licence, or when KanzleiLizenzOk accepts at least one of its
    /// keys for that drive; the loop stops at the first match. The answer is cached per drive, so
    /// this instance does not see licence changes made later.
    /// </summary>
    internal bool LizenzOk(string laufwerk)
    {
      bool result;
      if (!lizenzenOk.TryGetValue(laufwerk, out result))
      {
        if (lizenzen.Count == 0)
        {
          result = true;
        }
        else
        {
          result = false;
          foreach (VallaliaLizenzKey lizenz in lizenzen)
          {
            if (VallaliaLizenz.KanzleiLizenzOk(laufwerk, lizenz))
            {
              result = true;
              break;
            }
          }
        }
        lizenzenOk.Add(laufwerk, result);
      }
      return result;
    }
    #endregion Lizenzen
  }
}
