/*
 * Value kinds with fixed, non-consecutive numbers 1, 4, 8 and 9.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable()]
    public enum BerZusatzWerteArten {
        Text = 1,
        GanzeZahl = 4,
        ZahlNachkomma = 8,
        Datum = 9
    }
}
