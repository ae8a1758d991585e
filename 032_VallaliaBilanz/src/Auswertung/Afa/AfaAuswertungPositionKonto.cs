/*
 * Holds one account under a depreciation report position. It keeps a per-period balance table,
 * filled through the indexer, and the combined depreciation figures in AfaKontenwert.
 * KontoFromBilanzKonto copies number, name and every period value from a balance sheet account. It
 * leaves AfaKontenwert and the owning position unset for the caller to assign.
 */
using System;
using System.Collections.Generic;
using Vallalia.Interop.Fibu;

namespace Vallalia.Bilanz.Auswertung.Afa
{
    public class AfaAuswertungPositionKonto
    {
        #region Fields
        private ulong konto;
        private string bezeichnung;
        private ExtendedAfaKontenwert afaKontenWert;
        /// <summary>
        /// Period number to balance. It starts empty, and reads of a missing period throw.
        /// </summary>
        private Dictionary<uint, decimal> werte;
        private AfaAuswertungPosition afaAuswertungPosition;
        #endregion

        #region Constructor
        public AfaAuswertungPositionKonto()
        {
            this.werte = new Dictionary<uint, decimal>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Die Kontonummer dieses Kontos.
        /// </summary>
        public ulong Konto
        {
            get { return this.konto; }
            set { this.konto = value; }
        }

        /// <summary>
        /// Die Konto-Bezeichnung
        /// </summary>
        public string Bezeichnung
        {
            get { return this.bezeichnung; }
            set { this.bezeichnung = value; }
        }

        /// <summary>
        /// AfaAuswertungsPosition, welcher dieses Konto zugeordnet ist.
        /// </summary>
        public AfaAuswertungPosition AfaAuswertungPosition
        {
            get { return this.afaAuswertungPosition; }
            internal set { this.afaAuswertungPosition = value; }
        }

        /// <summary>
        /// The setter is internal. Until it is assigned, the property is null, which is what
        /// KontoFromBilanzKonto leaves it as.
        /// </summary>
        public ExtendedAfaKontenwert AfaKontenwert
        {
            get { return this.afaKontenWert; }
            internal set { this.afaKontenWert = value; }
        }

        /// <summary>
        /// Gibt den Wert dieses Kontos in der ausgewählten Periode an.
        /// </summary>
        public decimal this[uint zeitraum]
        {
            get
            {
                // A missing period throws KeyNotFoundException with the period number in the
                // message; no default of zero is returned.
                if (!this.werte.ContainsKey(zeitraum))
                    throw new KeyNotFoundException(String.Format("Der übergebene Zeitraum '{0}' ist nicht vorhanden!", zeitraum.ToString()));
                else
                    return this.werte[zeitraum];
            }
            set
            {
                // Writes overwrite an existing period or add a new one, so assigning the same
                // period twice keeps the last value.
                if (this.werte.ContainsKey(zeitraum))
                    this.werte[zeitraum] = value;
                else
                    this.werte.Add(zeitraum, value);
            }
        }
        #endregion

        #region KontoFromBilanzKonto

        /// <summary>
        /// Erstellt ein AfaAuswertungPositionKonto aus einem 
        /// BilanzAuswertungPositionKonto.
        /// </summary>
        internal static AfaAuswertungPositionKonto KontoFromBilanzKonto(BilanzAuswertungPositionKonto konto)
        {
            AfaAuswertungPositionKonto ret = new AfaAuswertungPositionKonto();
            ret.bezeichnung = konto.Bezeichnung;
            ret.konto = konto.Konto;

            // Each period yielded by the source account is copied through the indexer, so repeated
            // periods keep their last value.
            foreach (uint periode in konto)
                ret[periode] = konto[periode];

            return ret;
        }
        #endregion

        #region GetBilanzWerte

        internal Dictionary<uint, decimal> GetBilanzWerte()
        {
            // Returns the live dictionary, not a copy, so changes made by the caller alter this
            // account's balances.
            return this.werte;
        }
        #endregion
    }
}
