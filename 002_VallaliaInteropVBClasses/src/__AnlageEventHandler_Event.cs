#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __AnlageEventHandler; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__AnlageEventHandler), typeof(__AnlageEventHandler_EventProvider))]
    [ComVisible(false)]
    public interface __AnlageEventHandler_Event
    {
        void add_OnProgress(__AnlageEventHandler_OnProgressEventHandler A_1);
        void remove_OnProgress(__AnlageEventHandler_OnProgressEventHandler A_1);
        void add_OnStatus(__AnlageEventHandler_OnStatusEventHandler A_1);
        void remove_OnStatus(__AnlageEventHandler_OnStatusEventHandler A_1);
        void add_OnRefresh(__AnlageEventHandler_OnRefreshEventHandler A_1);
        void remove_OnRefresh(__AnlageEventHandler_OnRefreshEventHandler A_1);
        void add_OnClosed(__AnlageEventHandler_OnClosedEventHandler A_1);
        void remove_OnClosed(__AnlageEventHandler_OnClosedEventHandler A_1);
    }
}
