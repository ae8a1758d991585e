#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __Fristverlaengerungen; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__Fristverlaengerungen), typeof(__Fristverlaengerungen_EventProvider))]
    [ComVisible(false)]
    public interface __Fristverlaengerungen_Event
    {
        void add_Closed(__Fristverlaengerungen_ClosedEventHandler A_1);
        void remove_Closed(__Fristverlaengerungen_ClosedEventHandler A_1);
    }
}
