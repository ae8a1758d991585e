/*
 * Column display flags, combined with bitwise OR; None sets no flag.
 */
using System;

namespace Vallalia.Beratung.Tabellarisch {

    [Flags]
    public enum SpaltenDarstellung {

        None = 0x0,

        SingleValue = 0x1,

        IfDisplayable = 0x2,

        Formatiert = 0x4
    }
}
