/*
 * Holds one account from a statement's account line, identified by that raw line text, with its
 * opening and closing balances in file order. The lists are created on the first add and exposed
 * through cached read-only wrappers. The first opening balance, the last closing balance and its
 * euro amount are derived from them. Cache fields are not serialized, so after deserialization
 * they start at their defaults and are rebuilt on first access.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Fibu
{
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("{inputString}: {bankleitzahl}/{kontonummer} {waehrung}")]
  public class ClearingKonto : IEquatable<ClearingKonto>
  {
    private readonly UInt32 bankleitzahl;
    private readonly string swiftCode;
    private readonly string kontonummer;
    private readonly bool swiftBLZ;
    private readonly string waehrung;
    /// <summary>
    /// Computed once from inputString, matching equality, which compares only that raw text.
    /// </summary>
    private readonly int hashcode;
    private readonly string inputString;

    private List<EndSaldo> endSalden;
    private List<ClearingSaldo> beginSalden;
    [NonSerialized]
    private ReadOnlyCollection<EndSaldo> endSaldenReadOnly;
    [NonSerialized]
    private ReadOnlyCollection<ClearingSaldo> beginSaldenReadOnly;
    [NonSerialized]
    private decimal endSaldoEUR;
    [NonSerialized]
    private bool endBetragGot;
    [NonSerialized]
    private bool kontoNummerParsed;
    [NonSerialized]
    private UInt64 numericKontoNummer;

    internal ClearingKonto(UInt32 bankleitzahl, string swiftCode, string kontonummer, bool swift, string waehrung, string inputString)
    {
      // A SWIFT code can stand in for a bank code; the account is rejected only when both are
      // missing.
      if (bankleitzahl == 0 && string.IsNullOrEmpty(swiftCode))
        throw new ArgumentException("Enweder Bankleitzahl oder Swift-Code erwartet.");

      this.bankleitzahl = bankleitzahl;
      this.swiftCode = swiftCode;
      this.kontonummer = kontonummer;
      this.swiftBLZ = swift;
      this.waehrung = waehrung;
      this.inputString = inputString;
      this.hashcode = inputString.GetHashCode();
    }

    public string SwiftCode
    {
      get { return this.swiftCode; }
    }

    public string Waehrung
    {
      get { return this.waehrung; }
    }
    
    public Boolean SwiftBLZ
    {
      get { return this.swiftBLZ; }
    }
    
    public string Kontonummer
    {
      get { return this.kontonummer; }  
    }
    
    public UInt64 NumericKontonummer
    {
      get
      {
        // Parsed once; the result stays 0 when the number has no digits or its digits do not fit
        // in UInt64.
        if (this.kontoNummerParsed == false)
        {
          string digits = StringHelper.GetDigits(this.kontonummer);
          if (string.IsNullOrEmpty(digits) == false)
            UInt64.TryParse(digits, out this.numericKontoNummer);
          this.kontoNummerParsed = true;
        }
        return this.numericKontoNummer; 
      }
    }

    public UInt32 Bankleitzahl
    {
      get { return this.bankleitzahl; }
    }

    public ReadOnlyCollection<ClearingSaldo> BeginSalden
    {
      get 
      {
        // Returns null, not an empty collection, until the first balance is added. AddBeginSaldo
        // drops the wrapper so the next read wraps the grown list.
        if (this.beginSaldenReadOnly == null)
        {
          if (this.beginSalden == null)
            return null;

          this.beginSaldenReadOnly = this.beginSalden.AsReadOnly(); 
        }
        return this.beginSaldenReadOnly;
      }
    }

    public ClearingSaldo BeginSaldo
    {
      get
      {
        ReadOnlyCollection<ClearingSaldo> saldos = this.BeginSalden;
        // The list is created only on an add, so a non-null collection holds at least one entry
        // and index 0 exists.
        return saldos == null ? null : saldos[0];
      }
    }

    public ReadOnlyCollection<EndSaldo> EndSalden
    {
      get 
      {
        if (this.endSaldenReadOnly == null)
        {
          if (this.endSalden == null)
            return null;

          this.endSaldenReadOnly = this.endSalden.AsReadOnly(); 
        }
        return this.endSaldenReadOnly;
      }
    }

    public EndSaldo EndSaldo
    {
      get
      {
        ReadOnlyCollection<EndSaldo> saldos = this.EndSalden;
        // The latest closing balance in file order is the last entry.
        return saldos == null ? null : saldos[saldos.Count - 1];
      }
    }

    public Decimal EndSaldoEUR
    {
      get 
      {
        // Cached until AddEndSaldo resets the flag. A missing or non-EUR closing balance gives 0,
        // the same value as a zero EUR balance.
        if (this.endBetragGot == false)
        {
          EndSaldo saldo = this.EndSaldo;
          if (saldo == null)
            this.endSaldoEUR = default(decimal);
          else if (saldo.IsEUR)
            this.endSaldoEUR = saldo.Betrag;
          else
            this.endSaldoEUR = default(decimal);
          this.endBetragGot = true;
        }
        return this.endSaldoEUR;
      }
    }

    // Schlussdatum des ClearingFiles
    public DateTime LastBuchung
    {
      get 
      {
        EndSaldo saldo = this.EndSaldo;
        // MinValue signals that no closing balance was read.
        return saldo == null ? DateTime.MinValue : saldo.Datum;
      }
    }

    public override int GetHashCode()
    {
      return this.hashcode;
    }

    internal void AddEndSaldo(EndSaldo saldo)
    {
      if (saldo == null)
        throw new ArgumentNullException("saldo");

      if (this.endSalden == null)
        this.endSalden = new List<EndSaldo>();
      this.endSalden.Add(saldo);
      this.endSaldenReadOnly = null;
      // die Summen des Buchungsblocks wurden gelesen.
      // ab jetzt können der Endbetrag geliefert werden.
      this.endBetragGot = false;
    }

    internal void AddBeginSaldo(ClearingSaldo saldo)
    {
      if (saldo == null)
        throw new ArgumentNullException("saldo");

      if (this.beginSalden == null)
        this.beginSalden = new List<ClearingSaldo>();
      this.beginSalden.Add(saldo);
      this.beginSaldenReadOnly = null;
    }

    #region IEquatable<ClearingKonto> Members

    /// <summary>
    /// ClearingFile's List.IndexOf reaches this through the default equality comparer to find an
    /// account already read from the same raw line.
    /// </summary>
    bool IEquatable<ClearingKonto>.Equals(ClearingKonto other)
    {
      if (other == null)
        return false;
      return string.Equals(this.inputString, other.inputString);
    }
    #endregion
  }
}
