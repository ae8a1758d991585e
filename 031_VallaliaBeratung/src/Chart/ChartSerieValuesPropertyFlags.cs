using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Werte die im Diagram veränderbar sind
    /// </summary>
    [Flags]
    public enum ChartSerieValuesPropertyFlags {

        /// <summary>
        /// Keine Eingabe
        /// </summary>
        [Description("Keine Eingabe")]
        None = 0x00,

        /// <summary>
        /// Werte Auswahl
        /// </summary>
        [Description("Werte Auswahl")]
        Value = 0x0001

    }

}
