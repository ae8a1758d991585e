using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Fibu has no Description and shows its member name; Bilanz is the commercial balance and
    /// BilanzST the tax balance.
    /// </summary>
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KontenwertArt
    {
        [Description("Keine")]
        None = 0,
        Fibu,
        [Description("Handelsbilanz")]
        Bilanz,
        [Description("Steuerbilanz")]
        BilanzST,
    }
}
