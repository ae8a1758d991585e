/*
 * Flags set of ELSTER program areas built from the single bits 1, 2 and 4. For example,
 * Unternehmenssteuern | Anmeldesteuern is 5, and all three together give 7.
 */
using System;
using System.ComponentModel;

namespace Vallalia
{
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Flags]
    public enum ElsterAuthProgram
    {
        /// <summary>
        /// None (0) is the empty set, described as undefined.
        /// </summary>
        [Description("Undefiniert")]
        None = 0,

        [Description("Unternehmenssteuern")]
        Unternehmenssteuern = 1,

        [Description("Einkommensteuer")]
        Einkommensteuer = 2,

        [Description("Anmeldesteuern")]
        Anmeldesteuern = 4
    }
}
