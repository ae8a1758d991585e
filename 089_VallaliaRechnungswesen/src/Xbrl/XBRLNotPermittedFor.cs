/*
 * Lists the uses an XBRL item can be marked as not permitted for, each with a German Description
 * label, with DescriptiveEnumConverter attached as its type converter.
 */
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace Vallalia.Rechnungswesen.Xbrl
{
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    public enum XBRLNotPermittedFor
    {
        [Description("Undefiniert")]
        None,
        [Description("Einreichung an Finanzverwaltung")]
        EinreichungAnFinanzverwaltung,
        [Description("steuerlich")]
        Steuerlich,
        [Description("handelsrechtlich")]
        Handelsrechtlich
    }
}
