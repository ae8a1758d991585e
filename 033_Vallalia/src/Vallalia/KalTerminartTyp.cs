/*
 * Kind of calendar appointment; fixed integer values keep stored records meaning the same kind.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art des Termin
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KalTerminartTyp
    {
        /// <summary>
        /// Zero is the default kind when none is chosen.
        /// </summary>
        Allgemein = 0,
        Reisetermin = 1,
        Fortbildung = 2,
        Urlaub = 3,
        Krank = 4
    }
}
