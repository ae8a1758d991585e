using System;

namespace DrariRia
{
    /// <summary>
    /// Repräsentiert die Information über eine unbekannte Darlehensverbuchung.
    /// </summary>
    public class UnbekannteDarlehenerfassung
    {
        #region Fields

        private readonly long konto;
        private readonly Vallalia.Util.Erfassung erfassung;

        #endregion

        #region Constructors

        internal UnbekannteDarlehenerfassung(long konto, Vallalia.Util.Erfassung erfassung)
        {
            this.konto = konto;
            this.erfassung = erfassung;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Datum der Buchung.
        /// </summary>
        public DateTime Datum
        {
            get { return erfassung.Datum; }
        }

        /// <summary>
        /// Erfassungsnummer der Buchung.
        /// </summary>
        public int Erfassungsnummer
        {
            get { return (int)erfassung.Nummer; }
        }

        /// <summary>
        /// Buchungsbetrag der Buchung.
        /// </summary>
        public decimal Erfassungsbetrag
        {
            get 
            {
                if (erfassung.BetragHaben > 0)
                {
                    return erfassung.BetragHaben;
                }

                return erfassung.BetragSoll; 
            }
        }

        /// <summary>
        /// Kontonummer vom Darlehenskonto.
        /// </summary>
        public long Konto
        {
            get { return konto; }
        }

        /// <summary>
        /// Gegenkontonummer vom Darlehenskonto.
        /// </summary>
        public long Gegenkonto
        {
            get { return (long)erfassung.Gegenkonto; }
        }

        /// <summary> 
        /// Buchungstext der Buchung.
        /// </summary>
        public string Erfassungstext
        {
            get { return erfassung.Text; }
        }

        /// <summary> 
        /// Buchungszeitraum der Buchung.
        /// </summary>
        public int Zeitraumsnummer
        {
            get { return (int)erfassung.Zeitraumsnummer; }
        }

        #endregion
    }

}
