#pragma warning disable 1591

namespace Vallalia.Interop.VBClasses
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Dispatch source interface of the component's events, as its sink helper receives them. The GUID is the
    /// one the event provider looks up the connection point by; the DispIds follow the sink's order.
    /// </summary>
    [ComImport()]
    [Guid("D15E4A07-F59A-4E7C-B153-82FD6F51563A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [TypeLibType(((short)(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)))]
    public interface __AllInOneBWA
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall)]
        [DispId(1)]
        void Closed();
    }
}
