/*
 * Exposes a payment to COM clients as a read-only interface. Each property has only a getter with
 * a fixed dispatch ID, so late-bound callers reach members by number. The amounts are marshalled
 * as the COM currency type.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace Vallalia.Kanzlei.Bescheide
{
[Guid("73510C57-95E9-4b69-9472-3E89918E0079")]
[ComVisible(true)]
[EditorBrowsable(EditorBrowsableState.Never)]
public interface IComZahlung
{
    IComBescheid Bescheid
    {
        // Keep these dispatch IDs fixed, since clients bound by ID would otherwise call the wrong
        // member.
        [DispId(10)]
        get;
    }

    DateTime FaelligAm
    {
        [DispId(12)]
        get;
    }

    decimal KiSteuer
    {
        [DispId(14)]
        [return: MarshalAs(UnmanagedType.Currency)]
        get;
    }

    decimal SoliZuschlag
    {
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.Currency)]
        get;
    }

    decimal Steuer
    {
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.Currency)]
        get;
    }

    decimal SummeSteuer
    {
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.Currency)]
        get;
    }

    Zahlungstypen Zahlungstyp
    {
        [DispId(22)]
        get;
    }
}
}
