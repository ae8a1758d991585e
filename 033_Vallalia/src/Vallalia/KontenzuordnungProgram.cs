/*
 * Names the program or tax report that an account assignment serves. None is 0, and the other
 * members count up in declaration order, with the last value being 8.
 */
using System.ComponentModel;

namespace Vallalia
{
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum KontenzuordnungProgram
    {
        [Description("Undefiniert")]
        None = 0,

        [Description("Gewerbesteuer")]
        Gewerbesteuer,

        [Description("Umsatzsteuervoranmeldung")]
        UmsatzsteuerVoranmeldung,

        [Description("Schuldzinsen")]
        Schuldzinsen,

        [Description("EÜR")]
        Euer,

        [Description("Addison SolmeRex")]
        AddisonSolmerex,

        [Description("Addison Gst")]
        AddisonGst,

        [Description("Einkommensteuer")]
        Einkommensteuer,

        /// <summary>
        /// EBilanzBVV is 8. Stored numbers keep their meaning only as long as new members are
        /// appended after it.
        /// </summary>
        [Description("E-Bilanz Steuerlicher BVV")]
        EBilanzBVV
    }
}
