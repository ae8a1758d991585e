#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Fibu; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Fibu), typeof(__Fibu_EventProvider))]
    [ComVisible(false)]
    public interface __Fibu_Event
    {
        event __Fibu_ClosedEventHandler Closed;
    }
}
