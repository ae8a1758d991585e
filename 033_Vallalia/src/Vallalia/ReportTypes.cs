using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Auswertungstypen
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Auswertungstypen")]
    public enum ReportTypes
    {
        /// <summary>
        /// The dash is the display text for no report type in selection lists.
        /// </summary>
        [Description("-")]
        None = 0,
        [Description("vallalia.fibu-Auswertungen")]
        Fibu = 1,
        [Description("vallalia.abschluss-Auswertungen")]
        Bilanz = 2,
        [Description("vallalia.anlag-Auswertungen")]
        AfA = 3,
        [Description("vallalia.stammdaten-Auswertungen")]
        Stamm = 4,
        [Description("Kostenstellen-Auswertungen")]
        Kostenstellen = 5,
        // guess: other-version kind the report placeholder names (value appended)
        Planrechnung,
        Bilanz_oder_GuV, // guess: appended for 025
        IntervallAnalyse, // guess: appended for 025
        Umsatzbericht, // guess: appended for 025
        UserdefinedReport, // guess: appended for 026 FibuReportControl (runtime view of a user-defined report)
    }
}
