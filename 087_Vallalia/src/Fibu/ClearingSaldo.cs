/*
 * Holds one balance as date, currency and signed amount: a soll balance keeps its amount and any
 * other is negated. The EUR check is computed once, ignoring case.
 */
using System;

namespace Vallalia.Fibu
{
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("{datum}: {betrag} {waehrung}")]
  public class ClearingSaldo
  {
    private readonly DateTime datum;
    private readonly string waehrung;
    private readonly decimal betrag;
    private readonly bool isEur;

    internal ClearingSaldo(DateTime datum, string waehrung, bool soll, decimal betrag)
    {
      this.datum = datum;
      this.waehrung = waehrung;
      // Example: soll false with 250 stores -250.
      this.betrag = soll ? betrag : -betrag;
      this.isEur = string.Equals("EUR", waehrung, StringComparison.OrdinalIgnoreCase);
    }

    public Decimal Betrag
    {
      get { return this.betrag; }
    }
    public string Waehrung
    {
      get { return this.waehrung; }
    }
    public DateTime Datum
    {
      get { return this.datum; }
    }
    public bool IsEUR
    {
      get { return this.isEur; }
    }
  }
}
