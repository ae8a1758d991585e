using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Art einer OB-Buchung
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Um was für eine Oposbuchung handelt es sich")]
    public enum OposBuchungType
    {
        /// <summary>
        /// FibuBuchung = 0 is the default origin. The manual creation, removal and difference
        /// bookings follow it.
        /// </summary>
        [Description("Finanzbuchhaltung")]
        FibuBuchung = 0,
        Umbuchung,
        [Description("Manuelle Erstellung")]
        OposCreation,
        [Description("Manuelle Stornierung")]
        OposRemoving,
        [Description("Verbuchung von Oposdifferenzen")]
        OposDifferenz,
        // guess: appended for 066 OposBelegListViewModel (a booking entered on an existing open-item document)
        Belegbuchung
    }
}
