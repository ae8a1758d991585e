using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Daily balances of one account; lookups go by account and date through a linear search.
    /// </summary>
    class MandKreditSalden : List<MandKreditSaldo>
    {
        private ulong fKonto;
        private DateTime fDatum1;

        /// <summary>
        /// Auslesen eines Saldoobjektes aus der Liste
        /// </summary>
        public MandKreditSaldo this[ulong konto, DateTime datum1]
        {
            get { return GetSaldo(konto, datum1); }
        }

        /// <summary>
        /// Prüft ob ein Saldoobjekt in der Liste existiert
        /// </summary>
        /// <param name="konto">Kontonummer</param>
        /// <param name="datum1">Datum1</param>
        /// <returns>TRUE wenn das Objekt existiert</returns>
        public bool ExistsSaldo(ulong konto, DateTime datum1)
        {
            // Shared search keys; not safe for parallel searches on one list.
            this.fKonto = konto;
            this.fDatum1 = datum1;
            return this.Exists(this.findSaldo);
        }

        /// <summary>
        /// Auslesen eines Saldoobjektes aus der Liste
        /// </summary>
        /// <param name="konto">Kontonummer</param>
        /// <param name="datum1">Datum1</param>
        public MandKreditSaldo GetSaldo(ulong konto, DateTime datum1)
        {
            this.fKonto = konto;
            this.fDatum1 = datum1;
            // Returns null when no entry matches, so callers check ExistsSaldo first.
            return this.Find(this.findSaldo);
        }

        #region Sortierung

        /// <summary>
        /// Perform sort in ascending order
        /// </summary>
        public void SortASCDatum1()
        {
            this.Sort(this.compareASCDatum1);
        }

        /// <summary>
        /// Perform sort in decending order
        /// </summary>
        public void SortDESCDatum1()
        {
            this.Sort(this.compareDESCDatum1);
        }
        private int compareASCDatum1(MandKreditSaldo m1, MandKreditSaldo m2)
        {
            return m1.Datum1.CompareTo(m2.Datum1);
        }
        private int compareDESCDatum1(MandKreditSaldo m1, MandKreditSaldo m2)
        {
            return m2.Datum1.CompareTo(m1.Datum1);
        }
        private bool findSaldo(MandKreditSaldo mks)
        {
            return mks.Kontonummer == this.fKonto && mks.Datum1 == this.fDatum1;
        }
        #endregion
    }
}
