#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Bescheide; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Bescheide), typeof(__Bescheide_EventProvider))]
    [ComVisible(false)]
    public interface __Bescheide_Event
    {
        void add_ListClosed(__Bescheide_ListClosedEventHandler A_1);
        void remove_ListClosed(__Bescheide_ListClosedEventHandler A_1);
    }
}
