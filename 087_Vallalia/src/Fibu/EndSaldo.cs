/*
 * Marks a balance as a closing balance; it adds nothing beyond ClearingSaldo.
 */
using System;
namespace Vallalia.Fibu
{
  [Serializable]
  [System.Diagnostics.DebuggerDisplay("{datum}: {betrag} {waehrung}")]
  public class EndSaldo : ClearingSaldo
  {
    internal EndSaldo(DateTime datum, string waehrung, bool soll, decimal betrag) : base(datum, waehrung, soll, betrag) { }
  }
}
