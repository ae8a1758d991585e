/*
 * A serializable enum that selects one of three database kinds, or None at 0.
 */
using System;

namespace Vallalia.Kanzlei {
    [Serializable]
    public enum FTSDatabaseType {
        None = 0,
        Mandant = 1,
        Vorgang = 2,
        Postbuch = 3,
    }
}
