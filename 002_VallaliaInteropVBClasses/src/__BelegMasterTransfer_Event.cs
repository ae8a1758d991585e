#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Event interface of __BelegMasterTransfer; its provider connects each subscription to the component.
    /// </summary>
    [ComEventInterface(typeof(__BelegMasterTransfer), typeof(__BelegMasterTransfer_EventProvider))]
    [ComVisible(false)]
    public interface __BelegMasterTransfer_Event
    {
        void add_StatusChanged(__BelegMasterTransfer_StatusChangedEventHandler A_1);
        void remove_StatusChanged(__BelegMasterTransfer_StatusChangedEventHandler A_1);
        void add_InitProgress(__BelegMasterTransfer_InitProgressEventHandler A_1);
        void remove_InitProgress(__BelegMasterTransfer_InitProgressEventHandler A_1);
        void add_IncrementProgress(__BelegMasterTransfer_IncrementProgressEventHandler A_1);
        void remove_IncrementProgress(__BelegMasterTransfer_IncrementProgressEventHandler A_1);
    }
}
