using System.ComponentModel;

namespace Vallalia.Bilanz.Auswertung
{
    /// <summary>
    /// Anlagespiegel has no Description attribute, unlike the other members, so description lookups
    /// get nothing for it.
    /// </summary>
    public enum Auswertung
    {
        /// <summary>
        /// Undefinierter Wert
        /// </summary>
        Undefiniert,
        /// <summary>
        /// Bilanzgliederung
        /// </summary>
        [Description("Bilanz")]
        BilanzGliederung,
        /// <summary>
        /// T-Kontenbilanz
        /// </summary>
        [Description("T-Kontenbilanz")]
        TKontenBilanz,
        /// <summary>
        /// Kontennachweis
        /// </summary>
        [Description("Kontennachweis")]
        Kontenausweis,
        /// <summary>
        /// Anlagespiegel
        /// </summary>
        Anlagespiegel,
        // guess: other-version kind the report placeholder names (value appended)
        Gewinn_und_Verlust,
    }
}
