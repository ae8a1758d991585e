/*
 * Flags of tax areas, so one value can combine several: each member is a distinct power of two
 * from 1 (Bilanz) to 32768 (SozAbgaben), and None is 0. For example Bilanz | USt | ESt = 1 + 32 +
 * 1024 = 1057. HasFlag(None) is true for every value, so test None by comparing with 0.
 */
using System.ComponentModel;
using System.Drawing.Design;
using Vallalia.ApplicationServices;
using Vallalia.ComponentModel.Design;
using vallaliaMasken = Vallalia.ComponentModel.Design;

namespace Vallalia
{
    [Description("Bereich")]
    [Editor("Vallalia.ComponentModel.Design.FlagsEnumEditor, Vallalia.Common.Controls, Version = 1.0.0.0, Culture = neutral, PublicKeyToken = c2a3f16698084010", typeof(UITypeEditor))]
    [System.Flags]
    [TypeConverter(typeof(ComponentModel.DescriptiveEnumConverter))]
    public enum SteuerControlBereich
    {
        [Description("Kein")]
        None = 0,

        Bilanz = 1,

        Bericht = 2,

        [Description("E-Bilanz")]
        EBilanz = 4,
        
        GSt = 8,

        SolmeRex = 16,

        USt = 32,

        FSt = 64,

        KAP = 128,

        LSt = 256,

        Bundesanzeiger = 512,

        ESt = 1024,
        
        [Description("EÜR")]
        EUER = 2048,

        UStVA = 4096,
        
        ZM = 8192,

        Lohnsteuer = 16384,

        SozAbgaben = 32768
    }
}
