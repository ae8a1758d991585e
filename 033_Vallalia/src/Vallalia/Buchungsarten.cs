using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Numbering starts at 1, so 0 matches no member and marks an unset value.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum Buchungsarten
    {
        Fibu = 1,
        JVZ,
        Handelsbilanz,
        Steuerbilanz,
        Dauerbuchung
    }
}
