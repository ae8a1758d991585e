/*
 * Serializable entry origins with explicit values, keeping stored integers fixed.
 */
using System;

namespace Vallalia.Kanzlei.Postbuch
{
[Serializable]
public enum EintragHerkuenfte
{
    Manuell = 0,
    Rechnung =1,
    Mahnung=2
}
}
