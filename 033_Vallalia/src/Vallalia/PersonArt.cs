using Vallalia.ComponentModel;
using System;
using System.ComponentModel;
using System.Drawing.Design;

namespace Vallalia
{
    /// <summary>
    /// art einer Person
    /// </summary>
    [Flags]
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
    public enum PersonArt
    {
        /// <summary>
        /// The flags editor is attached, but the members use implicit sequential values rather than
        /// explicit bit values.
        /// </summary>
        Zentral,
        Debitor,
        Kreditor,
        NatuerlichePerson = 4 // guess: appended for 062 KundenListControl (next free bit)
    }
}
