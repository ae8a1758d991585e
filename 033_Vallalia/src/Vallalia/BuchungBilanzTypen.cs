using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Undefiniert is the implicit value 0 and is shown as "-".
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]

    public enum BuchungBilanzTypen
    {
        [Description("-")]
        Undefiniert,
        Handelsbilanz,
        Steuerbilanz,
        Finanzbuchhaltung,
    }
}
