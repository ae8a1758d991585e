using System.ComponentModel;

namespace Vallalia.Bilanz.Auswertung2
{
    /// <summary>
    /// This mirrors the enum of the same name in the Auswertung namespace. The two are separate
    /// types, so converting between them relies on keeping the member order identical.
    /// </summary>
    public enum AnlagenspiegelArt
    {
        /// <summary>
        /// Undefinierter Wert
        /// </summary>
        Undefiniert,
        /// <summary>
        /// 9-spaltiger Anlagespiegel
        /// </summary>
        [Description("9-spaltiger Anlagespiegel")]
        AS9Spaltig,
        /// <summary>
        /// 8-spaltiger Anlagenspiegel
        /// </summary>
        [Description("8-spaltiger Anlagespiegel")]
        AS8Spaltig,
        /// <summary>
        /// 7-spaltiger Anlagenspiegel
        /// </summary>
        [Description("7-spaltiger Anlagespiegel")]
        AS7Spaltig,
        /// <summary>
        /// Netto-Anlagenspiegel
        /// </summary>
        [Description("Nettoanlagespiegel")]
        ASNetto,
        /// <summary>
        /// Brutto-Anlagenspiegel
        /// </summary>
        [Description("Bruttoanlagespiegel")]
        ASBrutto,
        /// <summary>
        /// Abschreibungsverzeichnis
        /// </summary>
        [Description("Abschreibungsverzeichnis")]
        Anlageverzeichnis
    }
}
