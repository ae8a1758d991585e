/*
 * Flags for finished booking parts; 1 | 2 = 3 means both.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    [Flags()]
    public enum KamBuchungFinished
    {
        None = 0,
        Kommentare = 1,
        Dokumente = 2
    }
}
