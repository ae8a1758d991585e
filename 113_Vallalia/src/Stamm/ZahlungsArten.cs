/*
 * Payment kinds numbered 0 to 2, where keineBelegung marks that none is set.
 */
using System;

namespace Vallalia.Stamm
{
    [Serializable()]
    public enum ZahlungsArten
    {
        keineBelegung = 0,
        Clearing = 1,
        Scheck = 2
    }
}
