/*
 * Byte-sized assignment kinds, numbered 0 to 3 in declaration order.
 */
using System;

namespace Vallalia.Stamm.Gliederungen
{
    [Serializable()]
    public enum ZuordnungsArt : byte
    {
        KontenZuordnung = 0,
        Kontenart,
        KontenKlasse,
        Kontenbereich
    }
}
