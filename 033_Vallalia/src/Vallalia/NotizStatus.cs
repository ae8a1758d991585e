using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Verschiedene Vordefinierte Status
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum NotizStatus
    {
        /// <summary>
        /// Zero is the unset status. The others follow implicitly from 1 in declaration order.
        /// </summary>
        Unbekannt = 0,
        Offen,
        Unterbrochen,
        Intern,
        [Description("In Arbeit")]
        InArbeit,
        Fertig,
        Abgerechnet,
        // guess: appended after the known values (NotizManager leaves cancelled records out like finished ones)
        Storniert
    }
}
