namespace Vallalia
{
    using Vallalia.ComponentModel;
    using System.ComponentModel;

    /// <summary>
    ///   Der Status der KAM-Buchung
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum KAMBuchungStatus
    {
        /// <summary>
        /// KAM-Buchung ist neu
        /// </summary>
        [Description("KAM-Buchung ist neu")]
        Neu = 0,

        /// <summary>
        /// KAM-Buchung ist gebucht, wird im KAM nicht mehr angezeigt.
        /// </summary>
        [Description("KAM-Buchung ist gebucht, wird im KAM nicht mehr angezeigt")]
        Gebucht = 1,

        /// <summary>
        /// KAM-Buchung ist bearbeitet, kann aber noch nicht verbucht werden.
        /// </summary>
        [Description("KAM-Buchung ist bearbeitet, kann aber noch nicht verbucht werden")]
        Unvollstaendig = 2,

        /// <summary>
        /// KAM-Buchung wurde automatisch ergänzt und könnte gebucht werden (Orange)
        /// </summary>
        [Description("KAM-Buchung wurde automatisch ergänzt und könnte gebucht werden (Orange)")]
        AutomatischVollstaendig = 3,

        /// <summary>
        /// KAM-Buchung wurde manuell ergänzt und könnte gebucht werden (Grün)
        /// </summary>
        [Description("KAM-Buchung wurde manuell ergänzt und könnte gebucht werden (Grün)")]
        ManuellVollstaendig = 4
    }
}
