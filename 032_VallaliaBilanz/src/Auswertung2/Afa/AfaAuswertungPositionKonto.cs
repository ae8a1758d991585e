using static Vallalia.Rechnungswesen.GliederungCalculator;
using System;
using System.Collections.Generic;

namespace Vallalia.Bilanz.Auswertung2.Afa
{
    /// <summary>
    /// Dieses Objekt enthält die Konteninfos einer AuswertungPosition in der inventurform
    /// </summary>
    internal class AfaAuswertungPositionKonto
    {
        String kontoNummer;
        String kontoBezeichnung;
        ExtendedAfaKontenwert afaKontenWert;

        /// <summary>
        /// Keyed by period; CalcZeitraum must give equality and hashing consistent with the keys
        /// used on lookup.
        /// </summary>
        Dictionary<CalcZeitraum, decimal> werte;
        AfaAuswertungPosition afaAuswertungPosition;


        /// <summary>
        /// Erstellt eine neue AfaAuswertungPositionKonto-Instanz
        /// </summary>
        public AfaAuswertungPositionKonto()
        {
            werte = new Dictionary<CalcZeitraum, decimal>();
        }

        /// <summary>
        /// Kontonummer des Kontos
        /// </summary>
        public string KontoNummer
        {
            get { return kontoNummer; }
            set { kontoNummer = value; }
        }

        /// <summary>
        /// Kontobezeichnung des Kontos
        /// </summary>
        public string KontoBezeichnung
        {
            get { return kontoBezeichnung; }
            set { kontoBezeichnung = value; }
        }

        /// <summary>
        /// Die AfaAuswertungPosition, die dieses Objekt besitzt
        /// </summary>
        public AfaAuswertungPosition AfaAuswertungPosition
        {
            get { return afaAuswertungPosition; }
            internal set { afaAuswertungPosition = value; }
        }


        /// <summary>
        /// Rechenwerk dieses Kontos
        /// </summary>
        public ExtendedAfaKontenwert AfaKontenwert
        {
            get { return afaKontenWert; }
            internal set { afaKontenWert = value; }
        }

        /// <summary>
        /// Stellt alle Wertdaten für den Inventurform zur Verfügung
        /// </summary>
        /// <param name="zr">Der Calcuator für den der Wert abgefragt werden soll</param>
        /// <returns>Der Wert</returns>
        public decimal this[CalcZeitraum zr]
        {
            get
            {
                // Reading a missing period throws rather than returning 0, so gaps in the data
                // surface immediately.
                if (!werte.ContainsKey(zr))
                    throw new KeyNotFoundException(string.Format("Die übergebene Wirtschaftsjahr-Id '{0}' ist nicht vorhanden!", zr));

                return werte[zr];
            }

            set
            {
                // The setter inserts or overwrites, so assigning the same period again keeps only
                // the last value.
                if (werte.ContainsKey(zr))
                {
                    werte[zr] = value;
                    return;
                }
                werte.Add(zr, value);

            }
        }

        internal static AfaAuswertungPositionKonto KontoFromBilanzKonto(BilanzAuswertungPositionKonto konto)
        {
            AfaAuswertungPositionKonto retValue = new AfaAuswertungPositionKonto();
            // Only name, number and period values are copied; AfaKontenwert and the owning
            // position stay null until they are assigned.
            retValue.kontoBezeichnung = konto.KontoBezeichnung;
            retValue.kontoNummer = konto.KontoNummer;
            foreach (CalcZeitraum zr in konto)
            {
                retValue[zr] = konto[zr];
            }
            return retValue;
        }

        internal Dictionary<CalcZeitraum, decimal> GetBilanzWerte()
        {
            // Returns the internal dictionary itself, so changes made by the caller alter this
            // account's values.
            return werte;
        }

    }
}
