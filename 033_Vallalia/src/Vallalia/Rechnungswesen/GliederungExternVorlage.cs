/*
 * Represents an external template file attached to a Gliederung and its position data, and stores
 * the file path in a drive-independent form. The internal constructor validates its arguments and
 * passes the path through ConvertFromFile, which replaces a leading central-drive prefix with the
 * [Lw] placeholder. ConvertToFile expands that placeholder again for a given drive. VorlageName
 * extracts the bare file name from the stored path and caches it, and the Vorlage setter clears
 * the cache whenever the path changes.
 */
using System;
using Vallalia.ComponentModel;
using Vallalia.AuthLib;
using System.IO;
using Vallalia.ApplicationServices.Benutzerverwaltung;
using Vallalia.ApplicationServices.Lizenzen;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class GliederungExternVorlage : GliederungExternVorlageBase
  {
    /// <summary>
    /// This is the cache for VorlageName; it is NonSerialized, so it starts as null after
    /// deserialization and is rebuilt on the first read.
    /// </summary>
    [NonSerialized]
    private string vorlageName;

    [Obsolete("Nur für interne Verwendung")]
    public GliederungExternVorlage()
      : base()
    { }

    internal GliederungExternVorlage(string laufwerk,
      Gliederung gliederung,
      GliederungPositionDaten posDaten,
      GliederungExternVorlageTyp typ,
      string vorlage)
      : base()
    {
      // The type, drive and template path are all checked before any property is set.
      if (typ == GliederungExternVorlageTyp.Undefiniert)
        throw new ArgumentException("Ungültigen Typen angegeben.", "typ");

      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

      if (string.IsNullOrEmpty(vorlage))
        throw new ArgumentException("Keine Vorlage angegeben.", "vorlage");

      Gliederung = (gliederung != null)
        ? (Gliederung)gliederung
        : throw new ArgumentNullException("gliederung");

      PosDaten = (posDaten != null)
        ? (GliederungPositionDaten)posDaten
        : throw new ArgumentNullException("posDaten");

      Typ = typ;

      // Example: laufwerk "Z:\Daten" and vorlage "z:\Daten\Brief.dotx" store "[Lw]\Brief.dotx",
      // because the prefix match ignores case.
      Vorlage = ConvertFromFile(laufwerk, vorlage);
    }


    /// <summary>
    /// Gets or sets the gliederung value.
    /// </summary>
    public virtual Gliederung Gliederung
    {
      get
      {
        return (Gliederung)base.Gliederung;
      }

      set
      {
        base.Gliederung = value;
      }
    }

    /// <summary>
    /// Gets or sets the pos daten value.
    /// </summary>
    public virtual GliederungPositionDaten PosDaten
    {
      get
      {
        return (GliederungPositionDaten)base.PosDaten;
      }

      set
      {
        base.PosDaten = value;
      }
    }

    /// <summary>
    /// Gets or sets the vorlage value.
    /// </summary>
    public override string Vorlage
    {
      get
      {
        return base.Vorlage;
      }

      set
      {
        // Comparing first keeps the cached name when the same path is assigned again.
        if (base.Vorlage != value)
        {
          base.Vorlage = value;
          vorlageName = null;
        }
      }
    }

    public string VorlageName
    {
      get
      {
        // The name is recomputed only while the cache is empty and a path exists; a path with no
        // separator and no placeholder leaves the cache null, so the loop runs again on the next
        // read.
        if (string.IsNullOrEmpty(vorlageName) && !string.IsNullOrEmpty(Vorlage))
        {
          var lwLength = LwPlatzhalter.Length;

          for (var i = Vorlage.Length - 1; i >= 0; i--)
          {
            var c = Vorlage[i];
            // The scan stops at the last directory, alternate or volume separator. When the path
            // starts with the placeholder (compared case-insensitively), it can also stop at index
            // 3, the placeholder's final character. Example: "[Lw]Brief.dotx" has no separator,
            // reaches i = 3 and yields "Brief.dotx".
            if (c == Path.DirectorySeparatorChar ||
              c == Path.AltDirectorySeparatorChar ||
              c == Path.VolumeSeparatorChar ||
              (i == lwLength - 1 && string.Equals(LwPlatzhalter, Vorlage.Substring(0, lwLength), StringComparison.OrdinalIgnoreCase)))
            {
              vorlageName = Vorlage.Substring(i + 1);
              break;
            }
          }
        }

        // string.Concat turns a null cache into an empty string, so ToString and other callers
        // never receive null.
        return string.Concat(vorlageName);
      }
    }

    [CoverageExclude]
    public override string ToString()
    {
      return VorlageName;
    }

    private const string LwPlatzhalter = "[Lw]";

    /// <summary>
    /// Konvertiert den Dateinamen von lokaler Pfadangabe in relative Pfadangabe, basierend auf den übergebenen Zentrallaufwerk.
    /// </summary>
    /// <param name="laufwerk">Zentrallaufwerk.</param>
    /// <param name="vorlage">Der Dateiname.</param>
    /// <returns>Der konvertierte Dateiname.</returns>
    public static string ConvertToFile(string laufwerk, string vorlage)
    {
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

      if (string.IsNullOrEmpty(vorlage))
        throw new ArgumentException("Keine Vorlage angegeben.", "vorlage");

      // Example: laufwerk "Z:\Daten" turns "[Lw]\Brief.dotx" into "Z:\Daten\Brief.dotx"; a path
      // without the placeholder is returned unchanged.
      return vorlage.StartsWith(LwPlatzhalter, StringComparison.OrdinalIgnoreCase)
        ? laufwerk + vorlage.Substring(LwPlatzhalter.Length)
        : vorlage;
    }

    /// <summary>
    /// Konvertiert den Dateinamen von relative Pfadangabe in lokale Pfadangabe, basierend auf den übergebenen Zentrallaufwerk.
    /// </summary>
    /// <param name="laufwerk">Zentrallaufwerk.</param>
    /// <param name="vorlage">Der Dateiname.</param>
    /// <returns>Der konvertierte Dateiname.</returns>
    public static string ConvertFromFile(string laufwerk, string vorlage)
    {
      if (string.IsNullOrEmpty(laufwerk))
        throw new ArgumentException("Kein Zentrallaufwerk angegeben.", "laufwerk");

      if (string.IsNullOrEmpty(vorlage))
        throw new ArgumentException("Keine Vorlage angegeben.", "vorlage");

      // The drive text is cut off exactly as long as laufwerk, so a separator that follows it
      // stays after the placeholder; a path that does not start with the drive comes back
      // unchanged.
      return vorlage.StartsWith(laufwerk, StringComparison.OrdinalIgnoreCase)
        ? LwPlatzhalter + vorlage.Substring(laufwerk.Length)
        : vorlage;
    }

  }
}
