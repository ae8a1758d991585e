using System;

using System.Diagnostics;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Implementierung der Tabelle C nach dem StBVV §45.2.1 Buchführung 
    /// nach StBVV Anlage 1 Teil I in der Fassung vom 01.03.2004
    /// </summary>
    /// <remarks>Klasse ist Internal weil die Logik von der StGebLib genutzt wird.</remarks>
	[Serializable]
	internal class StBVVTabelleC : StBVVTabelle
    {
        // Finanzielles Rechnungswesen, Lohnbuchführung und Bilanziertung 
        private static readonly int[] grenzwerte;
        private static readonly int[] gebuehren;

        static StBVVTabelleC()
        {
            grenzwerte = new int[] { 15000, 17500, 20000, 22500, 25000, 30000, 35000, 40000, 45000, 50000, 62500, 75000, 87500, 
                100000, 125000, 150000, 200000, 250000, 300000, 350000, 400000, 450000, 500000 };
            gebuehren = new int[] { 61, 67, 74, 79, 85, 91, 98, 103, 109, 116, 122, 133, 146, 158, 176, 194, 231, 267, 303, 
                340, 371, 400, 431 };
            // The two tables are indexed in parallel; each fee belongs to the threshold at the
            // same position.
            Trace.Assert(grenzwerte.Length == gebuehren.Length);
        }

        /// <summary>
        /// interner Konstruktor (Lib)
        /// </summary>
        internal StBVVTabelleC()
            : base("C", "Buchführung")
        {
        }

        /// <summary>
        /// Gibt die volle Gebühr für die Buchführung zurück.
        /// </summary>
        /// <param name="gegenstandswert">Gegenstandswert lt. StBVV.</param>
        /// <returns>volle Gebühr</returns>
        /// <remarks>lt. StBVV §33 Buchführung</remarks>
        public override decimal GetFullGebuehr(decimal gegenstandswert)
        {
            if (gegenstandswert < 0)
                throw new ArgumentOutOfRangeException("gegenstandswert", gegenstandswert, "Der Gegenstandswert darf nicht negativ sein.");
            // Bis 500 TEUR Tabellarische Liste.
            if (gegenstandswert <= grenzwerte[grenzwerte.Length -1])
            {
                // zum niedrigten Grenzwert aufrunden
                int i = StBVVTabelle.FindGrenzIndex(grenzwerte, (int)Math.Ceiling(gegenstandswert));
                // Values up to 500000 should always find an index; the fall-through to the
                // surcharge formula only happens if FindGrenzIndex returns -1.
                if (i > -1)
                    return gebuehren[i];
            }

            // je 50 TEUR 30 EUR Aufschlag, aufgerundet
            return gebuehren[gebuehren.Length - 1] + 30m * Math.Ceiling((gegenstandswert - 500000m) / 50000m);
        }
    }
}
