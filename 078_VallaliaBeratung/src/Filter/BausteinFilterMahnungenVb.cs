/*
 * Filter for the reminders block. The client number and reference date are fixed at construction
 * and exposed read-only. The Mahnungen object stays null until a caller assigns it.
 */
#region

using System;
using Vallalia.BusinessObjects;

#endregion

namespace Vallalia.Beratung.Filter
{
  public sealed class BausteinFilterMahnungenVb : BausteinFilterBase
  {
    readonly uint mandantNr;
    readonly DateTime stichtag;
    Vallalia.Fibu.Mahnungen mahnungen;

    internal BausteinFilterMahnungenVb(BausteinKuerzelTyp kuerzelTyp,
      uint mandantNr, DateTime stichtag) : base(kuerzelTyp)
    {
      this.mandantNr = mandantNr;
      this.stichtag = stichtag;
    }

    public uint MandantNr
    {
      get { return mandantNr; }
    }

    public DateTime Stichtag
    {
      get { return stichtag; }
    }

    public Vallalia.Fibu.Mahnungen Mahnungen
    {
      get { return mahnungen; }
      set { mahnungen = value; }
    }
  }
}
