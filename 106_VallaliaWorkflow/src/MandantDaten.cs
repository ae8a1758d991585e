/*
 * Bit flags, each a power of two, so parts combine with |; All = 1+2+4+8+16+32 = 63.
 */
using System;

namespace Vallalia.Workflow
{
    [Flags]
    public enum MandantDaten
    {
        None = 0,
        SolmeRex = 1,
        KTr = 2,
        Sachkonten = 4,
        Lieferanten = 8,
        Kunden = 16,
        AktuellesFibuWJ = 32,
        All = SolmeRex + KTr + Sachkonten + Lieferanten + Kunden + AktuellesFibuWJ
    }
}
