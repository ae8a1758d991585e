/*
 * Holds an immutable account entry that pairs an id, number and customer number with a Konto. Name
 * and NeedsOpos are read from that Konto and fall back to null and false when it is missing.
 */
using System;
using Vallalia.Common.Sepa;

namespace Vallalia.Rechnungswesen.KontoAuszugManager.Data
{

  [Serializable]
  public sealed  class NamedKonto : INamedKonto
    {
        public NamedKonto( long id, string nummer, string kundennummer, Konto konto)
        {
            Id = id;
            Nummer = nummer;
            Kundennummer = kundennummer;
            Konto = konto;
        }

        public long Id { get; }

        public string Nummer { get; }

        public Konto Konto { get; }

        public string Name
        {
            get { return  Konto?.BezeichnungFibu; }
        }

      public bool NeedsOpos
        {
            get { return  Konto?.AnzeigeOpos ?? false; }
        }

        public string Kundennummer { get; }
    }
}
