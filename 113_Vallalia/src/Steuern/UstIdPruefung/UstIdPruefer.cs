/*
 * Validates VAT identification numbers by sending each number, through its first two characters,
 * to a CountryChecker subclass taken from a table built once in the static constructor. Check
 * first rejects empty or short values and removes spaces, then looks up the checker, and turns any
 * exception a checker throws into a false result with the exception message as error. Format uses
 * the same lookup but returns the input unchanged when it is short, has an unknown prefix or the
 * checker throws. The country checkers build their rules from base-class helpers such as
 * CheckLength, CheckDigitsOnly, IsAlphaNumeric and IsLetter.
 */
using Vallalia.Stamm.Kanzlei;
using System;
using System.Collections.Generic;

namespace Vallalia.Steuern.UstIdPruefung
{
  /// <summary>
  /// Umsatzsteuer-Identifikationsnummern-Prüfung
  /// </summary>
  public class UstIdPruefer
  {
    /// <summary>
    /// Only used to fill CheckDict; Check and Format read the dictionary alone.
    /// </summary>
    private static readonly List<CountryChecker> CountryCheckers;
    /// <summary>
    /// Keyed by each checker's Prefix with the default case-sensitive comparer, so a lowercase
    /// "gb..." does not find the GB checker.
    /// </summary>
    private static readonly Dictionary<string, CountryChecker> CheckDict;

    /// <summary>
    /// Dictionary.Add throws on a duplicate Prefix, which would surface as a
    /// TypeInitializationException on the first use of UstIdPruefer.
    /// </summary>
    static UstIdPruefer()
    {
      CountryCheckers = new List<CountryChecker>()
            {
                new BelgienChecker(),
                new BulgarienChecker(),
                new DaenemarkChecker(),
                new DeutschlandChecker(),
                new EstlandChecker(),
                new FinnlandChecker(),
                new FrankreichChecker(),
                new GriechenlandChecker(),
                new IrlandChecker(),
                new ItalienChecker(),
                new KroatienChecker(),
                new LettlandChecker(),
                new LitauenChecker(),
                new LuxemburgChecker(),
                new MaltaChecker(),
                new NiederlandeChecker(),
                new OesterreichChecker(),
                new PolenChecker(),
                new PortugalChecker(),
                new RumaenienChecker(),
                new SchwedenChecker(),
                new SlowakeiChecker(),
                new SlowenienChecker(),
                new SpanienChecker(),
                new TschechischeRepublikChecker(),
                new UngarnChecker(),
                new VereinigtesKoenigreichChecker(),
                new ZypernChecker()
            };

      CheckDict = new Dictionary<string, CountryChecker>();

      foreach (var checker in CountryCheckers)
        CheckDict.Add(checker.Prefix, checker);
    }

    /// <summary>
    /// Prüft die Nummer 
    /// </summary>
    public static bool Check(string idNummer, out string error)
    {
      if (string.IsNullOrEmpty(idNummer))
      {
        error = "Nummer leer";
        return false;
      }

      // Only plain spaces are removed, and the minimum length below is measured after removal, so
      // "G B" is reported as too short.
      idNummer = idNummer.
          Replace(" ", "");

      if (idNummer.Length < 3)
      {
        error = "Nummer zu kurz.";
        return false;
      }

      CountryChecker checker;

      if (!CheckDict.TryGetValue(idNummer.Substring(0, 2), out checker))
      {
        error = "Länderkürzel unbekannt.";
        return false;
      }

      try
      {
        // The whole string, prefix included, is passed on, so the country rules index their
        // characters from position 2.
        return checker.Check(idNummer, out error);
      }
      catch (Exception ex)
      {
        error = ex.Message;
        return false;
      }
    }

    /// <summary>
    /// Unlike Check, no spaces are removed before the lookup, so a value like " GB..." is returned
    /// unformatted.
    /// </summary>
    public static string Format(string steuerId)
    {
      if (string.IsNullOrEmpty(steuerId) || steuerId.Length < 3)
        return steuerId;

      CountryChecker checker;

      if (!CheckDict.TryGetValue(steuerId.Substring(0, 2), out checker))
        return steuerId;

      try
      {
        return checker.Format(steuerId);
      }
      catch
      {
        return steuerId;
      }
    }
  }

  public class VereinigtesKoenigreichChecker : CountryChecker
  {
    public override string Prefix => "GB";

    /// <summary>
    /// Neunstellige Umsatzsteuer-ID, nicht beginnend mit „GD“ oder „HA“, oder 3 Zeichen + 5 Ziffern aus den Blöcken „GD“ bzw. „HA“
    /// </summary>
    public override bool Check(string id, out string error)
    {
      error = null;

      if (!CheckLength(id, ref error, 5, 9, 12))
        return false;

      // Total lengths 11 and 14 (prefix included) must be digits only. Every other length
      // CheckLength accepts must continue with a "GD" or "HA" block.
      if (id.Length == 11 || id.Length == 14)
      {
        if (!CheckDigitsOnly(id, ref error))
          return false;
      }
      else
      {
        // && binds tighter than ||, so this reads (G and D) or (H and A); "GBGD..." passes this
        // step, "GBGA..." fails it.
        if (!(id[2] == 'G' && id[3] == 'D' || id[2] == 'H' && id[3] == 'A'))
        {
          error = "Ein Block mit 5 Zeichen, die mit 'GD' oder 'HA' beginnen.";
          return false;
        }

        // Positions 2 and 3 were checked above, so the loop starts at 4 and requires every
        // remaining character to pass IsAlphaNumeric.
        for (int i = 4; i < id.Length; i++)
        {
          if (!IsAlphaNumeric(id, i))
          {
            error = "Ein Block mit 5 Zeichen, die mit 'GD' oder 'HA' beginnen.";
            return false;
          }
        }
      }

      return true;
    }

    #region Declarations

    public override string Name => "Vereinigtes Königreich";

    public override string LaenderKennung => "GB";

    #endregion
  }

  public class ZypernChecker : CountryChecker
  {
    public override string Prefix => "CY";

    /// <summary>
    /// 9 Zeichen: Auf das Präfix dürfen nur alphanumerische Zeichen folgen, abgeschlossen mit einem Buchstaben.
    /// </summary>
    public override bool Check(string id, out string error)
    {
      error = null;

      if (!CheckLength(id, ref error, 9))
        return false;

      // Starts after the two-letter prefix, which the dictionary lookup in UstIdPruefer has
      // already matched.
      for (int i = 2; i < id.Length; i++)
      {
        // Characters before the last pass if they pass IsAlphaNumeric or else IsLetter; the last
        // one must always pass IsLetter. For example "CY12345678X" passes once CheckLength accepts
        // it, while "CY123456789" fails on its final digit.
        if (i == id.Length - 1 || !IsAlphaNumeric(id, i))
        {
          if (!IsLetter(id, i))
          {
            error = "Auf das Präfix dürfen nur alphanumerische Zeichen folgen, abgeschlossen mit einem Buchstaben.";
            return false;
          }
        }
      }

      return true;
    }

    #region Declarations

    public override string Name => "Zypern";

    public override string LaenderKennung => "CY";

    #endregion
  }
}
