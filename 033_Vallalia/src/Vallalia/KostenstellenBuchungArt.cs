using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Undefiniert is 0 and so is the default; Vortragsbuchung has no Description and shows its
    /// member name.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KostenstellenBuchungArt
    {
        Undefiniert = 0,

        Vortragsbuchung,

        [Description("Manuelle Umbuchung")]
        ManuelleUmbuchung,

        [Description("Tabellen Umbuchungen")]
        TabellenUmbuchungen,

        [Description("Automatische Umbuchungen")]
        AutomatischeUmbuchungen,

        Verrechnung = 5, // guess: appended for SolmerexBuchung (089)
        Mittelumlage = 6, // guess: appended for SolmerexBuchung (089)
        TinT = 7, // guess: appended for SolmerexBuchung (089)
        Aufschlag = 8, // guess: appended for SolmerexBuchung (089)
    }
}
