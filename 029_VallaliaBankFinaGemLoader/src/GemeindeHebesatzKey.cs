/*
 * Composite key of AGS, year and month under which GemeindeHebesaetze files each tax rate. Equals
 * counts two keys as equal only when all three parts match, and Compare sorts by AGS first, then
 * year, then month.
 */
using System;
using System.Collections.Generic;

namespace Vallalia.BankFinaGem.Loader
{
    [Serializable]
    public class GemeindeHebesatzKey : IComparer<GemeindeHebesatzKey>, IEquatable<GemeindeHebesatzKey>
    {
        /// <summary>
        /// amtlicher Gemeindenummer (AGS)
        /// </summary>
        private uint gemeinde = 0;
        /// <summary>
        /// Jahr des Hebesatz
        /// </summary>
        private uint jahr = 0;
        /// <summary>
        /// Monat des Hebesatzes
        /// </summary>
        private uint monat = 0;

        // ---------------------------------------
        public GemeindeHebesatzKey(uint gemeinde, uint jahr, uint monat)
        {
            // The parts are stored without checks, so a month of 0 or 13 is accepted.
            this.gemeinde = gemeinde;
            this.jahr = jahr;
            this.monat = monat;
        }

        #region P R O P E R T I E S

        /// <summary>
        /// amtlicher Gemeindenummer (AGS)
        /// </summary>
        public uint Gemeinde
        {
            get { return gemeinde; }
            set { gemeinde = value; }
        }

        /// <summary>
        /// Jahr des Hebesatz
        /// </summary>
        public uint Jahr
        {
            get { return jahr; }
            set { jahr = value; }
        }

        /// <summary>
        /// Monat des Hebesatz
        /// </summary>
        public uint Monat
        {
            get { return monat; }
            set { monat = value; }
        }
        #endregion

        // ---------------------------------------
        public bool Equals(GemeindeHebesatzKey other)
        {
            bool erg = false;
            // other must not be null; the parts are compared in turn, and any mismatch leaves the
            // result false.
            if (Gemeinde.Equals(other.Gemeinde))
            {
                if (Jahr.Equals(other.Jahr))
                {
                    if (Monat.Equals(other.Monat))
                    {
                        erg = true;
                    }
                }
            }
            return erg;
        }

        // ---------------------------------------
        public int Compare(GemeindeHebesatzKey x, GemeindeHebesatzKey y)
        {
            // Earlier parts decide first: for the same AGS, year 2023 month 12 against year 2024
            // month 1 gives a negative value because the years differ, and the month is never
            // compared.
            if (!x.Gemeinde.Equals(y.Gemeinde)) return x.Gemeinde.CompareTo(y.Gemeinde);
            if (!x.Jahr.Equals(y.Jahr)) return x.Jahr.CompareTo(y.Jahr);
            return x.Monat.CompareTo(y.Monat);
        }
    }
}
