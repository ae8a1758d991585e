using System;
using System.ComponentModel;

namespace Vallalia.Stamm
{
    /// <summary>
    /// Gibt an, welche Datumsangabe in den Auswertungen des Mandanten ausgewiesen werden soll.
    /// </summary>
    [Serializable()]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum MandantAbschluss
    {
        /// <summary>
        /// Undefiniert shows as a blank; the other two members have no description, so their names
        /// are displayed.
        /// </summary>
        [Description(" ")]
        Undefiniert = 0,
        Bilanzierer = 1,
        GuV = 2
    }
}
