/*
 * Payment state filter flags; All is 0xFF, setting all eight low bits, not only the three defined
 * ones.
 */
using System;

namespace Vallalia.Rechnungswesen
{
    [Serializable()]
    [Flags()]
    public enum OposPaymentState
    {
        None = 0,
        OnlyOpen = 1,
        OnlyPaid = 2,
        OnlyEmpty = 4,
        OnlyOpenOrEmpty = OnlyOpen | OnlyEmpty,
        OnlyPaidOrEmpty = OnlyPaid | OnlyEmpty,
        All = 0xFF
    }
}
