/*
 * Records where a note came from; Manuell is 0 and the default.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Herkunft einer Notiz
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum NotizHerkunft
    {
        [Description("manuell")]
        Manuell = 0,
        Posteingang,
        /// <summary>
        /// Kalender is shown as vallalia.infosystem, so its label does not match its name; it has
        /// the value 2.
        /// </summary>
        [Description("vallalia.infosystem")]
        Kalender,
        Telefonmodul,
        [Description("Fristen und Bescheide")]
        Bescheide,
        Auftrag,
        Ticket,
        Gliederung
    }
}
