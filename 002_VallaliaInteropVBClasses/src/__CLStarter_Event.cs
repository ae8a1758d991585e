#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __CLStarter; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__CLStarter), typeof(__CLStarter_EventProvider))]
    [ComVisible(false)]
    public interface __CLStarter_Event
    {
        event __CLStarter_ClosedEventHandler Closed;
    }
}
