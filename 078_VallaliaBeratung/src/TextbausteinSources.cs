using System;
using System.ComponentModel;
using Vallalia.ComponentModel;
using Vallalia.ComponentModel.Design;

namespace Vallalia.Beratung
{
    /// <summary>
    /// Possible sources for text blocks.
    /// </summary>
    [Flags]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Editor(typeof(FlagsEnumEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public enum TextbausteinSources
    {
        /// <summary>
        /// Source not specified.
        /// </summary>
        [Description("Standard")]
        Default = 0,
        /// <summary>
        /// Source is FA-Korrespondenzbausteine editor.
        /// </summary>
        [Description("Korrespondenzbaustein Vorlagen")]
        Korrespondenz = 0x1,
        /// <summary>
        /// Source is FA-Berichtsbausteine editor.
        /// </summary>
        [Description("Berichtsbaustein Vorlagen")]
        Bericht = 0x2,
        // guess: the text block placeholder's "either source": the setting picks report or
        // correspondence snippets, so it shares no bit with the two above
        All = 0x4,
    }
}
