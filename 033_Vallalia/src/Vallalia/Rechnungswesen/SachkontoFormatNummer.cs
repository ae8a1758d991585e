/*
 * Validates and splits account numbers for Sachkonten. A Kontenplan decides whether a number must
 * be numeric or follow a positional alpha pattern. Index numbers may carry a main part and a
 * numeric sub-number joined by NummernTrenner, and that sub-number must start with the code of the
 * account's Fachbereich. A static pair of dictionaries maps each Kontenfachbereiche value to its
 * two-digit code and back. The checks return false with a German error text, while null or empty
 * input throws ArgumentException.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.Rechnungswesen
{
  /// <summary>
  /// Klasse für die Überprüfung der Kontonummern-Formate eines Sachkontos.
  /// </summary>
  public static class SachkontoFormatNummer
  {
    public static readonly string NummernTrenner = "::";
    /// <summary>
    /// Shortest allowed sub-number; CreateIndexUnternummer pads with zeros to reach it.
    /// </summary>
    public static readonly int MinLengthUnternummer = 6;
    public const string NummerInvalid = "0";

    static readonly Dictionary<Kontenfachbereiche, int> fachbereicheEnums;
    static readonly Dictionary<int, Kontenfachbereiche> fachbereicheNrs;

    /// <summary>
    /// Builds the reverse map from the forward one. The codes must stay distinct, because a
    /// duplicate makes Add throw inside the type initializer and the whole class becomes unusable.
    /// </summary>
    static SachkontoFormatNummer()
    {
      fachbereicheEnums = new Dictionary<Kontenfachbereiche, int>()
      {
        { Kontenfachbereiche.None, 10 },
        { Kontenfachbereiche.Landwirtschaft, 14 },
        { Kontenfachbereiche.IFRS_IAS, 40 },
        { Kontenfachbereiche.Pflege, 45 },
        { Kontenfachbereiche.VereineStiftungen, 49 },
        { Kontenfachbereiche.KFZ, 51 },
        { Kontenfachbereiche.HotelGaststaette, 70 },
        { Kontenfachbereiche.Apotheke, 77 },
        { Kontenfachbereiche.Arzt, 80 },
        { Kontenfachbereiche.Individual, 99 }
      };

      fachbereicheNrs = new Dictionary<int, Kontenfachbereiche>();
      foreach(Kontenfachbereiche fachbereich in fachbereicheEnums.Keys)
      {
        fachbereicheNrs.Add(fachbereicheEnums[fachbereich], fachbereich);
      }
    }
    
    /// <summary>
    /// Diese Kontonummer in Hauptkonto und Rest zerlegen.
    /// </summary>
    public static bool TrimKontonummer(string kontoNummer, int anzahlStellenKontenplan,
      out string hauptkonto, out string rest)
    {
      // Splits after the first anzahlStellenKontenplan characters. Example: "12345" with 4 gives
      // "1234" and "5". A number no longer than the plan width, or a width of 0 or less, yields
      // two empty strings and false.
      if (string.IsNullOrEmpty(kontoNummer))
        throw new ArgumentException("Keine zu prüfende Kontonummer angegeben.", "kontoNummer");

      if (anzahlStellenKontenplan <= 0 || kontoNummer.Length <= anzahlStellenKontenplan)
      {
        hauptkonto = string.Empty;
        rest = string.Empty;
        return false;
      }

      hauptkonto = kontoNummer.Substring(0, anzahlStellenKontenplan);
      rest = kontoNummer.Substring(anzahlStellenKontenplan);
      return true;
    }

    public static bool GetKontonummerHauptKonto(string kontoNummer, int anzahlStellenKontenplan,
      bool mit100erStelle, out long hauptkonto, out long rest, out long restIdx)
    {
      if (string.IsNullOrEmpty(kontoNummer))
        throw new ArgumentException("Keine zu prüfende Kontonummer angegeben.", "kontoNummer");

      // Only positive numbers that fit within anzahlStellenKontenplan digits qualify; plans with
      // fewer than 4 digits always return false with zeros.
      long maxValue = (long)Math.Pow(10, anzahlStellenKontenplan) - 1;
      long l;
      if (anzahlStellenKontenplan >= 4 && Int64.TryParse(kontoNummer, out l) && l > 0 && l <= maxValue)
      {
        // die letzten 2,3,4 geben das Hauptkonto wieder
        long mul = anzahlStellenKontenplan - 4 + 1;
        mul = (long)Math.Pow(10, mul);
        // Example with 6 digits: mul = 1000, so l = 123456 gives rst 456 and main account 123000,
        // and mul2 = 1000 / 100 = 10 gives restIdx 4560. With 4 digits and mit100erStelle, l =
        // 1234 gives rst 34, main account 1200 and restIdx 34000.
        long rst = l % (mul * (mit100erStelle ? 10 : 1));
        long mainAccount = l - rst;
        // A number made only of rest digits, such as 5 in a 4-digit plan, has no main account and
        // fails.
        if (mainAccount > 0)
        {
          // With 4 digits, mul is 10 and mul2 is 1000; plans with fewer than 4 digits are rejected
          // above, so mul / 10 is never zero.
          long mul2 = 1000 / (mul / 10);
          hauptkonto = mainAccount;
          rest = rst;
          restIdx = rst * mul2;
          return true;
        }
      }
      hauptkonto = 0;
      rest = 0;
      restIdx = 0;
      return false;
    }
    
    /// <summary>
    /// Prüft, ob eine Nummer für Sachkonten erlaubt ist.
    /// </summary>
    public static bool CheckFormatKontonummer(Kontenplan kontenplan, string nummer, out string errorText)
    {
      if (kontenplan == null)
        throw new ArgumentNullException("kontenplan");

      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine zu prüfende Nummer angegeben.", "nummer");

      // Numeric plans require a positive Int64 value; the shared checker then rejects leading
      // zeros and any character other than an ASCII letter or digit.
      if (kontenplan.Typ == KontenplanTypen.Numerisch)
      {
        long l;
        if (!Int64.TryParse(nummer, out l))    // так можно проверить, что в строке число
        {
          errorText = "Der Kontenplan lässt nur numerische Kontonummer zu.";
          return false;
        }

        if (l <= 0)
        {
          errorText = "Numerische Nummern müssen größer 0 sein.";
          return false;
        }

        return CheckFormatNummer(nummer, false, out errorText);
      }
      else if (kontenplan.Typ == KontenplanTypen.Alpha)
      {
        // Alpha plans limit the length to the plan's Stellen and require a digit at every position
        // the format description marks numeric. Alpha positions are left to the shared checker,
        // which allows only ASCII letters and digits.
        if (nummer.Length > kontenplan.Stellen)
        {
          errorText = "Die Nummer darf laut Kontenplan nur " + kontenplan.Stellen + " Stellen haben.";
          return false;
        }

        Kontenplan.AlphaFormatDescription desc = kontenplan.CreateAlphaFormatDescription();
        for (int i = 0; i < nummer.Length; i++)
        {
          switch (desc.GetDescriptionType(i))
          {
            case Kontenplan.AlphaFormatDescriptionTypes.Numerisch:
              if (nummer[i] < '0' || nummer[i] > '9')
              {
                errorText = "An der " + (i + 1) + ". Stelle der Nummer sind nur numerische Zeichen zulässig.";
                return false;
              }
              break;

            case Kontenplan.AlphaFormatDescriptionTypes.Alpha:
              break;
          }
        }
        return CheckFormatNummer(nummer, false, out errorText);
      }
      else
      {
        // Any other plan type is rejected.
        errorText = "Kontenplantyp unbekannt.";
        return false;
      }
    }

    /// <summary>
    /// Prüft, ob eine Indexnummer für Sachkonten erlaubt ist.
    /// </summary>
    public static bool CheckFormatIndexnummer(Sachkonto sachkonto, string nummer, out string errorText)
    {
      // im numerischen Bereich dürfen spezielle Zeichen nicht vorhanden sein
      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine zu prüfende Indexnummer angegeben.", "nummer");

      // The shared check has already required a sub-number, if present, to be positive,
      // numeric-only and free of a leading zero, so only the length and the Fachbereich prefix
      // remain.
      if (!CheckFormatNummer(nummer, true, out errorText))
        return false;

      string hnr, unr;
      GetIndexnummerNummern(nummer, out hnr, out unr);

      if (string.IsNullOrEmpty(unr))
        return true; // наличие unr уже проверили на соответствие формату в CheckFormatNummer

      // проверим дополнительно, что при разделении - только цифры, без букв
      long l;
      if (!long.TryParse(unr, out l))
        return true; // разделение проверили уже раньше
      
      // Example: "1200::100005" passes the length rule with 6 digits and, for
      // Kontenfachbereiche.None with code 10, the prefix rule as well; "1200::10005" fails on
      // length.
      if (unr.Length < SachkontoFormatNummer.MinLengthUnternummer)
      {
        errorText = "Die Unternummer muss mindestens " + SachkontoFormatNummer.MinLengthUnternummer + " Zeichen lang sein.";
        return false;
      }

      // Sachkonto kann null для тестов
      if (sachkonto == null)
        return true;

      // если это случай существующего Sachkonto, то проверим, чтобы нумер fachbereiche м.б. только одного
      int nr = SachkontoFormatNummer.GetFachbereichNr(sachkonto.Fachbereich);
      // The prefix test compares text, so code 10 accepts a sub-number beginning with "10" but
      // rejects one beginning with "14".
      if (!unr.StartsWith(nr.ToString()))
      {
        errorText = "Für den angegebenen Fachbereich des Sachkontos muss die Unternummer mit " + nr + " beginnen.";
        return false;
      }
      return true;
    }

    public static int GetFachbereichNr(Kontenfachbereiche fachbereich)
    {
      int number;
      // Unmapped values throw NotImplementedException instead of returning a default code.
      if (!fachbereicheEnums.TryGetValue(fachbereich, out number))
        throw new NotImplementedException("Fachbereich " + fachbereich + " noch unbekannt.");
      return number;
    }

    public static bool TryGetFachbereich(int nummer, out Kontenfachbereiche fachbereich)
    {
      // Reverse lookup that returns false for any number that is not one of the codes.
      return fachbereicheNrs.TryGetValue(nummer, out fachbereich);
    }

    #region Hilfsroutinen

    /// <summary>
    /// Prüft, ob eine Nummer erlaubt ist.
    /// </summary>
    private static bool CheckFormatNummer(string nummer, bool checkWithNrTrenner, out string errorText)
    {
      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine zu prüfende Nummer angegeben.", "nummer");

      // Without a separator, or with an empty sub-number, the whole string is checked as one
      // token. With a sub-number, both parts are checked separately and the second must be
      // numeric.
      string[] toCheck = new[] { nummer };
      bool multiNummer = false;
      if (checkWithNrTrenner)
      {
        // получим строку для проверки
        string hnr, unr;
        if (!GetIndexnummerNummern(nummer, out hnr, out unr))
        {
          errorText = "Ungültige Trennerangaben in der Nummer.";
          return false;
        }
        // Example: "1200::" splits into "1200" and an empty sub-number, so the full text including
        // "::" is checked and fails on the character ':'.
        if (!string.IsNullOrEmpty(unr))
        {
          toCheck = new[] { hnr, unr };
          multiNummer = true;
        }
      }

      for (int i = 0; i < toCheck.Length; i++)
      {
        string str = toCheck[i];
        bool treatAsNr = multiNummer && (i == 1);
        string strType = "Nummer";
        if (multiNummer)
          strType = !treatAsNr ? "Hauptnummer" : "Unternummer";
        if (string.IsNullOrEmpty(str))
        {
          errorText = strType + " wurde nicht angegeben.";
          return false;
        }

        long l;
        // The zero rules apply only to tokens that parse as a whole number, so an alphanumeric
        // main part such as "0A1" may start with 0.
        if (Int64.TryParse(str, out l))    // так можно проверить, что в строке число
        {
          if (l <= 0)
          {
            errorText = strType + " ist numerisch, numerische Nummern müssen größer 0 sein.";
            return false;
          }

          if (str[0] == '0')
          {
            errorText = strType + " ist numerisch, numerische Nummern dürfen nicht mit einer 0 beginnen.";
            return false;
          }
        }
        else if (treatAsNr)
        {
          errorText = strType + "n dürfen nur numerisch sein.";
          return false;
        }

        foreach (char c in str)
        {
          // Only ASCII letters and digits pass; umlauts, spaces, signs and the separator itself
          // are rejected.
          if ((c < 'a' || c > 'z') && (c < 'A' || c > 'Z') && (c < '0' || c > '9'))     // Проверка, что в строке только буквы и цифры
          {
            errorText = "Unerlaubtes Zeichen in der " + strType + " '" + c + "'.";
            return false;
          }
        }
      }
      errorText = null;
      return true;
    }

    #endregion

    #region Indexnummer

    public static bool GetIndexnummerNummern(string nummer, out string hauptnummer, out string unternummer)
    {
      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine Nummer angegeben.", "nummer");

      // Exactly one separator yields two parts, and more than one yields null parts and false.
      // Example: "1200::100005" gives "1200" and "100005", "1::2::3" fails, and "1200" alone comes
      // back as the main number with a null sub-number.
      if (nummer.Contains(SachkontoFormatNummer.NummernTrenner))
      {
        string[] j = nummer.Split(new string[] { SachkontoFormatNummer.NummernTrenner }, StringSplitOptions.None);
        if (j.Length == 2)
        {
          hauptnummer = j[0];
          unternummer = j[1];
          return true;
        }
        else
        {
          hauptnummer = null;
          unternummer = null;
          return false;
        }
      }
      else
      {
        hauptnummer = nummer;
        unternummer = null;
        return true;
      }
    }

    public static bool ContainsIndexnummerNummer(string nummer, string searchNr)
    {
      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine Nummer angegeben.", "nummer");

      if (string.IsNullOrEmpty(searchNr))
        throw new ArgumentException("Es wurde keine zu suchende Nummer angegeben.", "searchNr");

      // An exact match of the whole text wins. Otherwise only a split number with a non-empty
      // sub-number is searched, and either part must match exactly.
      if (nummer == searchNr)
        return true;

      string hauptnummer, unternummer;
      if (GetIndexnummerNummern(nummer, out hauptnummer, out unternummer) && !string.IsNullOrEmpty(unternummer))
      {
        if (hauptnummer == searchNr || unternummer == searchNr)
          return true;
      }
      return false;
    }

    /// <summary>
    /// After the full index check, adds addNrs to the sub-number if there is one, else to the main
    /// number. Example: "1200::100005" plus 3 gives "1200::100008" and "1200" plus 1 gives "1201".
    /// A non-numeric main number without a sub-number returns false and null.
    /// </summary>
    public static bool IndexnummerAdd(string nummer, long addNrs, out string newNr)
    {
      string errorText;
      if (string.IsNullOrEmpty(nummer))
        throw new ArgumentException("Es wurde keine Nummer angegeben.", "nummer");

      if (!CheckFormatNummer(nummer, true, out errorText))
      {
        newNr = null;
        return false;
      }

      string hauptnummer, unternummer;
      if (!GetIndexnummerNummern(nummer, out hauptnummer, out unternummer))
      {
        newNr = null;
        return false;
      }

      long l;
      if (!string.IsNullOrEmpty(unternummer))
      {
        if (long.TryParse(unternummer, out l))
        {
          newNr = hauptnummer + SachkontoFormatNummer.NummernTrenner + (l + addNrs);
          return true;
        }

        newNr = null;
        return false;
      }

      if (long.TryParse(hauptnummer, out l))
      {
        newNr = (l + addNrs).ToString();
        return true;
      }

      newNr = null;
      return false;
    }

    public static string CreateIndexUnternummer(Kontenfachbereiche fachbereich, string favoredNr)
    {
      if (string.IsNullOrEmpty(favoredNr))
        throw new ArgumentException("Keine favorisierte Nummer angegeben.", "favoredNr");

      // A Fachbereich without a code makes GetFachbereichNr throw NotImplementedException.
      string fbNr = GetFachbereichNr(fachbereich).ToString();
      int missingZeros;
      // missingZeros holds the combined length of the code and the favoured number, and the gap to
      // MinLengthUnternummer is filled with zeros between them. Example: code 10 and "5" have
      // length 3, so three zeros are inserted, giving "100005"; longer inputs are joined
      // unchanged.
      if((missingZeros = (fbNr + favoredNr).Length) < SachkontoFormatNummer.MinLengthUnternummer)
        favoredNr = new string('0', SachkontoFormatNummer.MinLengthUnternummer - missingZeros) + favoredNr;

      return fbNr + favoredNr;
    }

    #endregion
  }
}
