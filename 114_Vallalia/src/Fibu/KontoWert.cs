/*
 * Carries the figures of one account and derives its balance from them. Every figure is a plain
 * value with a public setter; only Saldo is computed.
 */
using System;
using System.ComponentModel;

namespace Vallalia.Fibu
{
    /// <summary>
    /// Kontowert Objekt
    /// </summary>
    public class KontoWert
    {

        #region Private Daten
        private ulong konto;
        private decimal haben, soll, ebWert, umbuchungSoll, umbuchungHaben;

        #endregion

        #region Konstruktoren
        /// <summary>Defaultkonstruktor</summary>
        public KontoWert()
        {

        }
        #endregion

        #region Public Properties

        /// <summary>Kontonummer</summary>
        [CLSCompliant(false)]
        public ulong Konto
        {
            get
            {
                return konto;
            }
            set
            {
                konto = value;
            }
        }

        /// <summary>Haben</summary>
        [ReadOnly(true)]
        public decimal Haben
        {
            get
            {
                return haben;
            }
            // ReadOnly only marks the property for designers and property grids. Code can still
            // write it through this setter, as it can for the other marked figures.
            set
            {
                haben = value;
            }
        }

        /// <summary>Soll</summary>
        [ReadOnly(true)]
        public decimal Soll
        {
            get
            {
                return soll;
            }
            set
            {
                soll = value;
            }
        }

        /// <summary>Eröffnung</summary>
        [ReadOnly(true)]
        public decimal EBWert
        {
            get
            {
                return ebWert;
            }
            set
            {
                ebWert = value;
            }
        }

        /// <summary>Umbuchung Soll</summary>
        [ReadOnly(true)]
        public decimal UmbuchungSoll
        {
            get
            {
                return umbuchungSoll;
            }
            set
            {
                umbuchungSoll = value;
            }
        }

        /// <summary>Umbuchung Haben</summary>
        [ReadOnly(true)]
        public decimal UmbuchungHaben
        {
            get
            {
                return umbuchungHaben;
            }
            set
            {
                umbuchungHaben = value;
            }
        }
        
        /// <summary>Berechneter Wert</summary>
        public decimal Saldo
        {
            get
            {
                // Starting from EBWert, Soll and UmbuchungSoll are added and Haben and
                // UmbuchungHaben are subtracted. For example, EBWert 100, Soll 50, Haben 30,
                // UmbuchungSoll 10 and UmbuchungHaben 5 give 100 + 50 − 30 + 10 − 5 = 125; all
                // figures at zero give 0.
                return this.EBWert + Soll - Haben + UmbuchungSoll - UmbuchungHaben;
            }
        }
        #endregion

    }



}
