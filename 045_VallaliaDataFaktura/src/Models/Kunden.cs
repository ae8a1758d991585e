using System;
using System.Collections.Generic;

namespace Vallalia.Data.Faktura.Models
{
    /// <summary>The customers of a client as the customer repository loads them. Written from its callers (062's customer list).</summary>
    [Serializable]
    public class Kunden
    {
        private readonly List<Kunde> _kunden = new List<Kunde>();

        public void Add(Kunde kunde) => _kunden.Add(kunde);

        public bool Remove(Kunde kunde) => _kunden.Remove(kunde);

        public IEnumerable<Kunde> GetEnumerable() => _kunden;
    }
}
