using System;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Gibt die Methoden an, die bei Pauschalenberechnungen verwendet werden können
    /// Im bestimmte Zeiträume zu berechnen. 
    /// </summary>
    [Serializable]
    public enum ZeitraumBerechnungsMethoden : int
    {
        /// <summary>
        /// Im vorigen Zeitraum abrechnen 
        /// Abrechnungsmonat - 1
        /// </summary>
        VorigerZeitraum = -1,
        /// <summary>
        /// Im aktuellen Zeitraum abrechnen
        /// Abrechnungsmonat
        /// </summary>
        AktuellerZeitraum = 0,
        /// <summary>
        /// Im nächsten Zeitraum abrechnen.
        /// Abrechnungsmonat + 1
        /// </summary>
        NaechsterZeitraum = 1,
        /// <summary>
        /// Manuelle Eingabe
        /// </summary>
        Manuell = 2
    }
}
