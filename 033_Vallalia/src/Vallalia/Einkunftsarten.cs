/*
 * Flags set of income types made of seven single bits from 1 to 64, so any mix fits in one value.
 * For example, Gewerbebetrieb | Kapitalvermoegen is 2 + 32 = 34, and all seven together give 127.
 */
using System;
using System.ComponentModel;

namespace Vallalia
{
    /// <summary>
    /// The editor is named by an assembly-qualified string and resolved by that name at design
    /// time.
    /// </summary>
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Flags]
    public enum Einkunftsarten
    {
        /// <summary>
        /// Keine is the empty set and, unlike the other members, has no Description.
        /// </summary>
        Keine = 0,
        [Description("selbstständige Arbeit")]
        Selbststaendig = 1,
        [Description("Gewerbebetrieb")]
        Gewerbebetrieb = 2,
        [Description("nichtselbstständige Arbeit")]
        Nichtselbststaendig = 4,
        [Description("Land- und Forstwirtschaft")]
        LandUndForstwirtschaft = 8,
        [Description("Vermietung und Verpachtung")]
        VermietungVerpachtung = 16,
        [Description("Kapitalvermögen")]
        Kapitalvermoegen = 32,
        [Description("Sonstige")]
        Sonstige = 64
    }
}
