/*
 * Special rights a case worker can hold in the calendar, each shown through its description text.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia
{
    /// <summary>
    ///    Sonderrechte des Sb
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Sonderrechte des Sachearbeiters")]
    public enum KalSbSonderrechte
    {
        /// <summary>
        /// Zero is the default, so an unset field grants no special right.
        /// </summary>
        None = 0,
        [Description("Sachbearbeiter darf andere SB in der SB-Auswertung sehen")]
        ViewOthersInReport = 1,
        [Description("Darf die Terminart Krank bearbeiten obwohl kein Supervisor")]
        ViewTerminartKrank = 2
    }
}
