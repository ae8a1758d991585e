/*
 * Weekday flags with one bit per day, from Montag at 1 to Sonntag at 64, edited through a flags
 * editor.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;



namespace Vallalia {
    [Flags]
    [TypeConverter(typeof(Vallalia.ComponentModel.DescriptiveEnumConverter))]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version=1.0.0.0, Culture=neutral, PublicKeyToken=c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
    [Description("Wochentage")]
    public enum WochentagFlags {
        [Description("Nichts")]
        None = 0,
        /// <summary>
        /// Days combine with OR, so Montag | Freitag is 17, and all seven days together give 127.
        /// </summary>
        Montag = 1,
        Dienstag = 2,
        Mittwoch = 4,
        Donnerstag = 8,
        Freitag = 16,
        Samstag = 32,
        Sonntag = 64
    }
}
