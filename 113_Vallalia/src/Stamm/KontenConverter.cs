/*
 * Translates account classes between their one-character text form and the Kontenklassen enum, and
 * object values between integer codes and the KontenGegenstandswerte enum. Each pair of methods
 * maps the same values in opposite directions, so known values round-trip unchanged. Unknown input
 * falls back to None, which maps to an empty string or to 0.
 */
namespace Vallalia.Stamm
{
  using System.ComponentModel;
  /// <summary>
  /// Hilfsmethoden
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public static class KontenConverter
  {

    /// <summary>
    /// Ermittelt die Kontenklasse.
    /// </summary>
    /// <param name="klasse"></param>
    /// <returns></returns>
    public static Kontenklassen ConvertToKontenklasse(string klasse)
    {
      // Matches only exact one-digit strings; null, "", " 9" or "10" all reach the default branch.
      switch (klasse)
      {
        case "9": return Kontenklassen.Klasse9;
        case "8": return Kontenklassen.Klasse8;
        case "7": return Kontenklassen.Klasse7;
        case "6": return Kontenklassen.Klasse6;
        case "5": return Kontenklassen.Klasse5;
        case "4": return Kontenklassen.Klasse4;
        case "3": return Kontenklassen.Klasse3;
        case "2": return Kontenklassen.Klasse2;
        case "1": return Kontenklassen.Klasse1;
        case "0": return Kontenklassen.Klasse0;
        default:
          // None also round-trips: ConvertFromKontenklasse returns an empty string for it, which
          // maps back here to None.
          return Kontenklassen.None;
      }
    }
    /// <summary>
    /// Ermittelt den String der Kontenklasse.
    /// </summary>
    /// <param name="klasse"></param>
    /// <returns></returns>
    public static string ConvertFromKontenklasse(Kontenklassen klasse)
    {
      switch (klasse)
      {
        case Kontenklassen.Klasse9: return "9";
        case Kontenklassen.Klasse8: return "8";
        case Kontenklassen.Klasse7: return "7";
        case Kontenklassen.Klasse6: return "6";
        case Kontenklassen.Klasse5: return "5";
        case Kontenklassen.Klasse4: return "4";
        case Kontenklassen.Klasse3: return "3";
        case Kontenklassen.Klasse2: return "2";
        case Kontenklassen.Klasse1: return "1";
        case Kontenklassen.Klasse0: return "0";
        // Covers None and any enum value without a case here.
        default: return string.Empty;
      }
    }
    /// <summary>
    /// Ermittelt den Kontengegenstandswerte aus dem Integer.
    /// </summary>
    /// <param name="ggw"></param>
    /// <returns></returns>
    public static KontenGegenstandswerte ConvertToGegenstandswert(int ggw)
    {
      switch (ggw)
      {
        // Code 0 and every unlisted code such as 9 or -1 both give None, so
        // ConvertFromGegenstandswert turns them into 0 and the original code is lost.
        case 0: return KontenGegenstandswerte.None;
        case 1: return KontenGegenstandswerte.Sachumsatz;
        case 2: return KontenGegenstandswerte.UStRelevantSoll;
        case 3: return KontenGegenstandswerte.UStRelevantHaben;
        case 4: return KontenGegenstandswerte.Istversteuerung;
        case 5: return KontenGegenstandswerte.Erloese1_7;
        case 6: return KontenGegenstandswerte.Erloese2_19;
        case 7: return KontenGegenstandswerte.Erloese1_19;
        case 8: return KontenGegenstandswerte.Erloese2_7;
        default:
          return KontenGegenstandswerte.None;
      }
    }
    /// <summary>
    /// Ermittelt die Kontendefinition eines Kontengegenstandswertes.
    /// </summary>
    /// <param name="ggw"></param>
    /// <returns></returns>
    public static int ConvertFromGegenstandswert(KontenGegenstandswerte ggw)
    {
      switch (ggw)
      {
        case KontenGegenstandswerte.None: return 0;
        case KontenGegenstandswerte.Sachumsatz: return 1;
        case KontenGegenstandswerte.UStRelevantSoll: return 2;
        case KontenGegenstandswerte.UStRelevantHaben: return 3;
        case KontenGegenstandswerte.Istversteuerung: return 4;
        case KontenGegenstandswerte.Erloese1_7: return 5;
        case KontenGegenstandswerte.Erloese2_19: return 6;
        case KontenGegenstandswerte.Erloese1_19: return 7;
        case KontenGegenstandswerte.Erloese2_7: return 8;
        default:
          // Same result as for None, so a cast-in enum value outside the listed members is written
          // as 0.
          return 0;
      }
    }
  }
}
