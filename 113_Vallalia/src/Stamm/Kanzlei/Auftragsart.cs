/*
 * Order kinds with explicit numbers 0 to 3, where None is zero.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    [Serializable()]
    public enum Auftragsart
    {
        None = 0,
        ESt = 1,
        UStVA = 2,
        EBilanz = 3
    }
}
