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

        Bestimmungsland,
        Online = 3, // guess: appended for 090 OSSMaskeBuchungModel (online sale: tax country fixed)
    }
}
