using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Werte die im Diagram veränderbar sind
    /// </summary>
    [Flags]
    public enum ChartXTitlePropertyFlags {

        /// <summary>
        /// Keine Eingabe
        /// </summary>
        [Description("Keine Eingabe")]
        None = 0x00,

        /// <summary>
        /// X-Achsenbezeichnung
        /// </summary>
        [Description("X-Achsenbezeichnung")]
        Bezeichnung = 0x0001

    }

}
