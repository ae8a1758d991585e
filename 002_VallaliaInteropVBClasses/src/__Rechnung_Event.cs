#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Rechnung. RechnungClass lists it without implementing the events, so it carries none; the
    /// subscriptions go through __Rechnung_EventProvider.
    /// </summary>
    [ComEventInterface(typeof(__Rechnung), typeof(__Rechnung_EventProvider))]
    [ComVisible(false)]
    public interface __Rechnung_Event
    {
    }
}
