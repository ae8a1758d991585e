/*
 * Reads the client number for accounts from Warenwirtschaft.cfg on the given drive, preferring the
 * per-year list over the single Mdnr setting.
 */
using Vallalia.Config;
using System;

namespace Vallalia.Kanzlei.ArtikelManager
{
  /// <summary>
  /// Methoden zur Auswertung der Warenwirtschaft.cfg
  /// </summary>
  public class WarenwirtschaftManager : IniApplicationConfig
  {
    /// <summary>
    /// Initialisiert die Instanz von WarenwirtschaftManager
    /// </summary>
    public WarenwirtschaftManager(string laufwerk) : base(laufwerk, "Warenwirtschaft.cfg")
    {

    }

    /// <summary>
    /// Gibt die KontenMandanten-Nr zurück.
    /// </summary>
    public int GetKontenMandant()
    {
      // Entries are separated by ';' and their fields by '|'; the second field is read as the
      // number.
      string wirschaftsjahre = GetCentralSetting("FAKTURA", "WirtschaftsjahreData", string.Empty);
      if (string.IsNullOrEmpty(wirschaftsjahre))
      {
        return GetCentralSetting<int>("FAKTURA", "Mdnr", 0);
      }
      else
      {
        // Example: "a|0;b|105" skips the first entry because 0 is not positive and returns 105.
        foreach (string s in wirschaftsjahre.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
          string[] sa = s.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
          if (sa.Length > 1)
          {
            int mdnr = 0;
            if (int.TryParse(sa[1], out mdnr))
            {
              if (mdnr > 0)
              {
                return mdnr;
              }
            }
          }
        }

        // No entry gave a positive number; Mdnr is not read as a fallback here.
        return 0;
      }

    }

  }
}
