/*
 * Flags naming what made bookings outdated; several combine, e.g. 1 | 2 = 3.
 */
using System;

namespace Vallalia.Rechnungswesen.Messaging
{
    [Flags()]
    public enum OutdatedBuchungActions
    {
        None = 0,
        AddOrChanged = 1,
        Deleted = 2,
        StammMandant = 4,
        StammSachkonten = 8,
        Documents = 16
    }
}
