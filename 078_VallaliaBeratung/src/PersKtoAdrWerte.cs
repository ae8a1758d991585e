using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;

namespace Vallalia.Beratung {
    /// <summary>
    /// The order of members sets their numbers, so inserting one shifts every later value.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    internal enum PersKtoAdrWerte {

        /// <summary>
        /// Gibt nichts aus
        /// </summary>
        [Description("Keine")]
        None,

        /// <summary>
        /// Gibt die Adressanrede zurück
        /// </summary>
        Adressanrede,

        /// <summary>
        /// Gibt den Tsitel zurück
        /// </summary>
        Titel,

        /// <summary>
        /// Gibt den Nachnamen zurück
        /// </summary>
        Name,

        /// <summary>
        /// Gibt den Vornamen zurück
        /// </summary>
        Vorname,

        /// <summary>
        /// Gibt die Straße zurück
        /// </summary>
        [Description("Straße")]
        Strasse,

        /// <summary>
        /// Gibt Straße oder Postfach zurück (je nachdem was angegeben wurde)
        /// </summary>
        [Description("Straße oder Postfach")]
        StrassePostfach,

        /// <summary>
        /// Postleitzzahl
        /// </summary>
        Postleitzahl,

        /// <summary>
        /// Ort
        /// </summary>
        Ort,

        /// <summary>
        /// Postleitzahl + " " + Name des Ortes
        /// </summary>
        [Description("Postleitzahl und Ort")]
        PLZOrt,

        /// <summary>
        /// Name des Landes
        /// </summary>
        Land,

        /// <summary>
        /// Briefanrede
        /// </summary>
        Briefanrede,

        /// <summary>
        /// Briefanrede 2
        /// </summary>
        Briefanrede2,

        /// <summary>
        /// Branche
        /// </summary>
        Branche
    }
}
