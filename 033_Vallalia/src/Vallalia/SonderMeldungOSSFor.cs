using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Description("Abgabe One-Stop-Shop für Bestimmungs-oder Ursprungsland")]
    public enum SonderMeldungOSSFor
    {
        /// <summary>
        /// Unknown is implicitly 0, Ursprungsland 1, Bestimmungsland 2.
        /// </summary>
        [Description("-")]
        Unknown,

        Ursprungsland,

        Bestimmungsland
    }
}
