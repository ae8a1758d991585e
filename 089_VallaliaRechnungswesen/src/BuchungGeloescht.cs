/*
 * Adds who deleted a booking and when on top of BuchungBilanz. The HauptBuchung override only
 * forwards to the base property.
 */
using System;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class BuchungGeloescht : BuchungBilanz
  {
    public override BuchungBilanzBase HauptBuchung
    {
      get
        => base.HauptBuchung;
      set
        => base.HauptBuchung = value;
    }

    public DateTime GeloeschtAm { get; set; }

    public string GeloeschtVon { get; set; }

    public string GeloeschtVonPlaintext { get; set; }

  }
}
