using System.ComponentModel;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// This duplicates the Auswertung enum of the older namespace, and casts between the two only
    /// hold while the order matches. Anlagespiegel again has no Description.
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
        // guess: other-version kinds the placeholders name (values appended)
        Gewinn_und_Verlust,
        DetailAuswertung,
        Buchungsjournal,
        AnlagenspiegelKontoList,
    }
}
