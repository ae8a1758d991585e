using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Anteil eines Sachbearbeiters am Erlös einer Pauschale (Zeile der Tabelle PauschalenErloesAufteilung).
    /// Aus dem Aufrufer (PauschalenManager) geschrieben.
    /// </summary>
    [Serializable]
    public class PauschalenErloesAnteil
    {
        public PauschalenErloesAnteil(uint sbNummer, decimal anteil)
        {
            SbNummer = sbNummer;
            Anteil = anteil;
        }

        /// <summary>Nummer des Sachbearbeiters (Spalte SBNum).</summary>
        public uint SbNummer { get; }

        /// <summary>Anteil in Prozent (Spalte Prozent).</summary>
        public decimal Anteil { get; }
    }
}
