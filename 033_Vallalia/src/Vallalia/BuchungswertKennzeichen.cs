using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Values are explicit, 0 is Unbekannt; JVZ, UMB, EB and BP are the member names, the labels
    /// give the readable text.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungswertKennzeichen
    {
        Unbekannt = 0,
        [Description("Jahresverkehrszahl")]
        JVZ = 1,
        [Description("Umbuchung")]
        UMB = 2,
        [Description("EB-Wert")]
        EB = 3,
        [Description("Umbuchung Betriebsprüfung")]
        BP = 4
    }
}
