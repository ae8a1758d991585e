/*
 * Lists the content formats an Office building block can have; None (0) is the default, and
 * Browsable(false) hides it from grids.
 */
using Vallalia.ComponentModel;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// Fasst die möglichen Formate eines Office-Bausteins zusammen.
    /// </summary>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Description("Fasst die möglichen Formate eines Office-Bausteins zusammen.")]
    public enum OfficeBausteinFormat
    {
        [Browsable(false)]
        None,
        [Description("Formatierter Text")]
        Rtf,
        [Description("Unformatierter Text")]
        Text,
        [Description("Bild")]
        Image,
        [Description("Office Bild")]
        Gvml,
        /// <summary>
        /// Html is labelled as an Excel table, so the display text and the identifier differ for
        /// this member.
        /// </summary>
        [Description("Excel-Tabelle")]
        Html
    }
}
