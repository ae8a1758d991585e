using System.ComponentModel;

namespace Vallalia.Anlag.Lib
{
    /// <summary>
    /// This is not a flags enum, so each value selects exactly one filter and filters cannot be
    /// combined. Kein is 0 and is the default. AnlageN to AnlageL share names with members of
    /// Anlagen but have different numbers (AnlageN is 7 here and 1 there), so map between them by
    /// name, not by cast.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum WgAnzeigeFilterEnum
    {
        /// <summary> Ungefiltert. </summary>
        [Description("Ungefiltert")]
        Kein,
        /// <summary> Nur IAB anzeigen. </summary>
        [Description("Nur IAB anzeigen")]
        NurIAB,
        /// <summary> Nur Nicht-IAB anzeigen. </summary>
        [Description("Nur Nicht-IAB anzeigen")]
        NurNichtIAB,
        /// <summary> 1:1 anzeigen. </summary>
        [Description("1:1 anzeigen")]
        Gleiche,
        /// <summary> Abweichende anzeigen. </summary>
        [Description("Abweichende anzeigen")]
        Ungleiche,
        /// <summary> Nur temporäre IAB. </summary>
        [Description("Nur temporäre IAB")]
        TemporaerIAB,
        /// <summary> Neuzugänge im Wirtschaftsjahr. </summary>
        [Description("Neuzugänge im Wirtschaftsjahr")]
        Neuzugaenge,
        /// <summary> Anlage N. </summary>
        [Description("Anlage N")]
        AnlageN,
        /// <summary> Anlage V. </summary>
        [Description("Anlage V")]
        AnlageV,
        /// <summary> Anlage S. </summary>
        [Description("Anlage S")]
        AnlageS,
        /// <summary> Anlage G. </summary>
        [Description("Anlage G")]
        AnlageG,
        /// <summary> Anlage L. </summary>
        [Description("Anlage L")]
        AnlageL
    }
}
