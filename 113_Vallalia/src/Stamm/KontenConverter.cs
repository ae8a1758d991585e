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
      // Inverse of ConvertFromKontenklasse; keep both tables in step. Only the single digits "0"
      // to "9" map to a class; null, empty, padded or any other string yields NichtDefiniert.
      switch (klasse)
      {
        case "9": return Kontenklassen.Bank;
        case "8": return Kontenklassen.Saldiert;
        case "7": return Kontenklassen.Konsolidierung;
        case "6": return Kontenklassen.Ausserordentliche;
        case "5": return Kontenklassen.Betriebsfremde;
        case "4": return Kontenklassen.Leistungen;
        case "3": return Kontenklassen.Bestandbewegungen;
        case "2": return Kontenklassen.Betriebsbezogene;
        case "1": return Kontenklassen.Ertraege;
        case "0": return Kontenklassen.Aufwendungen;
        default:
          return Kontenklassen.NichtDefiniert;
      }
    }
    /// <summary>
    /// Ermittelt den String der Kontenklasse.
    /// </summary>
    /// <param name="klasse"></param>
    /// <returns></returns>
    public static string ConvertFromKontenklasse(Kontenklassen klasse)
    {
      // NichtDefiniert and any value without a case return an empty string, so feeding that result
      // back into ConvertToKontenklasse gives NichtDefiniert again.
      switch (klasse)
      {
        case Kontenklassen.Bank: return "9";
        case Kontenklassen.Saldiert: return "8";
        case Kontenklassen.Konsolidierung: return "7";
        case Kontenklassen.Ausserordentliche: return "6";
        case Kontenklassen.Betriebsfremde: return "5";
        case Kontenklassen.Leistungen: return "4";
        case Kontenklassen.Bestandbewegungen: return "3";
        case Kontenklassen.Betriebsbezogene: return "2";
        case Kontenklassen.Ertraege: return "1";
        case Kontenklassen.Aufwendungen: return "0";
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
      // Out-of-range numbers, negative or above 8, fall back to Keine, so a bad stored value is
      // indistinguishable from a real 0.
      switch (ggw)
      {
        case 0: return KontenGegenstandswerte.Keine;
        case 1: return KontenGegenstandswerte.Sachumsatz;
        case 2: return KontenGegenstandswerte.UStRelevantSoll;
        case 3: return KontenGegenstandswerte.UStRelevantHaben;
        case 4: return KontenGegenstandswerte.Istversteuerung;
        case 5: return KontenGegenstandswerte.Erloese1_7;
        case 6: return KontenGegenstandswerte.Erloese2_19;
        case 7: return KontenGegenstandswerte.Erloese1_19;
        case 8: return KontenGegenstandswerte.Erloese2_7;
        default:
          return KontenGegenstandswerte.Keine;
      }
    }
    /// <summary>
    /// Ermittelt die Kontendefinition eines Kontengegenstandswertes.
    /// </summary>
    /// <param name="ggw"></param>
    /// <returns></returns>
    public static int ConvertFromGegenstandswert(KontenGegenstandswerte ggw)
    {
      // Unlisted values map to 0, the same code as Keine, so the round trip through
      // ConvertToGegenstandswert is lossy for them.
      switch (ggw)
      {
        case KontenGegenstandswerte.Keine: return 0;
        case KontenGegenstandswerte.Sachumsatz: return 1;
        case KontenGegenstandswerte.UStRelevantSoll: return 2;
        case KontenGegenstandswerte.UStRelevantHaben: return 3;
        case KontenGegenstandswerte.Istversteuerung: return 4;
        case KontenGegenstandswerte.Erloese1_7: return 5;
        case KontenGegenstandswerte.Erloese2_19: return 6;
        case KontenGegenstandswerte.Erloese1_19: return 7;
        case KontenGegenstandswerte.Erloese2_7: return 8;
        default:
          return 0;
      }
    }
  }
}
