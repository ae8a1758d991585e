using System;
using System.ComponentModel;

namespace Vallalia.Beratung.Chart {
    /// <summary>
    /// Werte die im Diagram veränderbar sind
    /// </summary>
    [Flags]
    public enum ChartPropertyFlags {

        /// <summary>
        /// Keine Eingabe
        /// </summary>
        [Description("Keine Eingabe")]
        None = 0x00,

        /// <summary>
        /// Diagrammtyp
        /// </summary>
        [Description("Diagrammtyp")]
        Typ = 0x0001,

        /// <summary>
        /// Wertestappelung
        /// </summary>
        [Description("Wertestappelung")]
        Stacked = 0x0002,

        /// <summary>
        /// Spaltengruppen durch Benutzer hinzugefügt / entfernt
        /// </summary>
        [Description("Spaltengruppen durch Benutzer hinzugefügt / entfernt")]
        ColAddDel = 0x004,

        /// <summary>
        /// Y-Achsentitel
        /// </summary>
        [Description("Y-Achsentitel")]
        TitelAxisY = 0x0008,

        /// <summary>
        /// Sichtbarkeit Y-Achse
        /// </summary>
        [Description("Sichtbarkeit Y-Achse")]
        VisibleAxisY = 0x0010,

        /// <summary>
        /// Y-Achsenausrichtung
        /// </summary>
        [Description("Y-Achsenausrichtung")]
        PositionAxisY = 0x0020,

        /// <summary>
        /// Spaltenbezeichnungsanzeige
        /// </summary>
        [Description("Spaltenbezeichnungsanzeige")]
        AllowOwnBezeichnung = 0x0040,

        /// <summary>
        /// Sichtbarkeit X-Achse
        /// </summary>
        [Description("Sichtbarkeit X-Achse")]
        VisibleAxisX = 0x0080,

        /// <summary>
        /// X-Achsenausrichtung
        /// </summary>
        [Description("X-Achsenausrichtung")]
        PositionAxisX = 0x0100,

        /// <summary>
        /// X-Achsentitel
        /// </summary>
        [Description("X-Achsentitel")]
        TitelAxisX = 0x0200,

        /// <summary>
        /// Reihen durch Benutzer hinzugefügt / entfernt
        /// </summary>
        [Description("Reihen durch Benutzer hinzugefügt / entfernt")]
        SerieAddDel = 0x0400,

        /// <summary>
        /// Sichtbarkeit Legende
        /// </summary>
        [Description("Sichtbarkeit Legende")]
        Legend = 0x0800,

        /// <summary>
        /// 3D Ansicht
        /// </summary>
        [Description("3D Ansicht")]
        Use3D = 0x1000,

        /// <summary>
        /// Rahmen um Reihen
        /// </summary>
        [Description("Rahmen um Reihen")]
        ShowOutline = 0x2000,

        /// <summary>
        /// Hintergrundfarbe
        /// </summary>
        [Description("Hintergrundfarbe")]
        BackColor = 0x4000
    
    }

}
