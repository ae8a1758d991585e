#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Anlagen; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Anlagen), typeof(__Anlagen_EventProvider))]
    [ComVisible(false)]
    public interface __Anlagen_Event
    {
        event __Anlagen_ClosedEventHandler Closed;
    }
}
