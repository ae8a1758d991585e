/*
 * Reads a bank statement file made of MT940-style tagged lines and collects the accounts it names
 * with their opening and closing balances. The constructor reads all lines as ASCII and parses
 * them at once. ClearingLines keeps only tagged lines, and ParseContent walks them, pairing each
 * opening balance with a closing balance found by looking ahead. Malformed lines do not stop
 * parsing: they are recorded by ParseError and exposed as a list and as newline-joined text, both
 * null when nothing failed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Vallalia.Fibu
{
  public class ClearingFile
  {
    private readonly string fileName;
    [NonSerialized]
    private ReadOnlyCollection<string> parseErrors;
    private List<string> errors;
    [NonSerialized]
    private ReadOnlyCollection<ClearingKonto> kontenList;
    private readonly List<ClearingKonto> konten;
    [NonSerialized]
    private string errorText;

    internal const string beginSaldoToken = ":60F:";
    internal const string beginZwischenSaldoToken = ":60M:";
    internal const string endSaldoToken = ":62F:";
    internal const string endZwischenSaldoToken = ":62M:";
    internal const string kontoToken = ":25:";
    internal const string umsatzToken = ":61:";

    public ClearingFile(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
        throw new ArgumentException("Keine Dateiname angegeben.");

      this.fileName = fileName;
      this.konten = new List<ClearingKonto>();
      // Because parsing runs in the constructor, a missing or unreadable file surfaces as the
      // File.ReadAllLines exception and no object is created.
      ParseContent(File.ReadAllLines(fileName, Encoding.ASCII));
    }

    public string FileName
    {
      get { return this.fileName; }
    }

    public ReadOnlyCollection<ClearingKonto> Konten
    {
      get
      {
        if ((this.kontenList == null) && (this.konten != null))
          this.kontenList = this.konten.AsReadOnly();
        return this.kontenList;
      }
    }

    public ReadOnlyCollection<string> ParseErrors
    {
      get
      {
        if ((this.parseErrors == null) && (this.errors != null))
          this.parseErrors = this.errors.AsReadOnly();
        return this.parseErrors;
      }
    }

    public string ErrorText
    {
      get
      {
        if ((this.errorText == null) && (this.errors != null))
          this.errorText = string.Join(Environment.NewLine, this.errors.ToArray());
        return this.errorText;
      }
    }


    /// <summary>
    /// Matches the bank code and the exact, case-sensitive account number text; the first account
    /// in file order wins.
    /// </summary>
    public bool TryGetKonto(UInt32 bankleitzahl, string kontonummer, out ClearingKonto konto)
    {
      foreach (ClearingKonto k in this.konten)
      {
        if ((k.Bankleitzahl == bankleitzahl) && string.Equals(k.Kontonummer, kontonummer))
        {
          konto = k;
          return true;
        }
      }
      konto = null;
      return false;
    }

    /// <summary>
    /// Compares against NumericKontonummer, which is parsed as UInt64, so leading zeros do not
    /// matter and an unparsable number compares as 0.
    /// </summary>
    public bool TryGetKonto(UInt32 bankleitzahl, UInt64 kontonummer, out ClearingKonto konto)
    {
      foreach (ClearingKonto k in this.konten)
      {
        if ((k.Bankleitzahl == bankleitzahl) && (k.NumericKontonummer == kontonummer))
        {
          konto = k;
          return true;
        }
      }
      konto = null;
      return false;
    }


    private void ParseContent(string[] lines)
    {
      ClearingKonto currentKonto = null;
      ClearingLine currentAnfangSaldo = null;
      ClearingLines l = new ClearingLines(lines);
      bool readyForEndSaldo = false;

      foreach (ClearingLine line in l)
      {
        switch (line.LineTyp)
        {
          // An account line starts a new block. An account already read with identical raw text is
          // reused, so balances from repeated blocks collect on one ClearingKonto. Both pairing
          // states reset, so a pending opening balance never carries over to another account.
          case ClearingLineTyp.Konto:
            currentKonto = ParseBLZKonto(line.LineContent);
            if (currentKonto == null)
              ParseError(string.Format("Bankleitzahl und Kontonummer im ungültigen Format: '{0}'", line.LineContent));
            else
            {
              int index = this.konten.IndexOf(currentKonto);
              if (index > -1)
                currentKonto = this.konten[index];
              else
                this.konten.Add(currentKonto);
            }
            readyForEndSaldo = false;
            currentAnfangSaldo = null;
            break;
          case ClearingLineTyp.AnfangSaldo:
            if (currentKonto == null)
              ParseError("Beginsaldo ohne Konto.");
            else
            {
              currentAnfangSaldo = line;
              readyForEndSaldo = true;
            }
            break;
          // A :60M: line is used only while no opening balance has been taken in the current
          // block. readyForEndSaldo stays true after pairing, so later :60M: lines in that block
          // are skipped until the next account line.
          case ClearingLineTyp.AnfangSaldoZwischen:
            if (readyForEndSaldo == false)
            {
              if (currentKonto == null)
                ParseError("Beginsaldo ohne Konto.");
              else
              {
                currentAnfangSaldo = line;
                readyForEndSaldo = true;
              }
            }
            break;
        }

        // Runs on the iteration that recorded an opening balance: it looks ahead for the closing
        // line, parses both, adds them to the account and clears currentAnfangSaldo so the pair is
        // made once. currentKonto is non-null here because readyForEndSaldo is only set when an
        // account is present.
        if ((readyForEndSaldo == true) && (currentAnfangSaldo != null))
        {
          ClearingLine endsaldo = l.GetNextEndSaldo(currentAnfangSaldo);
          EndSaldo beginSaldo = ParseEndSaldo(currentAnfangSaldo.LineContent);
          if (beginSaldo != null)
            currentKonto.AddBeginSaldo(beginSaldo);
          else
            ParseError(string.Format("Saldo im ungültigen Format: '{0}'", currentAnfangSaldo.LineContent));
          if (endsaldo != null)
          {
            EndSaldo endSaldoValue = ParseEndSaldo(endsaldo.LineContent);
            if (endSaldoValue != null)
              currentKonto.AddEndSaldo(endSaldoValue);
            else
              ParseError(string.Format("Saldo im ungültigen Format: '{0}'", endsaldo.LineContent));
          }
          else
            ParseError("Beginsaldo ohne Endsaldo.");

          currentAnfangSaldo = null;
        }
      }

      // test saldo counts in konten
      foreach (ClearingKonto k in konten)
      {
        // Records an error when one list exists without the other or when the counts differ. The
        // second condition catches a missing closing list before the third reads EndSalden.Count.
        if ((k.BeginSalden == null && k.EndSalden != null) ||
            (k.BeginSalden != null && k.EndSalden == null) ||
            (k.BeginSalden != null && k.BeginSalden.Count != k.EndSalden.Count))
        {
          ParseError(string.Format("Anzahl Anfangssalden und Anzahl Schlussalden bei Konto '{0}' mit BLZ '{1}' sind nicht gleich.", k.Kontonummer, k.Bankleitzahl));
        }
      }
    }

    private static EndSaldo ParseEndSaldo(string lineContent)
    {
      // Any malformed part returns null.
      if (string.IsNullOrEmpty(lineContent))
        return null;
      // The parts are read as debit/credit mark, yyMMdd date, currency and amount. A wrong part
      // count, an empty currency, or an unparsable date, amount or mark gives null.
      string[] subs = StringHelper.SplitAt(lineContent, 1, 7, 10);
      if (subs == null || subs.Length != 4)
        return null;
      if (string.IsNullOrEmpty(subs[2]))
        return null;

      DateTime datum;
      if (DateTime.TryParseExact(subs[1], "yyMMdd", null, DateTimeStyles.None, out datum) == false)
        return null;
      Decimal betrag;
      if (Decimal.TryParse(subs[3], NumberStyles.Currency, SwiftFormatProvider.Default, out betrag) == false)
        return null;

      bool soll;
      // C, in any case, sets soll so ClearingSaldo keeps the amount positive; D negates it, so D
      // with 100 becomes -100.
      if (string.Equals(subs[0], "C", StringComparison.OrdinalIgnoreCase))
        soll = true;
      else if (string.Equals(subs[0], "D", StringComparison.OrdinalIgnoreCase))
        soll = false;
      else
        return null;

      return new EndSaldo(datum, subs[2], soll, betrag);
    }
    private static ClearingKonto ParseBLZKonto(string input)
    {
      UInt32 blz = 0;
      string kontonummer = null;
      string waehrung = null;
      bool swift = false;
      string swiftCode = null;

      // Splits at the first slash only; a missing slash or an empty side returns null. Example:
      // 12345678/987654 gives bank code 12345678 and account number 987654 with no currency.
      string[] subs = input.Split(new string[] { "/" }, 2, StringSplitOptions.RemoveEmptyEntries);
      if (subs.Length == 2)
      {
        // A non-numeric first part is accepted only as an 11-character SWIFT code, with blz left
        // at 0.
        if (UInt32.TryParse(subs[0], out blz) == false)
        {
          if (subs[0].Length == 11)
            swiftCode = subs[0];
          else
            return null;
        }

        // Longer text yields the first 23 characters as the account number and the rest from index
        // 24 as the currency.
        if (subs[1].Length > 23)
        {
          kontonummer = subs[1].Substring(0, 23);
          waehrung = subs[1].Substring(24);
        }
        else
        {
          kontonummer = subs[1];
          waehrung = null;
        }

        swift = subs[0].Length == 11;

        return new ClearingKonto(blz, swiftCode, kontonummer, swift, waehrung, input);
      }
      return null;
    }

    /// <summary>
    /// Clears the cached list and joined text so both getters rebuild them with the new entry.
    /// </summary>
    private void ParseError(string error)
    {
      if (this.errors == null)
        this.errors = new List<string>();
      this.errors.Add(error);
      this.parseErrors = null;
      this.errorText = null;
    }
  }
}
