using System;
using System.Collections.Generic;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Liste von Krediten
    /// </summary>
    [Serializable]
    public class MandKredite : List<MandKredit>
    {
        /// <summary>
        /// Search keys for the predicate methods; the Exists/Find calls overwrite them, so the list
        /// must not be searched from two threads at once.
        /// </summary>
        private ulong fKontonummer;
        private DateTime fStichtag;

        #region Konstruktor

        internal MandKredite() : base() { }

        internal MandKredite(IEnumerable<MandKredit> collection) : base()
        {
            AddRange(collection);
        }

        #endregion

        #region Suchmethoden

        /// <summary>
        /// Prüft ob ein Konto in der Liste existiert
        /// </summary>
        /// <param name="kontonummer">Kontonummer</param>
        /// <returns>TRUE wenn das Konto existiert</returns>
        [CLSCompliant(false)]
        public bool ExistsKonto(ulong kontonummer)
        {
            this.fKontonummer = kontonummer;
            return this.Exists(this.findKontonummer);
        }

        /// <summary>
        /// Prüft ob ein Datum in der Liste existiert
        /// </summary>
        /// <param name="stichtag">Datum</param>
        /// <returns>TRUE wenn das Datum existiert</returns>
        public bool ExistsStichtag(DateTime stichtag)
        {
            this.fStichtag = stichtag;
            return this.Exists(this.findStichtag);
        }

        [CLSCompliant(false)]
        public MandKredite GetKonto(ulong kontonummer)
        {
            this.fKontonummer = kontonummer;
            // Returns a new list, but the MandKredit objects are shared, so changing them changes
            // this list too.
            return new MandKredite(this.FindAll(this.findKontonummer));
        }

        public MandKredite GetStichtag(DateTime stichtag)
        {
            this.fStichtag = stichtag;
            return new MandKredite(this.FindAll(this.findStichtag));
        }

        /// <summary>
        /// Keeps the first entry per account dated on or before the key date, so the result depends
        /// on list order: sort descending by key date first to get the latest limit per account.
        /// </summary>
        public MandKredite GetKredite(DateTime stichTag)
        {
            List<ulong> kontonummern = new List<ulong>();
            MandKredite result = new MandKredite();
            // Ziehe die Löschung von doppelten Konten die neueren (nach Stichtag) vor!!!
            foreach (MandKredit mk in this)
                if (mk.Stichtag <= stichTag)
                    if (!kontonummern.Contains(mk.Kontonummer))
                    {
                        result.Add(mk);
                        kontonummern.Add(mk.Kontonummer);
                    }
            return result;
        }
        #endregion

        #region Sortierung

        /// <summary>
        /// Perform sort in ascending order
        /// </summary>
        public void SortASCStichtag()
        {
            this.Sort(this.compareASCStichtag);
        }

        /// <summary>
        /// Perform sort in decending order
        /// </summary>
        public void SortDESCStichtag()
        {
            this.Sort(this.compareDESCStichtag);
        }
        private int compareASCStichtag(MandKredit m1, MandKredit m2)
        {
            return m1.Stichtag.CompareTo(m2.Stichtag);
        }
        private int compareDESCStichtag(MandKredit m1, MandKredit m2)
        {
            return m2.Stichtag.CompareTo(m1.Stichtag);
        }
        private bool findKontonummer(MandKredit mk)
        {
            return mk.Kontonummer == this.fKontonummer;
        }
        private bool findStichtag(MandKredit mk)
        {
            return mk.Stichtag == this.fStichtag;
        }
        #endregion
    }
}
