/*
 * Bit flags that describe how an account's balance is used, so members can be combined with
 * bitwise OR.
 */
using System;
using System.ComponentModel;

namespace Vallalia
{
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(System.Drawing.Design.UITypeEditor))]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    [Flags()]
    public enum Kontenverwendung
    {
        [Description("Undefiniert")]
        None = 0,

        [Description("Nur positiven Saldo verwenden")]
        NurPositiv = 1,

        [Description("Das Vorzeichen des Saldos soll invertiert werden")]
        InvertVorzeichen = 2,

        [Description("Nur soll oder Haben Saldo je nach anderer bits")]
        NurSald = 4
    }
}
