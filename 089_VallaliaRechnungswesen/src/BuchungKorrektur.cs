/*
 * Correction and history records for bookings. BuchungKorrektur adds visibility, a history id,
 * plaintext user names and two history lists that start empty. The Dauerbuchung and
 * Rechnungsabgrenzung variants first copy the base booking fields through the matching
 * SetBuchungBilanzFields helper, then copy their own schedule fields. The extension methods turn
 * any IBuchungBase into display strings for interval, execution day, group and count. Types that
 * do not carry the value get an empty string.
 */
using Vallalia.ComponentModel;
using DrariRia;
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class BuchungKorrektur : BuchungBilanz
  {
    public BuchungKorrektur()
    {
      // Both lists are get-only, so callers fill these instances instead of replacing them.
      HistoryList = new List<BuchungKorrektur>();
      HistoryListVorprogramm = new List<VbErfassungenKorrektur>();
    }

    public bool IsPublic { get; set; }

    public long HistoryId { get; set; }

    public string ErstelltVonPlaintext { get; set; }

    public string GeaendertVonPlaintext { get; set; }

    public List<BuchungKorrektur> HistoryList { get; }

    public List<VbErfassungenKorrektur> HistoryListVorprogramm { get; }
  }

  [Serializable]
  public class DauerbuchungKorrektur : BuchungKorrektur
  {
    public DauerbuchungIntervall Intervall;

    public DauerbuchungAusfuehrungstag Ausfuehrungstag;

    public decimal? AusfuehrungstagManuell;

    public string Gruppe;

    public int VbNr;

    public DauerbuchungKorrektur(Dauerbuchung dauerbuchung)
    {
      if(dauerbuchung == null)
      {
        throw new ArgumentNullException(nameof(dauerbuchung));
      }

      DauerbuchungBilanz.SetBuchungBilanzFields(this, dauerbuchung);
      this.Intervall = dauerbuchung.Intervall;
      this.Ausfuehrungstag = dauerbuchung.Ausfuehrungstag;
      this.AusfuehrungstagManuell = dauerbuchung.AusfuehrungstagManuell;
      this.Gruppe = dauerbuchung.Gruppe;
      this.VbNr = dauerbuchung.VbNr;
    }
  }

  [Serializable]
  public class RechnungsabgrenzungKorrektur : BuchungKorrektur
  {
    public DauerbuchungIntervall Intervall;

    public DauerbuchungAusfuehrungstag Ausfuehrungstag;

    public decimal? AusfuehrungstagManuell;

    public string Gruppe;

    public short AnzahlGesamt;

    public short AnzahlBeginn;

    public RechnungsabgrenzungRundung Rundung;

    public RechnungsabgrenzungKorrektur(Rechnungsabgrenzung rechnungsabgrenzung)
    {
      if (rechnungsabgrenzung == null)
      {
        throw new ArgumentNullException(nameof(rechnungsabgrenzung));
      }

      RechnungsabgrenzungBilanz.SetBuchungBilanzFields(this, rechnungsabgrenzung);
      this.Intervall = rechnungsabgrenzung.Intervall;
      this.Ausfuehrungstag = rechnungsabgrenzung.Ausfuehrungstag;
      this.AusfuehrungstagManuell = rechnungsabgrenzung.AusfuehrungstagManuell;
      this.Gruppe = rechnungsabgrenzung.Gruppe;
      this.AnzahlGesamt = rechnungsabgrenzung.AnzahlGesamt;
      this.AnzahlBeginn = rechnungsabgrenzung.AnzahlBeginn;
      this.Rundung = rechnungsabgrenzung.Rundung;
    }
  }
  public static class IBuchungBaseKorrekturExtensionMethods
  {
    /// <summary>
    /// Tests the Bilanz and the Korrektur form of each kind and renders Intervall through
    /// DescriptiveEnumConverter. The Rechnungsabgrenzung branches use the DauerbuchungIntervall
    /// type as well.
    /// </summary>
    public static string GetBuchungIntervallAnzeige(this IBuchungBase buchung)
    {
      if(buchung is DauerbuchungBilanz)
      {
        return new DescriptiveEnumConverter(typeof(DauerbuchungIntervall)).ConvertToString(((DauerbuchungBilanz)buchung).Intervall);
      }
      else if (buchung is DauerbuchungKorrektur)
      {
        return new DescriptiveEnumConverter(typeof(DauerbuchungIntervall)).ConvertToString(((DauerbuchungKorrektur)buchung).Intervall);
      }
      else if (buchung is RechnungsabgrenzungBilanz)
      {
        return new DescriptiveEnumConverter(typeof(DauerbuchungIntervall)).ConvertToString(((RechnungsabgrenzungBilanz)buchung).Intervall);
      }
      else if (buchung is RechnungsabgrenzungKorrektur)
      {
        return new DescriptiveEnumConverter(typeof(DauerbuchungIntervall)).ConvertToString(((RechnungsabgrenzungKorrektur)buchung).Intervall);
      }
      return string.Empty;
    }

    public static string GetBuchungAusfuehrungstagAnzeige(this IBuchungBase buchung)
    {
      if (buchung is DauerbuchungBilanz)
      {
        // When ParseAusfuehrungstagManuell succeeds, the manual day is added in brackets as two
        // digits. A second value is added only when it is above zero. Example: man1 3 and man2 15
        // give "Tag (03/15)", while man2 0 gives "Tag (03)", where Tag is the enum name.
        if (DauerbuchungBilanz.ParseAusfuehrungstagManuell(((DauerbuchungBilanz)buchung).AusfuehrungstagManuell,
          out int man1, out int man2))
        {
          return $"{((DauerbuchungBilanz)buchung).Ausfuehrungstag} ({man1.ToString("00")}{(man2 > 0 ? "/" + man2.ToString("00") + ")" : ")")}";
        }
        return ((DauerbuchungBilanz)buchung).Ausfuehrungstag.ToString();
      }
      else if (buchung is DauerbuchungKorrektur)
      {
        if (DauerbuchungBilanz.ParseAusfuehrungstagManuell(((DauerbuchungKorrektur)buchung).AusfuehrungstagManuell,
          out int man1, out int man2))
        {
          return $"{((DauerbuchungKorrektur)buchung).Ausfuehrungstag} ({man1.ToString("00")}{(man2 > 0 ? "/" + man2.ToString("00") + ")" : ")")}";
        }
        return ((DauerbuchungKorrektur)buchung).Ausfuehrungstag.ToString();
      }
      else if (buchung is RechnungsabgrenzungBilanz)
      {
        // Rechnungsabgrenzung types show only the Ausfuehrungstag name, with no manual-day part.
        return ((RechnungsabgrenzungBilanz)buchung).Ausfuehrungstag.ToString();
      }
      else if (buchung is RechnungsabgrenzungKorrektur)
      {
        return ((RechnungsabgrenzungKorrektur)buchung).Ausfuehrungstag.ToString();
      }
      return string.Empty;
    }

    public static string GetBuchungGruppe(this IBuchungBase buchung)
    {
      if (buchung is DauerbuchungBilanz)
      {
        return ((DauerbuchungBilanz)buchung).Gruppe;
      }
      else if (buchung is DauerbuchungKorrektur)
      {
        return ((DauerbuchungKorrektur)buchung).Gruppe;
      }
      else if (buchung is RechnungsabgrenzungBilanz)
      {
        return ((RechnungsabgrenzungBilanz)buchung).Gruppe;
      }
      else if (buchung is RechnungsabgrenzungKorrektur)
      {
        return ((RechnungsabgrenzungKorrektur)buchung).Gruppe;
      }
      return string.Empty;
    }

    public static string GetBuchungAnzahl(this IBuchungBase buchung)
    {
      if (buchung is RechnungsabgrenzungBilanz)
      {
        // The result is total over starting count, e.g. AnzahlGesamt 12 and AnzahlBeginn 3 give
        // "12/3". Dauerbuchung types fall through to an empty string.
        return $"{((RechnungsabgrenzungBilanz)buchung).AnzahlGesamt}/{((RechnungsabgrenzungBilanz)buchung).AnzahlBeginn}";
      }
      else if (buchung is RechnungsabgrenzungKorrektur)
      {
        return $"{((RechnungsabgrenzungKorrektur)buchung).AnzahlGesamt}/{((RechnungsabgrenzungKorrektur)buchung).AnzahlBeginn}";
      }
      return string.Empty;
    }
  }
}
