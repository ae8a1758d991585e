/*
 * Film categories numbered from 1, each with a Description text.
 */
using System.ComponentModel;

namespace Vallalia.Stamm.Kanzlei
{
    /// <summary>
    /// Conversions that go through TypeDescriptor use the named converter for this enum.
    /// </summary>
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    public enum SchulungsfilmeKategorie
    {
        [Description("vallalia.mandant")]
        cockpit = 1,
        [Description("vallalia.abschluss")]
        abschluss = 2,
        [Description("Druck")]
        druck = 3
    }
}
