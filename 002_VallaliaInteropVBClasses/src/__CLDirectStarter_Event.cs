#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __CLDirectStarter; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__CLDirectStarter), typeof(__CLDirectStarter_EventProvider))]
    [ComVisible(false)]
    public interface __CLDirectStarter_Event
    {
        void add_Closed(__CLDirectStarter_ClosedEventHandler A_1);
        void remove_Closed(__CLDirectStarter_ClosedEventHandler A_1);
    }
}
