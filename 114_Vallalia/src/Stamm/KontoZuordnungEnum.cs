/*
 * Declares an obsolete byte enum whose Obsolete attribute is set to error, so any reference to it
 * elsewhere fails to compile; its members are Keine 0, Bilanz_Konto 1 and GuV_Konto 2.
 */
using System;
using Vallalia;
using Vallalia.ComponentModel;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace Vallalia.Stamm
{
#pragma warning disable CS0612			 //	verwendet "Obsoleter" Code
    [Serializable]
    [Obsolete("Vallalia.Kontenzuordnung verwenden.", true)]
    public enum KontoZuordnungEnum : byte
    {
        Keine = 0,

        [Description("Bilanz-Konto")]
        Bilanz_Konto,

        [Description("GuV-Konto")]
        GuV_Konto
    }
#pragma warning restore CS0612
}
