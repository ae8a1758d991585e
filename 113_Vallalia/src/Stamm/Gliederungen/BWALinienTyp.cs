/*
 * Byte-sized line styles, numbered 0 to 4 in declaration order.
 */
using System;

namespace Vallalia.Stamm.Gliederungen
{
    [Serializable()]
    public enum BWALinienTyp : byte
    {
        Keine = 0,
        EinfachInklText,
        DoppeltInklText,
        EinfachNurWerte,
        DoppeltNurWerte
    }
}
