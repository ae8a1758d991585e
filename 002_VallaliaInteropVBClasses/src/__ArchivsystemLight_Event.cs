#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __ArchivsystemLight; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__ArchivsystemLight), typeof(__ArchivsystemLight_EventProvider))]
    [ComVisible(false)]
    public interface __ArchivsystemLight_Event
    {
        event __ArchivsystemLight_ClosedEventHandler Closed;
    }
}
