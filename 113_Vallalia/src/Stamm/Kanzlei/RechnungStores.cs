/*
 * The members take the implicit values 0 to 2, so Normal is the default.
 */
using System;

namespace Vallalia.Stamm.Kanzlei
{
    [Serializable]
    public enum RechnungStores
    {
        Normal,
        Vorlaufig,
        Storno,
    }
}
