#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __AllInOneBWA; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__AllInOneBWA), typeof(__AllInOneBWA_EventProvider))]
    [ComVisible(false)]
    public interface __AllInOneBWA_Event
    {
        void add_Closed(__AllInOneBWA_ClosedEventHandler A_1);
        void remove_Closed(__AllInOneBWA_ClosedEventHandler A_1);
    }
}
