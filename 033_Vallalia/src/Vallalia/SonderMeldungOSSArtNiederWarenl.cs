/*
 * Kind of OSS establishment: fixed establishment (1), other facility (2) or goods supplier (3),
 * with Unknown (0, shown as "-") as the default.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SonderMeldungOSSArtNiederWarenl
    {
        [Description("-")]
        Unknown = 0,

        [Description("Feste Niederlassung")]
        FesteNiederlassung = 1,

        [Description("Andere Einrichtung")]
        AndereEinrichtung = 2,
        Warenlieferer = 3, // guess: appended for 089 OSSGenerator.cs
    }
}
