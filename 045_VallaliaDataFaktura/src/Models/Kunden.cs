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

        // Written from 062's customer list.
        /// <summary>The entry of the list that is this customer (the same instance or the same stored data).</summary>
        public Kunde GetKunde(Kunde kunde) => _kunden.Find(x => ReferenceEquals(x, kunde) || ReferenceEquals(x.DbData, kunde?.DbData));

        /// <summary>Sorts by name (guess: the list's order is named nowhere).</summary>
        public void Sort() => _kunden.Sort((x, y) => string.Compare(x.Name, y.Name, StringComparison.CurrentCultureIgnoreCase));
    }
}
