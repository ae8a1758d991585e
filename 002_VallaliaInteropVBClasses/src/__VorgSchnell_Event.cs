#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __VorgSchnell; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__VorgSchnell), typeof(__VorgSchnell_EventProvider))]
    [ComVisible(false)]
    public interface __VorgSchnell_Event
    {
        event __VorgSchnell_ClosedEventHandler Closed;
    }
}
