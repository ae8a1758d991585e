using System;
using System.ComponentModel;
using Vallalia.ComponentModel;

namespace DrariRia
{
    /// <summary>
    /// Die Arten der öffentlichen Einrichtungen, die die Auswahl (<see cref="DrariRia.Controls.OeffEinrichtungenControl"/>) zeigt.
    /// </summary>
    /// <remarks>Die Zahlen sind angenommen (sie stehen nirgends).</remarks>
    [TypeConverter(typeof(DescriptiveEnumConverter))]
    [Flags]
    public enum OeffEinrichtungExtendedTypes
    {
        [Description("Keine")]
        None = 0,
        [Description("Bank")]
        Bank = 1,
        [Description("Finanzamt")]
        Finanzamt = 2,
        [Description("Gemeinde")]
        Gemeinde = 4,
        [Description("Behörde")]
        Behörde = 8,
        /// <summary>Die Banken (ein anderer Name für <see cref="Bank"/>).</summary>
        [Browsable(false)]
        Banken = Bank,
        /// <summary>Die Behörden (ein anderer Name für <see cref="Behörde"/>).</summary>
        [Browsable(false)]
        Beh = Behörde,
    }
}
