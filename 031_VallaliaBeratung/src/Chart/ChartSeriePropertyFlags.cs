using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Werte die im Diagram veränderbar sind
    /// </summary>
    [Flags]
    public enum ChartSeriePropertyFlags {

        /// <summary>
        /// Keine Eingabe
        /// </summary>
        [Description("Keine Eingabe")]
        None = 0x00,

        /// <summary>
        /// Reihenbezeichnung
        /// </summary>
        [Description("Reihenbezeichnung")]
        Bezeichnung = 0x0001,

        /// <summary>
        /// Reihenfarbe
        /// </summary>
        [Description("Reihenfarbe")]
        Color = 0x0002

    }

}
