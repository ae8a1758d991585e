/*
 * Byte-sized AfA rule sets, from Deutschland (0) through UK (3).
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable()]
    public enum MandantAfaRecht : byte {
        Deutschland = 0,
        Oesterreich,
        USA,
        UK
    }

}
