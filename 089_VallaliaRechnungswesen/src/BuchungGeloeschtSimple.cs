/*
 * Lightweight id records of deleted bookings, with subclasses for deleted Dauerbuchung and
 * Rechnungsabgrenzung entries. GetBuchungId returns the id that fits the runtime type.
 */
using System;

namespace Vallalia.Rechnungswesen
{
  [Serializable]
  public class BuchungGeloeschtSimple
  {
    public long Id { get; set; }

    public long Nummer { get; set; }

    public long HauptBuchungId { get; set; }

    public long HauptBuchungNummer { get; set; }

    public long WirtschaftsjahrId { get; set; }
  }

  public class DauerbuchungGeloeschtSimple : BuchungGeloeschtSimple
  {
    /// <summary>
    /// This hides the base Id with a constant 0 only when read through this type. A
    /// BuchungGeloeschtSimple reference still sees the base Id.
    /// </summary>
    public new long Id
    {
      get
      { return 0; }
    }

    public long DauerbuchungId { get; set; }
  }

  public class RechnungsabgrenzungGeloeschtSimple : BuchungGeloeschtSimple
  {
    public new long Id
    {
      get
      { return 0; }
    }

    public long RechnungsabgrenzungId { get; set; }
  }

  public static class BuchungGeloeschtSimpleExtensionMethods
  {
    public static long GetBuchungId(this BuchungGeloeschtSimple buchung)
    {
      // Subclasses are tested first so their own ids win. A plain record returns Id, and a null
      // buchung returns 0.
      if (buchung is DauerbuchungGeloeschtSimple)
      {
        return ((DauerbuchungGeloeschtSimple)buchung).DauerbuchungId;
      }
      else if (buchung is RechnungsabgrenzungGeloeschtSimple)
      {
        return ((RechnungsabgrenzungGeloeschtSimple)buchung).RechnungsabgrenzungId;
      }

      return buchung?.Id ?? 0;
    }
  }
}
