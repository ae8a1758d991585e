/*
 * Holds MahnungKonto entries keyed by Kontonummer. The collection is filled once at construction,
 * is enumerated in ascending account order and can be searched by account number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Vallalia.Fibu
{
    /// <summary>
    /// Collection of debtor accounts for making reminders.
    /// </summary>
    public class MahnungCollection
        : IEnumerable<MahnungKonto>
    {
        private readonly SortedDictionary<ulong, MahnungKonto> mahnKonten;

        /// <summary>
        /// The public parameterless constructor gives an empty collection.
        /// </summary>
        public MahnungCollection()
            : this(Array.Empty<MahnungKonto>())
        {
        }

        internal MahnungCollection(IEnumerable<MahnungKonto> collection)
        {
            this.mahnKonten = new SortedDictionary<ulong, MahnungKonto>();
            foreach (var mk in collection)
            {
                // A duplicate account number makes SortedDictionary.Add throw ArgumentException,
                // so each account can appear only once.
                this.mahnKonten.Add(mk.Kontonummer, mk);
            }
        }

        public int CountKonten => this.mahnKonten.Keys.Count;

        public bool TryGetMahnKonto(ulong kontonummer, out MahnungKonto mk)
        {
            return this.mahnKonten.TryGetValue(kontonummer, out mk);
        }

        #region IEnumerable<MahnungKonto> members

        public IEnumerator<MahnungKonto> GetEnumerator()
        {
            return this.mahnKonten.Values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.mahnKonten.Values.GetEnumerator();
        }

        #endregion
    }
}
