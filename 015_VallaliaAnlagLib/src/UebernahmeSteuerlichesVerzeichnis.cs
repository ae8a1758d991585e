/*
 * Turns one row of text values for a fixed asset into typed fields. The constructor sends each
 * string through a lenient helper, so bad or missing input becomes 0, DateTime.MinValue or a
 * default enum member instead of throwing. Every field can be changed afterwards through its
 * property, except Wirtschaftsjahr, which only the constructor sets. The two AfaAfaArt fields are
 * never parsed here and are filled only through their setters.
 */
using System;

namespace Vallalia.Anlag.Lib
{
  public class UebernahmeSteuerlichesVerzeichnis
  {
    string bezeichnung;
    int wgNummer;
    DateTime anschaffungsdatum;
    AfaErinnerungswert erinnerungsWert;
    int afaMonate;
    decimal ahk;
    decimal geminderteAhk;
    AfaAfaArt afaart;
    decimal sAfaGesamt;
    decimal sAfaOffen;
    decimal sAfaGenommen;
    AfaAfaArt sAfaArt;
    decimal afaLaufend;
    decimal afaKumuliert;
    decimal buchwertEndeWj;
    decimal sAfaLaufend;
    private string afaArt = "";
    private string afaArtSonder;
    private int wirtschaftsjahr;

    public UebernahmeSteuerlichesVerzeichnis(string bezeichnung, string wgNummer, string anschaffungsdatum, string erinnerungswert,
                                             string nutzungsdauer, string ahk, string geminderteAhk, string sAfaArt, string sonderAfaGesamt,
                                             string sonderAfaOffen, string sonderAfaGenommen, string sonderAfaLaufend, string afaArt, string afaLfd,
                                             string afaKum, string buchwertEndeWj, string wirtschaftsjahr)
    {
      this.bezeichnung = bezeichnung;
      // A non-numeric or empty number becomes 0, because GetInt keeps the 0 that TryParse writes
      // on failure.
      this.wgNummer = GetInt(wgNummer);
      this.anschaffungsdatum = GetDateTime(anschaffungsdatum);
      this.erinnerungsWert = GetErinnerungswert(erinnerungswert);
      this.afaMonate = GetInt(nutzungsdauer);
      this.ahk = GetDecimal(ahk);
      this.geminderteAhk = GetDecimal(geminderteAhk);
      this.sAfaGesamt = GetDecimal(sonderAfaGesamt);
      this.sAfaOffen = GetDecimal(sonderAfaOffen);
      this.sAfaGenommen = GetDecimal(sonderAfaGenommen);
      this.sAfaLaufend = GetDecimal(sonderAfaLaufend);
      this.afaLaufend = GetDecimal(afaLfd);
      this.afaKumuliert = GetDecimal(afaKum);
      this.buchwertEndeWj = GetDecimal(buchwertEndeWj);
      this.afaArt = afaArt;
      // This older special-depreciation label is stored under the newer one. Any other label,
      // including null, is stored unchanged.
      if (sAfaArt == "§ 7g (1) alt EStG")
      {
        sAfaArt = "§ 7g (5) EStG";
      }

      this.afaArtSonder = sAfaArt;
      this.wirtschaftsjahr = GetInt(wirtschaftsjahr);
    }


    /// <summary>
    /// Returns 0 for null or unparsable text. The euro and percent signs are removed before parsing
    /// with the current culture. For example, under a German culture "12,5 %" becomes "12,5" and
    /// parses to 12.5.
    /// </summary>
    private decimal GetDecimal(string s)
    {
      var result = 0m;
      if (s == null)
      {
        return result;
      }

      if (s.Contains("€"))
      {
        s = s.Replace("€", "");
      }

      if (s.Contains("%"))
      {
        s = s.Replace("%", "");
      }

      s = s.Trim();
      // The return value is ignored on purpose. A failed parse leaves result at 0.
      decimal.TryParse(s, out result);
      return result;
    }


    /// <summary>
    /// Null, empty or unmatched text gives DateTime.MinValue. The null provider means the current
    /// culture, and a two-digit year is expanded by that culture's calendar rules.
    /// </summary>
    private DateTime GetDateTime(string s)
    {
      var result = DateTime.MinValue;
      if (!String.IsNullOrEmpty(s))
      {
        // The formats are tried exactly as listed, so six or eight bare digits need no dots.
        DateTime.TryParseExact(s, new string[] { "ddMMyy", "ddMMyyyy", "dd.MM.yyyy", "dd.MM.yy" }, null, System.Globalization.DateTimeStyles.None,
                               out result);
      }

      return result;
    }

    private int GetInt(string s)
    {
      var result = 0;
      int.TryParse(s, out result);
      return result;
    }

    /// <summary>
    /// Only the exact text "1,- €" selects man1Eur. Every other value, including null or different
    /// spacing, falls back to man0Eur.
    /// </summary>
    private AfaErinnerungswert GetErinnerungswert(string s)
    {
      if (s == "1,- €")
      {
        return AfaErinnerungswert.man1Eur;
      }

      return AfaErinnerungswert.man0Eur;
    }

    public string Bezeichnung
    {
      get => bezeichnung;
      set => bezeichnung = value;
    }

    public int WgNummer
    {
      get => wgNummer;
      set => wgNummer = value;
    }

    public DateTime Anschaffungsdatum
    {
      get => anschaffungsdatum;
      set => anschaffungsdatum = value;
    }

    public AfaErinnerungswert ErinnerungsWert
    {
      get => erinnerungsWert;
      set => erinnerungsWert = value;
    }

    public int AfaMonate
    {
      get => afaMonate;
      set => afaMonate = value;
    }

    public decimal Ahk
    {
      get => ahk;
      set => ahk = value;
    }

    public decimal GeminderteAhk
    {
      get => geminderteAhk;
      set => geminderteAhk = value;
    }

    public AfaAfaArt Afaart
    {
      get => afaart;
      set => afaart = value;
    }

    public decimal SafaGesamt
    {
      get => sAfaGesamt;
      set => sAfaGesamt = value;
    }

    public decimal SafaOffen
    {
      get => sAfaOffen;
      set => sAfaOffen = value;
    }

    public decimal SafaGenommen
    {
      get => sAfaGenommen;
      set => sAfaGenommen = value;
    }

    public decimal SafaLaufend
    {
      get => sAfaLaufend;
      set => sAfaLaufend = value;
    }

    public AfaAfaArt SafaArt
    {
      get => sAfaArt;
      set => sAfaArt = value;
    }

    public decimal AfaLaufend
    {
      get => afaLaufend;
      set => afaLaufend = value;
    }

    public decimal AfaKumuliert
    {
      get => afaKumuliert;
      set => afaKumuliert = value;
    }

    public decimal BuchwertEndeWj
    {
      get => buchwertEndeWj;
      set => buchwertEndeWj = value;
    }

    public string AfaArt
    {
      get => afaArt;
      set => afaArt = value;
    }

    public string AfaArtSonder
    {
      get => afaArtSonder;
      set => afaArtSonder = value;
    }

    /// <summary>
    /// This property is read-only, so the year can be set only when the object is constructed.
    /// </summary>
    public int Wirtschaftsjahr => wirtschaftsjahr;
  }
}
